/*
 * Runs the game's scenes without a renderer, driven by lines typed on the console. Main calls
 * Begin, which asks for level 0 and prints the help, and then passes each input line to Command
 * until input ends or quit is set. Command runs frames or sends messages. Afterwards it builds any
 * level that was asked for by calling Load, which fills the shared scene list and sends Start.
 * Frame sends Update and then OnGUI to every active object, and then clears the per-frame mouse
 * and touch movement that the next command sets again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part and no more. Builds the three scenes in code as their scene
/// files would hold them, runs frames, and reads typed commands that stand in for taps and clicks.
/// </summary>
public static class Host {
	/// <summary>
	/// Every object of the current level, in the order it was built. Send and show walk it in that
	/// order, and Find returns the first object with the name.
	/// </summary>
	public static List<GameObject> scene = new List<GameObject> ();
	public static bool quit;

	/// <summary>
	/// The tests' pixel positions assume this 1920 by 1080 screen. Application.Quit raises
	/// quitting, which ends the loop in Main once the current command returns.
	/// </summary>
	static Host ()
	{
		Screen.width = 1920;
		Screen.height = 1080;
		Application.quitting += () => quit = true;
	}

	public static void Main ()
	{
		Begin ();
		string line;
		while (!quit && (line = Console.ReadLine ()) != null) {
			try {
				Command (line);
			} catch (Exception e) {
				// Messages are sent by reflection, which wraps a script's exception in another
				// one, so the inner message is printed when there is one.
				Console.WriteLine (e.InnerException?.Message ?? e.Message);
			}
		}
		// The engine writes the preferences when the program ends.
		PlayerPrefs.Save ();
	}

	public static void Begin ()
	{
		// Begin is called again by the tests, so it resets quit and the time scale. The menu is
		// not built by LoadLevel itself but at the end of the help command below.
		quit = false;
		Time.timeScale = 1;
		Application.LoadLevel (0);
		Command ("help");
	}

	public static GameObject Find (string name)
	{
		return scene.Find (go => go.name == name);
	}

	public static void Command (string line)
	{
		string[] w = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (w.Length == 0 ? "" : w[0]) {
		case "click":
			object arg = null;
			int i;
			bool b;
			// A fourth word is parsed as an int, then as a bool, and otherwise kept as a string,
			// so "LoadGame 3" passes 3 and "SetPause true" passes true. Without it the method is
			// called with no arguments.
			if (w.Length > 3)
				arg = int.TryParse (w[3], out i) ? i : bool.TryParse (w[3], out b) ? b : (object)w[3];
			// A UI button may also turn an object on or off.
			if (w[2] == "SetActive")
				Find (w[1]).SetActive ((bool)arg);
			else
				Find (w[1]).SendMessage (w[2], arg);
			break;
		case "wait":
			// Time.unscaledDeltaTime is fixed at 1/60, so seconds become frames: "wait 0.5" runs
			// 30 frames. "wait 0" runs none but still reaches the loading loop below.
			for (int n = (int)(float.Parse (w[1]) * 60); n > 0; n--)
				Frame ();
			break;
		case "mouse":
			Vector3 p = new Vector3 (float.Parse (w[1]), float.Parse (w[2]), 0);
			// Moving from x 1700 to 1710 gives a delta x of 10, which GetAxis reports only during
			// the one frame that follows.
			Input.mouseDelta = new Vector2 (p.x - Input.mousePosition.x, p.y - Input.mousePosition.y);
			Input.mousePosition = p;
			Input.mouseButton = w[3] == "down";
			Frame ();
			break;
		case "touch":
			// A single touch is kept. It is Began when no touch was held, otherwise Moved with its
			// delta from the last position, and Frame turns it Stationary afterwards.
			if (w[1] == "up")
				Input.touches = new Touch[0];
			else {
				Touch t = new Touch { phase = TouchPhase.Began, position = new Vector2 (float.Parse (w[1]), float.Parse (w[2])) };
				if (Input.touches.Length > 0) {
					t.phase = TouchPhase.Moved;
					t.deltaPosition = new Vector2 (t.position.x - Input.touches[0].position.x, t.position.y - Input.touches[0].position.y);
				}
				Input.touches = new[] { t };
			}
			Frame ();
			break;
		case "show":
			Console.WriteLine ("scene " + Application.loadedLevel + (Time.timeScale == 0 ? ", paused" : ""));
			foreach (GameObject go in scene) {
				Text text = go.GetComponent<Text> ();
				Image image = go.GetComponent<Image> ();
				Console.WriteLine ("  " + (go.transform.parent == null ? "" : go.transform.parent.gameObject.name + "/") + go.name
					+ (go.activeSelf ? " on" : " off") + (text == null ? "" : " \"" + text.text + "\"")
					+ (image == null || image.sprite == null ? "" : " " + image.sprite.name));
			}
			foreach (string d in GUI.drawn)
				Console.WriteLine ("  drawn: " + d);
			break;
		default:
			Console.WriteLine ("commands: click OBJECT METHOD [ARG], wait SECONDS, mouse X Y down|up, touch X Y, touch up, show");
			break;
		}
		// LoadLevel only raises the flag, so the scene is replaced here, after the command, and
		// not while a message is still running. The loop repeats if a Start asks for another
		// level.
		while (Application.loading)
			Load (Application.loadedLevel);
	}

	static void Frame ()
	{
		// Update runs before OnGUI, and drawn is cleared between them, so drawn holds only the
		// draws of this frame's OnGUI.
		Time.frameCount++;
		Send ("Update");
		GUI.drawn.Clear ();
		Send ("OnGUI");
		Input.mouseDelta = Vector2.zero;
		for (int i = 0; i < Input.touches.Length; i++) {
			Input.touches[i].phase = TouchPhase.Stationary;
			Input.touches[i].deltaPosition = Vector2.zero;
		}
	}

	static void Send (string message)
	{
		// The loop walks a copy of the list, so a change to the list during a message can't break
		// it. Inactive objects get nothing, and that includes Start.
		foreach (GameObject go in scene.ToArray ())
			if (go.activeSelf)
				go.SendMessage (message);
	}

	static GameObject Add (string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject (name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.SetActive (active);
		scene.Add (go);
		return go;
	}

	static void Load (int level)
	{
		// The flag is cleared before the new objects get Start, so a LoadLevel made there sets it
		// again for the loop in Command.
		Application.loading = false;
		scene.Clear ();
		GUI.drawn.Clear ();
		if (level == 0)
			Add ("gMenu").AddComponent<gMenu> ();
		else if (level == 1) {
			gLevels levels = Add ("gLevels").AddComponent<gLevels> ();
			levels.blocked = new Sprite { name = "blocked" };
			levels.star = new Sprite[5];
			levels.btn = new GameObject[6];
			for (int i = 0; i < levels.star.Length; i++)
				levels.star[i] = new Sprite { name = "star" + i };
			for (int i = 0; i < levels.btn.Length; i++) {
				levels.btn[i] = Add ("btn" + (i + 1));
				levels.btn[i].AddComponent<Image> ().sprite = new Sprite { name = "button" };
				Add ("Image", levels.btn[i]).AddComponent<Image> ();
				Add ("Text", levels.btn[i]).AddComponent<Text> ().text = (i + 1).ToString ();
			}
			// The load object starts off. Each of the six buttons above has an Image child and a
			// Text child holding its number.
			levels.load = Add ("load", null, false);
		} else {
			gGame game = Add ("gGame").AddComponent<gGame> ();
			game.screenGame = Add ("screenGame");
			game.screenPause = Add ("screenPause", null, false);
			game.screenWin = Add ("screenWin", null, false);
			game.screenLose = Add ("screenLose", null, false);
			game.screenTut = Add ("screenTut", null, false);
			game.textScore = Add ("textScore", game.screenGame);
			game.textScore.AddComponent<Text> ();
			game.textTime = Add ("textTime", game.screenGame);
			game.textTime.AddComponent<Text> ();
			WheelControl wheel = Add ("WheelControl").AddComponent<WheelControl> ();
			wheel.wheelTexture = new Texture { name = "wheel" };
			wheel.wheelSize = 0.4f;
			wheel.maxAngle = 90;
			Transmission gear = Add ("Transmission").AddComponent<Transmission> ();
			gear.buttonTexture1 = new Texture2D { name = "gear1" };
			gear.buttonTexture2 = new Texture2D { name = "gear2" };
			gear.ButtonSize = 0.1f;
			gear.OffSet = 0.3f;
		}
		// Start goes out only after every field above is set, so each script sees its scene
		// complete.
		Send ("Start");
	}
}
