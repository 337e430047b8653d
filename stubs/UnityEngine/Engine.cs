// Stands in for the Unity engine: the frame loop, time, input, scenes, prefs and resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>The scene's objects and the order in which the engine calls the scripts.</summary>
	static class Scene
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static string levelToLoad;
		internal static int frame;

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static void Send(Component c, string message, params object[] args)
		{
			var key = (c.GetType(), message);
			if (!methods.TryGetValue(key, out MethodInfo m))
				methods[key] = m = c.GetType().GetMethods(Any).FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= args.Length);
			if (m == null) return;
			try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
		}

		internal static void Awake(Component c)
		{
			if (c is MonoBehaviour mb && !mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
		}

		static IEnumerable<MonoBehaviour> Live(bool startedOnly = true) =>
			objects.ToArray().Where(o => o.activeInHierarchy)
				.SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray())
				.Where(b => !b.destroyed && b.enabled && (b.started || !startedOnly));

		internal static void Step(MonoBehaviour.Routine r)
		{
			r.frame = frame;
			try
			{
				// Only a yielded WaitForSeconds delays the next step here; any other value, a
				// nested IEnumerator included, resumes next frame, unlike Unity, which waits for a
				// nested coroutine to finish.
				if (!r.body.MoveNext()) r.stopped = true;
				else if (r.body.Current is WaitForSeconds w) r.wait = w.seconds;
			}
			catch (Exception e)
			{
				r.stopped = true;
				Debug.LogError(e.ToString());
			}
		}

		static void StartPending()
		{
			for (MonoBehaviour[] starting; (starting = Live(false).Where(b => !b.started && !toDestroy.Contains(b.gameObject)).ToArray()).Length > 0;)
				foreach (MonoBehaviour b in starting)
				{
					b.started = true;
					Send(b, "Start");
				}
		}

		internal static void Frame()
		{
			frame++;
			Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
			StartPending();
			if (Time.timeScale > 0)
			{
				// FixedUpdate runs once per frame here while timeScale is above 0, unlike Unity,
				// which runs it as many times as whole fixed steps fit the elapsed time.
				foreach (MonoBehaviour b in Live()) Send(b, "FixedUpdate");
				Physics.Triggers();
			}
			foreach (MonoBehaviour b in Live()) Send(b, "Update");
			foreach (MonoBehaviour b in objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray()))
			{
				if (!b.gameObject.activeInHierarchy) b.routines.Clear();
				foreach (MonoBehaviour.Repeat r in b.gameObject.activeInHierarchy ? b.repeats.ToArray() : new MonoBehaviour.Repeat[0])
					for (r.left -= Time.deltaTime; r.left <= 0; r.left += r.rate)
						Send(b, r.method);
				foreach (MonoBehaviour.Routine r in b.routines.ToArray())
				{
					if (r.stopped || r.frame == frame) continue;
					if (r.wait > 0 && (r.wait -= Time.deltaTime) > 0) continue;
					r.wait = 0;
					Step(r);
				}
				b.routines.RemoveAll(r => r.stopped);
			}
			foreach (MonoBehaviour b in Live()) Send(b, "LateUpdate");
			EndOfFrame();
			Input.keysDown.Clear();
		}

		static void EndOfFrame()
		{
			foreach (Object o in toDestroy.ToArray()) Remove(o);
			toDestroy.Clear();
			if (levelToLoad == null) return;
			string level = levelToLoad;
			levelToLoad = null;
			if (!builders.TryGetValue(level, out Action build))
			{
				Debug.LogError("Scene '" + level + "' couldn't be loaded");
				return;
			}
			foreach (GameObject o in objects.ToArray()) if (!o.transform.root.gameObject.keep) Remove(o);
			build();
			StartPending();
		}

		internal static void Remove(Object o)
		{
			if (o is GameObject go)
			{
				foreach (Transform t in go.transform.SelfAndDescendants())
				{
					t.gameObject.destroyed = true;
					foreach (Component c in t.gameObject.components) c.destroyed = true;
					objects.Remove(t.gameObject);
				}
				go.transform.parent = null;
			}
			else if (o is Component c && !(o is Transform))
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}
	}

	/// <summary>The host's side: what the program that plays the engine's part calls.</summary>
	public static class EngineHost
	{
		public static void RegisterScene(string name, Action build) => Scene.builders[name] = build;
		public static void RegisterResource(string path, Object asset) => Scene.resources[path] = asset;

		/// <summary>Takes an object out of the scene: a prefab, which only Instantiate brings in.</summary>
		public static T Asset<T>(T obj) where T : Object
		{
			foreach (Transform t in ((obj as GameObject) ?? (obj as Component)?.gameObject).transform.SelfAndDescendants())
			{
				t.gameObject.isAsset = true;
				Scene.objects.Remove(t.gameObject);
			}
			return obj;
		}

		public static void Frame() => Scene.Frame();
		public static void Frames(float seconds)
		{
			for (int i = (int)Math.Round(seconds / Time.unscaledDeltaTime); i > 0; i--) Scene.Frame();
		}
		public static void PressKey(KeyCode key) => Input.keysDown.Add(key);
		public static void SetTilt(float x) => Input.acceleration = new Vector3(x, 0, 0);
		public static GameObject[] Objects => Scene.objects.ToArray();
		/// <summary>How many errors the scripts have logged, exceptions included.</summary>
		public static int Errors;

		/// <summary>Erases the whole world, kept objects and prefs too.</summary>
		public static void Reset()
		{
			foreach (GameObject o in Scene.objects.ToArray()) Scene.Remove(o);
			Scene.toDestroy.Clear();
			Scene.levelToLoad = null;
			Scene.builders.Clear();
			Scene.resources.Clear();
			PlayerPrefs.DeleteAll();
			Time.timeScale = 1;
			Input.acceleration = Vector3.zero;
			Errors = 0;
		}

		public static void LoadPrefs(string path)
		{
			if (!File.Exists(path)) return;
			foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)))
				PlayerPrefs.values[kv.Key] = kv.Value[0] == 'i' ? int.Parse(kv.Value.Substring(2)) :
					kv.Value[0] == 'f' ? float.Parse(kv.Value.Substring(2), CultureInfo.InvariantCulture) : (object)kv.Value.Substring(2);
		}

		public static void SavePrefs(string path) =>
			File.WriteAllText(path, JsonSerializer.Serialize(PlayerPrefs.values.ToDictionary(kv => kv.Key, kv =>
				(kv.Value is int ? "i:" : kv.Value is float ? "f:" : "s:") + Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime;
		/// <summary>
		/// Every frame lasts a fixed 0.02 seconds here, unlike Unity, where it is the measured
		/// frame time.
		/// </summary>
		public static float unscaledDeltaTime => 0.02f;
		public static float fixedDeltaTime => 0.02f;
		/// <summary>
		/// Equals deltaTime here, unlike Unity, which smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime => deltaTime;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		/// <summary>
		/// A writable field set by EngineHost.SetTilt here, unlike Unity, where it is a read-only
		/// device reading.
		/// </summary>
		public static Vector3 acceleration;
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
	}

	/// <summary>
	/// Only two keys exist here, unlike Unity's full key set.
	/// </summary>
	public enum KeyCode { Escape, C }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed, writable numbers here, unlike Unity, where they are read-only and give the actual
		/// screen size.
		/// </summary>
		public static int width = 1920, height = 1080;
		public static int sleepTimeout;
	}

	public static class Application
	{
		public static int targetFrameRate;
		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadLevel(string name) => Scene.levelToLoad = name;
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteAll() => values.Clear();
	}

	public static class Resources
	{
		public static Object Load(string path) => Scene.resources.TryGetValue(path, out Object o) ? o : null;
		public static T[] LoadAll<T>(string path) where T : Object =>
			Scene.resources.Where(kv => kv.Key.StartsWith(path + "/")).Select(kv => kv.Value).OfType<T>().ToArray();
	}

	public static class Debug
	{
		public static void LogError(object message)
		{
			EngineHost.Errors++;
			Console.Error.WriteLine(message);
		}
		/// <summary>
		/// Draws nothing here, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
