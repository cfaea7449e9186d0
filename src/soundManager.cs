using UnityEngine;

/// <summary>
/// Empty component; attaching it to an object changes nothing.
/// </summary>
public class soundManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
