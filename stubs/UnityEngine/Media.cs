// Stand-in for Unity's animation, audio, camera and immediate-mode GUI (UnityEngine). They record
// what plays and what is drawn, for the host to show; nothing is animated, heard or rendered.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length = 1;
	}

	public class AnimationState
	{
		public float length, speed = 1, normalizedTime;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		/// <summary>The default clip, played by Play().</summary>
		public AnimationClip clip;
		/// <summary>The clip that was started last, or null once stopped.</summary>
		public string playing { get; private set; }

		public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState { length = clip.length };
		public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : null;
		public bool Play() => Play(clip?.name);
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer) { playing = animation; return animation != null; }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) => Play(animation, mode);
		public void Stop() => playing = null;
		public bool IsPlaying(string name) => playing == name;
	}

	public class Animator : Behaviour
	{
		public string state { get; private set; }
		public void Play(string stateName) => state = stateName;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying { get; private set; }
		/// <summary>The clip of the last PlayOneShot.</summary>
		public AudioClip lastOneShot { get; private set; }
		public void Play() => isPlaying = true;
		public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	/// <summary>An orthographic camera: the screen maps onto the plane through the camera, orthographicSize being half the view's height.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		float unit => orthographicSize / (pixelHeight / 2f);

		public Vector3 ScreenToWorldPoint(Vector3 p) =>
			transform.position + transform.rotation * new Vector3((p.x - pixelWidth / 2f) * unit, (p.y - pixelHeight / 2f) * unit, p.z);

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(local.x / unit + pixelWidth / 2f, local.y / unit + pixelHeight / 2f, local.z);
		}
	}

	public class Texture : Object
	{
		public int width = 64, height = 64;
	}
	public class Texture2D : Texture { }
	public class Sprite : Object { }

	public class GUIStyle
	{
		public int fontSize;
	}

	public static class GUI
	{
		/// <summary>What OnGUI drew this frame.</summary>
		public static readonly List<string> drawn = new List<string>();
		public static void Label(Rect position, string text, GUIStyle style) => drawn.Add($"label \"{text}\" at {position}");
		public static void DrawTexture(Rect position, Texture image) => drawn.Add($"texture {image.name} at {position}");
	}
}
