// Stand-in for the Unity engine, not the engine: only the members that the scripts, Control and
// the start call. No renderer: GUI.DrawTexture records what it would draw. The setters that the
// engine does not expose (screen size, frame values, input state) are for the start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	public class MonoBehaviour : Component { }

	public class GameObject : Object {
		List<Component> components = new List<Component> ();
		public Transform transform;
		public bool activeSelf { get; private set; }

		public GameObject (string name)
		{
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform> ();
		}

		public void SetActive (bool value) { activeSelf = value; }

		public T GetComponent<T> ()
		{
			foreach (Component c in components)
				if (c is T)
					return (T)(object)c;
			return default (T);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		/// <summary>
		/// Calls the method, public or not, on each MonoBehaviour of the object that has it.
		/// </summary>
		public void SendMessage (string methodName, object value = null)
		{
			foreach (Component c in components.ToArray ()) {
				MethodInfo m = c is MonoBehaviour ? c.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
				if (m != null)
					m.Invoke (c, value == null ? null : new object[] { value });
			}
		}
	}

	public class Transform : Component {
		Transform p;
		List<Transform> children = new List<Transform> ();

		public Transform parent {
			get { return p; }
			set { p = value; value.children.Add (this); }
		}

		public Transform FindChild (string name) { return children.Find (c => c.gameObject.name == name); }
	}

	public class Sprite : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture { }

	public struct Vector2 {
		public float x, y;
		public static Vector2 zero = new Vector2 (0, 0);
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator * (Vector2 v, float d) { return new Vector2 (v.x * d, v.y * d); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Vector2 center { get { return new Vector2 (x + width / 2, y + height / 2); } }
		public bool Contains (Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
	}

	/// <summary>
	/// Holds only a rotation in degrees about a pivot, which is all the scripts put in it.
	/// </summary>
	public struct Matrix4x4 {
		public float angle;
		public Vector2 pivot;
	}

	public static class Screen {
		public static int width, height;
	}

	public static class Time {
		public static float timeScale = 1, unscaledDeltaTime = 1 / 60f;
		public static int frameCount;
		public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
	}

	public static class Mathf {
		public static float Clamp (float value, float min, float max) { return Math.Min (Math.Max (value, min), max); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp (t, 0, 1); }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public enum TouchPhase { Began, Moved, Stationary }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position, deltaPosition;
	}

	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseButton;
		public static Vector2 mouseDelta;
		public static Touch[] touches = new Touch[0];

		public static bool GetMouseButton (int button) { return mouseButton; }

		/// <summary>
		/// "Mouse X" and "Mouse Y": the pointer's move since the last frame.
		/// </summary>
		public static float GetAxis (string axisName) { return axisName == "Mouse X" ? mouseDelta.x : axisName == "Mouse Y" ? mouseDelta.y : 0; }
	}

	public enum ScaleMode { StretchToFill }

	public static class GUI {
		public static Matrix4x4 matrix;
		public static List<string> drawn = new List<string> ();

		public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill)
		{
			drawn.Add (image.name + " at (" + position.x + ", " + position.y + ", " + position.width + ", " + position.height + ")"
				+ (matrix.angle == 0 ? "" : " turned " + matrix.angle + " about (" + matrix.pivot.x + ", " + matrix.pivot.y + ")"));
		}
	}

	public static class GUIUtility {
		public static void RotateAroundPivot (float angle, Vector2 pivotPoint)
		{
			GUI.matrix = new Matrix4x4 { angle = GUI.matrix.angle + angle, pivot = pivotPoint };
		}
	}

	/// <summary>
	/// Ints by key. Save writes them to a file in the working folder, which the first use reads back.
	/// </summary>
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs {
			get {
				if (prefs == null) {
					prefs = new Dictionary<string, int> ();
					if (File.Exists (file))
						foreach (string line in File.ReadAllLines (file))
							prefs[line.Split ('=')[0]] = int.Parse (line.Split ('=')[1]);
				}
				return prefs;
			}
		}

		public static bool HasKey (string key) { return Prefs.ContainsKey (key); }
		public static int GetInt (string key) { int value; Prefs.TryGetValue (key, out value); return value; }
		public static void SetInt (string key, int value) { Prefs[key] = value; }
		public static void Save () { File.WriteAllLines (file, Prefs.Select (kv => kv.Key + "=" + kv.Value)); }
		public static void DeleteAll () { Prefs.Clear (); }
	}

	/// <summary>
	/// LoadLevel only asks for the scene: the start sees loading and builds it.
	/// </summary>
	public static class Application {
		public static int loadedLevel;
		public static bool loading;
		public static event Action quitting;

		public static void LoadLevel (int index) { loadedLevel = index; loading = true; }
		public static void Quit () { quitting?.Invoke (); }
	}
}

namespace UnityEngine.UI {
	public class Text : MonoBehaviour {
		public string text;
	}

	public class Image : MonoBehaviour {
		public Sprite sprite;
	}
}
