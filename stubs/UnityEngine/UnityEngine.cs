// Stand-in for the Unity engine: only the members that the game's scripts call, and the frame loop.
// It renders nothing: each GUI call of a frame is recorded as a line of text, and sounds, links and
// scene changes are recorded as events, so that a host (player/) can print them.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine {

	public class Object {
		public string name = "";
	}

	public class Component : Object {
		public GameObject gameObject;
	}

	public class Behaviour : Component {}

	public class MonoBehaviour : Behaviour {
		public object StartCoroutine(IEnumerator routine) {
			Routine r = new Routine { it = routine };
			if (r.Step())
				gameObject.routines.Add(r);
			return r;
		}

		public object StartCoroutine(string methodName) {
			Routine r = (Routine)StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));
			r.owner = this;
			r.name = methodName;
			return r;
		}

		public void StopCoroutine(string methodName) {
			gameObject.routines.RemoveAll(r => r.owner == this && r.name == methodName);
		}

		/// <summary>
		/// Removes a component from its object at once and ignores anything that is not a
		/// component; Unity's Destroy waits until after the current Update loop and also destroys
		/// game objects and assets.
		/// </summary>
		public static void Destroy(Object o) {
			if (o is Component c)
				c.gameObject.components.Remove(c);
		}
	}

	class Routine {
		public IEnumerator it;
		public float due;
		public MonoBehaviour owner;
		public string name;

		public bool Step() {
			if (!it.MoveNext())
				return false;
			// Yielding a request here blocks the whole frame until the reply is in, whereas Unity
			// keeps running frames and resumes the coroutine once the download is done.
			if (it.Current is WWW www)
				www.task.Wait();
			due = Time.time + (it.Current is WaitForSeconds w ? w.seconds : 0);
			return true;
		}
	}

	/// <summary>One scene: its components, their coroutines and the frame loop that runs them.</summary>
	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal List<Routine> routines = new List<Routine>();

		public Component AddComponent(string type) {
			return AddComponent(System.Type.GetType("UnityEngine." + type));
		}

		public Component AddComponent(System.Type type) {
			Component c = (Component)System.Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		void Send(string message) {
			foreach (Component c in components.ToArray())
				c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);
		}

		/// <summary>Awake, then Start of every script, before the first frame.</summary>
		public void Begin() {
			Application.loadedLevel = null;
			Send("Awake");
			Send("Start");
		}

		/// <summary>One frame: Update, the coroutines whose wait is over, then OnGUI. Nothing runs once a level was loaded.</summary>
		public void Frame() {
			GUI.screen.Clear();
			if (Application.loadedLevel != null)
				return;
			Send("Update");
			foreach (Routine r in routines.ToArray())
				if (Time.time >= r.due - 0.001f && !r.Step())
					routines.Remove(r);
			Event.current = new Event { type = GUI.key == KeyCode.None ? EventType.Repaint : EventType.KeyDown, keyCode = GUI.key };
			GUI.fieldCount = GUI.toggleCount = 0;
			Send("OnGUI");
			GUI.key = KeyCode.None;
			Time.frameCount++;
			Time.time = Time.frameCount * Time.deltaTime;
		}

		/// <summary>Asks to quit: true when a script cancelled it.</summary>
		public bool Quit() {
			Application.quitCancelled = false;
			Send("OnApplicationQuit");
			return Application.quitCancelled;
		}
	}

	public static class Time {
		/// <summary>
		/// Time here moves by a fixed tenth of a second each frame; in Unity deltaTime is the
		/// measured length of the last frame.
		/// </summary>
		public static float deltaTime = 0.1f;
		public static float time;
		public static int frameCount;
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Screen {
		/// <summary>
		/// The screen size is fixed at 1024 by 768 here, while Unity reports the real window size.
		/// </summary>
		public static int width = 1024, height = 768;
	}

	public static class Application {
		/// <summary>What happened since the host last read it: sounds, links, scene changes.</summary>
		public static List<string> events = new List<string>();
		public static string loadedLevel;
		public static bool quitCancelled;

		public static void LoadLevel(string name) {
			loadedLevel = name;
			events.Add("scene " + name);
		}

		public static void OpenURL(string url) {
			events.Add("open " + url);
		}

		public static void CancelQuit() {
			quitCancelled = true;
		}
	}

	public static class Resources {
		/// <summary>Reads Resources/PATH.txt as a TextAsset or Resources/PATH.wav as an AudioClip, beside the build's output.</summary>
		public static Object Load(string path) {
			string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName(path);
			if (File.Exists(file + ".txt"))
				return new TextAsset { name = name, text = File.ReadAllText(file + ".txt") };
			if (!File.Exists(file + ".wav"))
				return null;
			byte[] wav = File.ReadAllBytes(file + ".wav");
			return new AudioClip { name = name, length = (float)System.BitConverter.ToInt32(wav, 40) / System.BitConverter.ToInt32(wav, 28) };
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;

		public void Play() {
			Application.events.Add("sound " + clip.name);
		}
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values are kept in memory for this run only, while Unity's PlayerPrefs stores them on
		/// disk across runs.
		/// </summary>
		static Dictionary<string, string> values = new Dictionary<string, string>();

		public static void SetString(string key, string value) { values[key] = value; }

		public static string GetString(string key) { return values.GetValueOrDefault(key, ""); }
	}

	public class WWWForm {
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string name, string value) {
			fields.Add(new KeyValuePair<string, string>(name, value));
		}
	}

	/// <summary>Posts a form with HttpClient; a coroutine that yields it waits until the reply is in.</summary>
	public class WWW {
		static HttpClient http = new HttpClient { Timeout = System.TimeSpan.FromSeconds(10) };
		internal Task task;
		public string error;
		public string text = "";

		public WWW(string url, WWWForm form) {
			task = Post(url, form);
		}

		async Task Post(string url, WWWForm form) {
			try {
				HttpResponseMessage reply = await http.PostAsync(url, new FormUrlEncodedContent(form.fields));
				text = await reply.Content.ReadAsStringAsync();
				if (!reply.IsSuccessStatusCode)
					error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
			} catch (System.Exception e) {
				error = e.Message;
			}
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red = new Color(1, 0, 0);
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public enum TextAnchor { MiddleLeft, MiddleCenter, MiddleRight }

	public enum KeyCode { None, F10 }

	public enum EventType { KeyDown, Repaint }

	public class Event {
		public static Event current;
		public EventType type;
		public KeyCode keyCode;
	}

	public class Texture2D : Object {}

	public class GUIStyleState {
		public Color textColor;
	}

	public class GUIStyle {
		public TextAnchor alignment;
		public int fontSize;
		public bool wordWrap;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin : Object {
		public GUIStyle textField = new GUIStyle(), button = new GUIStyle();
		public GUIStyle[] customStyles = { new GUIStyle() };
	}

	public static class GUIUtility {
		/// <summary>
		/// This stub does nothing, so the scale is never applied; Unity folds it into GUI.matrix
		/// for the GUI calls that follow.
		/// </summary>
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) {}
	}

	/// <summary>Records what each frame draws, one line a thing, and answers with the host's pending input.</summary>
	public static class GUI {
		public static GUISkin skin;
		public static List<string> screen = new List<string>();
		/// <summary>The host's input for the next frame: a button's text, typed text and flips by field number, a key.</summary>
		public static string click;
		public static Dictionary<int, string> typed = new Dictionary<int, string>();
		public static HashSet<int> flips = new HashSet<int>();
		public static KeyCode key;
		internal static int fieldCount, toggleCount;

		public static void DrawTexture(Rect position, Texture2D image) {}

		public static void Label(Rect position, string text, GUIStyle style = null) {
			if (!string.IsNullOrEmpty(text))
				screen.Add("label: " + text);
		}

		public static bool Button(Rect position, Texture2D image) {
			return Button(position, image.name);
		}

		public static bool Button(Rect position, string text, GUIStyle style = null) {
			screen.Add("button: " + text);
			if (click != text)
				return false;
			click = null;
			return true;
		}

		public static string TextField(Rect position, string text, GUIStyle style) {
			text = Typed(text);
			screen.Add("field " + fieldCount + ": " + text);
			return text;
		}

		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style) {
			password = Typed(password);
			if (password.Length > maxLength)
				password = password.Substring(0, maxLength);
			screen.Add("password " + fieldCount + ": " + new string(maskChar, password.Length));
			return password;
		}

		static string Typed(string text) {
			fieldCount++;
			if (typed.Remove(fieldCount, out string t))
				return t;
			return text;
		}

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) {
			toggleCount++;
			if (flips.Remove(toggleCount))
				value = !value;
			screen.Add("toggle " + toggleCount + (value ? " on: " : " off: ") + text);
			return value;
		}
	}
}
