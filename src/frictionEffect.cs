using UnityEngine;

/// <summary>
/// On the race camera: shakes it when the car hits something hard.
/// </summary>
public class frictionEffect : MonoBehaviour {

	public AnimationClip shakeClip;

	public void shakeCameraEffect(){
		animation.Play (shakeClip.name, PlayMode.StopAll);
	}
}
