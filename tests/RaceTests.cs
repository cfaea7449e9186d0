/*
 * Checks the race scenes: start-up, driving distance, pause and stats, crash and revive,
 * projectile damage, level clear and unlocks, and cash added on leaving. It also covers the
 * level-seven intro, the level-eight helicopter, and the camera, fade and touch controls. Race
 * writes the level, lives and mode before loading so the scene can read them at start, and Hit
 * places a tagged collider on the player car for one short wait. Several assertions read, and some
 * tests set, static fields on translate and scoreScript to stage a state.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceTests : GameTest
{
	/// <summary>
	/// Both shorthands are expression-bodied, so each read looks up the car script or the health
	/// fill again rather than keeping a reference from an earlier load.
	/// </summary>
	static translate Car => Script<translate>();
	static float Health => Find("healthBar").GetComponent<Image>().fillAmount;

	/// <summary>
	/// The prefs must be written before Load, or the scene would start with the previous values.
	/// The defaults give level 1, three lives and the "Levels" (career) mode.
	/// </summary>
	void Race(string scene = "scene", int level = 1, int life = 3, string mode = "Levels")
	{
		PlayerPrefs.SetInt("levels", level);
		PlayerPrefs.SetInt("Life", life);
		PlayerPrefs.SetString("Mode", mode);
		Load(scene);
	}

	/// <summary>
	/// The tag alone decides the damage. The object stays at the car's position for 0.05 s and is
	/// then destroyed, so repeated calls count as separate hits.
	/// </summary>
	void Hit(string tag)
	{
		var shot = new GameObject("shot") { tag = tag };
		shot.AddComponent<Collider>();
		shot.transform.position = Find("playerCar").transform.position;
		Run("wait 0.05");
		Object.Destroy(shot);
	}

	[Fact]
	public void StartAsksForBannerSetsMusicVolumeAndCameras()
	{
		PlayerPrefs.SetFloat("musicValue", 0.4f);
		// timeScale is set to 0 first to show that starting a race sets it back to 1.
		Time.timeScale = 0;
		Race();
		Assert.Contains("ads: banner requested", output.ToString());
		Assert.Equal(0.4f, Find("bgMusic").audio.volume);
		Assert.True(Find("bgMusic").audio.isPlaying);
		Assert.True(Shown("Main Camera") && !Shown("UICamera") && !Shown("nextLevelPanel"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void CarStartsAtTheStartLineAndDrivesAddingDistance()
	{
		Race();
		Run("wait 1");
		Assert.True(translate.startGame);
		Assert.Equal("Play", translate.gameMode);
		// One second after load the car is near z 30, and distanceCovered equals its z to two
		// decimals, so distance is measured from z 0.
		Assert.InRange(Find("playerCar").transform.position.z, 29.5f, 31);
		Assert.Equal(Find("playerCar").transform.position.z, scoreScript.distanceCovered, 2);
	}

	[Fact]
	public void PauseFreezesOnceStatsShowTheRunAndResumeGoesOn()
	{
		Race();
		// Two Paused presses must ask for exactly one interstitial and leave the game paused.
		Run("wait 1", "press gamePlayPanel Paused", "press gamePlayPanel Paused");
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(output.ToString(), "interstitial"));
		Assert.True(Shown("PausePanel"));
		Assert.Equal(0, Time.timeScale);
		float z = Find("playerCar").transform.position.z;
		Run("wait 1");
		Assert.Equal(z, Find("playerCar").transform.position.z);
		// The staged 2500 and 4 show as "2.5 Km" and "4" in the stats panel.
		scoreScript.distanceCovered = 2500;
		scoreScript.noOfCollisions = 4;
		Run("press PausePanel OpenstatPanel");
		Assert.Equal("2.5 Km", Text("distanceCovered"));
		Assert.Equal("4", Text("collisions"));
		Assert.Equal("$30", Text("cash"));
		// Within 0.5 s of resuming, both panels are gone, sound is back to 1 and the car has moved
		// past z.
		Run("press PausePanel resumeFtn", "wait 0.5");
		Assert.False(Shown("PausePanel") || Shown("statsPanel"));
		Assert.Equal(1, AudioListener.volume);
		Assert.True(Find("playerCar").transform.position.z > z);
	}

	[Fact]
	public void CrashWithLivesLeftOpensTheReviveScreen()
	{
		Race();
		// Three lives give the "3x" revive label. Time slows to 0.5, yet the dead car no longer
		// moves.
		Run("wait 0.5", "press playerCar crashFtn");
		Assert.True(Car.isDead);
		Assert.True(Shown("gameOverPanel") && Shown("revivePanel") && !Shown("gamePlayPanel"));
		Assert.Equal("3x", Text("reviveKeys"));
		Assert.Equal(0.5f, Time.timeScale);
		float z = Find("playerCar").transform.position.z;
		Run("wait 0.5");
		Assert.Equal(z, Find("playerCar").transform.position.z);
	}

	[Fact]
	public void CrashWithNoLivesIsGameOver()
	{
		// With no lives the revive panel is skipped, sound is muted and an interstitial is
		// requested.
		Race(life: 0);
		Run("press playerCar crashFtn");
		Assert.True(Shown("gameOverPanel") && !Shown("revivePanel"));
		Assert.Equal(0, AudioListener.volume);
		Assert.Contains("interstitial", output.ToString());
	}

	[Fact]
	public void RocketHitsLowerHealthSlowTheCarAndCrashAtZero()
	{
		// Each damaging hit costs one eighth. A rocket takes 1 to 0.875 and sets speed 25, then a
		// Bullet costs the same while an Untagged object costs nothing, giving 0.75. Six more
		// bullets reach 0, which kills the car at speed 10, and a further hit leaves that speed
		// unchanged.
		Race("scene 1", level: 8);
		Hit("rocket");
		Assert.Equal(0.875f, Health, 3);
		Assert.Equal(25, Car.speed_now);
		Hit("Bullet");
		Hit("Untagged");
		Assert.Equal(0.75f, Health, 3);
		for (int i = 0; i < 6; i++) Hit("Bullet");
		Assert.Equal(0, Health);
		Assert.True(Car.isDead);
		Assert.True(Shown("revivePanel"));
		Assert.Equal(10, Car.speed_now);
		Hit("Bullet");
		Assert.Equal(10, Car.speed_now);
	}

	[Fact]
	public void HurdleFliesOffWhenTheCarHitsIt()
	{
		Race();
		// By 5 s the car has hit hurdle150: it is airborne with no constraints and counts as one
		// collision, and 3 s later it is deactivated.
		Run("wait 5");
		var hurdle = Find("hurdle150");
		Assert.True(hurdle.transform.position.y > 0);
		Assert.Equal(RigidbodyConstraints.None, hurdle.rigidbody.constraints);
		Assert.Equal(1, scoreScript.noOfCollisions);
		Run("wait 3");
		Assert.False(hurdle.activeSelf);
	}

	[Fact]
	public void DrivingToTheFinishUnlocksTheNextLevelAndFreezesAfterThePanel()
	{
		// At level 3 the finish comes between 33 and 33.3 s. level4Unlocked is written as "true"
		// at once, but the panel appears only about 2 s later and time freezes a further 0.8 s
		// after that.
		Race(level: 3);
		scoreScript.reward = 1000;
		Run("wait 33");
		Assert.False(translate.levelClear);
		Run("wait 0.3");
		Assert.Equal("true", PlayerPrefs.GetString("level4Unlocked"));
		Assert.True(translate.levelClear);
		Assert.False(Shown("levelClearPanel"));
		Run("wait 2");
		Assert.Equal("LevelClear", translate.gameMode);
		Assert.True(Shown("levelClearPanel") && Shown("level1LevelCLear") && Shown("rewardGameObject"));
		Assert.Equal(1, Time.timeScale);
		Run("wait 0.8");
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void LevelClearOutsideCareerUnlocksNothingAndLevelEightShowsItsPanel()
	{
		// Endless mode writes no unlock; GetString returns "" for a missing key, and no reward
		// object shows. Level 8 uses the level3LevelCLear art instead of the level-one art.
		Race(level: 7, mode: "endless");
		Run("wait 35.5");
		Assert.Equal("", PlayerPrefs.GetString("level8Unlocked"));
		Assert.True(Shown("level1LevelCLear") && !Shown("rewardGameObject"));
		Race(level: 8);
		Run("press gamePlayPanel levelClearFtn", "wait 2.1");
		Assert.True(Shown("level3LevelCLear") && !Shown("level1LevelCLear"));
	}

	[Fact]
	public void NextLevelShowsItsArtAddsScoreAndLoadsTheNextScene()
	{
		// Next from level 6 sets levels to 7, adds the 50 score to 100 cash for 150, shows level
		// 6's art, and loads scene 1. That second race load makes two banner requests in total.
		Race(level: 6);
		PlayerPrefs.SetInt("cash", 100);
		scoreScript.score = 50;
		var gui = Script<GUIControl>();
		Run("press gamePlayPanel nextFtn", "wait 0.1");
		Assert.True(gui.nextLevelPanel.activeInHierarchy);
		Assert.Equal("levelName6", gui.levelNameBG.sprite.name);
		Assert.Equal("levelDescription6", gui.levelDescriptionBG.sprite.name);
		Assert.InRange(gui.loadingBarFG.fillAmount, 0.1f, 0.99f);
		Assert.Equal(7, PlayerPrefs.GetInt("levels"));
		Assert.Equal(150, PlayerPrefs.GetInt("cash"));
		Run("wait 0.5");
		Assert.Equal("scene 1", Application.loadedLevelName);
		Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(output.ToString(), "banner").Count);
	}

	[Fact]
	public void RestartAndMenuAddTheScoreToCash()
	{
		// Seventeen seconds cover about 500–520 m, roughly 30 m per second, and restart adds
		// exactly that to cash. Two more seconds then add about 60 when leaving to the menu.
		Race();
		Run("wait 17");
		int metres = (int)scoreScript.distanceCovered;
		Assert.InRange(metres, 500, 520);
		Run("press gamePlayPanel restartFtn");
		Assert.Equal(metres, PlayerPrefs.GetInt("cash"));
		Assert.Equal("scene", Application.loadedLevelName);
		Run("wait 2");
		Run("press gamePlayPanel menuFtn");
		Assert.Equal(metres + 60, PlayerPrefs.GetInt("cash"));
		Assert.Equal("SelectionScene 2", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeLeavesToSceneZeroOnlyOnceStartedAndUnfrozen()
	{
		// Escape right after load keeps scene 1. After 3 s and a pause press, Escape loads the
		// splash, which moves on to the menu after 4 s.
		Race("scene 1", level: 7);
		Run("key Escape");
		Assert.Equal("scene 1", Application.loadedLevelName);
		Run("wait 3", "press gamePlayPanel Paused", "key Escape");
		Assert.Equal("splash", Application.loadedLevelName);
		Run("wait 4.1");
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void HelicopterIsInactiveBelowLevelEight()
	{
		Race(level: 5);
		Assert.False(Shown("helicopter"));
	}

	[Fact]
	public void LevelEightHelicopterFollowsMatchesSpeedFiresAndDropsBackOnRevive()
	{
		// Two lives allow one revive: the label shows "2x", and reviving leaves Life at 1. The
		// revive also drops the helicopter 50 units back and stops its following until about five
		// seconds later, while the car pulls more than 40 units ahead.
		PlayerPrefs.SetFloat("health", 1);
		Race("scene 1", level: 8, life: 2);
		Run("wait 6.1");
		Assert.True(Shown("heliPoliceCar"));
		Assert.True(Find("helicopter").audio.isPlaying);
		var heli = Script<heliControlScript>();
		Assert.True(heli.followPlayer);
		Run("wait 12");
		Assert.True(AILook.followPlayer);
		Assert.True(Find("helicopter").transform.position.z > Find("playerCar").transform.position.z + 50);
		Assert.Equal(Car.speed_now, heli.speed);
		Assert.Contains(Engine.sceneObjects, o => o.name == "Bullet");
		Run("wait 4");
		Assert.True(Car.isDead);
		Assert.Equal("2x", Text("reviveKeys"));
		float z = Find("helicopter").transform.position.z, car = Find("playerCar").transform.position.z;
		Run("press reviveBtn reviveCarFtn");
		Assert.Equal(1, PlayerPrefs.GetInt("Life"));
		Assert.False(heli.followPlayer);
		Assert.Equal(z - 50, Find("helicopter").transform.position.z, 0);
		Assert.True(!Car.isDead && Health == 1 && Shown("gamePlayPanel") && !Shown("gameOverPanel") && Shown("Main Camera"));
		Assert.Equal(1, Time.timeScale);
		Run("wait 5.1");
		Assert.True(heli.followPlayer);
		Assert.True(Find("playerCar").transform.position.z > car + 40);
	}

	[Fact]
	public void LevelSevenIntroDrivesToTheStartShowsLightsAndShakesAtTheBarrier()
	{
		// In the level-seven intro the car and the intro police car both reach z 20 before the
		// game starts. About 1.1 s after the start the intro objects are gone, the barrier appears
		// with a shake and hit sound, and the light panel follows 2 s later.
		Race("scene 1", level: 7);
		Run("wait 2");
		Assert.False(translate.startGame);
		Assert.Equal(20, Find("playerCar").transform.position.z, 0);
		Assert.Equal(20, Find("introPoliceCar").transform.position.z, 0);
		Run("wait 1");
		Assert.True(translate.startGame);
		Assert.Equal("introCameraStart", Plays("introCamera"));
		Assert.True(Shown("intro"));
		Run("wait 1.1");
		Assert.False(Shown("intro") || Shown("introCamera") || Shown("introPoliceCar"));
		Assert.True(Shown("barrier"));
		Assert.Equal("cameraShake", Plays("Main Camera"));
		Assert.Equal("hitSound", Find("playerCar").audio.lastOneShot.name);
		Assert.False(Shown("lightPanel"));
		Run("wait 2");
		Assert.True(Shown("lightPanel"));
	}

	[Fact]
	public void HealthBarFollowsTheCarOnScreen()
	{
		// The bar's x is fixed at 170, while y is a third of the car's screen y: a screen y of 300
		// gives 100.
		Race();
		Run("wait 1");
		var screen = Find("Main Camera").GetComponent<Camera>().WorldToScreenPoint(Find("playerCar").transform.position);
		var bar = Find("healthBar").transform.localPosition;
		Assert.Equal(170, bar.x);
		Assert.Equal(screen.y / 3, bar.y, 2);
		Run("wait 1");
		Assert.True(Find("healthBar").transform.localPosition.y > bar.y);
	}

	[Fact]
	public void CameraSwitchGoesRoundTheTenCameras()
	{
		// Ten presses from cam2 wrap back to cam1. After two presses step past cam2, cam3 is
		// switched off by hand, and the next press is expected to show cam1.
		Race();
		Run("press cameraSwitch cammSwitch");
		Assert.True(Shown("cam2") && !Shown("cam1"));
		for (int i = 0; i < 9; i++) Run("press cameraSwitch cammSwitch");
		Assert.True(Shown("cam1") && !Shown("cam10"));
		Run("press cam1 cammSwitch", "press cam2 cammSwitch");
		Find("cam3").SetActive(false);
		Run("press cameraSwitch cammSwitch");
		Assert.True(Shown("cam1"));
	}

	[Fact]
	public void FadeOutThenInThenHides()
	{
		// One second into the fade-out, alpha is about 0.9. By 5 s it has faded to at most 0.15
		// and is still falling, and by 9 s the image is disabled; a later fade-in then fade-out
		// makes it visible again.
		Race();
		Run("press fader fadeoutFtn", "wait 1");
		var image = Find("fadingIMG").GetComponent<Image>();
		Assert.True(image.enabled);
		Assert.InRange(image.color.a, 0.9f, 0.93f);
		Run("wait 4");
		float alpha = image.color.a;
		Assert.InRange(alpha, 0, 0.15f);
		Run("wait 1");
		Assert.True(image.color.a < alpha);
		Run("wait 3");
		Assert.False(image.enabled);
		Run("press fader fadeinFtn", "wait 3", "press fader fadeoutFtn", "wait 1.5");
		Assert.True(image.enabled && image.color.a > 0.6f);
	}

	[Fact]
	public void RendererIsHiddenTwoSecondsAfterItShows()
	{
		// The siren is hidden about 2 s after it shows, and enabling it again by hand restarts the
		// same 2 s delay.
		Race();
		var siren = Find("siren").renderer;
		Run("wait 1.9");
		Assert.True(siren.enabled);
		Run("wait 0.2");
		Assert.False(siren.enabled);
		siren.enabled = true;
		Run("wait 2.1");
		Assert.False(siren.enabled);
	}

	[Fact]
	public void TriggerIsLoggedWhenTheCarPasses()
	{
		// The log line appears only once the car reaches the trigger, between 2 and 3.5 s.
		Race();
		Run("wait 2");
		Assert.DoesNotContain("Collission occurred", output.ToString());
		Run("wait 1.5");
		Assert.Contains("Collission occurred,,,,,", output.ToString());
	}

	[Fact]
	public void TouchCameraPansPinchesAndTwists()
	{
		// A 72 px one-finger drag moves the map camera to y 49. Spreading two fingers from 200 to
		// 400 px apart gives size 2.5. Turning them a quarter turn, from horizontal to vertical,
		// gives a z angle of 270.
		Race();
		var map = Find("mapCamera");
		var camera = map.GetComponent<Camera>();
		Run("touch 640,360 ; 640,432");
		Assert.Equal(49, map.transform.position.y, 2);
		Run("touch 540,360 740,360 ; 440,360 840,360");
		Assert.Equal(2.5f, camera.orthographicSize, 2);
		Run("touch 540,360 740,360 ; 640,260 640,460");
		Assert.Equal(270, map.transform.localEulerAngles.z, 1);
	}
}
