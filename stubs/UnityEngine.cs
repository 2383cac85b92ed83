// Stand-in for the Unity engine, which can't be had here: plain objects, a frame loop and PlayerPrefs.
// It draws nothing; what a player would see change is printed as one console line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class GameObject
	{
		public static List<GameObject> all = new List<GameObject>();
		public string name, tag;
		public bool activeSelf = true;
		List<Component> components = new List<Component>();

		public GameObject(string name) { this.name = name; all.Add(this); }

		public void SetActive(bool value)
		{
			if (value != activeSelf) Debug.Log(name + (value ? " shown" : " hidden"));
			activeSelf = value;
		}

		/// <summary>
		/// This only sets this object, unlike Unity, which also sets every child.
		/// </summary>
		public void SetActiveRecursively(bool value) { SetActive(value); }

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		// This stand-in has no hierarchy: the children are the object itself.
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public Component GetComponentInChildren(Type type) { return GetComponent(type); }
		public IEnumerable<MonoBehaviour> behaviours { get { return components.OfType<MonoBehaviour>(); } }

		public static GameObject Find(string name) { return all.FirstOrDefault(o => o.activeSelf && o.name == name); }
		public static GameObject FindWithTag(string tag) { return all.FirstOrDefault(o => o.activeSelf && o.tag == tag); }

		// Calls the method of that name on each component, as an NGUI button's message does.
		public void SendMessage(string method, params object[] args)
		{
			// Unity's SendMessage passes at most one argument and by default logs an error when no
			// component has the method. This one passes any number of arguments and stays silent
			// when nothing matches.
			foreach (var component in components.ToList())
				Engine.Invoke(component, method, args);
		}
	}

	public class Component
	{
		public GameObject gameObject;
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public AudioSource audio { get { return GetComponent(typeof(AudioSource)) as AudioSource; } }
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;
		public void StartCoroutine(IEnumerator routine) { Engine.Resume(routine); }
	}

	public class AudioSource : Component
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; Debug.Log("music playing"); }
		public void Stop() { isPlaying = false; Debug.Log("music stopped"); }
	}

	// The engine's own part: frames, coroutines and level loads.
	public static class Engine
	{
		public const float frame = 0.02f;
		public static Action onLoad; // builds the scene of the level just loaded
		public static bool quit;
		static List<KeyValuePair<IEnumerator, float>> routines = new List<KeyValuePair<IEnumerator, float>>();

		public static void Run(float seconds)
		{
			for (var end = Time.time + seconds; Time.time < end; )
				Frame();
		}

		public static void Clear()
		{
			GameObject.all.Clear();
			routines.Clear();
			Application.loading = false;
		}

		static void Frame()
		{
			var behaviours = GameObject.all.Where(o => o.activeSelf).SelectMany(o => o.behaviours).ToList();
			// Awake and Start run in the next simulated frame. In Unity, AddComponent on an active
			// object calls Awake at once.
			foreach (var b in behaviours.Where(b => !b.awoken)) { b.awoken = true; Invoke(b, "Awake"); }
			foreach (var b in behaviours.Where(b => !b.started)) { b.started = true; Invoke(b, "Start"); }
			foreach (var routine in routines.ToList())
				if (routine.Value <= Time.time) { routines.Remove(routine); Resume(routine.Key); }
			foreach (var b in behaviours.Where(b => b.gameObject.activeSelf)) Invoke(b, "OnGUI");
			GUI.clicked = null;
			// Time.time advances 0.02 s every frame even when timeScale is 0. Unity's scaled
			// Time.time stops while timeScale is 0.
			Time.time += frame;
			if (Application.loading) { Clear(); onLoad?.Invoke(); }
		}

		internal static void Resume(IEnumerator routine)
		{
			if (!routine.MoveNext()) return;
			var wait = routine.Current as WaitForSeconds;
			routines.Add(new KeyValuePair<IEnumerator, float>(routine, Time.time + (wait == null ? frame : wait.seconds)));
		}

		internal static void Invoke(Component component, string method, params object[] args)
		{
			var m = component.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
			if (m == null) return;
			var types = m.GetParameters().Select(p => p.ParameterType).ToArray();
			var result = m.Invoke(component, args.Select((a, i) => types[i].IsInstanceOfType(a) ? a : Convert.ChangeType(a, types[i])).ToArray());
			if (result is IEnumerator routine) Resume(routine);
		}
	}

	// Stored as key=value lines in a file beside the built program.
	public static class PlayerPrefs
	{
		static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(kv => kv[0], kv => int.Parse(kv[1])) : new Dictionary<string, int>();
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var value) ? value : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void Save() { File.WriteAllLines(file, Values.Select(kv => kv.Key + "=" + kv.Value)); }
		public static void DeleteAll() { values = new Dictionary<string, int>(); }
	}

	public static class Application
	{
		public static int loadedLevel;
		public static string loadedLevelName;
		internal static bool loading;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.NotReachable;

		public static void LoadLevel(int level) { Load(level, null); }
		/// <summary>
		/// A load by name sets loadedLevel to -1. Unity would report that level's build index
		/// instead.
		/// </summary>
		public static void LoadLevel(string name) { Load(-1, name); }

		static void Load(int level, string name)
		{
			loadedLevel = level;
			loadedLevelName = name;
			loading = true;
			Debug.Log("level loaded: " + (name ?? level.ToString()));
		}

		public static void OpenURL(string url) { Debug.Log("opened " + url); }

		public static void Quit()
		{
			foreach (var b in GameObject.all.SelectMany(o => o.behaviours).ToList())
				Engine.Invoke(b, "OnApplicationQuit");
			PlayerPrefs.Save();
			Engine.quit = true;
			Debug.Log("quit");
		}
	}

	public static class Time
	{
		public static float time, timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 960, height = 640;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static string clicked; // the button that the player clicks in this frame

		public static bool Button(Rect position, string text) { return text == clicked; }
	}

	public class GUISkin { }

	public struct Rect
	{
		public Rect(float x, float y, float width, float height) { }
	}

	public struct Color
	{
		public float a; // the alpha alone is read here
		public Color(float r, float g, float b, float a) { this.a = a; }
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum RuntimePlatform { IPhonePlayer, Android }
	public enum NetworkReachability { NotReachable }
}
