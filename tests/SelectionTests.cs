/*
 * Exercises the selection scene: first-visit defaults, restoring saved choices, buying cars and
 * tracks, gaze-pressed buttons, and the path through mode and track screens into a race. Choices
 * persist in PlayerPrefs keys such as Mode, Way, levels and tracks, and in per-item Purchased or
 * Unlocked strings set to "true". The shown car comes from the static carSelectionScript.counter,
 * which tests set before loading. Glow reads a button's highlight, and ToTracks walks from the car
 * shop to the track screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SelectionTests : GameTest
{
	/// <summary>
	/// The highlight is the button's first child being active.
	/// </summary>
	static bool Glow(string button) => Find(button).transform.GetChild(0).gameObject.activeSelf;

	void ToTracks(string mode, string method)
	{
		// The waits let each panel transition finish before the next press: 0.6 s before choosing
		// the mode and 1.1 s after the second play.
		Run("press playBtn playBtnFtn", "wait 0.6", $"press {mode} {method}", "press playBtn playBtnFtn", "wait 1.1");
	}

	[Fact]
	public void FirstVisitWritesDefaultsAndOwnsTheFreeCarTrackAndLevel()
	{
		// With no saved choices the scene writes career ("Levels"), oneWay, level 1 and track 0.
		// The orange car and chowk track are marked owned, so the price reads Free and previous is
		// hidden at the first car.
		Load("SelectionScene 2");
		Assert.Equal("Levels", PlayerPrefs.GetString("Mode"));
		Assert.Equal("oneWay", PlayerPrefs.GetString("Way"));
		Assert.Equal(1, PlayerPrefs.GetInt("levels"));
		Assert.Equal(0, PlayerPrefs.GetInt("tracks"));
		Assert.Equal("true", PlayerPrefs.GetString("orangeCarPurchased"));
		Assert.Equal("true", PlayerPrefs.GetString("chowkPurchased"));
		Assert.Equal("Free", Text("priceText"));
		Assert.False(Shown("previousBtn"));
		Assert.True(Glow("career"));
		Assert.True(Glow("level1"));
		Assert.Contains("ads: banner requested", output.ToString());
	}

	[Fact]
	public void SavedChoicesAreRestored()
	{
		// Counter 4 is the last car, so next is hidden and the unowned blue car shows $50,000 with
		// buy. tracks 2 lights hill, and levels 3 selects the level3 art.
		carSelectionScript.counter = 4;
		PlayerPrefs.SetString("Way", "twoWay");
		PlayerPrefs.SetString("Mode", "endless");
		PlayerPrefs.SetInt("levels", 3);
		PlayerPrefs.SetInt("tracks", 2);
		Load("SelectionScene 2");
		Assert.True(Shown("blueCar"));
		Assert.False(Shown("nextBtn"));
		Assert.Equal("$50,000", Text("priceText"));
		Assert.True(Shown("buyBtn"));
		Assert.True(Glow("two Way") && !Glow("One Way"));
		Assert.True(Glow("endless") && !Glow("career"));
		Assert.True(Glow("level3"));
		Assert.True(Glow("hill") && !Glow("chowk"));
		Assert.Equal("levelName3", Find("levelName").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void GazingNextAndPreviousBrowsesCarsWithPrices()
	{
		Load("SelectionScene 2");
		// Gazing just over 3 s presses a button. Next moves from the free orange car (0) to the
		// red car (1, $5000), which is unowned, so buy replaces play.
		Run("look Next", "wait 3.1");
		Assert.Equal(1, carSelectionScript.counter);
		Assert.True(Shown("redCar") && !Shown("orangeCar"));
		Assert.Equal("$5000", Text("priceText"));
		Assert.True(Shown("buyBtn") && !Shown("playBtn"));
		Assert.Equal("redCarSpecs", Find("specs").GetComponent<Image>().sprite.name);
		Run("look previous", "wait 3.1");
		Assert.Equal(0, carSelectionScript.counter);
		Assert.Equal("Free", Text("priceText"));
	}

	[Fact]
	public void GazingNextAtTheFifthCarKeepsIt()
	{
		// From counter 3 one gaze reaches 4, and gazing on does not go past 4.
		carSelectionScript.counter = 3;
		Load("SelectionScene 2");
		Run("look Next", "wait 3.1");
		Assert.Equal(4, carSelectionScript.counter);
		Run("wait 3.1");
		Assert.Equal(4, carSelectionScript.counter);
		Assert.True(Shown("blueCar"));
	}

	[Fact]
	public void GazeCountsDownInBothEyesAndLookingAwayOrToAnotherButtonCancels()
	{
		Load("SelectionScene 2");
		Run("look Next", "wait 1");
		// After 1 s each eye draws the label with 2, the whole seconds left of 3. Looking at a
		// non-button clears the labels and cancels the press.
		Assert.Equal(2, GUI.drawn.FindAll(d => d.StartsWith("label \"Button will press in : 2\"")).Count);
		Run("look orangeCar", "wait 3");
		Assert.Equal(0, carSelectionScript.counter);
		Assert.DoesNotContain(GUI.drawn, d => d.StartsWith("label"));
		// Moving from previous to Next after 2 s restarts the count, so Next fires only after its
		// own full 3 s.
		Run("look previous", "wait 2", "look Next", "wait 1.1");
		Assert.Equal(0, carSelectionScript.counter);
		Run("wait 2");
		Assert.Equal(1, carSelectionScript.counter);
	}

	[Fact]
	public void CrosshairIsDrawnForEachEye()
	{
		Load("SelectionScene 2");
		// With a 1280-wide screen, x 320 and 960 would be the centres of the left and right
		// halves.
		Assert.Contains("texture crosshair at (320, 360, 32x32)", GUI.drawn);
		Assert.Contains("texture crosshair at (960, 360, 32x32)", GUI.drawn);
	}

	[Fact]
	public void BuyingACarCountsCashDownToTheNewBalance()
	{
		// The white car (counter 2) costs 10,000, so 15,000 becomes 5,000. Cash counts down over
		// about a second, and play replaces buy.
		PlayerPrefs.SetInt("cash", 15000);
		carSelectionScript.counter = 2;
		Load("SelectionScene 2");
		Run("press buyBtn buyFtn");
		Assert.Equal("true", PlayerPrefs.GetString("whiteCarPurchased"));
		Assert.InRange(PlayerPrefs.GetInt("cash"), 5001, 14999);
		Run("wait 1");
		Assert.Equal(5000, PlayerPrefs.GetInt("cash"));
		Assert.Equal("$5,000", Text("cashText"));
		Assert.True(Shown("playBtn") && !Shown("buyBtn"));
	}

	[Fact]
	public void BuyingWithTooLittleCashOpensThePanelAndBackClosesIt()
	{
		// 4,000 cannot pay for the red car: no purchase key is written, and back closes only the
		// panel.
		PlayerPrefs.SetInt("cash", 4000);
		carSelectionScript.counter = 1;
		Load("SelectionScene 2");
		Run("press buyBtn buyFtn");
		Assert.True(Shown("insufficientCashPanel"));
		Assert.Equal("", PlayerPrefs.GetString("redCarPurchased"));
		Run("press menuUI backBtnFtn");
		Assert.False(Shown("insufficientCashPanel"));
		Assert.Equal("SelectionScene 2", Application.loadedLevelName);
	}

	[Fact]
	public void PlayInThreeStepsLoadsTheRaceWithItsLoadingBar()
	{
		// The chosen car is saved as "orange". The endless loading bar is part-filled at 0.2 s,
		// and the race scene loads about a second later.
		Load("SelectionScene 2");
		ToTracks("endless", "endless");
		Assert.True(Shown("envSelectionPanel") && !Shown("gameModePanel"));
		Assert.Equal("orange", PlayerPrefs.GetString("selectedCar"));
		Run("press playBtn playBtnFtn", "wait 0.2");
		Assert.True(Shown("loadingBarPanel"));
		Assert.InRange(Find("LoadingBar").GetComponent<Image>().fillAmount, 0.1f, 0.99f);
		Run("wait 1");
		Assert.Equal("scene", Application.loadedLevelName);
	}

	[Fact]
	public void CareerPlaysTheFreeFirstLevelAndLevelSevenInTheSecondScene()
	{
		// Career uses its own loading bar and loads sooner, by 0.5 s. Level 7, once unlocked,
		// loads "scene 1" instead of "scene".
		Load("SelectionScene 2");
		ToTracks("career", "Career");
		Run("press playBtn playBtnFtn", "wait 0.2");
		Assert.True(Shown("loadingBarCareerPanel") && !Shown("loadingBarPanel"));
		Assert.InRange(Find("loadingBarCareer").GetComponent<Image>().fillAmount, 0.1f, 0.99f);
		Run("wait 0.3");
		Assert.Equal("scene", Application.loadedLevelName);
		PlayerPrefs.SetInt("levels", 7);
		PlayerPrefs.SetString("level7Unlocked", "true");
		Load("SelectionScene 2");
		ToTracks("career", "Career");
		Assert.True(Shown("levelSelectionPanel") && Shown("playBtn"));
		Run("press playBtn playBtnFtn", "wait 1.1");
		Assert.Equal("scene 1", Application.loadedLevelName);
	}

	[Fact]
	public void ChoosingAModeLightsOnlyItsGlowAndShowsTheWayPanel()
	{
		// Choosing endless saves the mode, keeps the glow on one mode only and starts the way
		// panel. Career saves "Levels" and hides the way panel.
		PlayerPrefs.SetInt("tracks", 2);
		Load("SelectionScene 2");
		Run("press playBtn playBtnFtn", "wait 0.6", "press endless endless");
		Assert.Equal("endless", PlayerPrefs.GetString("Mode"));
		Assert.True(Glow("endless") && !Glow("career") && !Glow("time trail"));
		Assert.True(Glow("hill") && !Glow("desert"));
		Assert.Equal("wayAnimationStart", Plays("oneWayPanel"));
		Run("press \"time trail\" timeTrail");
		Assert.True(Glow("time trail") && !Glow("endless"));
		Run("press career Career", "wait 1.1");
		Assert.True(Glow("career"));
		Assert.Equal("Levels", PlayerPrefs.GetString("Mode"));
		Assert.False(Shown("oneWayPanel"));
	}

	[Fact]
	public void OneWayAndTwoWay()
	{
		Load("SelectionScene 2");
		Run("press playBtn playBtnFtn", "wait 0.6", "press \"two Way\" twowaySelectedFtn");
		Assert.Equal("twoWay", PlayerPrefs.GetString("Way"));
		Assert.True(Glow("two Way") && !Glow("One Way"));
		Run("press \"One Way\" onewaySelectedFtn");
		Assert.Equal("oneWay", PlayerPrefs.GetString("Way"));
		Assert.True(Glow("One Way") && !Glow("two Way"));
	}

	[Fact]
	public void CareerLevelsAreChosenByButtonNameAndLockedOnesShowTheLock()
	{
		// The level number comes from the pressed button's name. A level without its Unlocked key
		// shows the lock button instead of play, but is still saved as the choice.
		PlayerPrefs.SetString("level2Unlocked", "true");
		Load("SelectionScene 2");
		ToTracks("career", "Career");
		Run("press level2 levelSelection");
		Assert.Equal(2, PlayerPrefs.GetInt("levels"));
		Assert.True(Shown("playBtn") && !Shown("lockBtn"));
		Run("press level5 levelSelection", "wait 0.4");
		Assert.Equal(5, PlayerPrefs.GetInt("levels"));
		Assert.True(Shown("lockBtn") && !Shown("playBtn"));
		Assert.True(Glow("level5") && !Glow("level2"));
		Assert.Equal("levelName5", Find("levelName").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void UnownedTracksShowBuyAndCannotBeRaced()
	{
		// Choosing desert saves track 1 at $10,000, and hill costs $15,000. Calling playBtnFtn
		// directly on an unowned track loads no race.
		Load("SelectionScene 2");
		ToTracks("endless", "endless");
		Assert.Equal("desertLocked", Find("desert").GetComponent<Image>().sprite.name);
		Run("press desert desertftn");
		Assert.Equal(1, PlayerPrefs.GetInt("tracks"));
		Assert.True(Shown("buyBtn") && Shown("watchVideoBtn") && !Shown("playBtn"));
		Assert.Equal("$10,000", Text("priceText"));
		Run("press hill hillftn");
		Assert.Equal("$15,000", Text("priceText"));
		Assert.True(Shown("buyBtn") && !Shown("playBtn"));
		Script<carSelectionScript>().playBtnFtn();
		Run("wait 1.5");
		Assert.Equal("SelectionScene 2", Application.loadedLevelName);
	}

	[Fact]
	public void ChowkAfterDesertIsStoredAndRestored()
	{
		// Chowk is saved as track 0, and reloading lights its glow again.
		PlayerPrefs.SetString("desertPurchased", "true");
		Load("SelectionScene 2");
		ToTracks("endless", "endless");
		Run("press desert desertftn");
		Assert.True(Shown("playBtn") && !Shown("buyBtn"));
		Run("press chowk chowkftn");
		Assert.Equal(0, PlayerPrefs.GetInt("tracks"));
		Load("SelectionScene 2");
		Assert.True(Glow("chowk") && !Glow("desert"));
	}

	[Fact]
	public void BuyingTheDesertBuysTheTrackNotTheCar()
	{
		// Buying from the track screen spends the desert's 10,000 and marks the track owned,
		// leaving hill locked.
		PlayerPrefs.SetInt("cash", 15000);
		Load("SelectionScene 2");
		ToTracks("endless", "endless");
		Run("press desert desertftn", "press buyBtn buyFtn", "wait 1");
		Assert.Equal(5000, PlayerPrefs.GetInt("cash"));
		Assert.Equal("true", PlayerPrefs.GetString("desertPurchased"));
		Assert.Equal(1, PlayerPrefs.GetInt("tracks"));
		Assert.Equal("desertUnlocked", Find("desert").GetComponent<Image>().sprite.name);
		Assert.Equal("hillLocked", Find("hill").GetComponent<Image>().sprite.name);
		Run("press playBtn playBtnFtn", "wait 1.2");
		Assert.Equal("scene", Application.loadedLevelName);
	}

	[Fact]
	public void TrackIsUnlockedAfterTheVideoRewardsIt()
	{
		Load("SelectionScene 2");
		ToTracks("endless", "endless");
		// The reward key is written by hand here; resetTrackAfterVideo only refreshes the buttons
		// and sprite from it.
		Run("press hill hillftn");
		PlayerPrefs.SetString("hillPurchased", "true");
		Run("press hill resetTrackAfterVideo");
		Assert.True(Shown("playBtn") && !Shown("buyBtn") && !Shown("watchVideoBtn"));
		Assert.Equal("hillUnlocked", Find("hill").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void BackStepsOutOneScreenAtATimeThenHome()
	{
		// Each back press leaves one screen, and the car shop shows the current car's price again.
		// Back from the car shop, or home, loads MainMenu 4.
		Load("SelectionScene 2");
		ToTracks("endless", "endless");
		Run("press menuUI backBtnFtn", "wait 1.1");
		Assert.True(Shown("gameModePanel") && !Shown("envSelectionPanel"));
		Run("press menuUI backBtnFtn", "wait 1.1");
		Assert.True(Shown("carShopPanel") && !Shown("gameModePanel"));
		Assert.Equal("Free", Text("priceText"));
		Run("press menuUI backBtnFtn");
		Assert.Equal("MainMenu 4", Application.loadedLevelName);
		Load("SelectionScene 2");
		Run("press carShopPanel homeFtn");
		Assert.Equal("MainMenu 4", Application.loadedLevelName);
	}

	[Fact]
	public void BundlePanelOpensClosesAndReplacesTheCashPanel()
	{
		// Opening the bundle over the insufficient-cash panel replaces it. Both back and
		// bundleCloseFtn close the bundle.
		carSelectionScript.counter = 1;
		Load("SelectionScene 2");
		Run("press buyBtn buyFtn", "press carShopPanel bundleOpenFtn");
		Assert.True(Shown("bundlePanel") && !Shown("insufficientCashPanel"));
		Run("press menuUI backBtnFtn");
		Assert.False(Shown("bundlePanel"));
		Run("press carShopPanel bundleOpenFtn", "press bundlePanel bundleCloseFtn");
		Assert.False(Shown("bundlePanel"));
	}

	[Fact]
	public void GazePlayConfirmsTheCarAndEscapeLeavesToSceneZero()
	{
		// A gaze on play confirms the car and shows the track panel; the mode panel appears 0.5 s
		// later. Escape then loads the splash.
		Load("SelectionScene 2");
		Run("look play", "wait 3.1");
		Assert.True(Shown("envSelectionPanel") && !Shown("carShopPanel"));
		Run("wait 0.5");
		Assert.True(Shown("gameModePanel"));
		Run("key Escape");
		Assert.Equal("splash", Application.loadedLevelName);
	}

	[Fact]
	public void GazePlayAfterTheModeThenPlayOnTheTrackLoadsTheRace()
	{
		Load("SelectionScene 2");
		// The gaze path plays, chooses endless and confirms on the track screen. A final gaze on
		// play starts loading, and the race scene is in place within about a second after the
		// press.
		Run("look play", "wait 4.1", "look endless", "wait 3.1", "look playbtn", "wait 3.1");
		Assert.True(Shown("envSelectionPanel") && !Shown("gameModePanel") && !Shown("oneWayPanel"));
		Run("look play", "wait 3");
		Assert.Equal("SelectionScene 2", Application.loadedLevelName);
		Run("wait 1");
		Assert.Equal("scene", Application.loadedLevelName);
	}
}
