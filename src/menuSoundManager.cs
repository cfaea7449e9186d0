using UnityEngine;

/// <summary>
/// The main menu's sound effects; they all follow the saved "soundValue".
/// </summary>
public class menuSoundManager : MonoBehaviour {

	public AudioSource[] sounds;

	void Start () {
		resetSounds ();
	}

	public void resetSounds(){
		for (int i = 0; i < sounds.Length; i++) {
			sounds [i].volume = PlayerPrefs.GetFloat ("soundValue");
		}
	}
}
