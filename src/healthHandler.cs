using UnityEngine;

public class healthHandler : MonoBehaviour {
	public GameObject player;
	public Camera mycamera;
	Vector3 playerScreenPosition;
	Vector3 barPosition;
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
		playerScreenPosition = mycamera.WorldToScreenPoint (player.transform.position);
		// Only screen y is used, at one third. x stays 0 before the 170 offset.
		barPosition.y = playerScreenPosition.y / 3;

		gameObject.transform.localPosition = barPosition + new Vector3(170f,0,0);
	}
}
