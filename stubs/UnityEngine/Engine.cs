// Stand-in for the Unity engine: application, scenes, resources, saved preferences, input, logging and settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		static string _persistentDataPath = Path.Combine (AppContext.BaseDirectory, "PersistentData");

		public delegate void LogCallback (string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;

		/// <summary>A writable folder; the host may point it elsewhere.</summary>
		public static string persistentDataPath {
			get {
				Directory.CreateDirectory (_persistentDataPath);
				return _persistentDataPath;
			}
			set { _persistentDataPath = value; }
		}

		/// <summary>The data copied beside the game's assembly.</summary>
		public static string streamingAssetsPath { get { return Path.Combine (AppContext.BaseDirectory, "StreamingAssets"); } }

		/// <summary>The stand-in's own neutral identifier.</summary>
		public static string bundleIdentifier { get { return "org.example.standin"; } }

		/// <summary>The host may set it.</summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel (string name) { StandIn.RequestLoad (name, false, null); }
		public static void LoadLevelAdditive (string name) { StandIn.RequestLoad (name, true, null); }
		public static AsyncOperation LoadLevelAsync (string name) { var op = new AsyncOperation (); StandIn.RequestLoad (name, false, op); return op; }
		public static AsyncOperation LoadLevelAdditiveAsync (string name) { var op = new AsyncOperation (); StandIn.RequestLoad (name, true, op); return op; }

		/// <summary>
		/// Only logs the address, unlike Unity, which opens it in the system browser.
		/// </summary>
		public static void OpenURL (string url) { Debug.Log ("[Application] OpenURL " + url); }

		/// <summary>Sends OnApplicationQuit to the scene's scripts.</summary>
		public static void Quit ()
		{
			// Sends OnApplicationQuit to each component but does not end the run, unlike a Unity
			// player, which closes.
			Debug.Log ("[Application] Quit");
			foreach (GameObject go in StandIn.SceneObjects ())
				foreach (Component c in go.components.ToArray ())
					StandIn.Send (c, "OnApplicationQuit");
		}

		internal static void Log (string message, LogType type)
		{
			string mark = type == LogType.Log ? "" : type == LogType.Warning ? "[Warning] " : "[Error] ";
			Console.WriteLine (mark + message);
			if (logMessageReceived != null) logMessageReceived (message, "", type);
		}
	}

	public static class Debug
	{
		public static void Log (object message) { Application.Log (message + "", LogType.Log); }
		public static void LogFormat (string format, params object[] args) { Log (string.Format (format, args)); }
		public static void LogWarning (object message) { Application.Log (message + "", LogType.Warning); }
		public static void LogWarningFormat (string format, params object[] args) { LogWarning (string.Format (format, args)); }
		public static void LogError (object message) { Application.Log (message + "", LogType.Error); }
		public static void LogException (Exception e) { Application.Log (e.ToString (), LogType.Exception); }
		/// <summary>
		/// Both DrawRay overloads do nothing here, unlike Unity, which draws the line in the
		/// editor's Scene view.
		/// </summary>
		public static void DrawRay (Vector3 start, Vector3 dir) { }
		public static void DrawRay (Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
	}

	/// <summary>Assets by path: the host registers its placeholder prefabs, sprites and clips here.</summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, List<Object>> registry = new Dictionary<string, List<Object>> ();

		/// <summary>Host entry: files an asset under a path. A prefab becomes an asset, outside the scene.</summary>
		public static void Register (string path, Object asset)
		{
			var go = asset as GameObject;
			if (go != null) go.isAsset = true;
			List<Object> list;
			if (!registry.TryGetValue (path, out list)) registry [path] = list = new List<Object> ();
			list.Add (asset);
		}

		public static Object Load (string path)
		{
			List<Object> list;
			return registry.TryGetValue (path, out list) ? list [0] : null;
		}

		public static Object Load (string path, Type type)
		{
			List<Object> list;
			if (!registry.TryGetValue (path, out list)) return null;
			foreach (Object o in list) {
				if (type.IsInstanceOfType (o)) return o;
				if (o is GameObject && typeof (Component).IsAssignableFrom (type)) return ((GameObject)o).GetComponent (type);
			}
			return null;
		}

		public static T Load<T> (string path) where T : Object { return Load (path, typeof (T)) as T; }

		public static T[] LoadAll<T> (string path) where T : Object
		{
			return registry.Where (p => p.Key == path || p.Key.StartsWith (path + "/"))
				.SelectMany (p => p.Value).OfType<T> ().ToArray ();
		}

		/// <summary>
		/// Returns an operation that is already done and frees nothing, unlike Unity, which unloads
		/// unreferenced assets over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets () { return new AsyncOperation { isDone = true, progress = 1f }; }
	}

	/// <summary>Preferences kept in a file under persistentDataPath, so they outlast the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string> ();
		internal static string loadedFrom;

		static string FilePath { get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values {
			get {
				if (loadedFrom != FilePath) {
					loadedFrom = FilePath;
					values.Clear ();
					if (File.Exists (loadedFrom))
						foreach (string line in File.ReadAllLines (loadedFrom)) {
							int tab = line.IndexOf ('\t');
							if (tab > 0) values [Unescape (line.Substring (0, tab))] = Unescape (line.Substring (tab + 1));
						}
				}
				return values;
			}
		}

		static string Escape (string s) { return s.Replace ("\\", "\\\\").Replace ("\t", "\\t").Replace ("\n", "\\n"); }
		static string Unescape (string s) { return s.Replace ("\\n", "\n").Replace ("\\t", "\t").Replace ("\\\\", "\\"); }

		static void Set (string key, string value)
		{
			Values [key] = value;
			// Each set writes the whole file at once, unlike Unity, which writes preferences to
			// disk only on Save or at quit.
			Save ();
		}

		public static void Save ()
		{
			File.WriteAllLines (FilePath, Values.Select (p => Escape (p.Key) + "\t" + Escape (p.Value)));
		}

		public static bool HasKey (string key) { return Values.ContainsKey (key); }
		public static void SetInt (string key, int value) { Set (key, value.ToString ()); }
		public static void SetFloat (string key, float value) { Set (key, value.ToString (System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString (string key, string value) { Set (key, value); }
		public static int GetInt (string key, int defaultValue = 0)
		{
			string s;
			int v;
			return Values.TryGetValue (key, out s) && int.TryParse (s, out v) ? v : defaultValue;
		}
		public static float GetFloat (string key, float defaultValue = 0f)
		{
			string s;
			float v;
			return Values.TryGetValue (key, out s) && float.TryParse (s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
		public static string GetString (string key, string defaultValue = "")
		{
			string s;
			return Values.TryGetValue (key, out s) ? s : defaultValue;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Touches the host sets.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Touch GetTouch (int index) { return touches [index]; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public static class SystemInfo
	{
		internal static int? memorySize;

		/// <summary>The machine's memory in megabytes, unless the host sets another.</summary>
		public static int systemMemorySize {
			get { return memorySize ?? (int)(GC.GetGCMemoryInfo ().TotalAvailableMemoryBytes / (1024 * 1024)); }
			set { memorySize = value; }
		}
	}

	public static class QualitySettings
	{
		static int level = 2;
		public static void SetQualityLevel (int index) { level = index; }
		public static int GetQualityLevel () { return level; }
	}
}
