// Stand-in for Unity's engine (UnityEngine): the frame loop that Unity's player runs, input, time,
// the screen of a portrait phone, the application, the log and resources read beside the assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The host's side: the scene's objects, one frame at a time, and the input of the next frame.</summary>
	public static class Loop
	{
		internal static List<GameObject> objects = new List<GameObject> ();
		public static bool isQuit;

		/// <summary>Empties the scene and the input.</summary>
		public static void Clear ()
		{
			objects.Clear ();
			isQuit = false;
			Input.isDown = Input.isUp = Input.isBack = false;
		}

		/// <summary>Sets the pointer, in screen pixels, and its press or release, for the next frame.</summary>
		public static void Point (Vector3 position, bool down, bool up)
		{
			Input.mousePosition = position;
			Input.isDown = down;
			Input.isUp = up;
		}

		/// <summary>Holds the back key (Escape) in the next frame.</summary>
		public static void Back ()
		{
			Input.isBack = true;
		}

		/// <summary>
		/// Each behaviour active in the hierarchy gets its Start once, before its first Update; then
		/// each gets Update. Input's press, release and key last this one frame.
		/// </summary>
		public static void Frame (float step)
		{
			Time.deltaTime = step;
			List<MonoBehaviour> live = Object.FindObjectsOfType<MonoBehaviour> ().Where (b => b.enabled).ToList ();
			foreach (MonoBehaviour b in live)
				if (!b.isStarted && IsLive (b)) {
					b.isStarted = true;
					Call (b, "Start");
				}
			foreach (MonoBehaviour b in live)
				if (b.isStarted && IsLive (b))
					Call (b, "Update");
			Input.isDown = Input.isUp = Input.isBack = false;
		}

		private static bool IsLive (MonoBehaviour b)
		{
			return objects.Contains (b.gameObject) && b.gameObject.activeInHierarchy;
		}

		private static void Call (MonoBehaviour b, string method)
		{
			MethodInfo m = b.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (m != null)
				m.Invoke (b, null);
		}
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		internal static bool isDown;
		internal static bool isUp;
		internal static bool isBack;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButtonDown (int button)
		{
			return isDown;
		}

		public static bool GetMouseButtonUp (int button)
		{
			return isUp;
		}

		public static bool GetKey (KeyCode key)
		{
			return key == KeyCode.Escape && isBack;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	/// <summary>A portrait phone.</summary>
	public static class Screen
	{
		public static int width { get { return 1080; } }

		public static int height { get { return 1920; } }
	}

	public enum RuntimePlatform
	{
		Android = 11
	}

	public static class Application
	{
		/// <summary>The game is built for Android.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		/// <summary>Set by the player.</summary>
		public static string persistentDataPath { get; set; } = ".";

		public static int targetFrameRate { get; set; }

		public static void OpenURL (string url)
		{
			Debug.Log ("open url: " + url);
		}

		public static void Quit ()
		{
			Loop.isQuit = true;
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>Reads Resources/path.* beside the assembly; null where there is none.</summary>
		public static Object Load (string path, Type systemTypeInstance)
		{
			string file = Path.Combine (Path.GetDirectoryName (typeof(Resources).Assembly.Location), "Resources", path);
			string found = Directory.Exists (Path.GetDirectoryName (file)) ? Directory.GetFiles (Path.GetDirectoryName (file), Path.GetFileName (file) + ".*").FirstOrDefault () : null;
			return found == null ? null : new TextAsset { name = Path.GetFileName (path), text = File.ReadAllText (found) };
		}
	}
}
