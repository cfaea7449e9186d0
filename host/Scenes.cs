// The game's scenes, in build order, as the engine would load them: each builder makes the
// scene's objects and wires the scripts' fields. Missing art is a blank sprite named after its use.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Register adds six scene builders, and their order is the build order: splash is 0 and "scene 1"
/// is 5, and both LoadLevel by index and SceneIndex by name rely on it. Each builder makes objects
/// with Obj and Add, sets the fields it needs by hand, and ties scripts together by giving them the
/// same objects. It then calls Fill to give every public field it left null a new placeholder named
/// after the field, and Hide to deactivate the panels that start hidden. Hide must come after Fill,
/// because most of the hidden panels exist only once Fill has made them.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// The splash scene is one object holding a moveToMenu script.
		Engine.AddScene("splash", () => Add<moveToMenu>("splash"));
		// Two names build the same menu, so either index loads an identical scene.
		Engine.AddScene("menu", MainMenu);
		Engine.AddScene("MainMenu 4", MainMenu);
		Engine.AddScene("SelectionScene 2", Selection);
		// Both race scenes use one builder; the flag adds the level-7 intro and moves the start
		// and finish lines.
		Engine.AddScene("scene", () => Race(false));
		Engine.AddScene("scene 1", () => Race(true));
	}

	/// <summary>
	/// The parent is set before SetActive, so an object made with active false under a parent is
	/// inactive on its own as well as through the parent.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new() => Obj(name, parent, active).AddComponent<T>();

	/// <summary>
	/// A clip is only a name and a length, in seconds, defaulting to 1.
	/// </summary>
	static AnimationClip Clip(string name, float length = 1) => new AnimationClip { name = name, length = length };

	/// <summary>
	/// Art is a sprite that carries only its name, which is what show prints.
	/// </summary>
	static Sprite Art(string name) => new Sprite { name = name };

	/// <summary>
	/// Gives the owner's object an Animation holding every clip under its own name; the first clip
	/// becomes the default, and with no clips the default is null.
	/// </summary>
	static T Anim<T>(T owner, params AnimationClip[] clips) where T : Component
	{
		var animation = owner.gameObject.AddComponent<Animation>();
		foreach (var clip in clips) animation.AddClip(clip, clip.name);
		animation.clip = clips.FirstOrDefault();
		return owner;
	}

	static GameObject Anim(GameObject owner, params AnimationClip[] clips) => Anim(owner.transform, clips).gameObject;

	static void Hide(params GameObject[] objects) { foreach (var o in objects) o.SetActive(false); }

	/// <summary>Fills each public field that the builder left empty with a new object named after the field; arrays are set by hand.</summary>
	static T Fill<T>(T script) where T : MonoBehaviour
	{
		// Only fields that are null are filled, so anything set by hand beforehand is kept;
		// value-type fields are never null and are skipped.
		foreach (var f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(script) == null))
		{
			var t = f.FieldType;
			object value =
				t == typeof(GameObject) ? new GameObject(f.Name) :
				t == typeof(Transform) ? new GameObject(f.Name).transform :
				typeof(Component).IsAssignableFrom(t) ? typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(new GameObject(f.Name), null) :
				t == typeof(AnimationClip) ? Clip(f.Name) :
				t == typeof(AudioClip) ? new AudioClip { name = f.Name } :
				t == typeof(Sprite) ? Art(f.Name) :
				t == typeof(Texture2D) ? new Texture2D { name = f.Name } :
				t == typeof(GUIStyle) ? new GUIStyle() : null;
			// Arrays and other types fall through to null and stay unset.
			if (value != null) f.SetValue(script, value);
		}
		return script;
	}

	static void MainMenu()
	{
		// Press selects through the EventSystem made here.
		Add<EventSystem>("EventSystem");
		var menu = Add<MainMenuScript>("MainMenu");
		menu.gameObject.AddComponent<AudioSource>();
		// The menu camera gets a 20 s flyby clip as its default.
		menu.maincamera = Anim(Add<Camera>("Main Camera"), Clip("cameraFlyby", 20)).transform;
		// The camera's default clip plays automatically, as the engine does.
		menu.maincamera.animation.Play();
		menu.hideCars = Add<policeCarMenu>("policeCars");
		menu.hideCars.cars = new[] { Obj("policeCar1"), Obj("policeCar2") };
		menu.soundManager = Add<menuSoundManager>("menuSounds");
		menu.soundManager.sounds = new[] { Add<AudioSource>("sirenSound"), Add<AudioSource>("engineSound") };
		menu.bottomBar = Anim(Add<Image>("bottomBar")).transform;
		menu.soundPanel = Anim(Obj("soundPanel")).transform;
		menu.musicPanel = Anim(Obj("musicPanel")).transform;
		menu.spinBtn = Anim(Obj("spinBtn")).transform;
		// These get an Animation with no clips, so they have one to play but no default clip.
		menu.dailyBonusImage = Anim(Add<Image>("dailyBonusImage"));
		menu.closeBar = Clip("closeBar", 0.5f);
		menu.bonusOn = Art("bonusOn");
		menu.bonusOff = Art("bonusOff");
		// Fill comes after the hand-set fields, so those are kept, and it makes the panels the
		// next line hides.
		Fill(menu);
		Hide(menu.ticketBundlePanel, menu.insufficientTicketPanel, menu.helpPanel, menu.dailyBonusPanel, menu.spinPanel,
			menu.storePanel, menu.spinGameObject, menu.loadingbarPanel, menu.quitPanel);

		// guiscript gets the very objects the menu script has, so both scripts work on the same
		// bar, sliders and texts; this has to follow Fill(menu), which made openBar, the sliders
		// and the texts.
		var gui = Add<guiscript>("guiscript");
		gui.bottomBar = menu.bottomBar;
		gui.openBar = menu.openBar;
		gui.closeBar = menu.closeBar;
		gui.soundSlider = menu.soundSlider;
		gui.musicSlider = menu.musicSlider;
		gui.soundtext = menu.soundText;
		gui.musicText = menu.musicText;
		Fill(gui);
		// Moving either slider calls the menu script's handler first, then guiscript's.
		menu.soundSlider.onValueChanged = v => { menu.manageSoundFtn(); gui.manageSoundFtn(); };
		menu.musicSlider.onValueChanged = v => { menu.manageMusicFtn(); gui.manageMusicFtn(); };

		// The biker's default clip is rear_wheel_to_stop, 3 s long, as the first one given.
		var biker = Anim(Obj("biker"), Clip("rear_wheel_to_stop", 3), Clip("stop_run"));
		var intro = Add<forAnimAtMenu>("bikerIntro");
		intro.biker = biker;
		intro.HM = biker.AddComponent<hoMove>();

		var cards = Add<Swaping>("modeCards");
		cards.minSwipeDist = 50;
		// The four clips are shared AnimationClip objects that each card's Animation adds under
		// the same names.
		var clips = new[] { "LedgeToCenter", "LoutToEgde", "CenterToRedge", "RedgeToOut" }.Select(c => Clip(c, 0.5f)).ToArray();
		cards.QuickRace = Anim(Obj("QuickRace"), clips);
		cards.KnockOut = Anim(Obj("KnockOut"), clips);
		cards.TimeTrial = Anim(Obj("TimeTrial"), clips);
		cards.CareeMode = Anim(Obj("CareeMode"), clips);
		Fill(cards);
		// comSoonText exists only after Fill, so it is hidden here rather than earlier.
		Hide(cards.comSoonText);
		var woosh = Add<ToGameMode>("gameModeSound");
		woosh.gameObject.AddComponent<AudioSource>();
		Fill(woosh);

		Add<InAppMenu>("InApp");
		Add<inappNew>("ticketPack");
		Add<inappNew>("removeAds");
		Add<adsShow>("ads");
		Add<soundManager>("soundManager");
		Add<guiscript1>("guiscript1");
	}

	static void Selection()
	{
		Add<EventSystem>("EventSystem");
		var camera = Add<Camera>("Main Camera");
		// The VR selection script sits on the camera's own object.
		var vr = camera.gameObject.AddComponent<Selectiomenu_VR>();
		var sel = Add<carSelectionScript>("carSelection");
		vr.Selectionmenu = sel;

		// The gaze targets stand 5 units around the camera, each in its own direction.
		int slot = 0;
		GameObject Gaze(GameObject target)
		{
			// Each call takes the next slot, 25° further on from -140°: slot 0 is at -140°, giving
			// (-3.21, 0, -3.83), and slot 1 at -115°. The build makes 15 calls, so the slots run
			// from -140° to 210°.
			double angle = (slot++ * 25 - 140) * Math.PI / 180;
			target.transform.position = new Vector3(5 * (float)Math.Sin(angle), 0, 5 * (float)Math.Cos(angle));
			// The collider is what makes the object something a gaze can hit.
			target.AddComponent<Collider>();
			return target;
		}
		// The inactive glow is added before anything else, so it is child 0, which the track tiles
		// later read back with GetChild(0).
		GameObject WithGlow(GameObject button) { Obj("glow", button.transform, false); return Gaze(button); }

		// cars, carImages and carSpecs are built from one list, so entry i of each is the same
		// car; the level arrays hold 8 entries.
		var carNames = new[] { "orangeCar", "redCar", "whiteCar", "yellowCar", "blueCar" };
		sel.cars = carNames.Select(n => Obj(n)).ToArray();
		sel.carImages = carNames.Select(n => Art(n + "Image")).ToArray();
		sel.carSpecs = carNames.Select(n => Art(n + "Specs")).ToArray();
		sel.levelNames = Enumerable.Range(1, 8).Select(i => Art("levelName" + i)).ToArray();
		sel.levelDescription = Enumerable.Range(1, 8).Select(i => Art("levelDescription" + i)).ToArray();
		sel.carImage = Anim(Add<Image>("carImage"));
		sel.specs = Anim(Add<Image>("specs"));
		sel.bgCareer = Anim(Obj("bgCareer")).transform;
		// The car shop's gaze targets stand beside its buttons (playBtn, buyBtn, nextBtn, previousBtn).
		sel.carShopPanel = Obj("carShopPanel");
		// These targets are kept in no field; scripts and the host find them by name.
		foreach (var target in new[] { "play", "buy", "Next", "previous" }) Gaze(Obj(target, sel.carShopPanel.transform));

		// Starting inactive makes every child built under it inactive in the hierarchy until the
		// panel is shown.
		sel.gameModePanel = Obj("gameModePanel", null, false);
		sel.modeAnimPanel = Anim(Obj("modeAnimPanel", sel.gameModePanel.transform));
		Gaze(Obj("playbtn", sel.gameModePanel.transform));
		foreach (var mode in new[] { "career", "endless", "time trail" }) WithGlow(Obj(mode, sel.modeAnimPanel.transform));
		sel.oneWayPanel = Anim(Obj("oneWayPanel", null, false));
		WithGlow(Obj("One Way", sel.oneWayPanel.transform));
		WithGlow(Obj("two Way", sel.oneWayPanel.transform));

		sel.levelSelectionPanel = Obj("levelSelectionPanel", null, false);
		// Builds "level1" to "level8" under the level panel, each with an inactive glow child; the
		// array holds the glows, not the level objects.
		sel.glowBarCareer = Enumerable.Range(1, 8).Select(i => Obj("glow", Obj("level" + i, sel.levelSelectionPanel.transform).transform, false)).ToArray();
		Gaze(Obj("playbtnlevel", sel.levelSelectionPanel.transform));

		sel.envSelectionPanel = Obj("envSelectionPanel", null, false);
		Gaze(Obj("play", sel.envSelectionPanel.transform));
		sel.envTracks = Anim(Obj("envTracks", sel.envSelectionPanel.transform)).transform;
		sel.glowBarEnv = new[] { "chowk", "desert", "hill" }.Select(track =>
		{
			var tile = WithGlow(Obj(track, sel.envTracks));
			tile.AddComponent<Image>().sprite = Art(track + "Unlocked");
			// chowk gets no trackPreference, so it always shows its unlocked sprite; desert and
			// hill switch on the saved "desertPurchased" and "hillPurchased", because the tile is
			// named after its track.
			if (track != "chowk")
			{
				var preference = tile.AddComponent<trackPreference>();
				preference.unlockedSprite = Art(track + "Unlocked");
				preference.lockedSprite = Art(track + "Locked");
			}
			// The tile's glow, not the tile, goes into glowBarEnv.
			return tile.transform.GetChild(0).gameObject;
		}).ToArray();

		// The VR script's panel fields are set to the selection script's own panels before
		// Fill(vr), so Fill makes no copies of them.
		Fill(sel);
		Hide(sel.insufficientCashPanel, sel.loadingBarPanel, sel.loadingBarCareerPanel, sel.lockBtn, sel.bundlePanel, sel.watchVideoBtn);
		vr.gamemodepanel = sel.gameModePanel;
		vr.Envo = sel.envSelectionPanel;
		vr.Grage = sel.carShopPanel;
		Fill(vr);

		// One texture serves both crosshairs; the right one draws for camera 1 and the left keeps
		// its default.
		var crosshair = new Texture2D { name = "crosshair" };
		Add<PointerPosition>("crosshairLeft").CrosshairImg = crosshair;
		var right = Add<PointerPosition>("crosshairRight");
		right.CrosshairImg = crosshair;
		right.cameraNo = 1;
	}

	/// <summary>"scene" holds levels 1-6, endless and time trial; "scene 1" (level7) levels 7 and 8, with the intro.</summary>
	static void Race(bool level7)
	{
		var gui = Add<GUIControl>("GUIControl");
		Add<scoreScript>("score");

		var mainCamera = Add<Camera>("Main Camera");
		// The camera sits 10 up and 10 behind the origin, tilted 30° down.
		mainCamera.transform.position = new Vector3(0, 10, -10);
		mainCamera.transform.eulerAngles = new Vector3(30, 0, 0);
		var shake = mainCamera.gameObject.AddComponent<frictionEffect>();
		shake.shakeClip = Clip("cameraShake", 0.5f);
		// The shake clip goes on the camera's own Animation, where frictionEffect plays it by
		// name.
		Anim(mainCamera, shake.shakeClip);
		gui.maincamera = mainCamera.gameObject;
		gui.bgMusic = Add<AudioSource>("bgMusic").transform;
		gui.levelName = Enumerable.Range(1, 7).Select(i => Art("levelName" + i)).ToArray();
		gui.levelDescription = Enumerable.Range(1, 7).Select(i => Art("levelDescription" + i)).ToArray();
		gui.gamePlayPanel = Obj("gamePlayPanel");
		// The revive panel and its button are built inside the game-over panel, so they stay
		// inactive until that panel is shown, and only then can the button be pressed.
		gui.gameOverPanel = Obj("gameOverPanel", null, false);
		gui.revivePanel = Obj("revivePanel", gui.gameOverPanel.transform);
		gui.reviveKeys = Add<Text>("reviveKeys", gui.revivePanel.transform);
		Obj("reviveBtn", gui.revivePanel.transform);
		Fill(gui);
		// rewardGameObject is a component field, so its object is what gets hidden.
		Hide(gui.PausePanel, gui.levelClearPanel, gui.statsPanel, gui.level1LevelCLear, gui.level3LevelCLear, gui.rewardGameObject.gameObject);

		var car = Obj("playerCar");
		// translate moves the car 0.5 units a frame at speed 30 and 1/60 s frames, so from a start
		// line at 0 the finish at 1000 is 2000 frames, about 33 s, away.
		car.tag = "Player";
		car.AddComponent<Collider>().size = new Vector3(2, 2, 4);
		car.AddComponent<AudioSource>();
		var drive = car.AddComponent<translate>();
		drive.speed_now = 30;
		drive.guiControl = gui;
		drive.rightTurn = Clip("turnRight", 0.5f);
		drive.leftTurn = Clip("turnLeft", 0.5f);
		Anim(car, drive.rightTurn, drive.leftTurn);
		drive.healthbar = Add<Image>("healthBar", gui.gamePlayPanel.transform);
		var follow = drive.healthbar.gameObject.AddComponent<healthHandler>();
		follow.player = car;
		follow.mycamera = mainCamera;
		// The collision manager sits on the car and reaches the car's script through the field set
		// below.
		var hits = car.AddComponent<heliAttackManager>();
		hits.playerCarScript = drive;
		Fill(hits);

		// translate reacts to triggers whose names contain "start" or "finish", so these names
		// matter; in level 7 both lines move 30 further on, to 30 and 1030.
		foreach (var (name, z) in new[] { ("start", 0), ("finish", 1000) })
		{
			var line = Obj(name);
			line.transform.position = new Vector3(0, 0, (level7 ? 30 : 0) + z);
			var box = line.AddComponent<Collider>();
			box.isTrigger = true;
			box.size = new Vector3(20, 5, 1);
		}

		foreach (var z in new[] { 150, 300 })
		{
			var hurdle = Obj("hurdle" + z);
			hurdle.transform.position = new Vector3(0, 0, z);
			hurdle.AddComponent<Collider>().size = new Vector3(3, 2, 1);
			// The hurdles are frozen in place until hurdleflew's forces apply.
			hurdle.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
			var fly = hurdle.AddComponent<hurdleflew>();
			fly.yForce = 8;
			fly.zForce = 20;
			fly.waitTime = 1;
		}

		// The helicopter starts 12 up and 30 behind the car.
		var heli = Anim(Obj("helicopter"), Clip("heliTurn"));
		heli.transform.position = new Vector3(0, 12, -30);
		heli.AddComponent<AudioSource>();
		var pilot = heli.AddComponent<heliControlScript>();
		pilot.player = car.transform;
		pilot.playerScript = drive;
		// reviveCarFtn calls the helicopter through this field.
		drive.heli = pilot;
		WeaponLauncher Launcher(string name, float x)
		{
			// Each launcher is a child of the helicopter, 1 unit to either side, and fires along
			// its own forward.
			var launcher = Add<WeaponLauncher>(name, heli.transform);
			launcher.transform.localPosition = new Vector3(x, 0, 0);
			// Aimed back and down at the car that the helicopter is ahead of.
			launcher.transform.localRotation = Quaternion.Euler(20, 180, 0);
			return launcher;
		}
		pilot.weaponScript = Launcher("launcherLeft", -1);
		pilot.weaponScript1 = Launcher("launcherRight", 1);
		// The helicopter's police car starts inactive.
		pilot.policeCar = Obj("heliPoliceCar", null, false);
		pilot.policeCar.AddComponent<AudioSource>();
		pilot.fireSound = Obj("fireSound");
		pilot.fireSound.AddComponent<AudioSource>();

		var cameras = Add<cameraSwitch>("cameraSwitch");
		for (int i = 1; i <= 10; i++)
		{
			// Fills the fields cam1 to cam10 by name through reflection; only cam1 starts active.
			var cam = Add<Camera>("cam" + i, null, i == 1);
			typeof(cameraSwitch).GetField("cam" + i).SetValue(cameras, cam.gameObject);
		}

		var fade = Add<fadingCS>("fader");
		fade.fadingIMG = Add<Image>("fadingIMG");
		fade.fadingIMG.enabled = false;
		// The fade image starts disabled and fully transparent black.
		fade.fadingIMG.color = new Color(0, 0, 0, 0);

		var siren = Obj("siren");
		siren.AddComponent<Renderer>();
		siren.AddComponent<meshRendFalse>();

		// A trigger gate at z 100, between the start line and the first hurdle.
		var checkpoint = Obj("checkpoint");
		checkpoint.transform.position = new Vector3(0, 0, 100);
		var gate = checkpoint.AddComponent<Collider>();
		gate.isTrigger = true;
		gate.size = new Vector3(20, 5, 1);
		checkpoint.AddComponent<triggerScript>();

		var map = Add<Camera>("mapCamera");
		map.transform.position = new Vector3(0, 50, 0);
		map.gameObject.AddComponent<TouchCamera>();

		if (level7)
		{
			// The intro script sits on the car itself.
			var intro = car.AddComponent<startManagerLevel7>();
			intro.fadeoutImage = Add<Image>("introImage", Obj("intro").transform);
			intro.lightPanel = Obj("lightPanel", null, false);
			intro.policeCar = Obj("introPoliceCar");
			intro.policeCar.transform.position = new Vector3(4, 0, 0);
			intro.camStart = Clip("introCameraStart", 2);
			intro.camera = Anim(Add<Camera>("introCamera"), intro.camStart).gameObject;
			intro.camshake = shake;
			intro.barrier = Obj("barrier", null, false);
			Fill(intro);
			// Unlike the lines, the wall at z 60 is not a trigger, so it stands solid beyond the
			// level-7 start line at 30.
			var wall = Obj("barrierWall");
			wall.transform.position = new Vector3(0, 0, 60);
			wall.AddComponent<Collider>().size = new Vector3(20, 5, 1);
		}
	}
}
