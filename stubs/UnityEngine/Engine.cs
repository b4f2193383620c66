// Stand-in for the Unity engine (not on these machines): time, input, logging, saved preferences, the
// application, resources, sound and scene loading, with only what the game's scripts, the start and
// the tests use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine {
	public static class Time {
		// Kept across scene loads, as in Unity.
		public static float timeScale = 1;
		public static float deltaTime;
	}

	public enum KeyCode {
		None,
		Escape
	}

	public enum TouchPhase {
		Began
	}

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input {
		private static bool mouseButtonDown;
		private static KeyCode keyDown;

		public static Vector3 mousePosition { get; private set; }

		// This host has no touch screen: presses come from the mouse.
		public static int touchCount {
			get { return 0; }
		}

		public static Touch GetTouch (int index) {
			throw new ArgumentOutOfRangeException ("index");
		}

		public static bool GetMouseButtonDown (int button) {
			return button == 0 && mouseButtonDown;
		}

		public static bool GetKeyDown (KeyCode key) {
			return key != KeyCode.None && key == keyDown;
		}

		// Host side: what is pressed during the coming frame.
		public static void SetFrame (Vector3? press, KeyCode key) {
			mouseButtonDown = press.HasValue;
			mousePosition = press ?? mousePosition;
			keyDown = key;
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.Error.WriteLine (message);
		}
	}

	// Kept in memory for as long as the program runs.
	public static class PlayerPrefs {
		private static Dictionary<string, string> values = new Dictionary<string, string> ();

		public static string GetString (string key, string defaultValue) {
			string value;
			return values.TryGetValue (key, out value) ? value : defaultValue;
		}

		public static void SetString (string key, string value) {
			values [key] = value;
		}

		public static void Save () {
		}
	}

	public enum SystemLanguage {
		English,
		Spanish,
		Unknown
	}

	public static class Application {
		public static event Action quitting;

		public static string dataPath {
			get { return Path.Combine (AppContext.BaseDirectory, "Assets"); }
		}

		// The language of the machine's culture, Unknown when it is none of the listed ones.
		public static SystemLanguage systemLanguage {
			get {
				SystemLanguage language;
				return Enum.TryParse (CultureInfo.CurrentUICulture.EnglishName.Split (' ') [0], out language) ? language : SystemLanguage.Unknown;
			}
		}

		public static void Quit () {
			if (quitting != null) {
				quitting ();
			}
		}
	}

	public class TextAsset : Object {
		public byte[] bytes { get; private set; }

		public TextAsset (byte[] bytes) {
			this.bytes = bytes;
		}

		public string text {
			get { return Encoding.UTF8.GetString (bytes); }
		}
	}

	public class Sprite : Object {
	}

	// Reads Resources/PATH.txt as a TextAsset, else Resources/PATH.png as a Sprite, under dataPath.
	public static class Resources {
		public static Object Load (string path) {
			string file = Path.Combine (Application.dataPath, "Resources", path);
			if (File.Exists (file + ".txt")) {
				return new TextAsset (File.ReadAllBytes (file + ".txt"));
			}
			return File.Exists (file + ".png") ? new Sprite () : null;
		}

		public static T Load<T> (string path) where T : Object {
			return Load (path) as T;
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public AudioClip clip;

		// As in Unity, the clip plays from a new object named "One shot audio".
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) {
			GameObject player = new GameObject ("One shot audio");
			player.transform.position = position;
			player.AddComponent<AudioSource> ().clip = clip;
		}
	}

	public static class AudioListener {
		public static bool pause;
	}

	// Stands in for the native Android plugin (ads, analytics, billing, cross-promotion), which is not
	// rebuilt: each call is printed and recorded in Calls, strings quoted, and Call<T> answers the plain
	// default, so no item is purchased, no rewarded video is loaded and no app of the day is available.
	public class AndroidJavaObject {
		public static readonly List<string> Calls = new List<string> ();

		public AndroidJavaObject (string className, params object[] args) {
		}

		public void Call (string methodName, params object[] args) {
			string call = methodName + "(" + string.Join (", ", args.Select (a => a is string ? "\"" + a + "\"" : a)) + ")";
			Calls.Add (call);
			Console.WriteLine ("plugin: " + call);
		}

		public ReturnType Call<ReturnType> (string methodName, params object[] args) {
			Call (methodName, args);
			return default (ReturnType);
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name { get; internal set; }
		public int handle { get; internal set; }
	}

	public static class SceneManager {
		private static Scene activeScene;

		public static Scene GetActiveScene () {
			return activeScene;
		}

		// The current scene's objects are destroyed; the host builds the named scene.
		public static void LoadScene (string sceneName) {
			GameObject.all.ToList ().ForEach (Object.Destroy);
			activeScene = new Scene { name = sceneName, handle = activeScene.handle + 1 };
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}

	public class Image : Component {
		public bool preserveAspect;
		public Sprite sprite;
	}

	public class Button : Component {
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();

		public class ButtonClickedEvent {
			private Action listeners;

			public void AddListener (Action call) {
				listeners += call;
			}

			public void Invoke () {
				if (listeners != null) {
					listeners ();
				}
			}
		}
	}

	public class LayoutElement : Component {
		public float minHeight;
	}
}
