/*
 * Drives the in-game HUD and end-of-run screens: it switches between the gameplay, pause, revive,
 * game-over and level-clear panels, swaps which of two cameras is active, and sets the time scale
 * and global audio volume. A level clear runs in steps: levelClearFtn, then timeSet 2 seconds
 * later, then timeScaleSet 0.75 seconds after that, which freezes time. nextFtn advances the saved
 * level, adds the run's score to the saved cash and starts an async scene load, whose progress
 * Update draws on the loading bar. State is shared through static fields of translate and
 * scoreScript and through PlayerPrefs keys.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GUIControl : MonoBehaviour {

	public GameObject nextLevelPanel;
	private AsyncOperation async;
	private bool loadingbar;
	public Image loadingBarFG;
	public Image carLoadingBar;
	public Transform bgMusic;
	public Transform rewardGameObject;
	public GameObject gameOverPanel, warningText,gamePlayPanel,PausePanel,revivePanel, levelClearPanel, statsPanel;
	public Text reviveKeys,cash,distanceCovered,nearMiss,collisions,reward;
	private float xPosition;
	public GameObject UICamera, maincamera;
	public bool rewardAnim;
	public GameObject level3LevelCLear, level1LevelCLear;
	public Image levelNameBG,levelDescriptionBG;
	public Sprite[] levelDescription,levelName;
	private string level;
	void Start () {
		AdsManager.ShowBanner();

		// The car image's starting x is cached so its later position is measured from here rather
		// than from wherever it has moved to.
		xPosition = carLoadingBar.rectTransform.anchoredPosition.x;
		nextLevelPanel.SetActive(false);
		loadingbar = false;
		rewardAnim = false;
				// Time.timeScale is global and survives scene loads, so it is reset here after a
				// pause or level clear set it to 0.
				Time.timeScale = 1;
		AudioListener.volume=1;
		// GetFloat returns 0 for a missing key, so music is silent until "musicValue" has been
		// saved.
		bgMusic.audio.volume =PlayerPrefs.GetFloat("musicValue");
		bgMusic.audio.Play();
		maincamera.SetActive(true);
		UICamera.SetActive(false);
	}
	public void OpenstatPanel(){
		statsPanel.SetActive(true);
		cash.text = "$"+scoreScript.score;
		nearMiss.text = scoreScript.numberOfNearMiss.ToString();
		collisions.text = scoreScript.noOfCollisions.ToString();
		// The distance is divided by 1000 and labelled in km, so 2500 shows as "2.5 Km".
		distanceCovered.text = (scoreScript.distanceCovered/1000f) + " Km";
		reward.text = scoreScript.reward.ToString();


	}
	void Update () {
	// Escape returns to scene index 0 only once translate.startGame is set, and time is restored
	// first because the game may be paused.
	if (Input.GetKeyDown(KeyCode.Escape)&&translate.startGame) {
			Time.timeScale = 1;
			Application.LoadLevel(0);
		}
			if (loadingbar) {
			LoadALevel(level);
			// The fill follows the load progress, and the car moves up to 600 units right of its
			// start; a progress of 0.25 shifts it by 150.
			loadingBarFG.fillAmount = (async.progress);
			carLoadingBar.rectTransform.anchoredPosition = new Vector3 (xPosition + (async.progress) * 600f, carLoadingBar.rectTransform.anchoredPosition.y, 0);
		}

   
	}
	IEnumerator LoadALevel(string levelName)
	{
		async = Application.LoadLevelAsync (levelName);
		yield return async;
	}

	public void reviveFtn(){
		UICamera.SetActive(true);
		maincamera.SetActive(false);
		gameOverPanel.SetActive(true);
		reviveKeys.text = PlayerPrefs.GetInt ("Life").ToString () + "x";
				// Time is halved rather than stopped, so play slows behind the revive screen while
				// all audio is muted.
				Time.timeScale = 0.5f;
		AudioListener.volume=0;
	
		warningText.SetActive(false);
		gamePlayPanel.SetActive(false);

	}
	public void gameOverFtn(){
		print ("dddd");
		revivePanel.SetActive(false);
		AudioListener.volume=0;
		UICamera.SetActive(true);
		maincamera.SetActive(false);
		gameOverPanel.SetActive(true);
		AdsManager.ShowAdmobInterstitial();
		warningText.SetActive(false);
		gamePlayPanel.SetActive(false);

	}
	public void levelClearFtn(){
		// This runs only in "Levels" mode. Finishing level n sets "level{n+1}Unlocked" to "true"
		// for n from 1 to 7, and any other value unlocks nothing.
		if (PlayerPrefs.GetString ("Mode").Equals ("Levels")) {

			if(PlayerPrefs.GetInt("levels")==1){

				PlayerPrefs.SetString("level2Unlocked","true");
			}else if(PlayerPrefs.GetInt("levels")==2){
				
				PlayerPrefs.SetString("level3Unlocked","true");
			}else if(PlayerPrefs.GetInt("levels")==3){
				
				PlayerPrefs.SetString("level4Unlocked","true");
			}else if(PlayerPrefs.GetInt("levels")==4){
				
				PlayerPrefs.SetString("level5Unlocked","true");
			}else if(PlayerPrefs.GetInt("levels")==5){
				
				PlayerPrefs.SetString("level6Unlocked","true");
			}else if(PlayerPrefs.GetInt("levels")==6){
				
				PlayerPrefs.SetString("level7Unlocked","true");
			}else if(PlayerPrefs.GetInt("levels")==7){
				
				PlayerPrefs.SetString("level8Unlocked","true");
			}
		}

		translate.levelClear = true;
		// Invoke runs on scaled time, which still flows here, so the panel appears 2 seconds after
		// the clear.
		Invoke("timeSet",2);
	}
	private void timeSet(){
		translate.gameMode = "LevelClear";
	gamePlayPanel.SetActive(false);
	levelClearPanel.SetActive(true);

		UICamera.SetActive(true);
		AdsManager.ShowAdmobInterstitial();
		// Levels below 8 show level1LevelCLear, and level 8 or higher shows level3LevelCLear.
		if(PlayerPrefs.GetInt("levels")<8){

			level1LevelCLear.SetActive(true);
		}else{
			level3LevelCLear.SetActive(true);
		}
		Invoke("timeScaleSet",0.75f);
		// The reward object is shown only when the run's reward is 1000 or more.
		if(scoreScript.reward>=1000){
			rewardGameObject.gameObject.SetActive(true);
		}
		AudioListener.volume=0;
	}

	private void timeScaleSet(){
		Time.timeScale = 0;
	}
	public void nextFtn(){
		levelClearPanel.SetActive(false);
		nextLevelPanel.SetActive(true);

		// The sprites are chosen before "levels" is advanced, so level 1 shows element 0.
		if(PlayerPrefs.GetInt("levels")==1){
			
			levelNameBG.sprite = levelName[0];
			levelDescriptionBG.sprite = levelDescription[0];
		}else if(PlayerPrefs.GetInt("levels")==2){
			
			levelNameBG.sprite = levelName[1];
			levelDescriptionBG.sprite = levelDescription[1];
		}else if(PlayerPrefs.GetInt("levels")==3){
			
			levelNameBG.sprite = levelName[2];
			levelDescriptionBG.sprite = levelDescription[2];
		}else if(PlayerPrefs.GetInt("levels")==4){
			
			levelNameBG.sprite = levelName[3];
			levelDescriptionBG.sprite = levelDescription[3];
		}else if(PlayerPrefs.GetInt("levels")==5){
			
			levelNameBG.sprite = levelName[4];
			levelDescriptionBG.sprite = levelDescription[4];
		}else if(PlayerPrefs.GetInt("levels")==6){
			
			levelNameBG.sprite = levelName[5];
			levelDescriptionBG.sprite = levelDescription[5];
		}else if(PlayerPrefs.GetInt("levels")==7){
			
			levelNameBG.sprite = levelName[6];
			levelDescriptionBG.sprite = levelDescription[6];
		}

		// This advances "levels" by one, from 1–7 to 2–8; any other value stays as it is.
		if(PlayerPrefs.GetInt("levels")==1){
			
			PlayerPrefs.SetInt("levels",2);
		}else if(PlayerPrefs.GetInt("levels")==2){
			
			PlayerPrefs.SetInt("levels",3);
		}else if(PlayerPrefs.GetInt("levels")==3){
			
			PlayerPrefs.SetInt("levels",4);
		}else if(PlayerPrefs.GetInt("levels")==4){
			
			PlayerPrefs.SetInt("levels",5);
		}else if(PlayerPrefs.GetInt("levels")==5){
			
			PlayerPrefs.SetInt("levels",6);
		}else if(PlayerPrefs.GetInt("levels")==6){
			
			PlayerPrefs.SetInt("levels",7);
		}else if(PlayerPrefs.GetInt("levels")==7){
			
			PlayerPrefs.SetInt("levels",8);
		}
		// The run's score is added to the saved cash, as restartFtn and menuFtn also do.
		PlayerPrefs.SetInt("cash",PlayerPrefs.GetInt("cash")+scoreScript.score);
		PlayerPrefs.Save();

		// This test reads the already advanced value, so a new level below 7 loads "scene" and 7
		// or higher loads "scene 1".
		if(PlayerPrefs.GetInt("levels")<7){
			
			level	="scene";
		}else{
			
			level	="scene 1";
		}
			async = Application.LoadLevelAsync (level);
		// From now on Update redraws the loading bar every frame.
		loadingbar = true;
	}
	public void restartFtn(){
		PlayerPrefs.SetInt("cash",PlayerPrefs.GetInt("cash")+scoreScript.score);
		PlayerPrefs.Save();
		Application.LoadLevel(Application.loadedLevel);
	}
	public void menuFtn(){
		PlayerPrefs.SetInt("cash",PlayerPrefs.GetInt("cash")+scoreScript.score);
		PlayerPrefs.Save();
		Application.LoadLevel("SelectionScene 2");
	}
	public void resumeFtn(){
		PausePanel.SetActive(false);
		statsPanel.SetActive(false);
				translate.gameMode = "Play";
		Time.timeScale =1;
		AudioListener.volume=1;

	}

	public void Paused(){
		// Pausing works only from "Play", so it does nothing during a level clear or when the game
		// is already paused.
		if (translate.gameMode == "Play") {
						translate.gameMode = "Pause";
						PausePanel.SetActive (true);
		
						UICamera.SetActive (true);
						AdsManager.ShowAdmobInterstitial ();


						Time.timeScale = 0;
						AudioListener.volume = 0;
				}
	}
}
