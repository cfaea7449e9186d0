/*
 * Drives a menu screen that walks the player through three stages: picking a car, picking a game
 * mode with a one-way or two-way option, then picking a career level or a track. The carSelected
 * and modeSelected flags record the current stage. playBtnFtn moves forward a stage and backBtnFtn
 * moves back, and panels swap through Invoke calls timed to the lengths of the animation clips.
 * Progress is kept in PlayerPrefs: cash, mode, way, level and track, plus string flags such as
 * "<name>Purchased" and "level<N>Unlocked". A purchase drains the stored cash step by step in
 * FixedUpdate. Pressing play starts an async scene load whose progress Update draws on two loading
 * bars.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Holoville.HOTween;

public class carSelectionScript : MonoBehaviour {

	/// <summary>
	/// Popup shown when buyFtn finds too little cash. insufficientCashActive is the first thing
	/// backBtnFtn checks, so back closes this popup before doing anything else.
	/// </summary>
	public GameObject insufficientCashPanel;
	bool insufficientCashActive = false;

	public AnimationClip changeCarSpecs;
	public AnimationClip changeCarImages;
	public AnimationClip startCarSpecs;
	public AnimationClip startCarImages;
	public Image carImage;
	public Image specs;
	public AnimationClip levelNamesAnim;
	public AnimationClip envEnd;
	public Transform bgCareer;
	public Transform envTracks;
	public Sprite[] carImages;
	public Sprite[] carSpecs;
	public Sprite[] levelNames;
	public Sprite[] levelDescription;
	public Image levelName;
	public Image levelDescrip;

	public AnimationClip wayEndAnimation;
	public AnimationClip wayAnimationStart;

	public AnimationClip modeStartAnim;
	public AnimationClip modeEndAnim;

	public Text cashText;
	public Text priceText;

	/// <summary>
	/// Both bars are filled from the same async operation every frame. LoadScene shows only one of
	/// their panels, chosen by mode.
	/// </summary>
	public Image LoadingBar;
	public Image loadingBarCareer;
	public GameObject percentBG;
	public GameObject careerpercentBG;
	public GameObject carShopPanel;

	/// <summary>
	/// Reset to false in Awake. While it is true, Update calls LoadALevel with levelname each
	/// frame.
	/// </summary>
	public static bool loadingbar = false;

	/// <summary>
	/// Second in backBtnFtn's priority order, after the insufficient-cash popup.
	/// </summary>
	private bool isBundleActive = false;

	/// <summary>
	/// Set by LoadScene. Once it is non-null, Update reads its progress every frame.
	/// </summary>
	private AsyncOperation async;
	/// <summary>
	/// Starting local x of the percent markers, captured in Awake. Update slides each marker right
	/// from here, by up to 570 units on the plain bar and 170 on the career bar.
	/// </summary>
	private float xPosition;
	private float xPositionCareer;

	public GameObject[] cars;

	/// <summary>
	/// Set when a scene load starts so that a second press cannot start another. It also stops
	/// Escape from running the back button during the load.
	/// </summary>
	private bool playClicked = false;

	/// <summary>
	/// Together these give the stage: both false is the car shop, carSelected alone is the mode
	/// stage, and both true is level or track selection.
	/// </summary>
	private bool carSelected = false;
	private bool modeSelected = false;

	/// <summary>
	/// Static index into cars, carImages and carSpecs, so its value outlives this component between
	/// scene loads. The next and previous buttons hide at 4 and 0, which keeps it in 0..4.
	/// </summary>
	public static int counter;
	public GameObject previousBtn;
	public GameObject nextBtn;
	public GameObject playBtn;
	public GameObject buyBtn;
	EventSystem eventSystem;
	public GameObject envSelectionPanel;
	public GameObject loadingBarPanel;
	public GameObject loadingBarCareerPanel;
	public GameObject lockBtn;
	public GameObject carplaybtn;
	public GameObject gameModePanel;
	public GameObject oneWayPanel;
	public GameObject levelSelectionPanel;
	public GameObject modeAnimPanel;

	public GameObject bundlePanel;

	string price;
	/// <summary>
	/// Target balance that countCashDown drains the stored cash toward after a purchase.
	/// </summary>
	int updatedCash;
	/// <summary>
	/// Prefix of the "&lt;name&gt;Purchased" key that buyFtn writes and checkCarPrice reads. It
	/// holds a car GameObject's name, or "desert" or "hill" once checkTrackPrice has run.
	/// </summary>
	string selectedObjectName;
	string levelname;
	string cashString;
	/// <summary>
	/// While true, FixedUpdate keeps calling countCashDown. countCashDown clears it once the target
	/// is reached.
	/// </summary>
	bool startCounter;

	/// <summary>
	/// playWayEnd is true while the way panel is shown and still owes its end animation.
	/// playWayStart says whether the current mode uses the way panel at all.
	/// </summary>
	bool playWayEnd = false;
	bool playWayStart = false;

	/// <summary>
	/// One-shot gate for the way start animation in playWayAnimation. Awake and Career reset it.
	/// </summary>
	bool playAnimBool = true;
	/// <summary>
	/// Whether the selected track is owned. Outside career mode, play only proceeds when it is
	/// true.
	/// </summary>
	bool envPurchased = false;

	/// <summary>
	/// At most one glow bar in each array is lit through the manage functions. checkTrackPrice
	/// reads which glowBarEnv entry is active to know the selected track.
	/// </summary>
	public GameObject[] glowBarCareer;
	public GameObject[] glowBarEnv;

	public GameObject watchVideoBtn;

	void Awake(){

		AdsManager.ShowBanner ();
		AdsManager.ShowAdmobInterstitial ();

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Time.timeScale = 1;
		AudioListener.volume = 1;

		playWayStart = false;
		playAnimBool = true;

		// Defaults are written only when a key is missing, so earlier choices survive a relaunch.
		if(!PlayerPrefs.HasKey("Mode")){
			PlayerPrefs.SetString("Mode","Levels");
		}

		if(!PlayerPrefs.HasKey("Way")){
			PlayerPrefs.SetString("Way","oneWay");
			}

		if(!PlayerPrefs.HasKey("levels")){
			PlayerPrefs.SetInt("levels",1);
		}


		if(!PlayerPrefs.HasKey("tracks")){
			PlayerPrefs.SetInt("tracks",0);
		}

		// The first car, the first track and the first level are free, so their flags are forced
		// on every launch.
		PlayerPrefs.SetString("orangeCarPurchased","true");
		PlayerPrefs.SetString("chowkPurchased","true");
		PlayerPrefs.SetString("level1Unlocked","true");

		priceText.text = "Free";

		playClicked = false;

		eventSystem = EventSystem.current;

		loadingbar = false;

		// Captured before any Update call, because Update moves these markers.
		xPosition = percentBG.transform.localPosition.x;
		xPositionCareer = careerpercentBG.transform.localPosition.x;

		// Must run after the defaults above, because setTextures reads those keys.
		setTextures ();


		if (!PlayerPrefs.GetString("bundlePurchase").Equals("true")) 
		{
		}
	}

	/// <summary>
	/// Rebuilds every stage's visuals from the saved prefs. It reuses the same arrow-button rule as
	/// changeCarFtn and then shows the car at counter.
	/// </summary>
	void setTextures(){

		nextBtn.SetActive (true);
		previousBtn.SetActive (true);
		if (counter < 1) 
		{
			previousBtn.SetActive (false);
		}
		if(counter>=4)
		{
			nextBtn.SetActive(false);
		}

		selectedCarFtn ();

		if(PlayerPrefs.GetString("Way").Equals("oneWay")){
			oneWayPanel.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(true);
			oneWayPanel.transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(false);
		}
		else{
			oneWayPanel.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(false);
			oneWayPanel.transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(true);
		}


		// Any mode other than "Levels" or "endless" is shown as the third mode. Every non-career
		// mode sets playWayStart so the way panel animates in later.
		if(PlayerPrefs.GetString("Mode").Equals("Levels")){
			playWayStart = false;
			modeAnimPanel.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(true);
			modeAnimPanel.transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(false);
			modeAnimPanel.transform.GetChild(2).transform.GetChild(0).gameObject.SetActive(false);
		}
		else if(PlayerPrefs.GetString("Mode").Equals("endless")){
			playWayStart = true;
			modeAnimPanel.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(false);
			modeAnimPanel.transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(true);
			modeAnimPanel.transform.GetChild(2).transform.GetChild(0).gameObject.SetActive(false);
		}
		else{
			playWayStart = true;
			modeAnimPanel.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(false);
			modeAnimPanel.transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(false);
			modeAnimPanel.transform.GetChild(2).transform.GetChild(0).gameObject.SetActive(true);
		}

		// "levels" N lights glow bar N-1 and shows sprites N-1. Values outside 1..8 leave them as
		// they are. Unlike manageGlowBarCareer, this only switches a bar on and never clears the
		// others.
		if(PlayerPrefs.GetInt("levels")==1){
			levelName.sprite = levelNames[0];
			levelDescrip.sprite = levelDescription[0];
			glowBarCareer[0].SetActive(true);
		}
		else if(PlayerPrefs.GetInt("levels")==2){
			levelName.sprite = levelNames[1];
			levelDescrip.sprite = levelDescription[1];
			glowBarCareer[1].SetActive(true);
		}
		else if(PlayerPrefs.GetInt("levels")==3){
			levelName.sprite = levelNames[2];
			levelDescrip.sprite = levelDescription[2];
			glowBarCareer[2].SetActive(true);
		}
		else if(PlayerPrefs.GetInt("levels")==4){
			levelName.sprite = levelNames[3];
			levelDescrip.sprite = levelDescription[3];
			glowBarCareer[3].SetActive(true);
		}
		else if(PlayerPrefs.GetInt("levels")==5){
			levelName.sprite = levelNames[4];
			levelDescrip.sprite = levelDescription[4];
			glowBarCareer[4].SetActive(true);
		}
		else if(PlayerPrefs.GetInt("levels")==6){
			levelName.sprite = levelNames[5];
			levelDescrip.sprite = levelDescription[5];
			glowBarCareer[5].SetActive(true);
		}
		else if(PlayerPrefs.GetInt("levels")==7){
			levelName.sprite = levelNames[6];
			levelDescrip.sprite = levelDescription[6];
			glowBarCareer[6].SetActive(true);
		}
		else if(PlayerPrefs.GetInt("levels")==8){
			levelName.sprite = levelNames[7];
			levelDescrip.sprite = levelDescription[7];
			glowBarCareer[7].SetActive(true);
		}

		// Track 0 only ever sets envPurchased to true, because Awake forces chowkPurchased on.
		// Tracks 1 and 2 follow their saved flags.
		if(PlayerPrefs.GetInt("tracks")==0){
			if(PlayerPrefs.GetString("chowkPurchased").Equals("true")){
				envPurchased = true;
			}

			manageGlowBarEnv(0);
		}
		else if(PlayerPrefs.GetInt("tracks")==1){
			if(PlayerPrefs.GetString("desertPurchased").Equals("true")){
				envPurchased = true;
			}
			else{
				envPurchased = false;
			}

			manageGlowBarEnv(1);
		}
		else if(PlayerPrefs.GetInt("tracks")==2){
			if(PlayerPrefs.GetString("hillPurchased").Equals("true")){
				envPurchased = true;
			}
			else{
				envPurchased = false;
			}

			manageGlowBarEnv(2);
		}
	}

	/// <summary>
	/// Career levels 7 and 8 load "scene 1". Every other career level, and every other mode, loads
	/// "scene". levelname records which scene is loading.
	/// </summary>
	void LoadScene(){
		if(PlayerPrefs.GetString("Mode").Equals("Levels"))
		{
			loadingBarCareerPanel.SetActive (true);
		}
		else{
			loadingBarPanel.SetActive (true);
		}

		if(PlayerPrefs.GetString("Mode").Equals("Levels")){
			if(PlayerPrefs.GetInt("levels")==7 || PlayerPrefs.GetInt("levels")==8){
				async = Application.LoadLevelAsync ("scene 1");
				levelname = "scene 1";
			}
			else{
				levelname = "scene";
				async = Application.LoadLevelAsync ("scene");
			}
		}
		else{
			async = Application.LoadLevelAsync ("scene");
			levelname = "scene";
		}
	}

	/// <summary>
	/// Coroutine that starts an async load of the named scene and waits until it completes.
	/// </summary>
	IEnumerator LoadALevel( string levelName ) {
		async = Application.LoadLevelAsync(levelName);
		yield return async;
	}

	public void homeFtn(){
		Application.LoadLevel("MainMenu 4");
	}

	/// <summary>
	/// Closing the cash popup at the same time leaves the bundle panel as the only thing backBtnFtn
	/// closes next.
	/// </summary>
	public void bundleOpenFtn(){

		isBundleActive = true;
		bundlePanel.SetActive (true);

		insufficientCashActive = false;
		insufficientCashPanel.SetActive (false);
	}

	public void bundleCloseFtn(){
		isBundleActive = false;
		bundlePanel.SetActive (false);
	}

	/// <summary>
	/// Invoked once the mode panel's end animation has played. checkCarPrice restores buy or play
	/// for the car at counter, because entering the mode stage had changed those buttons.
	/// </summary>
	void returnToCarShop(){
		gameModePanel.SetActive (false);
		checkCarPrice ();
		specs.animation.Play(startCarSpecs.name,PlayMode.StopAll);
		carImage.animation.Play(startCarImages.name,PlayMode.StopAll);
	}

	void Update(){

		// "n0" adds group separators, for example 12500 becomes "$12,500" under a comma-grouping
		// culture. buyFtn strips "$" and "," from this text to read the balance.
		cashText.text = "$" + PlayerPrefs.GetInt("cash").ToString("n0");

		if(Input.GetKeyDown(KeyCode.Escape)){
			
			if(!playClicked)
			{
				backBtnFtn();
			}
		}

		if (async != null) {
			LoadingBar.fillAmount = async.progress;
			// Progress of 0.89 or more is drawn as a full bar. Below that the marker follows
			// progress; for example 0.5 puts it at xPosition + 285 and xPositionCareer + 85.
			if (async.progress >= 0.89f) 
			{
				LoadingBar.fillAmount = 1;
				percentBG.transform.localPosition = new Vector3 (xPosition + 570f, percentBG.transform.localPosition.y, percentBG.transform.localPosition.z);
			}
			else 
			{
				percentBG.transform.localPosition = new Vector3 (xPosition + (async.progress*570f), percentBG.transform.localPosition.y, percentBG.transform.localPosition.z);
			}

			loadingBarCareer.fillAmount = async.progress;
			if (async.progress >= 0.89f) 
			{
				loadingBarCareer.fillAmount = 1;
				careerpercentBG.transform.localPosition = new Vector3 (xPositionCareer + 170f, careerpercentBG.transform.localPosition.y, careerpercentBG.transform.localPosition.z);
			}
			else 
			{
				careerpercentBG.transform.localPosition = new Vector3 (xPositionCareer + (async.progress*170f), careerpercentBG.transform.localPosition.y, careerpercentBG.transform.localPosition.z);
			}
		}

		if (loadingbar) {
				LoadALevel (levelname);
		}
	}

	/// <summary>
	/// carSpecs and carImages are indexed by counter just like cars, so each must hold an entry for
	/// every index the buttons allow. selectedObjectName has to be set before checkCarPrice, which
	/// builds its key from it.
	/// </summary>
	void selectedCarFtn(){
		
		for (int i = 0; i < cars.Length; i++) {
			if (i != counter) {
				cars [i].SetActive (false);
			} else {
				cars [i].SetActive (true);
			}
		}

		carImage.animation.Play(changeCarImages.name,PlayMode.StopAll);

		specs.sprite = carSpecs [counter];
		carImage.sprite = carImages [counter];
		selectedObjectName = cars [counter].name;

		checkCarPrice ();
	}

	/// <summary>
	/// Refreshes the arrow buttons and the display for whatever value counter currently holds.
	/// </summary>
	public void changeCarFtn(){

		nextBtn.SetActive (true);
		previousBtn.SetActive (true);
		if (counter < 1) 
		{
			previousBtn.SetActive (false);
		}
		if (counter >= 4)
		{
			nextBtn.SetActive (false);
		}
		selectedCarFtn ();
	}

	/// <summary>
	/// The price text is more than a label: buyFtn parses it as the cost. For example, counter 2
	/// shows "$10,000", which buyFtn reads as 10000.
	/// </summary>
	void checkCarPrice(){

		if(PlayerPrefs.GetString(selectedObjectName + "Purchased").Equals("true")){
			buyBtn.SetActive (false);
			playBtn.SetActive (true);
		}
		else{
			buyBtn.SetActive (true);
			playBtn.SetActive (false);
		}
		priceText.gameObject.SetActive(true);

		if(counter==0){
			priceText.text = "Free";
		}
		else if(counter==1){
			priceText.text = "$5000";
		}
		else if(counter==2){
			priceText.text = "$10,000";
		}
		else if(counter==3){
			priceText.text = "$20,000";
		}
		else if(counter==4){
			priceText.text = "$50,000";
		}
	}

	/// <summary>
	/// Setting playWayEnd and cancelling a pending hideOneWay keeps a hide already scheduled from
	/// removing a panel that is being shown again. The start animation plays at most once until
	/// playAnimBool is reset.
	/// </summary>
	void playWayAnimation(){
		playWayEnd = true;
		CancelInvoke ("hideOneWay");

		if(playWayStart && playAnimBool){
			playAnimBool = false;
			oneWayPanel.animation.Play (wayAnimationStart.name, PlayMode.StopAll);
		}
	}

	/// <summary>
	/// Does nothing unless the way panel is marked as shown. After the end clip's length,
	/// hideOneWay switches the panel off.
	/// </summary>
	void playWayEndAnimation(){
		if(playWayEnd){
			playWayEnd = false;
			oneWayPanel.animation.Play (wayEndAnimation.name, PlayMode.StopAll);
			Invoke ("hideOneWay",wayEndAnimation.length);
		}
	}

	/// <summary>
	/// Acts on the first case that applies: the cash popup, then the bundle panel, then mode stage
	/// back to the car shop, then level or track stage back to the mode stage, and otherwise the
	/// main menu.
	/// </summary>
	public void backBtnFtn(){

		if(insufficientCashActive)
		{
			closeInsufficientCashFtn();
		}
		else if(isBundleActive)
		{
			bundleCloseFtn();
		}
		else if(carSelected && !modeSelected){
			modeAnimPanel.animation.Play (modeEndAnim.name,PlayMode.StopAll);

			// When the way panel is up, the wait uses its end clip's length instead of the mode
			// clip's. playWayStart is set so that the next hideCarShop replays the way start
			// animation.
			if(playWayEnd){
			  playWayEnd = false;
			  playWayStart = true;
			  oneWayPanel.animation.Play(wayEndAnimation.name,PlayMode.StopAll);
			  Invoke ("returnToCarShop",wayEndAnimation.length);
			}
			else{
				Invoke ("returnToCarShop",modeEndAnim.length);
			}
			carShopPanel.SetActive(true);

			selectedObjectName = cars [counter].name;

			lockBtn.SetActive(false);
			carSelected = false;
		}
		else if (carSelected && modeSelected) {

			buyBtn.SetActive (false);
			watchVideoBtn.SetActive (false);
			playBtn.SetActive (true);
			lockBtn.SetActive (false);
			priceText.text = string.Empty;

			gameModePanel.SetActive (true);

			modeSelected = false;

			envTracks.animation.Play (envEnd.name,PlayMode.StopAll);
			Invoke ("hideEnvPanel", envEnd.length);

			bgCareer.animation.Play (levelNamesAnim.name, PlayMode.StopAll);
			oneWayPanel.SetActive (true);

			CancelInvoke ("hideOneWay");

			if(playWayStart){
				oneWayPanel.animation.Play(wayAnimationStart.name,PlayMode.StopAll);
				playWayEnd = true;
			}
		}
		else{
			Application.LoadLevel("MainMenu 4");
		}
	}

	void hideEnvPanel(){
		envSelectionPanel.SetActive (false);
		levelSelectionPanel.SetActive (false);
	}
		
	/// <summary>
	/// Three steps per physics tick make the cash count down visibly faster without changing the
	/// step sizes in countCashDown.
	/// </summary>
	void FixedUpdate(){
		if (startCounter) {
			countCashDown();
			countCashDown();
			countCashDown();
		}
	}

	/// <summary>
	/// Steps the stored cash toward updatedCash and lands exactly on it. Example with cash 30000
	/// and updatedCash 20000: the gap is over 5000, so 500 comes off; the gap is still over 2500,
	/// so 100 more goes, giving 29400. The 500 test is a separate if, so while the gap stays above
	/// 5000 each call removes 600. After that it removes 100, then 50, then 10, then 1 at a time,
	/// and stops once cash is no longer above the target.
	/// </summary>
	void countCashDown(){
		
		if (PlayerPrefs.GetInt ("cash") > updatedCash) 
		{
			if (PlayerPrefs.GetInt ("cash") > updatedCash+5000) 
			{
				PlayerPrefs.SetInt ("cash", PlayerPrefs.GetInt ("cash") - 500);
				cashText.text = PlayerPrefs.GetInt ("cash") + string.Empty;
			} 
			if (PlayerPrefs.GetInt ("cash") > updatedCash+2500) 
			{
				PlayerPrefs.SetInt ("cash", PlayerPrefs.GetInt ("cash") - 100);
				cashText.text = PlayerPrefs.GetInt ("cash") + string.Empty;
			} 
			else if (PlayerPrefs.GetInt ("cash") > updatedCash+50) 
			{
				PlayerPrefs.SetInt ("cash", PlayerPrefs.GetInt ("cash") - 50);
				cashText.text = PlayerPrefs.GetInt ("cash") + string.Empty;
			} 
			else if (PlayerPrefs.GetInt ("cash") > updatedCash+10) 
			{
				PlayerPrefs.SetInt ("cash", PlayerPrefs.GetInt ("cash") - 10);
				cashText.text = PlayerPrefs.GetInt ("cash") + string.Empty;
			} 
			else 
			{
				PlayerPrefs.SetInt ("cash", PlayerPrefs.GetInt ("cash") - 1);
				cashText.text = PlayerPrefs.GetInt ("cash") + string.Empty;
			}
		} 
		else 
		{
			startCounter = false;
		}
	}

	/// <summary>
	/// "$10,000" becomes "10000" before parsing. Affordability is checked against the stored cash,
	/// not the displayed text.
	/// </summary>
	public void buyFtn(){
		
		price = priceText.text;
		price = price.Replace("$",string.Empty);
		price = price.Replace(",",string.Empty);
		price = price.Trim ();

		cashString = cashText.text;
		cashString = cashString.Replace ("$", string.Empty);
		cashString = cashString.Replace (",", string.Empty);
		cashString = cashString.Trim();


		if (int.Parse (price) <= PlayerPrefs.GetInt ("cash")) 
		{
		
			// The target balance is taken from the displayed cash. The stored value is then
			// drained down to it by countCashDown over the next ticks rather than deducted at once.
			updatedCash = int.Parse (cashString) - int.Parse (price);

			startCounter = true;

			// The flag is saved at once, before the cash drain has finished. Whatever
			// selectedObjectName last held, car or track, is the item marked as bought.
			PlayerPrefs.SetString(selectedObjectName + "Purchased", "true");
			PlayerPrefs.Save ();

			if(selectedObjectName.Contains("hill") || selectedObjectName.Contains("desert")){
				resetTrackTexture();
			}

			buyBtn.SetActive (false);
			playBtn.SetActive (true);
		} 
		else 
		{
			openInsufficientCashFtn();
		}

	}

	void openInsufficientCashFtn(){
		insufficientCashPanel.SetActive(true);
		insufficientCashActive = true;
	}

	public void closeInsufficientCashFtn(){
		insufficientCashPanel.SetActive(false);
		insufficientCashActive = false;
	}

	/// <summary>
	/// Makes the bought track the current one and asks both track buttons' trackPreference
	/// components to refresh. Any name without "desert" counts as track 2.
	/// </summary>
	void resetTrackTexture(){
		envPurchased = true;

		if(selectedObjectName.Contains("desert")){
			PlayerPrefs.SetInt("tracks",1);
		}
		else{
			PlayerPrefs.SetInt("tracks",2);
		}

		glowBarEnv [1].transform.parent.GetComponent<trackPreference> ().checkTexture();
		glowBarEnv [2].transform.parent.GetComponent<trackPreference> ().checkTexture();
	}

	/// <summary>
	/// Career uses no way panel, so its end animation is played if it is showing. Resetting
	/// playAnimBool lets a later endless or time-trial choice play the start animation again.
	/// </summary>
	public void Career(){
		PlayerPrefs.SetString("Mode","Levels");
		playWayStart = false;
		playAnimBool = true;

		playWayEndAnimation ();

		careercheckGlowofModeFtn ();
	}

	public void endless(){
		PlayerPrefs.SetString("Mode","endless");
		playWayStart = true;
		// The panel is switched on before playWayAnimation so its animation can run.
		oneWayPanel.SetActive (true);
		playWayAnimation ();

		endlesscheckGlowofModeFtn ();
	}

	public void timeTrail(){
		PlayerPrefs.SetString("Mode","timeTrail");
		oneWayPanel.SetActive (true);
		playWayStart = true;
		playWayAnimation ();

		timecheckGlowofModeFtn ();
	}

	void hideOneWay(){
		oneWayPanel.SetActive (false);
	}

	public void careercheckGlowofModeFtn(){
		Debug.Log ("carcheckmode");
		modeAnimPanel.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive (true);
		modeAnimPanel.transform.GetChild(1).transform.GetChild(0).gameObject.SetActive (false);
		modeAnimPanel.transform.GetChild(2).transform.GetChild(0).gameObject.SetActive (false);
	}

	public void endlesscheckGlowofModeFtn(){
		modeAnimPanel.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive (false);
		modeAnimPanel.transform.GetChild(1).transform.GetChild(0).gameObject.SetActive (true);
		modeAnimPanel.transform.GetChild(2).transform.GetChild(0).gameObject.SetActive (false);
	}

	public void timecheckGlowofModeFtn(){
		Debug.Log ("timecheckmode");
		modeAnimPanel.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive (false);
		modeAnimPanel.transform.GetChild(1).transform.GetChild(0).gameObject.SetActive (false);
		modeAnimPanel.transform.GetChild(2).transform.GetChild(0).gameObject.SetActive (true);
	}

	public void onewaySelectedFtn(){
		Debug.Log ("one way");
		PlayerPrefs.SetString ("Way", "oneWay");

		onewayGlowofWayFtn ();
	}

	public void twowaySelectedFtn(){
		Debug.Log ("two way");
		PlayerPrefs.SetString ("Way", "twoWay");

		twowayGlowofWayFtn ();
	}

	public void onewayGlowofWayFtn(){
		oneWayPanel.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(true);
		oneWayPanel.transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(false);
	}

	public void twowayGlowofWayFtn(){
		oneWayPanel.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(false);
		oneWayPanel.transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(true);
	}

	/// <summary>
	/// Invoked halfway through the car image animation. It enters the mode stage and replays the
	/// way panel if the saved mode uses it.
	/// </summary>
	void hideCarShop(){
		carShopPanel.SetActive (false);
		gameModePanel.SetActive (true);
		oneWayPanel.SetActive(true);

		if(playWayStart){
			oneWayPanel.animation.Play(wayAnimationStart.name,PlayMode.StopAll);
			playWayEnd = true;
		}
	}

	/// <summary>
	/// Stage one stores the car colour for counter (0 orange, 1 red, 2 white, 3 yellow, 4 blue).
	/// Stage two plays the end animations and then turnOffAfterAnim. Stage three starts the scene
	/// load.
	/// </summary>
	public void playBtnFtn(){
		if (!carSelected && !modeSelected) {
			
			priceText.text = string.Empty;

			if(counter==0){
				PlayerPrefs.SetString("selectedCar","orange");
			}
			else if(counter==4){
				PlayerPrefs.SetString("selectedCar","blue");
			}
			else if(counter==3){
				PlayerPrefs.SetString("selectedCar","yellow");
			}
			else if(counter==2){
				PlayerPrefs.SetString("selectedCar","white");
			}
			else if(counter==1){
				PlayerPrefs.SetString("selectedCar","red");
			}

			CancelInvoke("hideOneWay");
			carSelected = true;
			nextBtn.SetActive(false);
			carImage.animation.Play(changeCarImages.name,PlayMode.StopAll);
			Invoke ("hideCarShop", changeCarImages.length/2f);
		} 
		else if(carSelected && !modeSelected){
			modeSelected = true;
			modeAnimPanel.animation.Play (modeEndAnim.name,PlayMode.StopAll);

			if(playWayEnd){
				playWayEnd = false;
				playWayStart = true;
				oneWayPanel.animation.Play(wayEndAnimation.name,PlayMode.StopAll);
				Invoke ("turnOffAfterAnim",wayEndAnimation.length);
			}
			else{
				Invoke ("turnOffAfterAnim",modeEndAnim.length);
			}
		}
		else {

			if (!PlayerPrefs.GetString ("bundlePurchase").Equals ("true")) 
			{
			}

			if(PlayerPrefs.GetString("Mode").Equals("Levels"))
			{
				// The key is built from the saved level, for example levels 3 gives
				// "level3Unlocked". Outside career mode, envPurchased gates the load instead.
				// playClicked keeps it to one load.
				if(PlayerPrefs.GetString("level" + PlayerPrefs.GetInt("levels") + "Unlocked").Equals("true")){
					if (!playClicked) 
					{
						playClicked = true;
						LoadScene ();
					}
				}
			}
			else{
				if (envPurchased && !playClicked) 
				{
					playClicked = true;
					LoadScene ();
				}
			}
		}
	}

	/// <summary>
	/// For "hill" or "desert", this switches to play only when that track's purchased flag is
	/// already set. For any other name it just hides the lock and refreshes both track buttons.
	/// </summary>
	public void resetTrackAfterVideo(string envName){
		lockBtn.SetActive (false);
		if(envName.Equals("hill")){
			if(PlayerPrefs.GetString("hillPurchased").Equals("true")){
				envPurchased = true;
				buyBtn.SetActive (false);
				playBtn.SetActive (true);
				watchVideoBtn.SetActive (false);
			}
		}
		else if(envName.Equals("desert")){
			if(PlayerPrefs.GetString("desertPurchased").Equals("true")){
				envPurchased = true;
				buyBtn.SetActive (false);
				playBtn.SetActive (true);
				watchVideoBtn.SetActive (false);
			}
		}

		glowBarEnv [1].transform.parent.GetComponent<trackPreference> ().checkTexture();
		glowBarEnv [2].transform.parent.GetComponent<trackPreference> ().checkTexture();
	}

	/// <summary>
	/// The track is read from whichever glow bar is active, so manageGlowBarEnv must have run
	/// first. The track becomes the item that buyFtn buys; an owned one shows play.
	/// </summary>
	void checkTrackPrice(){
		lockBtn.SetActive (false);
		if(glowBarEnv[0].activeSelf){
			priceText.text = "Free";
			// The text is hidden but still set, because buyFtn parses it as the track's cost.
			priceText.gameObject.SetActive (false);

			envPurchased = true;
			buyBtn.SetActive (false);
			playBtn.SetActive (true);

			if(PlayerPrefs.GetString("chowkPurchased").Equals("true")){
				PlayerPrefs.SetInt ("tracks", 0);
			}
		}
		else if(glowBarEnv[1].activeSelf){
			// Makes buyFtn write "desertPurchased" if the player buys from here.
			selectedObjectName = "desert";
			priceText.text = "$10,000";
			PlayerPrefs.SetInt("tracks",1);
			priceText.gameObject.SetActive (false);

			if(PlayerPrefs.GetString("desertPurchased").Equals("true")){
				envPurchased = true;
				buyBtn.SetActive (false);
				playBtn.SetActive (true);
				watchVideoBtn.SetActive (false);
			}
			else{
				watchVideoBtn.SetActive (true);

				envPurchased = false;
				buyBtn.SetActive (true);
				playBtn.SetActive (false);
			}
		}
		else if(glowBarEnv[2].activeSelf){
			selectedObjectName = "hill";
			priceText.text = "$15,000";
			PlayerPrefs.SetInt("tracks",2);
			priceText.gameObject.SetActive (false);

			if(PlayerPrefs.GetString("hillPurchased").Equals("true")){
				envPurchased = true;
				buyBtn.SetActive (false);
				playBtn.SetActive (true);
				watchVideoBtn.SetActive (false);
			}
			else{
				envPurchased = false;
				buyBtn.SetActive (true);
				playBtn.SetActive (false);
				watchVideoBtn.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Invoked when the mode panel's end animation finishes. Career opens level selection with its
	/// lock state; other modes price the active track and open the track panel.
	/// </summary>
	void turnOffAfterAnim(){
		if(PlayerPrefs.GetString("Mode").Equals("Levels")){
			levelSelectionPanel.SetActive (true);
			checkLevelStatus ();
		}
		else{
			checkTrackPrice();
			envSelectionPanel.SetActive (true);
		}

		gameModePanel.SetActive (false);
	}

	/// <summary>
	/// Goes straight to stage three, with no end animations, lock check or track pricing.
	/// </summary>
	public void playAfterModeFtn(){
		if(PlayerPrefs.GetString("Mode").Equals("Levels")){
			levelSelectionPanel.SetActive (true);
		}
		else{
			envSelectionPanel.SetActive (true);
		}
		modeSelected = true;

		oneWayPanel.SetActive (false);
		gameModePanel.SetActive (false);
	}

	/// <summary>
	/// Shows play or lock for the saved level. Level 1 is always playable, and buy is hidden for
	/// every level.
	/// </summary>
	void checkLevelStatus(){
		if(PlayerPrefs.GetInt("levels")==1){
			playBtn.SetActive (true);
			lockBtn.SetActive (false);
			buyBtn.SetActive (false);

			manageGlowBarCareer(0);
		}
		else if(PlayerPrefs.GetInt("levels")==2){
			if(PlayerPrefs.GetString("level2Unlocked").Equals("true")){
				playBtn.SetActive (true);
				lockBtn.SetActive (false);
				buyBtn.SetActive (false);
			}
			else{
				playBtn.SetActive (false);
				lockBtn.SetActive (true);
				buyBtn.SetActive (false);
			}

			manageGlowBarCareer(1);
		}
		else if(PlayerPrefs.GetInt("levels")==3){
			if(PlayerPrefs.GetString("level3Unlocked").Equals("true")){
				playBtn.SetActive (true);
				lockBtn.SetActive (false);
				buyBtn.SetActive (false);
			}
			else{
				playBtn.SetActive (false);
				lockBtn.SetActive (true);
				buyBtn.SetActive (false);
			}

			manageGlowBarCareer(2);
		}
		else if(PlayerPrefs.GetInt("levels")==4){
			if(PlayerPrefs.GetString("level4Unlocked").Equals("true")){
				playBtn.SetActive (true);
				lockBtn.SetActive (false);
				buyBtn.SetActive (false);
			}
			else{
				playBtn.SetActive (false);
				lockBtn.SetActive (true);
				buyBtn.SetActive (false);
			}

			manageGlowBarCareer(3);
		}
		else if(PlayerPrefs.GetInt("levels")==5){
			if(PlayerPrefs.GetString("level5Unlocked").Equals("true")){
				playBtn.SetActive (true);
				lockBtn.SetActive (false);
				buyBtn.SetActive (false);
			}
			else{
				playBtn.SetActive (false);
				lockBtn.SetActive (true);
				buyBtn.SetActive (false);
			}

			manageGlowBarCareer(4);
		}
		else if(PlayerPrefs.GetInt("levels")==6){
			if(PlayerPrefs.GetString("level6Unlocked").Equals("true")){
				playBtn.SetActive (true);
				lockBtn.SetActive (false);
				buyBtn.SetActive (false);
			}
			else{
				playBtn.SetActive (false);
				lockBtn.SetActive (true);
				buyBtn.SetActive (false);
			}

			manageGlowBarCareer(5);
		}
		if(PlayerPrefs.GetInt("levels")==7){
			if(PlayerPrefs.GetString("level7Unlocked").Equals("true")){
				playBtn.SetActive (true);
				lockBtn.SetActive (false);
				buyBtn.SetActive (false);
			}
			else{
				playBtn.SetActive (false);
				lockBtn.SetActive (true);
				buyBtn.SetActive (false);
			}

			manageGlowBarCareer(6);
		}
		if(PlayerPrefs.GetInt("levels")==8){
			if(PlayerPrefs.GetString("level8Unlocked").Equals("true")){
				playBtn.SetActive (true);
				lockBtn.SetActive (false);
				buyBtn.SetActive (false);
			}
			else{
				playBtn.SetActive (false);
				lockBtn.SetActive (true);
				buyBtn.SetActive (false);
			}

			manageGlowBarCareer(7);
		}
	}

	/// <summary>
	/// The clicked button is identified by the name of the EventSystem's current selection,
	/// "level1" to "level8". Sprites change 0.3 s later in resetCareerImages. Cancelling first
	/// means rapid clicks leave only one call pending.
	/// </summary>
	public void levelSelection(){

		bgCareer.animation.Play (levelNamesAnim.name, PlayMode.StopAll);

		CancelInvoke ("resetCareerImages");
		Invoke ("resetCareerImages", 0.3f);
		if(eventSystem.currentSelectedGameObject.name.Equals("level1")){
			PlayerPrefs.SetInt("levels",1);
			playBtn.SetActive (true);
			lockBtn.SetActive (false);
			buyBtn.SetActive (false);
			manageGlowBarCareer(0);
		}
		if(eventSystem.currentSelectedGameObject.name.Equals("level2")){
			PlayerPrefs.SetInt("levels",2);
			if(PlayerPrefs.GetString("level2Unlocked").Equals("true")){
				playBtn.SetActive (true);
				lockBtn.SetActive (false);
				buyBtn.SetActive (false);
			}
			else{
				playBtn.SetActive (false);
				lockBtn.SetActive (true);
				buyBtn.SetActive (false);
			}
			manageGlowBarCareer(1);
		}
		if(eventSystem.currentSelectedGameObject.name.Equals("level3")){
			PlayerPrefs.SetInt("levels",3);
			if(PlayerPrefs.GetString("level3Unlocked").Equals("true")){
				playBtn.SetActive (true);
				lockBtn.SetActive (false);
				buyBtn.SetActive (false);
			}
			else{
				playBtn.SetActive (false);
				lockBtn.SetActive (true);
				buyBtn.SetActive (false);
			}
			manageGlowBarCareer(2);
		}
		if(eventSystem.currentSelectedGameObject.name.Equals("level4")){
			PlayerPrefs.SetInt("levels",4);
			if(PlayerPrefs.GetString("level4Unlocked").Equals("true")){
				playBtn.SetActive (true);
				lockBtn.SetActive (false);
				buyBtn.SetActive (false);
			}
			else{
				playBtn.SetActive (false);
				lockBtn.SetActive (true);
				buyBtn.SetActive (false);
			}

			manageGlowBarCareer(3);
		}
		if(eventSystem.currentSelectedGameObject.name.Equals("level5")){
			PlayerPrefs.SetInt("levels",5);
			if(PlayerPrefs.GetString("level5Unlocked").Equals("true")){
				playBtn.SetActive (true);
				lockBtn.SetActive (false);
				buyBtn.SetActive (false);
			}
			else{
				playBtn.SetActive (false);
				lockBtn.SetActive (true);
				buyBtn.SetActive (false);
			}
			manageGlowBarCareer(4);
		}
		if(eventSystem.currentSelectedGameObject.name.Equals("level6")){
			PlayerPrefs.SetInt("levels",6);
			if(PlayerPrefs.GetString("level6Unlocked").Equals("true")){
				playBtn.SetActive (true);
				lockBtn.SetActive (false);
				buyBtn.SetActive (false);
			}
			else{
				playBtn.SetActive (false);
				lockBtn.SetActive (true);
				buyBtn.SetActive (false);
			}
			manageGlowBarCareer(5);
		}
		if(eventSystem.currentSelectedGameObject.name.Equals("level7")){
			PlayerPrefs.SetInt("levels",7);

			if(PlayerPrefs.GetString("level7Unlocked").Equals("true")){
				playBtn.SetActive (true);
				lockBtn.SetActive (false);
				buyBtn.SetActive (false);
			}
			else{
				playBtn.SetActive (false);
				lockBtn.SetActive (true);
				buyBtn.SetActive (false);
			}

			manageGlowBarCareer(6);
		}
		if(eventSystem.currentSelectedGameObject.name.Equals("level8")){
			PlayerPrefs.SetInt("levels",8);
			if(PlayerPrefs.GetString("level8Unlocked").Equals("true")){
				playBtn.SetActive (true);
				lockBtn.SetActive (false);
				buyBtn.SetActive (false);
			}
			else{
				playBtn.SetActive (false);
				lockBtn.SetActive (true);
				buyBtn.SetActive (false);
			}

			manageGlowBarCareer(7);
		}
	}

	/// <summary>
	/// Clears every career glow bar and lights only levelNO, which must be a valid index.
	/// </summary>
	void manageGlowBarCareer(int levelNO){
		
		for (int i = 0; i < glowBarCareer.Length; i++) {
			glowBarCareer [i].SetActive (false);
		}

		glowBarCareer [levelNO].SetActive (true);
	}

	/// <summary>
	/// Shows level N's name and description sprites from index N-1.
	/// </summary>
	void resetCareerImages(){
		if(PlayerPrefs.GetInt("levels")==1){
			levelDescrip.sprite = levelDescription[0];
			levelName.sprite = levelNames[0];
		}
		else if(PlayerPrefs.GetInt("levels")==2){
			levelDescrip.sprite = levelDescription[1];
			levelName.sprite = levelNames[1];
		}
		else if(PlayerPrefs.GetInt("levels")==3){
			levelDescrip.sprite = levelDescription[2];
			levelName.sprite = levelNames[2];
		}
		else if(PlayerPrefs.GetInt("levels")==4){
			levelDescrip.sprite = levelDescription[3];
			levelName.sprite = levelNames[3];
		}
		else if(PlayerPrefs.GetInt("levels")==5){
			levelDescrip.sprite = levelDescription[4];
			levelName.sprite = levelNames[4];
		}
		else if(PlayerPrefs.GetInt("levels")==6){
			levelDescrip.sprite = levelDescription[5];
			levelName.sprite = levelNames[5];
		}
		else if(PlayerPrefs.GetInt("levels")==7){
			levelDescrip.sprite = levelDescription[6];
			levelName.sprite = levelNames[6];
		}
		else if(PlayerPrefs.GetInt("levels")==8){
			levelDescrip.sprite = levelDescription[7];
			levelName.sprite = levelNames[7];
		}
	}

	/// <summary>
	/// The free track needs no price check. "tracks" becomes 0 only when chowkPurchased is true,
	/// which Awake always sets.
	/// </summary>
	public void chowkftn(){
		priceText.text = "Free";
		priceText.gameObject.SetActive (false);
		envPurchased = true;
		buyBtn.SetActive (false);
		playBtn.SetActive (true);
		watchVideoBtn.SetActive (false);
		if(PlayerPrefs.GetString("chowkPurchased").Equals("true")){
			PlayerPrefs.SetInt ("tracks", 0);
		}

		manageGlowBarEnv (0);
	}

	public void desertftn(){
		PlayerPrefs.SetInt("tracks",1);

		priceText.gameObject.SetActive (false);

		// manageGlowBarEnv must come first, because checkTrackPrice works out the track from the
		// active glow bar.
		manageGlowBarEnv (1);
		checkTrackPrice ();
	}

	public void hillftn(){
		PlayerPrefs.SetInt("tracks",2);

		priceText.gameObject.SetActive (false);

		manageGlowBarEnv (2);
		checkTrackPrice ();
	}

	/// <summary>
	/// Clears every track glow bar and lights only trackNO, which must be a valid index.
	/// </summary>
	void manageGlowBarEnv(int trackNO){

		for (int i = 0; i < glowBarEnv.Length; i++) {
			glowBarEnv [i].SetActive (false);
		}

		glowBarEnv [trackNO].SetActive (true);
	}

	IEnumerable showLoadingLevels(){
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator ();
		yield return new WaitForSeconds(3.0f);
		Handheld.StopActivityIndicator ();
	}

}
