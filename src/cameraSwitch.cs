/*
 * Cycles ten camera objects so one camera is switched on per call: cammSwitch finds the first
 * active camera in order cam1 to cam10, turns it off and turns on the next, wrapping cam10 back to
 * cam1.
 */
using UnityEngine;

public class cameraSwitch : MonoBehaviour {
	
	/// <summary>
	/// All ten fields must be assigned, because the chain reads activeSelf on each one in turn
	/// until it finds an active camera.
	/// </summary>
	public GameObject cam1;
	public GameObject cam2;
	public GameObject cam3;
	public GameObject cam4;
	public GameObject cam5;
	public GameObject cam6;
	public GameObject cam7;
	public GameObject cam8;
	public GameObject cam9;
	public GameObject cam10;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void cammSwitch() 
	{
		if(cam1.activeSelf)
		{
			cam1.SetActive(false);
			cam2.SetActive(true);
		}
		else if(cam2.activeSelf)
		{
			cam2.SetActive(false);
			cam3.SetActive(true);
		}
		else if(cam3.activeSelf)
		{
			cam3.SetActive(false);
			cam4.SetActive(true);
		}
		else if(cam4.activeSelf)
		{
			cam4.SetActive(false);
			cam5.SetActive(true);
		}
		else if(cam5.activeSelf)
		{
			cam5.SetActive(false);
			cam6.SetActive(true);
		}
		else if(cam6.activeSelf)
		{
			cam6.SetActive(false);
			cam7.SetActive(true);
		}
		else if(cam7.activeSelf)
		{
			cam7.SetActive(false);
			cam8.SetActive(true);
		}
		else if(cam8.activeSelf)
		{
			cam8.SetActive(false);
			cam9.SetActive(true);
		}
		else if(cam9.activeSelf)
		{
			cam9.SetActive(false);
			cam10.SetActive(true);
		}
		else if(cam10.activeSelf)
		{
			cam10.SetActive(false);
			cam1.SetActive(true);
		}
		else
		{
			// Reached only when none of the ten is active, for example when all start off; it
			// turns on cam1 without disabling anything.
			cam1.SetActive(true);	
		}
	}
}
