/*
 * Runs a four-panel game-mode carousel. A mostly horizontal swipe or an arrow key moves
 * AnimCounter one step and plays Animation clips on QuickRace, KnockOut, TimeTrial and CareeMode
 * to slide the panels. Update calls swipe for touches and then checks the arrow keys, and both
 * paths share AnimCounter, which stays between 0 and 3. Forward steps play clips from their start
 * at positive speed, and backward steps replay the same clips from their end at negative speed.
 * Each step also hides the glow, schedules glowActive one second later, and toggles playBtn and
 * comSoonText.
 */
using UnityEngine;

public class Swaping : MonoBehaviour 
{

	/// <summary>
	/// Screen position in pixels where the tracked finger went down. Every Moved event measures its
	/// drag from here, so a slow drag adds up until it crosses minSwipeDist.
	/// </summary>
	public Vector2 startPos;
	/// <summary>
	/// Horizontal drag in screen pixels that the tracked finger must exceed before a step fires.
	/// </summary>
	public float minSwipeDist;
	public float UpSwape;
	public float DownSwape;
	public float LeftSwape;
	public float RightSwape;
	
	/// <summary>
	/// The four panels. Each needs an Animation component holding every clip name used on it below,
	/// because the clips are looked up by name each time.
	/// </summary>
	public GameObject QuickRace;
	public GameObject KnockOut;
	public GameObject TimeTrial;
	public GameObject CareeMode;

	/// <summary>
	/// Hidden while panels move, and shown again by glowActive, which Invoke calls by name one
	/// second after the latest step.
	/// </summary>
	public GameObject glow;
	
	
	public static Swaping instance;
	
	/// <summary>
	/// fingerId of the finger being tracked, or -1 when no finger is tracked; only one finger drives
	/// a swipe at a time.
	/// </summary>
	int swipeFingerId = -1;
	/// <summary>
	/// Index of the centred panel: 0 QuickRace, 1 KnockOut, 2 TimeTrial, 3 CareeMode. Forward steps
	/// stop at 3 and backward steps at 0, and startupAnim resets it to 0.
	/// </summary>
	public int AnimCounter;

	/// <summary>
	/// playBtn is shown while AnimCounter is 0 or 1, and comSoonText while it is 2 or 3. Every step
	/// sets both.
	/// </summary>
	public GameObject comSoonText;
	public GameObject playBtn;
	
	void Start()
	{
		instance = this;
		// Invoke finds the method by its name string, so renaming glowActive breaks this call and
		// every other Invoke and CancelInvoke below.
		Invoke("glowActive",1f);
	}

	public void OnEnable()
	{
		// Each enable starts with the glow hidden and brings it back after one second. OnDisable
		// hides it as well, so it is never left on across a disable.
		glow.SetActive(false);
		Invoke("glowActive",1f);
	}
	public void OnDisable()
	{
		glow.SetActive(false);
	}	

	/// <summary>
	/// Returns the carousel to index 0 from any position. QuickRace plays LedgeToCenter and
	/// KnockOut plays LoutToEgde forward, while TimeTrial and CareeMode play LoutToEgde backwards
	/// from its end at three times normal speed.
	/// </summary>
	public void startupAnim()
	{
		QuickRace.GetComponent<Animation>()["LedgeToCenter"].normalizedTime = 0;
		QuickRace.GetComponent<Animation>()["LedgeToCenter"].speed = 1f;
		KnockOut.GetComponent<Animation>()["LoutToEgde"].normalizedTime = 0;
		KnockOut.GetComponent<Animation>()["LoutToEgde"].speed = 1f;
		TimeTrial.GetComponent<Animation>()["LoutToEgde"].normalizedTime = 1f;
		TimeTrial.GetComponent<Animation>()["LoutToEgde"].speed = -3f;
		CareeMode.GetComponent<Animation>()["LoutToEgde"].normalizedTime = 1f;
		CareeMode.GetComponent<Animation>()["LoutToEgde"].speed = -3f;
		// PlayMode.StopAll stops any other clip on the same object, so a transition still running
		// from an earlier step is cut off rather than mixed in.
		QuickRace.GetComponent<Animation>().Play("LedgeToCenter",PlayMode.StopAll);
		KnockOut.GetComponent<Animation>().Play("LoutToEgde",PlayMode.StopAll);
		TimeTrial.GetComponent<Animation>().Play("LoutToEgde",PlayMode.StopAll);
		CareeMode.GetComponent<Animation>().Play("LoutToEgde",PlayMode.StopAll);
		comSoonText.SetActive(false);
		playBtn.SetActive(true);
		AnimCounter = 0;
	}

	public void glowActive()
	{
		glow.SetActive(true);
	}
	
	/// <summary>
	/// Reads every touch but follows only one finger, the one whose Began arrives while none is
	/// tracked. A step fires during Moved, not on release, as soon as a mostly horizontal drag
	/// passes minSwipeDist. The finger is then dropped, so one drag moves at most one panel and the
	/// next step needs a new touch.
	/// </summary>
	public void swipe()
	{
		for(int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.touches[i];
			
			switch(touch.phase)
			{
			case TouchPhase.Began:
				// A finger landing while another is tracked is ignored, and startPos keeps the
				// first finger's origin.
				if(swipeFingerId == -1)
				{
					swipeFingerId = touch.fingerId;
					startPos = touch.position;
				}
				break;

			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				// Releasing the tracked finger frees tracking for the next touch. Ending any other
				// finger changes nothing.
				if(touch.fingerId == swipeFingerId)
					swipeFingerId = -1;
				break;
				
			case TouchPhase.Moved:
				
				if(touch.fingerId != swipeFingerId)
					break;
				
				Vector2 swipeDelta = touch.position - startPos;

				// Ties count as horizontal. A drag leaning vertical does nothing but keeps its
				// tracking, so it can still fire if it later turns horizontal.
				if(Mathf.Abs(swipeDelta.x) >= Mathf.Abs(swipeDelta.y))
				{
					// Leftward drag, worked through: with minSwipeDist 50 and startPos.x 300, a
					// touch at x 240 with a y change of 10 gives -60. That is below -50, so
					// AnimCounter goes from 0 to 1 and KnockOut plays LedgeToCenter.
					if(touch.position.x - startPos.x < -minSwipeDist)
					{


						if(AnimCounter != 3)
						{

							AnimCounter += 1;
							if(AnimCounter == 1)
							{
								
								// The clip on the panel leaving the centre runs at speed 3, while
								// the other panels' clips run at speed 1.
								QuickRace.GetComponent<Animation>()["CenterToRedge"].normalizedTime = 0;
								QuickRace.GetComponent<Animation>()["CenterToRedge"].speed = 3f;
								KnockOut.GetComponent<Animation>()["LedgeToCenter"].normalizedTime = 0;
								KnockOut.GetComponent<Animation>()["LedgeToCenter"].speed = 1f;
								TimeTrial.GetComponent<Animation>()["LoutToEgde"].normalizedTime = 0;
								TimeTrial.GetComponent<Animation>()["LoutToEgde"].speed = 1f;
								comSoonText.SetActive(false);
								playBtn.SetActive(true);
								QuickRace.GetComponent<Animation>().Play("CenterToRedge",PlayMode.StopAll);
								KnockOut.GetComponent<Animation>().Play("LedgeToCenter",PlayMode.StopAll);
								TimeTrial.GetComponent<Animation>().Play("LoutToEgde",PlayMode.StopAll);
							}
							else if(AnimCounter == 2)
							{
								
								QuickRace.GetComponent<Animation>()["RedgeToOut"].normalizedTime = 0;
								QuickRace.GetComponent<Animation>()["RedgeToOut"].speed = 1f;
								KnockOut.GetComponent<Animation>()["CenterToRedge"].normalizedTime = 0;
								KnockOut.GetComponent<Animation>()["CenterToRedge"].speed = 3f;
								TimeTrial.GetComponent<Animation>()["LedgeToCenter"].normalizedTime = 0;
								TimeTrial.GetComponent<Animation>()["LedgeToCenter"].speed = 1f;
								CareeMode.GetComponent<Animation>()["LoutToEgde"].normalizedTime = 0;
								CareeMode.GetComponent<Animation>()["LoutToEgde"].speed = 1f;
								comSoonText.SetActive(true);
								playBtn.SetActive(false);
								QuickRace.GetComponent<Animation>().Play("RedgeToOut",PlayMode.StopAll);
								KnockOut.GetComponent<Animation>().Play("CenterToRedge",PlayMode.StopAll);
								TimeTrial.GetComponent<Animation>().Play("LedgeToCenter",PlayMode.StopAll);
								CareeMode.GetComponent<Animation>().Play("LoutToEgde",PlayMode.StopAll);
							}
							else if(AnimCounter == 3)
							{
								
								KnockOut.GetComponent<Animation>()["RedgeToOut"].normalizedTime = 0;
								KnockOut.GetComponent<Animation>()["RedgeToOut"].speed = 1f;
								TimeTrial.GetComponent<Animation>()["CenterToRedge"].normalizedTime = 0;
								TimeTrial.GetComponent<Animation>()["CenterToRedge"].speed = 3f;
								CareeMode.GetComponent<Animation>()["LedgeToCenter"].normalizedTime = 0;
								CareeMode.GetComponent<Animation>()["LedgeToCenter"].speed = 1f;
								KnockOut.GetComponent<Animation>().Play("RedgeToOut",PlayMode.StopAll);
								TimeTrial.GetComponent<Animation>().Play("CenterToRedge",PlayMode.StopAll);
								CareeMode.GetComponent<Animation>().Play("LedgeToCenter",PlayMode.StopAll);
								comSoonText.SetActive(true);
								playBtn.SetActive(false);
							}
							// CancelInvoke drops any glowActive still pending from an earlier
							// step, so the glow cannot return sooner than one second after this
							// step. A fresh timer is then set and the glow is hidden now.
							swipeFingerId = -1;
							CancelInvoke("glowActive");
							Invoke("glowActive",1f);
							glow.SetActive(false);
							ToGameMode.instance.wooshSoundFtn();
						}
							
						
						// Runs whether or not a step happened. A drag that passes the threshold at
						// an end position is used up and cannot fire later in the same touch.
						swipeFingerId = -1;
						
					}
					else if(touch.position.x - startPos.x > minSwipeDist)
					{	
						// A backward step undoes the forward step that reached the current index.
						// The same clips are set to normalizedTime 1 with negative speed, so they
						// play in reverse from their end. For example, stepping from 1 to 0 runs
						// KnockOut's LedgeToCenter at -3 and QuickRace's CenterToRedge at -1.
						if(AnimCounter != 0)
						{	
							AnimCounter -= 1;
							if(AnimCounter == 0)
							{
								QuickRace.GetComponent<Animation>()["CenterToRedge"].normalizedTime = 1;
								QuickRace.GetComponent<Animation>()["CenterToRedge"].speed = -1f;
								KnockOut.GetComponent<Animation>()["LedgeToCenter"].normalizedTime = 1;
								KnockOut.GetComponent<Animation>()["LedgeToCenter"].speed = -3f;
								TimeTrial.GetComponent<Animation>()["LoutToEgde"].normalizedTime = 1;
								TimeTrial.GetComponent<Animation>()["LoutToEgde"].speed = -1f;
								playBtn.SetActive(true);
								comSoonText.SetActive(false);
								QuickRace.GetComponent<Animation>().Play("CenterToRedge",PlayMode.StopAll);
								KnockOut.GetComponent<Animation>().Play("LedgeToCenter",PlayMode.StopAll);
								TimeTrial.GetComponent<Animation>().Play("LoutToEgde",PlayMode.StopAll);
							}
							else if(AnimCounter == 1)
							{
								
								QuickRace.GetComponent<Animation>()["RedgeToOut"].normalizedTime = 1;
								QuickRace.GetComponent<Animation>()["RedgeToOut"].speed = -1f;
								KnockOut.GetComponent<Animation>()["CenterToRedge"].normalizedTime = 1;
								KnockOut.GetComponent<Animation>()["CenterToRedge"].speed = -1f;
								TimeTrial.GetComponent<Animation>()["LedgeToCenter"].normalizedTime = 1;
								TimeTrial.GetComponent<Animation>()["LedgeToCenter"].speed = -3f;
								CareeMode.GetComponent<Animation>()["LoutToEgde"].normalizedTime = 1;
								CareeMode.GetComponent<Animation>()["LoutToEgde"].speed = -1f;
								comSoonText.SetActive(false);
								playBtn.SetActive(true);
								QuickRace.GetComponent<Animation>().Play("RedgeToOut",PlayMode.StopAll);
								KnockOut.GetComponent<Animation>().Play("CenterToRedge",PlayMode.StopAll);
								TimeTrial.GetComponent<Animation>().Play("LedgeToCenter",PlayMode.StopAll);
								CareeMode.GetComponent<Animation>().Play("LoutToEgde",PlayMode.StopAll);
							}
							else if (AnimCounter == 2)
							{
								
								KnockOut.GetComponent<Animation>()["RedgeToOut"].normalizedTime = 1;
								KnockOut.GetComponent<Animation>()["RedgeToOut"].speed = -1f;
								TimeTrial.GetComponent<Animation>()["CenterToRedge"].normalizedTime = 1;
								TimeTrial.GetComponent<Animation>()["CenterToRedge"].speed = -1f;
								CareeMode.GetComponent<Animation>()["LedgeToCenter"].normalizedTime = 1;
								CareeMode.GetComponent<Animation>()["LedgeToCenter"].speed = -3f;
								KnockOut.GetComponent<Animation>().Play("RedgeToOut",PlayMode.StopAll);
								TimeTrial.GetComponent<Animation>().Play("CenterToRedge",PlayMode.StopAll);
								CareeMode.GetComponent<Animation>().Play("LedgeToCenter",PlayMode.StopAll);
								comSoonText.SetActive(true);
								playBtn.SetActive(false);
							}
							swipeFingerId = -1;
							CancelInvoke("glowActive");
							Invoke("glowActive",1f);
							glow.SetActive(false);
							ToGameMode.instance.wooshSoundFtn();
							
						}
							
							
						swipeFingerId = -1;
						
					}
				}
				break;
			}
		}
	}
	/// <summary>
	/// Touches are handled first through swipe, then arrow-key releases. Both paths move the same
	/// AnimCounter, so a swipe and a key in the same frame can each take a step. LeftArrow matches
	/// a leftward swipe (forward) and RightArrow a rightward one (back).
	/// </summary>
	void Update()
	{
		swipe();
		if(Input.GetKeyUp(KeyCode.LeftArrow))
		{
			if(AnimCounter != 3)
			{
				ToGameMode.instance.wooshSoundFtn();
				CancelInvoke("glowActive");
				Invoke("glowActive",1f);
				glow.SetActive(false);
				AnimCounter += 1;
				if(AnimCounter == 1)
				{
										
					QuickRace.GetComponent<Animation>()["CenterToRedge"].normalizedTime = 0;
					QuickRace.GetComponent<Animation>()["CenterToRedge"].speed = 3f;
					KnockOut.GetComponent<Animation>()["LedgeToCenter"].normalizedTime = 0;
					KnockOut.GetComponent<Animation>()["LedgeToCenter"].speed = 1f;
					TimeTrial.GetComponent<Animation>()["LoutToEgde"].normalizedTime = 0;
					TimeTrial.GetComponent<Animation>()["LoutToEgde"].speed = 1f;
					QuickRace.GetComponent<Animation>().Play("CenterToRedge",PlayMode.StopAll);
					KnockOut.GetComponent<Animation>().Play("LedgeToCenter",PlayMode.StopAll);
					TimeTrial.GetComponent<Animation>().Play("LoutToEgde",PlayMode.StopAll);
					comSoonText.SetActive(false);
					playBtn.SetActive(true);
				}
				else if(AnimCounter == 2)
				{
					
					QuickRace.GetComponent<Animation>()["RedgeToOut"].normalizedTime = 0;
					QuickRace.GetComponent<Animation>()["RedgeToOut"].speed = 1f;
					KnockOut.GetComponent<Animation>()["CenterToRedge"].normalizedTime = 0;
					KnockOut.GetComponent<Animation>()["CenterToRedge"].speed = 3f;
					TimeTrial.GetComponent<Animation>()["LedgeToCenter"].normalizedTime = 0;
					TimeTrial.GetComponent<Animation>()["LedgeToCenter"].speed = 1f;
					CareeMode.GetComponent<Animation>()["LoutToEgde"].normalizedTime = 0;
					CareeMode.GetComponent<Animation>()["LoutToEgde"].speed = 1f;
					QuickRace.GetComponent<Animation>().Play("RedgeToOut",PlayMode.StopAll);
					KnockOut.GetComponent<Animation>().Play("CenterToRedge",PlayMode.StopAll);
					TimeTrial.GetComponent<Animation>().Play("LedgeToCenter",PlayMode.StopAll);
					CareeMode.GetComponent<Animation>().Play("LoutToEgde",PlayMode.StopAll);
					comSoonText.SetActive(true);
					playBtn.SetActive(false);
				}
				else if(AnimCounter == 3)
				{
					
					KnockOut.GetComponent<Animation>()["RedgeToOut"].normalizedTime = 0;
					KnockOut.GetComponent<Animation>()["RedgeToOut"].speed = 1f;
					TimeTrial.GetComponent<Animation>()["CenterToRedge"].normalizedTime = 0;
					TimeTrial.GetComponent<Animation>()["CenterToRedge"].speed = 3f;
					CareeMode.GetComponent<Animation>()["LedgeToCenter"].normalizedTime = 0;
					CareeMode.GetComponent<Animation>()["LedgeToCenter"].speed = 1f;
					KnockOut.GetComponent<Animation>().Play("RedgeToOut",PlayMode.StopAll);
					TimeTrial.GetComponent<Animation>().Play("CenterToRedge",PlayMode.StopAll);
					CareeMode.GetComponent<Animation>().Play("LedgeToCenter",PlayMode.StopAll);
					comSoonText.SetActive(true);
					playBtn.SetActive(false);
				}
			}
		}
		else if(Input.GetKeyUp(KeyCode.RightArrow))
		{
			if(AnimCounter != 0)
			{
				ToGameMode.instance.wooshSoundFtn();
				CancelInvoke("glowActive");
				Invoke("glowActive",1f);
				glow.SetActive(false);
				AnimCounter -= 1;
				if(AnimCounter == 0)
				{
					QuickRace.GetComponent<Animation>()["CenterToRedge"].normalizedTime = 1;
					QuickRace.GetComponent<Animation>()["CenterToRedge"].speed = -1f;
					KnockOut.GetComponent<Animation>()["LedgeToCenter"].normalizedTime = 1;
					KnockOut.GetComponent<Animation>()["LedgeToCenter"].speed = -3f;
					TimeTrial.GetComponent<Animation>()["LoutToEgde"].normalizedTime = 1;
					TimeTrial.GetComponent<Animation>()["LoutToEgde"].speed = -1f;
					comSoonText.SetActive(false);
					playBtn.SetActive(true);
					QuickRace.GetComponent<Animation>().Play("CenterToRedge",PlayMode.StopAll);
					KnockOut.GetComponent<Animation>().Play("LedgeToCenter",PlayMode.StopAll);
					TimeTrial.GetComponent<Animation>().Play("LoutToEgde",PlayMode.StopAll);
				}
				else if(AnimCounter == 1)
				{
					
					QuickRace.GetComponent<Animation>()["RedgeToOut"].normalizedTime = 1;
					QuickRace.GetComponent<Animation>()["RedgeToOut"].speed = -1f;
					KnockOut.GetComponent<Animation>()["CenterToRedge"].normalizedTime = 1;
					KnockOut.GetComponent<Animation>()["CenterToRedge"].speed = -1f;
					TimeTrial.GetComponent<Animation>()["LedgeToCenter"].normalizedTime = 1;
					TimeTrial.GetComponent<Animation>()["LedgeToCenter"].speed = -3f;
					CareeMode.GetComponent<Animation>()["LoutToEgde"].normalizedTime = 1;
					CareeMode.GetComponent<Animation>()["LoutToEgde"].speed = -1f;
					comSoonText.SetActive(false);
					playBtn.SetActive(true);
					QuickRace.GetComponent<Animation>().Play("RedgeToOut",PlayMode.StopAll);
					KnockOut.GetComponent<Animation>().Play("CenterToRedge",PlayMode.StopAll);
					TimeTrial.GetComponent<Animation>().Play("LedgeToCenter",PlayMode.StopAll);
					CareeMode.GetComponent<Animation>().Play("LoutToEgde",PlayMode.StopAll);
				}
				else if (AnimCounter == 2)
				{
					
					KnockOut.GetComponent<Animation>()["RedgeToOut"].normalizedTime = 1;
					KnockOut.GetComponent<Animation>()["RedgeToOut"].speed = -1f;
					TimeTrial.GetComponent<Animation>()["CenterToRedge"].normalizedTime = 1;
					TimeTrial.GetComponent<Animation>()["CenterToRedge"].speed = -1f;
					CareeMode.GetComponent<Animation>()["LedgeToCenter"].normalizedTime = 1;
					CareeMode.GetComponent<Animation>()["LedgeToCenter"].speed = -3f;
					KnockOut.GetComponent<Animation>().Play("RedgeToOut",PlayMode.StopAll);
					TimeTrial.GetComponent<Animation>().Play("CenterToRedge",PlayMode.StopAll);
					CareeMode.GetComponent<Animation>().Play("LedgeToCenter",PlayMode.StopAll);
					comSoonText.SetActive(true);
					playBtn.SetActive(false);
				}

			}
				
		}

	}

}
