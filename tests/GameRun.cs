// Starts the game on the engine stand-in as the host does, on a save folder of its own, and plays it
// with input in world units (the GUI camera is at the origin, 1000 units across).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameRun
{
	static readonly string saveRoot = Directory.CreateTempSubdirectory ("archery").FullName;

	public readonly string SaveFolder;

	static GameRun ()
	{
		AppDomain.CurrentDomain.ProcessExit += (sender, args) => Directory.Delete (saveRoot, true);
	}

	public GameRun (string save_folder = null, bool menu = true)
	{
		SaveFolder = save_folder ?? Directory.CreateDirectory (Path.Combine (saveRoot, Path.GetRandomFileName ())).FullName;
		Player.Reset ();
		// Singletons from an earlier run would keep its data.
		foreach (var type in typeof(GameStart).Assembly.GetTypes ())
			foreach (var field in type.GetFields (BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
				if (field.FieldType == type && !field.IsInitOnly && !field.IsLiteral)
					field.SetValue (null, null);
		UnityEngine.Random.InitState (7);
		Application.persistentDataPath = SaveFolder;
		new GameObject ("Game").AddComponent<GameStart> ();
		if (menu)
			Wait (2F);
	}

	public void Frames (int count)
	{
		for (int i = 0; i < count; i++)
			Player.Step (1F / 60F);
	}

	public void Wait (float seconds)
	{
		Frames ((int)Math.Round (seconds * 60F));
	}

	public void Tap (float x, float y)
	{
		Press (x, y, true);
		Press (x, y, false);
	}

	public void Drag (float x1, float y1, float x2, float y2)
	{
		Press (x1, y1, true);
		for (int i = 1; i <= 5; i++)
			Press (x1 + (x2 - x1) * i / 5F, y1 + (y2 - y1) * i / 5F, true);
		Press (x2, y2, false);
	}

	void Press (float x, float y, bool pressed)
	{
		Player.SetMouse (new Vector2 (x + 500F, y + 800F), pressed);
		Frames (2);
	}

	public void Key (KeyCode key)
	{
		Player.PressKey (key);
		Frames (2);
	}

	public string[] Screens ()
	{
		return DNStateManager.GetInstance ().GetStates ().Select (s => s.gameObject.name).ToArray ();
	}

	public T Top<T> () where T : DNGameState
	{
		return DNStateManager.GetInstance ().GetTopState () as T;
	}

	public bool Shows (string text)
	{
		return UnityEngine.Object.FindObjectsOfType<Text> ().Any (t => t.enabled && t.gameObject.activeInHierarchy && t.color.a > 0.05F && t.text.Contains (text));
	}

	// Taps the button in the top state that a field of the state holds.
	public void TapButton (string field)
	{
		var state = DNStateManager.GetInstance ().GetTopState ();
		var member = state.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		var button = (Component)member.GetValue (state);
		var pos = button.GetComponentInChildren<SpriteRenderer> ().bounds.center;
		Tap (pos.x, pos.y);
	}
}
