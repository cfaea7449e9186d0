using UnityEngine;

public class healthHandler : MonoBehaviour {
	public GameObject player;
	public Camera mycamera;
	Vector3 tempPos;
	Vector3 tempPos1;
	float tempy;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Runs in LateUpdate so the player has already moved this frame.
	/// </summary>
	void LateUpdate()
	{
		tempPos = mycamera.WorldToScreenPoint (player.transform.position);
		// Only screen y is used, at one third. x stays 0 before the 170 offset.
		tempPos1.y = tempPos.y / 3;

		gameObject.transform.localPosition = tempPos1 + new Vector3(170f,0,0);
		
		tempy = 0.8f - tempPos.y/1000;
	}
}
