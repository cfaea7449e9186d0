/*
 * Drives the main menu. On start it writes default PlayerPrefs values and applies the saved sound
 * and music volumes to the sliders, percentage labels and audio sources. Each overlay panel (help,
 * daily bonus, spin, store, ticket bundle, quit) is tracked by its own bool flag. The bottom bar
 * and the sound and music sub-panels open and close through legacy Animation clips, and their open
 * flags follow those clips. Pressing play sets playBtnClicked, which blocks most other buttons,
 * then a coroutine starts loading "SelectionScene 2" asynchronously. While it loads, Update draws
 * the progress on the loading bar and moves the car image, and Escape is ignored.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class MainMenuScript : MonoBehaviour
{
	public Transform maincamera;
	public policeCarMenu hideCars;
	public menuSoundManager soundManager;

	public GameObject ticketBundlePanel;
	public GameObject insufficientTicketPanel;
	public GameObject helpPanel;
	bool isTicketBundleActive,insufficientTicketActive,isHelpActive;
	public Text spinAmount;
	public Text soundText,musicText;
	public Transform soundPanel,musicPanel;
	public Transform spinBtn,spinAmountImage;

	public Slider soundSlider;
	public Slider musicSlider;

	private bool isBarOpen,isBarActive,soundPanelActive,musicPanelActive;
	private bool playBtnClicked;
	public Transform bottomBar;
	public AnimationClip openBar;
	public AnimationClip closeBar;
	public AnimationClip dailyBonusAnim;
    public AnimationClip spinAnim;
	public GameObject dailyBonusPanel, spinPanel, storePanel,spinGameObject,playPanel,loadingbarPanel,quitPanel;
	
	public AudioClip clickSound;
    bool soundBool, musicBool;
	bool QuitMenu;
	bool dailyBonus, spin, store;
	bool loadingbar;

	public Text cashText;
	public Text progressPercent;
	AsyncOperation async = null;
	public AudioSource bgMusic;
	public Image progressBar,dailyBonusImage;
	float progressPercentText;
	
    public Sprite bonusOn,bonusOff;
	string levelname;
	public bool turnBonusOn;
    public Image loadingBarFG;
    public Image carImage;
    float xPosition;
    /// <summary>
    /// With turnBonusOn set, shows the bonusOn sprite and plays the bonus animation; otherwise it
    /// stops the animation and restores zero rotation and unit scale, so the icon is not left at
    /// whatever pose the stopped clip had reached.
    /// </summary>
    public void resetbonusImage()
    {
        if (turnBonusOn)
        {
            dailyBonusImage.sprite = bonusOn;
            dailyBonusImage.animation.Play(dailyBonusAnim.name, PlayMode.StopAll);
        }
        else
        {
            dailyBonusImage.sprite = bonusOff;
			dailyBonusImage.transform.animation.Stop();
			dailyBonusImage.transform.localEulerAngles=Vector3.zero;
			dailyBonusImage.transform.localScale=new Vector3(1,1,1);
        }
    }
	/// <summary>
	/// Update calls this every frame, so the spin button's animation, badge and count follow the
	/// stored "tickets" value as soon as it changes; at zero tickets the badge is hidden and the
	/// button's scale is reset.
	/// </summary>
	public void resetSpinImage()
	{
		if(PlayerPrefs.GetInt("tickets") >0)
		{
			spinBtn.animation.Play(spinAnim.name,PlayMode.StopAll);
			spinAmountImage.gameObject.SetActive(true);
		}
		else
		{
			spinAmountImage.gameObject.SetActive(false);
			spinBtn.animation.Stop();
			spinBtn.localScale=new Vector3(1,1,1);
		}
		spinAmount.text=PlayerPrefs.GetInt("tickets").ToString();
	}
	// Use this for initialization
	void Start()
	{
        // The car image's starting x is kept as the base for its progress offset in Update.
        xPosition = carImage.rectTransform.anchoredPosition.x;
		Screen.sleepTimeout=SleepTimeout.NeverSleep;
		AudioListener.volume=1;
		if(!PlayerPrefs.GetString("bundlePurchase").Equals("true"))
		{
		}
		isBarOpen=false;
		isHelpActive=false;
		isTicketBundleActive=false;
		insufficientTicketActive=false;
		soundPanelActive=musicPanelActive=false;
		playBtnClicked=false;
		dailyBonus=spin=store=false;
		loadingbar=false;
		// Defaults are written only for missing keys: 3 lives, 2 tickets, and full volume (1) for
		// sound and music.
		if(!PlayerPrefs.HasKey("Life"))
		{
			PlayerPrefs.SetInt("Life",3);
		}
		if(!PlayerPrefs.HasKey("tickets"))
		{
			PlayerPrefs.SetInt("tickets",2);
		}
		if(!PlayerPrefs.HasKey("soundValue"))
		{
			PlayerPrefs.SetFloat("soundValue",1);
		}
		if(!PlayerPrefs.HasKey("musicValue"))
		{
			PlayerPrefs.SetFloat("musicValue",1);
			PlayerPrefs.Save();
		}
		// Volumes are stored as 0 to 1 and shown as whole percentages; for example, 0.756 becomes
		// 75.6, and the int cast truncates it to "75%".
		soundText.text=((int)(PlayerPrefs.GetFloat("soundValue")*100)).ToString()+"%";
		// The AudioSource on this object plays the click sounds and uses soundValue; bgMusic uses
		// musicValue instead.
		transform.audio.volume=PlayerPrefs.GetFloat("soundValue");
		soundSlider.value =PlayerPrefs.GetFloat("soundValue");
		musicText.text=((int)(PlayerPrefs.GetFloat("musicValue")*100)).ToString()+"%";
		bgMusic.volume=PlayerPrefs.GetFloat("musicValue");
		musicSlider.value =PlayerPrefs.GetFloat("musicValue");
		bgMusic.Play();
		AdsManager.ShowBanner();
		AdsManager.ShowAdmobInterstitial();
	}
	/// <summary>
	/// Slider callback: stores the new value and saves it first, then applies the stored value to
	/// the music source and its label.
	/// </summary>
	public void manageMusicFtn()
	{
		PlayerPrefs.SetFloat("musicValue",musicSlider.value);
		PlayerPrefs.Save();
		bgMusic.volume=PlayerPrefs.GetFloat("musicValue");
		musicText.text=((int)(PlayerPrefs.GetFloat("musicValue")*100)).ToString()+"%";
	}
	public void manageSoundFtn()
	{
		PlayerPrefs.SetFloat("soundValue",soundSlider.value);
		PlayerPrefs.Save();
		transform.audio.volume=PlayerPrefs.GetFloat("soundValue");
		// soundManager is told to refresh only after the new soundValue has been saved.
		soundManager.resetSounds();
		soundText.text=((int)(PlayerPrefs.GetFloat("soundValue")*100)).ToString()+"%";
	}
	/// <summary>
	/// The sound and music sub-panels are exclusive: opening one plays the other's close clip
	/// first, and a second press on the same button plays its own close clip.
	/// </summary>
	public void soundPanelFtn()
	{
		if(musicPanelActive)
		{
			musicPanel.animation.Play("musicClose",PlayMode.StopAll);
		}
		musicPanelActive=false;
		if(soundPanelActive==false)
		{
			soundPanel.animation.Play("soundOpen",PlayMode.StopAll);
		}
		else
		{
			soundPanel.animation.Play("soundClose",PlayMode.StopAll);
		}
		soundPanelActive=!soundPanelActive;
	}
	public void musicPanelFtn()
	{
		if(soundPanelActive)
		{
			soundPanel.animation.Play("soundClose",PlayMode.StopAll);
		}
		soundPanelActive=false;
		if(musicPanelActive==false)
		{
			musicPanel.animation.Play("musicOpen",PlayMode.StopAll);
		}
		else
		{
			musicPanel.animation.Play("musicClose",PlayMode.StopAll);
		}
		musicPanelActive=!musicPanelActive;
	}
	/// <summary>
	/// Close clips are played only for sub-panels flagged open, so a panel that is already closed
	/// does not replay its close animation.
	/// </summary>
	void closeAddiationalPanel()
	{
		if(musicPanelActive)
		{
			musicPanel.animation.Play("musicClose",PlayMode.StopAll);
		}
		musicPanelActive=false;
		if(soundPanelActive)
		{
			soundPanel.animation.Play("soundClose",PlayMode.StopAll);
		}
		soundPanelActive=false;
	}
	public void shareFtn()
	{
		closeAddiationalPanel();
	}
	public void moreFtn()
	{
		closeAddiationalPanel();
	}
	public void helpFtn()
	{
		closeAddiationalPanel();
		// An open bottom bar is closed first; closeBarFtn also deactivates it once its close clip
		// has finished.
		if(isBarActive)
		{
			closeBarFtn();	
		}
		isHelpActive=true;
		helpPanel.SetActive(true);
		if(!PlayerPrefs.GetString("bundlePurchase").Equals("true"))
		{
		}
	}
	public void closeHelpFtn()
	{
		// showBar reactivates the bar that the help panel hid when it opened.
		showBar();
		isHelpActive=false;
		helpPanel.SetActive(false);
		if(!PlayerPrefs.GetString("bundlePurchase").Equals("true"))
		{
		}
	}
	public void dailyFtnPanel()
	{
		closeAddiationalPanel();
		if(isBarActive)
		{
			closeBarFtn();	
		}
		dailyBonus=true;
		dailyBonusPanel.SetActive(true);
	}
	public void closedailyFtnPanel()
	{
		dailyBonus=false;
		dailyBonusPanel.SetActive(false);
		showBar();
	}
	/// <summary>
	/// Ignored once play has been pressed. The spin view stops the camera animation and hides the
	/// cars, and closespinPanelFtn reverses each of these steps.
	/// </summary>
	public void spinPanelFtn()
	{
		if(!playBtnClicked)
		{
			if(isBarActive)
			{
				closeBarFtn();	
			}
			else
			{
				// When the bar is not open there is no close clip to wait for, so it is hidden at
				// once.
				hideBar();
			}
			spin=true;
			spinPanel.SetActive(true);
			playPanel.SetActive(false);
			spinGameObject.SetActive(true);
			maincamera.animation.Stop();
			hideCars.hideCars();
			if(!PlayerPrefs.GetString("bundlePurchase").Equals("true"))
			{
			}
		}
	}
	public void closespinPanelFtn()
	{
		spin=false;
		spinPanel.SetActive(false);
		playPanel.SetActive(true);
		showBar();
		spinGameObject.SetActive(false);
		hideCars.showCars();
		maincamera.animation.Play();
		if(!PlayerPrefs.GetString("bundlePurchase").Equals("true"))
		{
		}
	}
	public void storeFtn()
	{
		if(!playBtnClicked)
		{
			if(isBarActive)
			{
				closeBarFtn();	
			}
			store=true;
			storePanel.SetActive(true);
		}
	}
	public void closeStoreFtn()
	{
		store=false;
		storePanel.SetActive(false);
		showBar();
	}
	/// <summary>
	/// Waits 3 seconds and then schedules startScene 1 second later, so loading begins about 4
	/// seconds after play is pressed.
	/// </summary>
	public IEnumerator showAdCoroutine()
	{
		yield return new WaitForSeconds(3.0f);
		print("inside");
		
		
		if(!PlayerPrefs.GetString("bundlePurchase").Equals("true"))
		{
		}
		Invoke("startScene",1.0f);
	}
	void startScene()
	{
		async=Application.LoadLevelAsync("SelectionScene 2");
		levelname = "SelectionScene 2";
		// Setting loadingbar makes Update draw load progress and ignore Escape.
		loadingbar=true;
	}
	public void playFtn()
	{
		if(!playBtnClicked)
		{
			if(isBarActive)
			{
				print ("close bar");
				closeBarFtn();
			}
			// clickFtn runs before playBtnClicked is set, because clickFtn only plays its sound
			// while that flag is false; nothing in this script clears the flag afterwards.
			clickFtn();
			loadingbarPanel.SetActive(true);
			playBtnClicked=true;
			StartCoroutine("showAdCoroutine");
			
			if(!PlayerPrefs.GetString("bundlePurchase").Equals("true"))
			{
			}
		}
	}
	/// <summary>
	/// Plays the close clip without scheduling hideBar, so unlike closeBarFtn the bar object stays
	/// active.
	/// </summary>
	public void closeBottomBarOnRect()
	{
		closeAddiationalPanel();
		if(isBarOpen)
		{
			isBarActive=false;
			bottomBar.animation.Play(closeBar.name,PlayMode.StopAll);	
			isBarOpen=!isBarOpen;
		}
	}
	void closeBarFtn()
	{
		if(musicPanelActive)
		{
			musicPanel.animation.Play("musicClose",PlayMode.StopAll);
		}
		musicPanelActive=false;
		if(soundPanelActive)
		{
			soundPanel.animation.Play("soundClose",PlayMode.StopAll);
		}
		soundPanelActive=false;
		
		isBarActive=false;
		bottomBar.animation.Play(closeBar.name,PlayMode.StopAll);	
		// hideBar is delayed by the clip length so the close animation is seen before the bar is
		// deactivated.
		Invoke("hideBar",closeBar.length);
		isBarOpen=!isBarOpen;
	}
	void hideBar()
	{
		bottomBar.gameObject.SetActive(false);
	}
	void showBar()
	{
		bottomBar.gameObject.SetActive(true);
		// Every reopening returns the bar to the fixed anchored position (-196, 39).
		bottomBar.GetComponent<Image>().rectTransform.anchoredPosition=new Vector3(-196,39,0);
	
	}
	/// <summary>
	/// Toggles the bar. Closing also closes any open sub-panel, and opening is refused once play
	/// has been pressed.
	/// </summary>
	public void bottomBarFtn()
	{
		if(isBarOpen)
		{
			if(musicPanelActive)
			{
				musicPanel.animation.Play("musicClose",PlayMode.StopAll);
			}
			musicPanelActive=false;
			if(soundPanelActive)
			{
				soundPanel.animation.Play("soundClose",PlayMode.StopAll);
			}
			soundPanelActive=false;
			isBarActive=false;
			bottomBar.animation.Play(closeBar.name,PlayMode.StopAll);
		}	
		else
		{
			if(!playBtnClicked)
			{
				isBarActive=true;
				bottomBar.animation.Play(openBar.name,PlayMode.StopAll);
			}
		}
		isBarOpen=!isBarOpen;
	}
	public void clickFtn()
	{
		if(!playBtnClicked)
		transform.audio.PlayOneShot(clickSound);
	}
	
	// Update is called once per frame
	void Update()
	{
		if(loadingbar)
		{
            // Fill and car offset both follow load progress; for example, a progress of 0.5 gives
            // a half-filled bar and moves the car to xPosition + 300.
            loadingBarFG.fillAmount = async.progress;
            carImage.rectTransform.anchoredPosition = new Vector3(xPosition + (async.progress * 600f), carImage.rectTransform.anchoredPosition.y, 0);
		}
		resetSpinImage();
		// The "n0" format adds group separators with no decimals, so 12500 shows as "$12,500"
		// under a culture whose separator is a comma.
		cashText.text="$"+PlayerPrefs.GetInt("cash").ToString("n0");
		if (Input.GetKeyDown(KeyCode.Escape) && !loadingbar)
		{
			backBtnFtn();
		}
		if(loadingbar)
		{
			LoadALevel(levelname);
		}
	}
	IEnumerator LoadALevel(string levelName)
	{
		async =  Application.LoadLevelAsync (levelName);
		yield return async;
	}

	public void openTicketBundleFtn()
	{
		isTicketBundleActive=true;
		ticketBundlePanel.SetActive(true);
		insufficientTicketPanel.SetActive(false);
		insufficientTicketActive=false;
	}
	public void openInsufficientTicketFtn()
	{
		insufficientTicketPanel.SetActive(true);
		insufficientTicketActive=true;
	}
	public void closeInsufficientTicketFtn()
	{
		insufficientTicketPanel.SetActive(false);
		insufficientTicketActive=false;
	}
	/// <summary>
	/// Each press closes at most one layer, in this order: help, insufficient tickets, ticket
	/// bundle, daily bonus, spin, store. Only when none of these is open does it toggle the quit
	/// panel; showing that panel closes the bar, calls the ads manager and mutes all audio through
	/// AudioListener.volume.
	/// </summary>
	public void backBtnFtn()
	{
		if(!loadingbar)
		{
			if(isHelpActive)
			{
				closeHelpFtn();
			}
			else if(insufficientTicketActive)
			{
				closeInsufficientTicketFtn();	
			}
			else if(isTicketBundleActive)
			{
				isTicketBundleActive=false;
				ticketBundlePanel.SetActive(false);
			}
			else if(dailyBonus)
			{
				closedailyFtnPanel();
			}
			else if(spin)
			{
				closespinPanelFtn();
			}
			else if(store)
			{
				closeStoreFtn();
			}
			else
			{
				QuitMenu=!QuitMenu;
				if(QuitMenu)
				{
					if(isBarOpen)
					{
						closeBarFtn();
					}
					AdsManager.Showunity();
					quitPanel.SetActive(true);
					AudioListener.volume=0;
				}
				else
				{
					quitPanel.SetActive(false);
					showBar();
					Time.timeScale=1;
					AudioListener.volume=1;	
				}
			}
		}
	}
	/// <summary>
	/// Does the same as the quit panel's second toggle, plus a click sound, and clears QuitMenu so
	/// that the next Escape opens the quit panel again.
	/// </summary>
	public void NoQuit ()
	{
			showBar ();
			quitPanel.SetActive (false);
			QuitMenu = false;
			audio.PlayOneShot (clickSound);
			
			Time.timeScale = 1f;
			AudioListener.volume=1;
	}
	public void YesQuit ()
	{
		audio.PlayOneShot (clickSound);
		Application.Quit ();
	}


}
