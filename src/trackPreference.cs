using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On a track tile named after its track: shows the unlocked sprite once "<track>Purchased" is
/// saved, else the locked one.
/// </summary>
public class trackPreference : MonoBehaviour {

	public Sprite unlockedSprite, lockedSprite;

	void Start () {
		checkTexture ();
	}

	public void checkTexture(){
		if(PlayerPrefs.GetString(gameObject.name + "Purchased").Equals("true")){
			GetComponent<Image>().sprite = unlockedSprite;
		}
		else{
			GetComponent<Image>().sprite = lockedSprite;
		}
	}
}
