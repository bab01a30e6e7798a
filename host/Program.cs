// The host: does the engine's part. It starts the game on the stand-in, feeds it typed commands
// as input and time, and prints what the screen shows as text after each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Steps the game by hand: each command becomes pointer or key input plus a set number of fixed
/// steps, then the open states and readable texts are printed.
/// </summary>
public static class Program
{
	const float FRAME = 1f / 60f;
	// Texts on the UI layer are drawn by the GUI camera at the origin, wherever they hang.
	const int UI_LAYER = 5;

	public static int Main (string[] args)
	{
		Player.ResourcesRoot = Path.Combine (AppContext.BaseDirectory, "Resources");
		// A fixed seed, so a typed session replays the same levels.
		UnityEngine.Random.InitState (7);
		new GameObject ("Game").AddComponent<GameStart> ();

		// A path argument replays a script file; otherwise commands come from standard input.
		TextReader input = args.Length > 0 ? new StreamReader (args [0]) : Console.In;
		string line;
		while (!Player.QuitRequested && (line = input.ReadLine ()) != null) {
			line = line.Trim ();
			if (line.Length == 0)
				continue;
			// Lines starting with # are echoed as they are, so notes in a script show in the
			// transcript.
			if (line.StartsWith ("#")) {
				Console.WriteLine (line);
				continue;
			}
			var w = line.Split ((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w [0] == "quit")
				break;
			// A rejected command prints the usage and sends nothing, so the screen is not printed.
			if (!Run (w)) {
				Console.WriteLine ("? " + line + "  (commands: tap X Y, drag X1 Y1 X2 Y2, wait S, back, pause, quit)");
				continue;
			}
			Console.WriteLine ("> " + line);
			PrintScreen ();
		}
		if (Player.QuitRequested)
			Console.WriteLine ("(the game quit)");
		return 0;
	}

	static bool Run (string[] w)
	{
		// Every word after the command must parse as an invariant-culture number, else the whole
		// command is rejected.
		var n = new float[w.Length - 1];
		for (int i = 1; i < w.Length; i++)
			if (!float.TryParse (w [i], NumberStyles.Float, CultureInfo.InvariantCulture, out n [i - 1]))
				return false;
		switch (w [0]) {
		case "tap":
			if (n.Length != 2)
				return false;
			// Press and release each last two frames, so the game sees them on separate steps.
			Mouse (n [0], n [1], true, 2);
			Mouse (n [0], n [1], false, 2);
			return true;
		case "drag":
			if (n.Length != 4)
				return false;
			Mouse (n [0], n [1], true, 2);
			// Five moves while held: from 0 0 to 100 50 the pointer passes 20 10, 40 20, and so
			// on.
			for (int i = 1; i <= 5; i++)
				Mouse (n [0] + (n [2] - n [0]) * i / 5f, n [1] + (n [3] - n [1]) * i / 5f, true, 2);
			Mouse (n [2], n [3], false, 2);
			return true;
		case "wait":
			if (n.Length != 1)
				return false;
			// Seconds become a rounded frame count: wait 0.5 runs 30 steps.
			Frames ((int)Math.Round (n [0] * 60));
			return true;
		case "back":
			if (n.Length != 0)
				return false;
			Player.PressKey (KeyCode.Escape);
			Frames (2);
			return true;
		case "pause":
			if (n.Length != 0)
				return false;
			Player.SetFocus (false);
			Frames (1);
			Player.SetFocus (true);
			Frames (2);
			return true;
		}
		return false;
	}

	static void Mouse (float x, float y, bool pressed, int frames)
	{
		Player.SetMouse (new Vector2 (x, y), pressed);
		Frames (frames);
	}

	static void Frames (int count)
	{
		for (int i = 0; i < count && !Player.QuitRequested; i++)
			Player.Step (FRAME);
	}

	static void PrintScreen ()
	{
		// State names in stack order, bottom first, with the (Clone) suffix removed.
		var manager = UnityEngine.Object.FindObjectOfType<DNStateManager> ();
		if (manager)
			foreach (var state in manager.GetStates ())
				Console.WriteLine ("  [" + state.gameObject.name.Replace ("(Clone)", "").Trim () + "]");

		var cameraObject = GameObject.FindGameObjectWithTag ("objects_camera");
		var camera = cameraObject ? cameraObject.transform.position : Vector3.zero;
		var texts = new List<(Vector3 pos, string text)> ();
		foreach (var t in UnityEngine.Object.FindObjectsOfType<Text> ())
			if (t.enabled && t.color.a > 0.05f)
				AddText (texts, t, t.text, camera);
		foreach (var t in UnityEngine.Object.FindObjectsOfType<TMPro.TextMeshPro> ())
			if (t.enabled)
				AddText (texts, t, t.text, camera);
		// Rows top to bottom by rounded y, then left to right.
		foreach (var t in texts.OrderBy (t => -Math.Round (t.pos.y)).ThenBy (t => t.pos.x))
			Console.WriteLine ("  \"" + t.text + "\"");
	}

	static void AddText (List<(Vector3, string)> texts, Component c, string text, Vector3 camera)
	{
		if (!c.gameObject.activeInHierarchy || string.IsNullOrEmpty (text))
			return;
		var pos = c.transform.position;
		var origin = Vector3.zero;
		// Texts off the UI layer that sit under layer_hangmans or layer_objects are measured from
		// the objects camera instead of the origin.
		for (var p = c.transform.parent; p != null && c.gameObject.layer != UI_LAYER; p = p.parent)
			if (p.gameObject.name == "layer_hangmans" || p.gameObject.name == "layer_objects")
				origin = camera;
		// Farther than 500 units sideways or 800 vertically from that origin counts as off screen.
		if (Math.Abs (pos.x - origin.x) > 500 || Math.Abs (pos.y - origin.y) > 800)
			return;
		texts.Add ((pos, text.Replace ("\r\n", " / ").Replace ("\n", " / ")));
	}
}
