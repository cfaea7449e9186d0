using UnityEngine;

/// <summary>
/// Ad entry points; neither method does anything when called.
/// </summary>
public class adsShow : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	
	}
	void Start () {

	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void callUnityAds()
	{
	}
	public void AdmobInterstital()
	{
	}
}
