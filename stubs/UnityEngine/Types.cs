// Stand-in for the Unity engine's value types, time, input, resources, sound, particles, 2D
// colliders and the Android plug-in bridge: plain versions of just the members the game's scripts
// call. Nothing is drawn or heard; a played sound and a plug-in call print a line.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Input keeps queued mouse-up and Escape presses, which BeginFrame turns into the current
	/// frame's key-ups and EndFrame clears, so a queued press reads true only between those two
	/// calls. Clear drops both the queued and the current ones.
	/// </summary>
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color operator +(Color p, Color q) { return new Color(p.r + q.r, p.g + q.g, p.b + q.b, p.a + q.a); }
		public static Color operator -(Color p, Color q) { return new Color(p.r - q.r, p.g - q.g, p.b - q.b, p.a - q.a); }
		public static Color operator *(Color p, Color q) { return new Color(p.r * q.r, p.g * q.g, p.b * q.b, p.a * q.a); }
		public static Color operator *(Color p, float d) { return new Color(p.r * d, p.g * d, p.b * d, p.a * d); }
	}

	public static class Mathf
	{
		public static float Clamp01(float value) { return value < 0 ? 0 : value > 1 ? 1 : value; }
		public static float Cos(float f) { return (float)Math.Cos(f); }
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 0, so every run draws the same numbers, unlike Unity, which seeds its
		/// generator differently each run; the float Range here also never returns max, which
		/// Unity's can.
		/// </summary>
		internal static System.Random generator = new System.Random(0);
		public static int Range(int min, int max) { return min >= max ? min : generator.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}

	public static class Time
	{
		/// <summary>
		/// A field taken from Engine.FrameTime once, where Unity's deltaTime is measured anew each
		/// frame.
		/// </summary>
		public static float deltaTime = Engine.FrameTime;
		public static float time;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		static bool mouseUpNext, escapeNext, mouseUp, escapeUp;
		public static void QueueMouseUp() { mouseUpNext = true; }
		public static void QueueEscape() { escapeNext = true; }
		internal static void BeginFrame() { mouseUp = mouseUpNext; escapeUp = escapeNext; mouseUpNext = escapeNext = false; }
		internal static void EndFrame() { mouseUp = escapeUp = false; }
		internal static void Clear() { mouseUpNext = escapeNext = mouseUp = escapeUp = false; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Escape && escapeUp; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Output(message?.ToString()); }
		public static void LogError(object message) { Engine.Output("[error] " + message); }
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string persistentDataPath
		{
			get
			{
				return Environment.GetEnvironmentVariable("GAME_DATA_PATH")
					?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-player");
			}
		}
		public static string streamingAssetsPath { get { return System.IO.Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		/// <summary>
		/// Unity's Quit ends the player; this one only prints and sets Engine.QuitRequested.
		/// </summary>
		public static void Quit() { Engine.Output("[app] quit"); Engine.QuitRequested = true; }
		public static void OpenURL(string url) { Engine.Output("[app] open " + url); }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public static class Resources
	{
		static readonly Dictionary<(Type, string), Object> assets = new Dictionary<(Type, string), Object>();

		/// <summary>A registered prefab, else a blank placeholder of the asked type named after the path.</summary>
		public static Object Load(string path) { return Load<GameObject>(path); }

		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(GameObject) || typeof(T) == typeof(Object)) return (T)(Object)Engine.Prefab(path);
			if (!assets.TryGetValue((typeof(T), path), out var asset))
			{
				asset = (Object)Activator.CreateInstance(typeof(T), true);
				asset.name = typeof(T) == typeof(AudioClip) ? path.Substring(path.LastIndexOf('/') + 1) : path;
				assets[(typeof(T), path)] = asset;
			}
			return (T)asset;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		static void Print(AudioClip c) { if (c != null) Engine.Output("[audio] " + c.name + (AudioListener.volume == 0 ? " (muted)" : string.Empty)); }
		/// <summary>
		/// isPlaying stays true until Stop, where Unity clears it when a clip that isn't looping
		/// ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; Print(clip); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip oneShot) { Print(oneShot); }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Canvas : Behaviour { }

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector3 size = new Vector3(1, 1, 0);
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation
	{
		internal string sceneName;
		public bool allowSceneActivation = true;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	[AttributeUsage(AttributeTargets.All)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	/// <summary>Stand-in of the Android local-notification plug-in bridge: each call is printed with its arguments.</summary>
	public class AndroidJavaClass : IDisposable
	{
		readonly string className;
		public AndroidJavaClass(string className) { this.className = className; }
		public void CallStatic(string methodName, params object[] args)
		{
			Engine.Output("[android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}
		public void Dispose() { }
	}
}
