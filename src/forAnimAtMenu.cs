/*
 * One second before the rear_wheel_to_stop clip ends, the biker crossfades to stop_run,
 * HM.ChangeSpeed gets 10, and 0.4 s later it gets 0.
 */
using UnityEngine;

public class forAnimAtMenu : MonoBehaviour {

	// Use this for initialization
	public GameObject biker;
	public hoMove HM;
	void Start () {
		Invoke ("playAnim", biker.GetComponent<Animation>() ["rear_wheel_to_stop"].length - 1);
	}
	void playAnim()
	{
		biker.GetComponent<Animation> ().CrossFade("stop_run",.2f,PlayMode.StopAll);
		HM.ChangeSpeed (10f);
		Invoke ("makeSpeedZero", .4f);
	}

	void makeSpeedZero()
	{
		HM.ChangeSpeed (0f);
	}

	void Update () {
	
	}
}
