// Stand-in for the Unity engine's UI, events and scene manager, the Unity Ads service (an ad
// "runs" by printing a line and reports Finished) and empty iOS, EventSystems and SocialPlatforms
// types that the scripts' using lines name. Only the members the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	/// <summary>
	/// UnityEvent offers only AddListener and Invoke, and Invoke walks a copy of the listener list
	/// in adding order. Scene loads and the active scene's name pass straight to Engine, and
	/// Advertisement always reports ready.
	/// </summary>
	public class UnityEvent
	{
		readonly List<Action> calls = new List<Action>();
		public void AddListener(Action call) { calls.Add(call); }
		public void Invoke() { foreach (var call in calls.ToArray()) call(); }
	}

	public class UnityEvent<T>
	{
		readonly List<Action<T>> calls = new List<Action<T>>();
		public void AddListener(Action<T> call) { calls.Add(call); }
		public void Invoke(T arg) { foreach (var call in calls.ToArray()) call(arg); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Text : Behaviour
	{
		public string text = string.Empty;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
		public float fillAmount = 1f;
	}

	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class InputField : Behaviour
	{
		public string text = string.Empty;
		public UnityEvent<string> onValueChanged = new UnityEvent<string>();
		public UnityEvent<string> onEndEdit = new UnityEvent<string>();
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.LoadSceneAsync(sceneName); }
		public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isSupported { get { return true; } }
		public static bool IsReady() { return true; }
		public static void Show(string placementId, ShowOptions options)
		{
			Engine.Output("[ad] a video ad ran" + (placementId == null ? string.Empty : " (" + placementId + ")"));
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}

namespace UnityEngine.iOS
{
	public class NotificationServices { }
	public class LocalNotification { }
}

namespace UnityEngine.EventSystems
{
	public class EventSystem { }
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class Social { }
}
