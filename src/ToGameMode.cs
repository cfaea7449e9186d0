using UnityEngine;

/// <summary>
/// Sound of the mode cards; Swaping reaches it through instance.
/// </summary>
public class ToGameMode : MonoBehaviour {

	public static ToGameMode instance;
	public AudioClip wooshSound;

	void Awake () {
		instance = this;
	}

	public void wooshSoundFtn(){
		audio.PlayOneShot (wooshSound);
	}
}
