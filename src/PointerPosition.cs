/*
 * Draws a half-size crosshair each GUI pass, with its top-left corner at mid-height in the left or
 * right screen half.
 */
using UnityEngine;

public class PointerPosition : MonoBehaviour {
	public Texture2D CrosshairImg;
	public int cameraNo;

	void OnGUI() {
		if (cameraNo == 0) {
			GUI.DrawTexture(new Rect (Screen.width * 0.25f, Screen.height * 0.5f, CrosshairImg.width / 2, CrosshairImg.height / 2), CrosshairImg);
		} else {
			// Any nonzero cameraNo uses the right half.
			GUI.DrawTexture(new Rect (Screen.width * 0.75f, Screen.height * 0.5f, CrosshairImg.width / 2, CrosshairImg.height / 2), CrosshairImg);
		}
	}
}
