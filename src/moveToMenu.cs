using UnityEngine;

public class moveToMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Loads the scene named "menu" four seconds after this object starts.
		Invoke ("loadlevel", 4f);

	}
	void loadlevel()
	{
		Application.LoadLevel ("menu");
	}

	// Update is called once per frame
	void Update () {
	
	}
}
