// The host's commands: each typed line becomes touches, keys, button presses or frames on the
// engine stand-in, or shows what the scene holds. See README.md for the command language.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Run splits a typed line into words, keeping a quoted phrase as one word, and switches on the
/// first word. Each command either feeds the engine through Input.SetNextFrame or a direct change
/// and then steps it with Frame, or prints state through Show and Describe. An exception thrown
/// while a command runs, whether its own HostError or another, is caught in Run and printed as an
/// error line, so the session goes on. Frame steps the engine and prints a line whenever the loaded
/// scene index changes. Begin loads the first scene and runs its first frame.
/// </summary>
public static class Host
{
	/// <summary>
	/// Marks the host's own messages, which Run prints without the exception type's name.
	/// </summary>
	class HostError : Exception { public HostError(string message) : base(message) { } }

	/// <summary>
	/// Starts at -1, which no built scene has, so the first Frame after Begin always reports the
	/// scene.
	/// </summary>
	static int shownScene = -1;

	/// <summary>Loads scene <paramref name="index"/> and runs its first frame.</summary>
	public static void Begin(int index)
	{
		Engine.LoadScene(index);
		Frame();
	}

	public static void Frame()
	{
		Engine.Step();
		// Loads requested by scripts happen inside Engine.Step, so checking after the step catches
		// them as well as Begin's load; reloading the scene already shown keeps the same index and
		// prints nothing.
		if (Application.loadedLevel != shownScene)
		{
			shownScene = Application.loadedLevel;
			Console.WriteLine($"scene \"{Application.loadedLevelName}\" loaded");
		}
	}

	/// <summary>
	/// Stops early once a script has asked to quit, so a long wait runs no frames after
	/// Application.Quit.
	/// </summary>
	static void Frames(int count) { for (int i = 0; i < count && !Engine.quitRequested; i++) Frame(); }

	public static void Run(string line)
	{
		// A quoted phrase becomes one word without its quotes: press "Main Camera" gives the two
		// words press and Main Camera.
		var words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
		// Blank lines and lines whose first word starts with # do nothing.
		if (words.Count == 0 || words[0].StartsWith("#")) return;
		try
		{
			switch (words[0])
			{
				// The optional third word names the click's method, as "method" or "Type.method".
				case "press": Press(Active(Arg(words, 1)), words.Count > 2 ? words[2] : null); break;
				case "set":
					// The value is assigned directly, then one frame runs so the scripts see it.
					var slider = Active(Arg(words, 1)).GetComponent<Slider>() ?? throw new HostError($"'{words[1]}' is not a slider");
					slider.value = Number(Arg(words, 2));
					Frame();
					break;
				case "key":
					if (!Enum.TryParse<KeyCode>(Arg(words, 1), out var key)) throw new HostError($"no key '{words[1]}' (Escape, LeftArrow, RightArrow)");
					// The key is down for one frame and up in the next; Step clears the input at
					// the end of each frame, so each state lasts exactly one frame.
					Input.SetNextFrame(new[] { key }, null, null);
					Frame();
					Input.SetNextFrame(null, new[] { key }, null);
					Frame();
					break;
				// Takes the raw text after the command word rather than the split words, because
				// Touches does its own splitting on ';' and spaces.
				case "touch": Touches(line.Substring(line.IndexOf("touch") + 5)); break;
				case "look": Look(Active(Arg(words, 1))); break;
				case "move": Active(Arg(words, 1)).transform.position = Point(Arg(words, 2)); break;
				// Seconds become frames of 1/60 s: wait 0.5 runs 30 frames and wait 0.01 rounds
				// 0.6 up to 1. Frames are counted, not game time, so the wait still runs with the
				// time scale at 0.
				case "wait": Frames((int)Math.Round(Number(Arg(words, 1)) / Engine.FrameTime)); break;
				// With a name it shows that one active object; without, it shows every active
				// object in scene order.
				case "show": Show(words.Count > 1 ? new[] { Active(words[1]) } : Engine.sceneObjects.Where(o => o.activeInHierarchy).ToArray()); break;
				case "prefs": foreach (var kv in PlayerPrefs.all) Console.WriteLine($"{kv.Key} = {kv.Value}"); break;
				default: throw new HostError($"unknown command '{words[0]}' (press, set, key, touch, look, move, wait, show, prefs)");
			}
		}
		catch (HostError e) { Console.WriteLine("error: " + e.Message); }
		catch (Exception e) { Console.WriteLine($"error: {e.GetType().Name}: {e.Message}"); }
	}

	/// <summary>
	/// The error names the command, words[0], not the missing word.
	/// </summary>
	static string Arg(List<string> words, int index) => index < words.Count ? words[index] : throw new HostError($"'{words[0]}' needs more words");
	/// <summary>
	/// Parsed in the invariant culture, so "0.5" reads the same whatever the machine's locale is.
	/// </summary>
	static float Number(string text) => float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : throw new HostError($"'{text}' is not a number");
	/// <summary>
	/// Exactly two comma-separated numbers with no spaces, such as 100,200; Point wants three, such
	/// as 0,0,30.
	/// </summary>
	static Vector2 Point2(string text) { var p = text.Split(','); if (p.Length != 2) throw new HostError($"'{text}' is not X,Y"); return new Vector2(Number(p[0]), Number(p[1])); }
	static Vector3 Point(string text) { var p = text.Split(','); if (p.Length != 3) throw new HostError($"'{text}' is not X,Y,Z"); return new Vector3(Number(p[0]), Number(p[1]), Number(p[2])); }

	/// <summary>
	/// Takes the first match in scene order and skips inactive objects, so a button under a hidden
	/// panel can't be pressed or shown.
	/// </summary>
	static GameObject Active(string name) =>
		Engine.sceneObjects.FirstOrDefault(o => o.name == name && o.activeInHierarchy) ?? throw new HostError($"no active object '{name}'");

	/// <summary>
	/// A button press: the object becomes the selected one, its pointer handlers get down and up,
	/// then the click's method runs on the scene's script that has it (the pressed object's name
	/// is its argument where it takes one); then one frame runs.
	/// </summary>
	static void Press(GameObject button, string method)
	{
		// With no EventSystem in the scene, nothing is selected but the pointer handlers still
		// run.
		EventSystem.current?.SetSelectedGameObject(button);
		var data = new PointerEventData(EventSystem.current);
		foreach (var h in button.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
		foreach (var h in button.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
		if (method != null)
		{
			var parts = method.Split('.');
			// "GUIControl.reviveFtn" gives the type GUIControl and the method reviveFtn; a bare
			// "reviveFtn" gives a null type, which matches any script.
			string type = parts.Length > 1 ? parts[0] : null, name = parts[parts.Length - 1];
			// The search covers the scripts on every active object, not only the pressed one, and
			// only public methods count.
			var scripts = Engine.sceneObjects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>())
				.Where(b => (type == null || b.GetType().Name == type) && b.GetType().GetMethod(name) != null).ToList();
			if (scripts.Count == 0) throw new HostError($"no active script has '{method}'");
			var kinds = scripts.Select(b => b.GetType().Name).Distinct().ToList();
			// One script type on several objects is fine; the same method name on different script
			// types needs the Type. prefix.
			if (kinds.Count > 1) throw new HostError($"several scripts have '{name}': say which ({string.Join(", ", kinds.Select(k => k + "." + name))})");
			// Prefers the script on the pressed object itself, else the first found in scene
			// order; Engine.Call passes the button's name only when the method takes one
			// parameter.
			Engine.Call(scripts.FirstOrDefault(b => b.gameObject == button) ?? scripts[0], name, button.name);
		}
		Frame();
	}

	/// <summary>Groups of finger positions split by ';', one group a frame, the n-th position for finger n; a finger given
	/// as '-' (or left out at the end) is up, lifting in that frame if it was down, and the rest lift in the frame after the last.</summary>
	static void Touches(string text)
	{
		// "100,200 ; 150,200" gives two groups of one finger each; an empty group, such as one
		// after a trailing ';', is dropped.
		var groups = text.Split(';').Select(g => g.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p => p == "-" ? (Vector2?)null : Point2(p)).ToArray()).Where(g => g.Length > 0).ToList();
		if (groups.Count == 0) throw new HostError("touch needs X,Y positions");
		// Starting from no fingers makes every finger of the first group Began.
		var last = new Vector2?[0];
		// The empty group appended at the end lifts every finger still down, in a frame of its
		// own.
		foreach (var group in groups.Append(new Vector2?[0]))
		{
			// Fingers are matched by their place in the group. Tracing "100,200 ; 150,200": frame
			// 1 has finger 0 Began at 100,200, frame 2 Moved to 150,200, and frame 3 Ended at
			// 150,200, using the last known position. A finger that is up both before and now is
			// left out.
			var frame = Enumerable.Range(0, Math.Max(group.Length, last.Length))
				.Select(i => (finger: i, now: i < group.Length ? group[i] : null, before: i < last.Length ? last[i] : null))
				.Where(f => f.now != null || f.before != null)
				.Select(f => new Touch
				{
					fingerId = f.finger,
					position = f.now ?? f.before.Value,
					phase = f.now == null ? TouchPhase.Ended : f.before == null ? TouchPhase.Began : (f.now.Value - f.before.Value).magnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary,
				}).ToArray();
			Input.SetNextFrame(null, null, frame);
			Frame();
			last = group;
		}
		// One more frame runs after the frame that ends the fingers; it has no touches at all,
		// because Step cleared the input it was given.
		Frame();
	}

	/// <summary>Turns the active camera to face the object, as a head turns in the headset.</summary>
	static void Look(GameObject target)
	{
		// The first enabled camera on an active object in scene order.
		var cam = Engine.sceneObjects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled && c.gameObject.activeInHierarchy)
			?? throw new HostError("no active camera");
		var d = target.transform.position - cam.transform.position;
		// Yaw comes from x and z, and pitch is negated because a positive x rotation tilts the
		// camera down. A target 5 up and 5 ahead gives yaw 0 and pitch -45°, looking up; one 5 to
		// the right gives yaw 90°. A target at the camera's own position gives 0, 0.
		double yaw = Math.Atan2(d.x, d.z), pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z));
		cam.transform.rotation = Quaternion.Euler((float)(pitch * 180 / Math.PI), (float)(yaw * 180 / Math.PI), 0);
	}

	static void Show(GameObject[] objects)
	{
		Console.WriteLine($"scene \"{Application.loadedLevelName}\" at {Time.timeSinceLevelLoad:0.##} s, time scale {Time.timeScale}, listener volume {AudioListener.volume}");
		foreach (var o in objects) Console.WriteLine("  " + Describe(o));
		// Step clears GUI.drawn before OnGUI, so this lists what the last frame drew.
		foreach (var d in GUI.drawn) Console.WriteLine("  gui: " + d);
	}

	static string Describe(GameObject o)
	{
		var parts = new List<string>();
		// Only the game's scripts are listed; the engine's own component types are left out by
		// comparing their assembly with Engine's.
		var scripts = o.GetComponents<MonoBehaviour>().Where(b => b.GetType().Assembly != typeof(Engine).Assembly).Select(b => b.GetType().Name).ToList();
		if (scripts.Count > 0) parts.Add("[" + string.Join(", ", scripts) + "]");
		var p = o.transform.position;
		// The position is left out when it is within 0.001 of the origin.
		if (p.magnitude > 0.001f) parts.Add("at " + p);
		foreach (var text in o.GetComponents<Text>()) parts.Add($"text \"{text.text}\"");
		foreach (var image in o.GetComponents<Image>())
			parts.Add($"image{(image.enabled ? "" : " (off)")} {image.sprite?.name ?? "blank"}{(image.fillAmount < 1 ? $" fill {image.fillAmount:0.###}" : "")}{(image.color.a < 1 ? $" alpha {image.color.a:0.###}" : "")}");
		foreach (var slider in o.GetComponents<Slider>()) parts.Add($"slider {slider.value:0.###}");
		foreach (var audio in o.GetComponents<AudioSource>())
			parts.Add($"audio volume {audio.volume:0.###}{(audio.isPlaying ? " playing" : "")}{(audio.lastOneShot != null ? " last sound " + audio.lastOneShot.name : "")}");
		foreach (var anim in o.GetComponents<Animation>()) if (anim.playing != null) parts.Add("plays " + anim.playing);
		foreach (var animator in o.GetComponents<Animator>()) if (animator.state != null) parts.Add("state " + animator.state);
		foreach (var r in o.GetComponents<Renderer>()) parts.Add("renderer " + (r.enabled ? "on" : "off"));
		foreach (var cam in o.GetComponents<Camera>()) parts.Add($"camera size {cam.orthographicSize:0.##} facing {o.transform.eulerAngles}");
		// The name alone when there is nothing to report, else "name: part; part".
		return o.name + (parts.Count > 0 ? ": " + string.Join("; ", parts) : "");
	}
}
