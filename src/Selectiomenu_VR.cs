/*
 * Lets a VR player press car selection buttons by gaze. Each frame it casts a ray up to 10 units
 * along the camera's forward. While menuUI is active and the hit collider's name contains a known
 * button word, a 3-second countdown starts in time. Once Time.timeSinceLevelLoad passes that
 * deadline, the click sound plays, the matching carSelectionScript method runs and time returns to
 * 0. OnGUI shows the remaining seconds, and looking at nothing or at an unknown collider clears
 * the countdown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Selectiomenu_VR : MonoBehaviour {
	/// <summary>
	/// Deadline in seconds since level load; 0 means no countdown is running.
	/// </summary>
	float time;
	/// <summary>
	/// Last collider hit, kept to notice when the gaze moves to another collider.
	/// </summary>
	Collider gazed;
	
	public GameObject menuUI,gamemodepanel,Envo,Grage;
	
	public GUIStyle textStyle;

	public AudioClip playClickSound;
	
	public carSelectionScript Selectionmenu;	

	void Awake() {
		
	}
	// Use this for initialization
	void Start () {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
		time = 0; 
		
		menuUI.SetActive (true);
		Envo.SetActive (false);
		Input.gyro.enabled = true;
		// Font size is 2% of screen width; for example, a width of 1920 gives 38.
		textStyle.fontSize = (int)(Screen.width * 0.02f);

	}
	// Update is called once per frame
	void Update () {
		// Releasing Escape while menuUI is active loads scene index 0.
		if (Input.GetKeyUp (KeyCode.Escape) && menuUI.active) {
			
			Application.LoadLevel (0);
		}
		
		RaycastHit hit;
		
		// A depth of 0 puts the ray origin at the camera itself, level with the screen centre.
		Vector3 screenCenter = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width/2,Screen.height/2,0));
		
		if (Physics.Raycast(screenCenter,transform.forward,out hit,10.0f)) {
            Debug.DrawLine(screenCenter, hit.point, Color.green);
			// Turning to another collider cancels the countdown, so each button needs its own 3 seconds.
			if(hit.collider!=gazed){
				time=0;
				gazed=hit.collider;
			}
			// Buttons are matched by substring with Contains, and the first match wins; the presses of
			// "play" and "playbtn" leave out the longer names that hold their text.
			if(menuUI.active==true)
			{
				if((hit.collider.name.Contains("play")))
				{
					// The deadline is set only while time is 0, so it is not pushed back every
					// frame; gaze starting at 12.4 s fires on the first frame after 15.4 s.
					if(time==0)
						time=Time.timeSinceLevelLoad+3; 
				}
				else if((hit.collider.name.Contains("Next")))
				{
					if(time==0)
						time=Time.timeSinceLevelLoad+3; 
				}
				else if((hit.collider.name.Contains("previous")))
				{
					if(time==0)
						time=Time.timeSinceLevelLoad+3; 
				}
				else if((hit.collider.name.Contains("buy")))
				{
					if(time==0)
						time=Time.timeSinceLevelLoad+3; 
				}
				else if((hit.collider.name.Contains("playbtn")))
				{
					if(time==0)
						time=Time.timeSinceLevelLoad+3; 
				}
				else if((hit.collider.name.Contains("endless")))
				{
					if(time==0)
						time=Time.timeSinceLevelLoad+3; 
				}
				else if((hit.collider.name.Contains("time trail")))
				{
					if(time==0)
						time=Time.timeSinceLevelLoad+3; 
				}
				else if((hit.collider.name.Contains("career")))
				{
					if(time==0)
						time=Time.timeSinceLevelLoad+3; 
				}
				else if((hit.collider.name.Contains("chowk")))
				{
					if(time==0)
						time=Time.timeSinceLevelLoad+3; 
				}
				else if((hit.collider.name.Contains("desert")))
				{
					if(time==0)
						time=Time.timeSinceLevelLoad+3; 
				}
				else if((hit.collider.name.Contains("hill")))
				{
					if(time==0)
						time=Time.timeSinceLevelLoad+3; 
				}
				else if((hit.collider.name.Contains("playbtnlevel")))
				{
					if(time==0)
						time=Time.timeSinceLevelLoad+3; 
				}
				else if((hit.collider.name.Contains("One Way")))
				{
					if(time==0)
						time=Time.timeSinceLevelLoad+3; 
				}
				else if((hit.collider.name.Contains("two Way")))
				{
					if(time==0)
						time=Time.timeSinceLevelLoad+3; 
				}
				else
				{
					// Any other collider name inside the menu clears the countdown.
					time=0;
				}
				// Fires only after the deadline has passed; the time != 0 check leaves out the
				// idle state.
				if(time<Time.timeSinceLevelLoad && time!=0)
				{
					
					if((hit.collider.name.Contains("play")) && !hit.collider.name.Contains("playbtn"))
					{
						AudioSource.PlayClipAtPoint(playClickSound, transform.position);
						time=0;
						Selectionmenu.playBtnFtn();
						// Only this press swaps the garage for the environment; playbtnlevel calls
						// the same playBtnFtn without the swap.
						Grage.SetActive(false);
						Envo.SetActive(true);
					}
					else if((hit.collider.name.Contains("Next")))
					{
						// The car index stays between 0 and 4 (five cars) in both directions.
						if(carSelectionScript.counter < 4)
						{
							carSelectionScript.counter += 1;
						}
						AudioSource.PlayClipAtPoint(playClickSound, transform.position);
						
						Selectionmenu.changeCarFtn();
						time=0;
					}
					else if((hit.collider.name.Contains("previous")))
					{
						if(carSelectionScript.counter > 0)
						{
							carSelectionScript.counter -= 1;
						}
						AudioSource.PlayClipAtPoint(playClickSound, transform.position);
						
						Selectionmenu.changeCarFtn();
						time=0;
					}
					else if((hit.collider.name.Contains("buy")))
					{
						AudioSource.PlayClipAtPoint(playClickSound, transform.position);
						
						Selectionmenu.buyFtn();
						
						time=0;
					}
					else if((hit.collider.name.Contains("playbtn")) && !hit.collider.name.Contains("playbtnlevel"))
					{
						AudioSource.PlayClipAtPoint(playClickSound, transform.position);
						Selectionmenu.playAfterModeFtn();
						time=0;
					}
					else if((hit.collider.name.Contains("endless")))
					{
						AudioSource.PlayClipAtPoint(playClickSound, transform.position);
						Selectionmenu.endless();
						time=0;
					}
					else if((hit.collider.name.Contains("time trail")))
					{
						AudioSource.PlayClipAtPoint(playClickSound, transform.position);
						Selectionmenu.timeTrail();
						time=0;
					}
					else if((hit.collider.name.Contains("career")))
					{
						AudioSource.PlayClipAtPoint(playClickSound, transform.position);
						Selectionmenu.Career();
						time=0;
					}
					else if((hit.collider.name.Contains("chowk")))
					{
						AudioSource.PlayClipAtPoint(playClickSound, transform.position);
						Selectionmenu.chowkftn();
						time=0;
					}
					else if((hit.collider.name.Contains("desert")))
					{
						AudioSource.PlayClipAtPoint(playClickSound, transform.position);
						Selectionmenu.desertftn();
						time=0;
					}
					else if((hit.collider.name.Contains("hill")))
					{
						AudioSource.PlayClipAtPoint(playClickSound, transform.position);
						Selectionmenu.hillftn();
						time=0;
					}
					else if((hit.collider.name.Contains("playbtnlevel")))
					{
						AudioSource.PlayClipAtPoint(playClickSound, transform.position);
						Selectionmenu.playBtnFtn();
						time=0;
					}
					else if((hit.collider.name.Contains("One Way")))
					{
						AudioSource.PlayClipAtPoint(playClickSound, transform.position);
						Selectionmenu.onewaySelectedFtn();
						time=0;
					}
					else if((hit.collider.name.Contains("two Way")))
					{
						AudioSource.PlayClipAtPoint(playClickSound, transform.position);
						Selectionmenu.twowaySelectedFtn();
						time=0;
					}
				}
			}
		}
		else
		{
			// Hitting nothing within 10 units clears the countdown.
			time=0;
		}
	}
	private void OnGUI() {
		// The label is shown until the deadline, with the int cast truncating 2.7 seconds left to
		// 2. It is drawn at 2% and at 52% of screen width, once for each half of the split screen.
		if(time!=0 && time-Time.timeSinceLevelLoad>=0)
		{
            GUI.Label(new Rect(Screen.width * 0.02f, Screen.height * 0.25f, Screen.width, Screen.width), "Button will press in : " + (int)(time - Time.timeSinceLevelLoad), textStyle);
			GUI.Label(new Rect(Screen.width*0.52f,Screen.height*0.25f,Screen.width,Screen.width),"Button will press in : "+(int)(time-Time.timeSinceLevelLoad),textStyle);
		}
	} 
	/// <summary>
	/// Shows a large Android activity indicator for 3 seconds and then stops it.
	/// </summary>
	IEnumerable showLoadingLevels()
	{
		Handheld.SetActivityIndicatorStyle (AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator ();
		yield return new WaitForSeconds (3.0f);
		Handheld.StopActivityIndicator ();
	}
}
