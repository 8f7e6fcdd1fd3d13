// Stand-in for the Unity engine's player loop, scene loading, Instantiate/Destroy and 2D trigger
// checks, run in simulated time. The host program (player/) registers scene builders and prefabs
// here and drives the frames; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public class Coroutine
		{
			internal IEnumerator routine;
			internal MonoBehaviour owner;
			internal double resumeAt;
			internal int stepFrame;
		}

		/// <summary>
		/// Every frame lasts exactly 1/60 s here, unlike Unity, where Time.deltaTime follows the
		/// real frame time; the fixed step of 0.02 s matches Unity's default.
		/// </summary>
		public const float FrameTime = 1f / 60f, FixedStep = 0.02f;
		public static List<GameObject> Objects = new List<GameObject>();
		public static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
		public static readonly Dictionary<string, Func<GameObject>> PrefabBuilders = new Dictionary<string, Func<GameObject>>();
		public static Action<string> Output = Console.WriteLine;
		public static string ActiveScene = string.Empty;
		public static bool QuitRequested;
		internal static double time;
		internal static int frame;
		static double fixedTime;
		static int building, prefabBuilding;
		static string pendingScene;
		static AsyncOperation pendingAsync;
		static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Forgets every object, the time, the input, the saved preferences in memory and the prefabs, as a new start would.</summary>
		public static void Reset(int seed = 0)
		{
			foreach (var go in Objects) MarkDestroyed(go);
			Objects = new List<GameObject>();
			prefabs.Clear(); pendingDestroys.Clear(); touching.Clear();
			time = fixedTime = 0; frame = 0;
			pendingScene = null; pendingAsync = null; ActiveScene = string.Empty; QuitRequested = false;
			Time.deltaTime = FrameTime;
			Random.generator = new System.Random(seed);
			Input.Clear();
			PlayerPrefs.Unload();
			Application.platform = RuntimePlatform.LinuxPlayer;
			AudioListener.volume = 1f;
		}

		internal static void Register(GameObject go)
		{
			if (prefabBuilding > 0) go.isPrefab = true;
			else Objects.Add(go);
		}

		public static GameObject Prefab(string path)
		{
			if (prefabs.TryGetValue(path, out var found)) return found;
			Func<GameObject> builder;
			prefabBuilding++;
			try
			{
				found = PrefabBuilders.TryGetValue(path, out builder) ? builder() : new GameObject(path.Substring(path.LastIndexOf('/') + 1));
			}
			finally { prefabBuilding--; }
			return prefabs[path] = found;
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}

		/// <summary>Calls a message by name, with or without its one parameter; an exception is printed and play goes on.</summary>
		public static void Send(Component c, string message, object arg = null)
		{
			var m = FindMethod(c.GetType(), message);
			if (m == null) return;
			Guard(c.GetType().Name + "." + message, () => m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }));
		}

		public static void Guard(string where, Action action)
		{
			try { action(); }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				var at = (e.StackTrace ?? string.Empty).Split('\n').FirstOrDefault()?.Trim();
				Output("[exception] " + where + ": " + e.GetType().Name + ": " + e.Message + " " + at);
			}
		}

		public static void SendToAll(string message, object arg = null)
		{
			foreach (var mb in Behaviours().ToList()) if (mb.awoken && !mb.destroyed) Send(mb, message, arg);
		}

		public static IEnumerable<MonoBehaviour> Behaviours()
		{
			return Objects.ToList().SelectMany(go => go.components.OfType<MonoBehaviour>().ToList());
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		internal static void AwakeTree(GameObject go)
		{
			if (building > 0 || go.isPrefab || !go.activeInHierarchy) return;
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
				if (!mb.awoken && !mb.destroyed) { mb.awoken = true; Send(mb, "Awake"); }
			foreach (var child in go.transform.children.ToList()) AwakeTree(child.gameObject);
		}

		// ---- scenes ----

		public static void LoadScene(string name) { pendingScene = name; }

		public static AsyncOperation LoadSceneAsync(string name)
		{
			pendingAsync = new AsyncOperation { sceneName = name, progress = 0.9f };
			return pendingAsync;
		}

		public static void LoadSceneNow(string name)
		{
			foreach (var go in Objects.ToList())
				if (go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
			pendingScene = null;
			ActiveScene = name;
			int first = Objects.Count;
			building++;
			try { SceneBuilders[name](); }
			finally { building--; }
			foreach (var go in Objects.Skip(first).ToList()) AwakeTree(go);
		}

		// ---- objects ----

		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone;
			building++;
			try
			{
				clone = CloneTree(source, null, map);
				clone.name = source.name + "(Clone)";
				clone.transform.localPosition = position;
				clone.transform.rotation = rotation;
				foreach (var pair in map.ToList())
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			}
			finally { building--; }
			AwakeTree(clone);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag, active = source.active };
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.parentTransform = parent;
			parent?.children.Add(go.transform);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.rotation = source.transform.rotation;
			foreach (var c in source.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (var child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (var t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly) f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : value;
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj is null || obj.destroyed) return;
			pendingDestroys.Add(new KeyValuePair<Object, double>(obj, time + t));
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			// A Transform passed here falls through and destroys its whole object, unlike Unity,
			// which refuses to destroy a Transform and logs an error.
			if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			var go = obj as GameObject ?? ((Component)obj).gameObject;
			foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
				if (mb.awoken) Send(mb, "OnDestroy");
			MarkDestroyed(go);
			go.transform.parentTransform?.children.Remove(go.transform);
			Objects.Remove(go);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (var c in go.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour mb) { mb.invokes.Clear(); mb.coroutines.Clear(); }
			}
		}

		internal static Object FindObjectOfType(Type type)
		{
			foreach (var go in Objects)
				if (go.activeInHierarchy)
					foreach (var c in go.components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		// ---- the frame ----

		internal static void Step(Coroutine co)
		{
			bool more = false;
			Guard(co.owner.GetType().Name + " coroutine", () => more = co.routine.MoveNext());
			if (!more) { co.owner.coroutines.Remove(co); return; }
			co.stepFrame = frame;
			// Only WaitForSeconds delays a coroutine; any other yielded value, a nested coroutine
			// included, resumes it on the next frame, unlike Unity, which waits for a yielded
			// coroutine to finish.
			co.resumeAt = co.routine.Current is WaitForSeconds w ? time + w.seconds : time;
		}

		/// <summary>Start for each enabled behaviour on an active object that has not started; also before a tap is delivered, as the engine starts new objects before it handles input.</summary>
		public static void RunStarts()
		{
			foreach (var mb in Behaviours())
				if (mb.awoken && !mb.started && Live(mb)) { mb.started = true; Send(mb, "Start"); }
		}

		/// <summary>Runs one frame of 1/60 s: Starts, FixedUpdates with trigger checks, Updates, Invokes, coroutines, Destroys, then a scene load.</summary>
		public static void Frame()
		{
			frame++;
			Input.BeginFrame();
			RunStarts();
			while (fixedTime + FixedStep <= time + 1e-9)
			{
				fixedTime += FixedStep;
				Time.deltaTime = FixedStep;
				foreach (var mb in Behaviours()) if (mb.started && Live(mb)) Send(mb, "FixedUpdate");
				Triggers();
			}
			Time.deltaTime = FrameTime;
			foreach (var mb in Behaviours()) if (mb.started && Live(mb)) Send(mb, "Update");
			foreach (var mb in Behaviours())
			{
				foreach (var due in mb.invokes.Where(i => i.Value <= time + 1e-9).ToList())
				{
					if (!Live(mb)) break;
					mb.invokes.Remove(due);
					var m = FindMethod(mb.GetType(), due.Key);
					if (m != null) Guard(mb.GetType().Name + "." + due.Key, () => m.Invoke(mb, null));
				}
				foreach (var co in mb.coroutines.ToList())
					if (Live(mb) && co.stepFrame < frame && co.resumeAt <= time + 1e-9) Step(co);
			}
			foreach (var due in pendingDestroys.Where(d => d.Value <= time + 1e-9).ToList())
			{
				pendingDestroys.Remove(due);
				DestroyNow(due.Key);
			}
			Input.EndFrame();
			time += FrameTime;
			Time.time = (float)time;
			if (pendingAsync != null && pendingAsync.allowSceneActivation)
			{
				var op = pendingAsync;
				pendingAsync = null;
				LoadSceneNow(op.sceneName);
				op.progress = 1f;
				op.isDone = true;
			}
			if (pendingScene != null) LoadSceneNow(pendingScene);
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !QuitRequested; i--) Frame();
		}

		static void Triggers()
		{
			var colliders = Objects.SelectMany(go => go.components.OfType<BoxCollider2D>())
				.Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					var a = colliders[i]; var b = colliders[j];
					Vector3 pa = a.transform.position, pb = b.transform.position;
					// Triggers are checked only between BoxCollider2D pairs, using unscaled,
					// unrotated sizes at the transform positions, with no isTrigger or Rigidbody2D
					// check, and only OnTriggerEnter2D is sent; Unity applies the transform's
					// scale, needs a Rigidbody2D on one side and also sends OnTriggerStay2D and
					// OnTriggerExit2D.
					if (Math.Abs(pa.x - pb.x) * 2 >= a.size.x + b.size.x || Math.Abs(pa.y - pb.y) * 2 >= a.size.y + b.size.y) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					foreach (var mb in a.gameObject.components.OfType<MonoBehaviour>().ToList()) if (!a.destroyed) Send(mb, "OnTriggerEnter2D", b);
					foreach (var mb in b.gameObject.components.OfType<MonoBehaviour>().ToList()) if (!b.destroyed) Send(mb, "OnTriggerEnter2D", a);
				}
			touching.Clear();
			touching.UnionWith(now);
		}
	}
}
