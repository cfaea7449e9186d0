/*
 * Drives the main menu and splash scenes through the GameTest helpers, then checks saved
 * preferences, label text, animations, audio sources and the captured log. Each MainMenuTests case
 * starts from the scene its constructor loads. So the first assertions see the first-run state,
 * unless a test writes PlayerPrefs and loads again. Input goes to Run as command strings: waits in
 * seconds, presses naming an object and a handler, keys, slider values, gaze targets and touch
 * paths. Results are read back through Find, Text, Shown and Plays.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
	/// <summary>
	/// xUnit builds a new instance for every test case, so each case begins with the menu freshly
	/// loaded. A case that needs saved values writes them and then loads a scene again.
	/// </summary>
	public MainMenuTests() => Load("menu");

	[Fact]
	public void FirstRunWritesDefaultsShowsVolumesPlaysMusicAndAsksForAds()
	{
		// With nothing saved, the scene writes three lives and two tickets, and both volume labels
		// read full.
		Assert.Equal(3, PlayerPrefs.GetInt("Life"));
		Assert.Equal(2, PlayerPrefs.GetInt("tickets"));
		Assert.Equal("100%", Text("soundText"));
		Assert.Equal("100%", Text("musicText"));
		Assert.True(Find("bgMusic").audio.isPlaying);
		// Ad requests are checked only as lines in the captured output.
		Assert.Contains("ads: banner requested", output.ToString());
		Assert.Contains("ads: interstitial requested", output.ToString());
	}

	[Fact]
	public void SavedValuesAreKeptOnLaterRuns()
	{
		// The values are saved before loading "MainMenu 4", so its start-up must keep an existing
		// Life of 1 instead of writing the default of three.
		PlayerPrefs.SetInt("Life", 1);
		PlayerPrefs.SetFloat("musicValue", 0.2f);
		Load("MainMenu 4");
		// The short wait gives the loaded scene time to apply the saved 0.2 to the label (20%) and
		// to the music source.
		Run("wait 0.1");
		Assert.Equal(1, PlayerPrefs.GetInt("Life"));
		Assert.Equal("20%", Text("musicText"));
		Assert.Equal(0.2f, Find("bgMusic").audio.volume);
	}

	[Fact]
	public void MusicSliderSavesVolumeAndLabel()
	{
		// One slider change stores the float, applies it to the music source and updates the
		// label: 0.5 gives 50%.
		Run("set musicSlider 0.5");
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("musicValue"));
		Assert.Equal(0.5f, Find("bgMusic").audio.volume);
		Assert.Equal("50%", Text("musicText"));
		// An out-of-range 1.5 is expected to end as 1 in both the stored float and the label.
		Run("set musicSlider 1.5");
		Assert.Equal("100%", Text("musicText"));
		Assert.Equal(1, PlayerPrefs.GetFloat("musicValue"));
	}

	[Fact]
	public void SoundSliderSetsMenuSoundsAndTruncatesLabel()
	{
		// 0.755 shows as 75%, not 76%, so the label drops the fraction instead of rounding. The
		// exact value still reaches each of the three menu sound sources.
		Run("set soundSlider 0.755");
		Assert.Equal("75%", Text("soundText"));
		Assert.Equal(0.755f, Find("sirenSound").audio.volume);
		Assert.Equal(0.755f, Find("engineSound").audio.volume);
		Assert.Equal(0.755f, Find("MainMenu").audio.volume);
	}

	[Fact]
	public void SoundAndMusicPanelsAreNeverOpenTogether()
	{
		// Opening music while sound is open must first play the sound panel's close clip. A second
		// music press closes the music panel.
		Run("press soundPanel soundPanelFtn");
		Assert.Equal("soundOpen", Plays("soundPanel"));
		Run("press musicPanel MainMenuScript.musicPanelFtn");
		Assert.Equal("soundClose", Plays("soundPanel"));
		Assert.Equal("musicOpen", Plays("musicPanel"));
		Run("press musicPanel MainMenuScript.musicPanelFtn");
		Assert.Equal("musicClose", Plays("musicPanel"));
	}

	[Fact]
	public void BottomBarOpensClosesAndClosesOnTheRect()
	{
		// The third press must open the bar again, so closing on the rect has to leave the toggle
		// expecting "open" next.
		Run("press bottomBar MainMenuScript.bottomBarFtn");
		Assert.Equal("openBar", Plays("bottomBar"));
		Run("press bottomBar closeBottomBarOnRect");
		Assert.Equal("closeBar", Plays("bottomBar"));
		Run("press bottomBar MainMenuScript.bottomBarFtn");
		Assert.Equal("openBar", Plays("bottomBar"));
	}

	[Fact]
	public void HelpClosesTheOpenBarAndBackReturnsIt()
	{
		// Help is pressed while the bar is open; 0.6 s later the bar is hidden. Escape closes help
		// and restores the bar at (-196, 39), compared through ToString so only the printed
		// precision has to match.
		Run("press bottomBar MainMenuScript.bottomBarFtn", "press bottomBar helpFtn");
		Assert.True(Shown("helpPanel"));
		Run("wait 0.6");
		Assert.False(Shown("bottomBar"));
		Run("key Escape");
		Assert.False(Shown("helpPanel"));
		Assert.True(Shown("bottomBar"));
		Assert.Equal(new Vector2(-196, 39).ToString(), Find("bottomBar").GetComponent<Image>().rectTransform.anchoredPosition.ToString());
	}

	[Fact]
	public void DailyBonusPanelAndBonusImageOnAndOff()
	{
		// resetbonusImage picks the sprite from turnBonusOn. False gives bonusOff; true gives
		// bonusOn plus the dailyBonusAnim pulse.
		Run("press dailyBonusImage dailyFtnPanel");
		Assert.True(Shown("dailyBonusPanel"));
		Run("press dailyBonusImage resetbonusImage");
		Assert.Equal("bonusOff", Find("dailyBonusImage").GetComponent<Image>().sprite.name);
		Script<MainMenuScript>().turnBonusOn = true;
		Run("press dailyBonusImage resetbonusImage");
		Assert.Equal("bonusOn", Find("dailyBonusImage").GetComponent<Image>().sprite.name);
		Assert.Equal("dailyBonusAnim", Plays("dailyBonusImage"));
		Run("key Escape");
		Assert.False(Shown("dailyBonusPanel"));
	}

	[Fact]
	public void SpinPanelHidesMenuCarsStopsCameraAndRestoresOnClose()
	{
		// The camera flyby runs from load, stops while the spin panel is up, and resumes on Escape
		// with the cars shown again.
		Assert.Equal("cameraFlyby", Plays("Main Camera"));
		Run("press spinBtn spinPanelFtn");
		Assert.True(Shown("spinPanel"));
		Assert.False(Shown("playPanel"));
		Assert.False(Shown("policeCar1"));
		Assert.Null(Plays("Main Camera"));
		Run("key Escape");
		Assert.False(Shown("spinPanel"));
		Assert.True(Shown("policeCar2"));
		Assert.Equal("cameraFlyby", Plays("Main Camera"));
	}

	[Fact]
	public void StoreOpensAndBackClosesIt()
	{
		Run("press bottomBar storeFtn");
		Assert.True(Shown("storePanel"));
		Run("key Escape");
		Assert.False(Shown("storePanel"));
	}

	[Fact]
	public void TicketPanelsCloseOneAtATimeOnBack()
	{
		// Opening the bundle replaces the insufficient-ticket panel. With both open, one Escape
		// closes only the insufficient panel; a second Escape closes the bundle without falling
		// through to the quit dialog.
		Run("press spinBtn openInsufficientTicketFtn");
		Assert.True(Shown("insufficientTicketPanel"));
		Run("press spinBtn openTicketBundleFtn");
		Assert.False(Shown("insufficientTicketPanel"));
		Assert.True(Shown("ticketBundlePanel"));
		Run("press spinBtn openInsufficientTicketFtn", "key Escape");
		Assert.False(Shown("insufficientTicketPanel"));
		Assert.True(Shown("ticketBundlePanel"));
		Run("key Escape");
		Assert.False(Shown("ticketBundlePanel"));
		Assert.False(Shown("quitPanel"));
	}

	[Fact]
	public void SpinButtonPulsesWhileTicketsLastAndCashIsShown()
	{
		// Two tickets make the spin button pulse. After tickets drop to 0, within 0.1 s the pulse
		// stops, the badge hides and 12500 cash shows as "$12,500".
		Assert.Equal("spinAnim", Plays("spinBtn"));
		Assert.Equal("2", Text("spinAmount"));
		PlayerPrefs.SetInt("tickets", 0);
		PlayerPrefs.SetInt("cash", 12500);
		Run("wait 0.1");
		Assert.Null(Plays("spinBtn"));
		Assert.False(Shown("spinAmountImage"));
		Assert.Equal("0", Text("spinAmount"));
		Assert.Equal("$12,500", Text("cashText"));
	}

	[Fact]
	public void PlayShowsLoadingBarThenLoadsSelection()
	{
		// The click sound plays, and the spin panel stays closed while loading. After 4.1 s the
		// car image sits at fill × 600 px: a fill of 0.5 would put it at x 300. One more second
		// reaches SelectionScene 2.
		Run("press playPanel playFtn");
		Assert.True(Shown("loadingbarPanel"));
		Assert.Equal("clickSound", Find("MainMenu").audio.lastOneShot.name);
		Run("press spinBtn spinPanelFtn");
		Assert.False(Shown("spinPanel"));
		Run("wait 4.1");
		Assert.Contains("inside", output.ToString());
		float fill = Find("loadingBarFG").GetComponent<Image>().fillAmount;
		Assert.InRange(fill, 0.01f, 0.99f);
		Assert.Equal(fill * 600f, Find("carImage").GetComponent<Image>().rectTransform.anchoredPosition.x, 3);
		Run("wait 1");
		Assert.Equal("SelectionScene 2", Application.loadedLevelName);
	}

	[Fact]
	public void BackWithNothingOpenTogglesQuitDialog()
	{
		// Escape with nothing open shows the quit dialog, mutes AudioListener and asks for a video
		// ad. A second Escape or NoQuit restores volume 1, and YesQuit requests the quit.
		Run("key Escape");
		Assert.True(Shown("quitPanel"));
		Assert.Equal(0, AudioListener.volume);
		Assert.Contains("ads: unity video requested", output.ToString());
		Run("key Escape");
		Assert.False(Shown("quitPanel"));
		Assert.Equal(1, AudioListener.volume);
		Run("key Escape", "press quitPanel NoQuit");
		Assert.False(Shown("quitPanel"));
		Assert.Equal(1, AudioListener.volume);
		Run("key Escape");
		Assert.True(Shown("quitPanel"));
		Run("press quitPanel YesQuit");
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void GuiscriptBarPanelsSliderLabelsAndShare()
	{
		// The guiscript handlers drive Animator states, and the checks use the state names exactly
		// as spelled. 0.456 on its slider shows 45%, truncated like the other labels.
		Run("press bottomBar guiscript.bottomBarFtn");
		Assert.Equal("openbaranimation", Find("Slideranimator").GetComponent<Animator>().state);
		Run("press bottomBar guiscript.bottomBarFtn");
		Assert.Equal("closbaranimation", Find("Slideranimator").GetComponent<Animator>().state);
		Run("press soundPanel SoundPanelFtn", "press musicPanel guiscript.musicPanelFtn");
		Assert.Equal("soundpanelcloseanimation", Find("soundpanelanimator").GetComponent<Animator>().state);
		Assert.Equal("musicpanleanimation", Find("musicpanelanimator").GetComponent<Animator>().state);
		Run("set musicSlider 0.456", "press bottomBar share", "press bottomBar more");
		Assert.Equal("45%", Text("musicText"));
		Assert.Contains("share button", output.ToString());
		Assert.Contains("more button", output.ToString());
	}

	[Fact]
	public void BikerIntroRunsAtSpeedTenForFourTenthsThenStops()
	{
		// At 2.1 s the biker plays stop_run at speed 10. By 2.6 s its speed is 0 and it stands at
		// z 4, consistent with 10 units per second for 0.4 s.
		Run("wait 2.1");
		Assert.Equal("stop_run", Plays("biker"));
		Assert.Equal(10, Find("biker").GetComponent<hoMove>().speed);
		Run("wait 0.5");
		Assert.Equal(0, Find("biker").GetComponent<hoMove>().speed);
		Assert.Equal(4, Find("biker").transform.position.z, 1);
	}

	[Fact]
	public void InAppButtonReachesTheStoreAndNothingIsGranted()
	{
		// The purchase is logged as unpaid, and the ticket count stays at the 2 set here.
		PlayerPrefs.SetInt("tickets", 2);
		Run("press ticketPack");
		Assert.Contains("store: 'ticketPack' not purchased (unpaid)", output.ToString());
		Assert.Equal(2, PlayerPrefs.GetInt("tickets"));
	}

	[Fact]
	public void ModeCardsMoveBySwipeAndArrowsWithinTheRow()
	{
		// A 100 px leftward swipe adds one to AnimCounter, with the woosh sound and LedgeToCenter.
		// A drag of 20 px left and 200 px down does not count.
		var cards = Script<Swaping>();
		Run("touch 600,300 ; 500,300");
		Assert.Equal(1, cards.AnimCounter);
		Assert.Equal("wooshSound", Find("gameModeSound").audio.lastOneShot.name);
		Assert.Equal("LedgeToCenter", Plays("KnockOut"));
		Run("touch 600,300 ; 580,100");
		Assert.Equal(1, cards.AnimCounter);
		// Each of these two gestures adds one step, taking the counter from 1 to 3.
		Run("touch 600,300 ; 500,300 ; 500,300 700,300 ; - 700,300 ; - 700,300", "touch 600,300 ; 500,300");
		Assert.Equal(3, cards.AnimCounter);
		// Left arrows past 3 keep it at 3, which shows the coming-soon text. Four steps back from
		// 3 stop at 0 rather than -1, and CenterToRedge is left running at speed -1.
		Run("key LeftArrow", "key LeftArrow", "key LeftArrow");
		Assert.Equal(3, cards.AnimCounter);
		Assert.True(Shown("comSoonText"));
		Run("key RightArrow", "key RightArrow", "touch 500,300 ; 600,300", "touch 500,300 ; 600,300");
		Assert.Equal(0, cards.AnimCounter);
		Assert.True(Shown("playBtn"));
		Assert.Equal(-1f, Find("QuickRace").animation["CenterToRedge"].speed);
	}
}

/// <summary>
/// The splash must still be showing at 3.9 s and the menu loaded by 4.1 s.
/// </summary>
public class SplashTests : GameTest
{
	[Fact]
	public void SplashLoadsMenuAfterFourSeconds()
	{
		Load("splash");
		Run("wait 3.9");
		Assert.Equal("splash", Application.loadedLevelName);
		Run("wait 0.2");
		Assert.Equal("menu", Application.loadedLevelName);
	}
}
