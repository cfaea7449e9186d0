/*
 * Moves an orthographic camera by touch. One finger pans it; two fingers zoom and turn it about
 * the point between them. A frame in which the finger count changes only records positions, so the
 * view does not jump.
 */
using UnityEngine;

public class TouchCamera : MonoBehaviour
{
	private Vector2 oldTouchVector;
	private float oldTouchDistance;
	
	/// <summary>
	/// Slot 1 is non-null only while a pinch is being tracked. This lets the one-finger branch tell
	/// that it follows a pinch.
	/// </summary>
	private Vector2?[] oldTouchPositions = {null, null};
	
	void Update()
	{
		if(Input.touchCount == 0)
		{
			oldTouchPositions[0] = null;
			oldTouchPositions[1] = null;
		}
		else if(Input.touchCount == 1)
		{
			if(oldTouchPositions[0] == null || oldTouchPositions[1] != null)
			{
				oldTouchPositions[0] = Input.GetTouch(0).position;
				oldTouchPositions[1] = null;
			}
			else
			{
				Vector2 newTouchPosition = Input.GetTouch(0).position;
				
				// orthographicSize is half the view height, so one pixel spans 2 * size /
				// pixelHeight world units. With size 5 and a 1000 px tall view, a 100 px drag
				// moves the camera 1 unit, opposite to the finger.
				transform.position = transform.TransformDirection((Vector2)oldTouchPositions[0] - newTouchPosition) * GetComponent<Camera>().orthographicSize / GetComponent<Camera>().pixelHeight*2f +transform.position;
				oldTouchPositions[0] = newTouchPosition;
			}
		}
		else
		{
			if(oldTouchPositions[1] == null)
			{
				oldTouchPositions[0] = Input.GetTouch(0).position;
				oldTouchPositions[1] = Input.GetTouch(1).position;
				oldTouchVector = (Vector2)(oldTouchPositions[0] - oldTouchPositions[1]);
				oldTouchDistance = oldTouchVector.magnitude;
			}
			else
			{
				Vector2 screen = new Vector2(GetComponent<Camera>().pixelWidth, GetComponent<Camera>().pixelHeight);
				
				Vector2[] newTouchPositions = {
					Input.GetTouch(0).position,
					Input.GetTouch(1).position
				};
				Vector2 newTouchVector = newTouchPositions[0] - newTouchPositions[1];

				float newTouchDistance = newTouchVector.magnitude;
				
				// Moves the old pinch midpoint to the view centre, so the zoom and rotation that
				// follow turn around that point; the last move below brings the new midpoint back.
				transform.position = transform.TransformDirection((Vector2)(oldTouchPositions[0] + oldTouchPositions[1] - screen) * GetComponent<Camera>().orthographicSize / screen.y) + transform.position;
				
				// The cross product of the old and new finger vectors, divided by both lengths, is
				// the sine of the turn between them. The clamp keeps rounding inside Asin's range,
				// and dividing by Deg2Rad turns radians into degrees.
				transform.localRotation *=
					Quaternion.Euler(new Vector3(0, 0, Mathf.Asin(Mathf.Clamp((oldTouchVector.y * newTouchVector.x - oldTouchVector.x * newTouchVector.y) / oldTouchDistance / newTouchDistance, -1, 1)) / Mathf.Deg2Rad));
				// Fingers spreading from 100 to 200 px halve orthographicSize, which zooms in.
				GetComponent<Camera>().orthographicSize*=oldTouchDistance / newTouchDistance;
				
				transform.position -= transform.TransformDirection((newTouchPositions[0] + newTouchPositions[1] - screen) * GetComponent<Camera>().orthographicSize / screen.y);
				
				oldTouchPositions[0] = newTouchPositions[0];
				oldTouchPositions[1] = newTouchPositions[1];
				oldTouchVector = newTouchVector;
				oldTouchDistance = newTouchDistance;
			}
		}
	}
}
