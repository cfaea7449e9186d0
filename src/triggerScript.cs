using UnityEngine;

public class triggerScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Parameterless trigger handler, so it only logs and ignores which collider entered.
	/// </summary>
	void OnTriggerEnter()
	{
		print("Collission occurred,,,,,");
	}
}
