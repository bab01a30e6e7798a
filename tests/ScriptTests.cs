// The first-commit scripts no screen opens, started on an object as the engine starts them.
using System;
using System.IO;
using System.Linq;
using TORVONO;
using UnityEngine;
using Xunit;

public class ScriptTests
{
	/// <summary>
	/// Minimal subclass, so the singleton base can be tested alone.
	/// </summary>
	public class Keeper : SingletonCrossSceneAutoCreate<Keeper> { }

	[Fact]
	public void BasicsMovesBothCubesByMinusTwoTwoAndBackForever ()
	{
		Player.Reset ();
		var basics = new GameObject ("Basics").AddComponent<Basics> ();
		basics.cubeA = new GameObject ("CubeA").transform;
		basics.cubeB = new GameObject ("CubeB").transform;
		// CubeB starts one unit to the right, so both cubes show the same offset.
		basics.cubeB.position = new Vector3 (1F, 0F, 0F);
		string At (float s)
		{
			// Steps the clock 0.5 s at a time until it reaches s.
			while (Time.time < s)
				Player.Step (0.5F);
			return basics.cubeA.position + " " + basics.cubeB.position;
		}
		var outward = "(-2.00, 2.00, 0.00) (-1.00, 2.00, 0.00)";
		var home = "(0.00, 0.00, 0.00) (1.00, 0.00, 0.00)";
		// The cubes are out at odd seconds and home at even ones. At 101 s they are still out, so
		// the loop does not end.
		Assert.Equal (new[] { outward, home, outward, home, outward }, new[] { At (1F), At (2F), At (3F), At (4F), At (101F) });
	}

	[Fact]
	public void SequencesMovesAndTurnsThenScalesThenYoyosFourTimes ()
	{
		Player.Reset ();
		var sequences = new GameObject ("Sequences").AddComponent<Sequences> ();
		var target = sequences.target = new GameObject ("Cube").transform;
		// x, y, turn about y, scale y
		string At (float s)
		{
			while (Time.time < s)
				Player.Step (0.5F);
			return $"{target.position.x:F2} {target.position.y:F2} {target.eulerAngles.y:F2} {target.localScale.y:F2}";
		}
		var end = "4.00 2.00 135.00 0.20";
		var start = "0.00 0.00 0.00 1.00";
		// The first half second already moves, turns and lifts the cube. After 4 s the yoyo
		// alternates between start and end.
		Assert.Equal (new[] { "1.75 1.50 101.25 1.00", "3.00 2.00 135.00 1.00", "3.75 2.00 135.00 0.40", end, "3.75 2.00 135.00 0.40", start, end, start, start },
			new[] { At (0.5F), At (1F), At (1.5F), At (2F), At (2.5F), At (4F), At (6F), At (8F), At (10F) });
	}

	[Fact]
	public void HapticExampleTriggersTheTypeOfTheButtonClicked ()
	{
		Player.Reset ();
		new GameObject ("Example").AddComponent<iOSHapticFeedbackExample> ();
		var console = Console.Out;
		var log = new StringWriter ();
		// The log line is read from the console, and the console is restored in finally even if a
		// step throws.
		Console.SetOut (log);
		try
		{
			// fourth button: 180 to 230 pixels from the top
			Player.SetMouse (new Vector2 (150F, Screen.height - 200F), true);
			Player.Step ();
			Player.SetMouse (new Vector2 (150F, Screen.height - 200F), false);
			Player.Step ();
		}
		finally
		{
			Console.SetOut (console);
		}
		// The click must trigger exactly one haptic type.
		Assert.Equal (new[] { "Haptic feedback: ImpactHeavy" }, log.ToString ().Split ('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
	}

	[Fact]
	public void SingletonReturnsTheOneInstanceOrCreatesItOnce ()
	{
		Player.Reset ();
		var existing = new GameObject ("Keeper").AddComponent<Keeper> ();
		Assert.Same (existing, Keeper.Instance);
		// An existing component is returned on every call.
		Assert.Same (existing, Keeper.Instance);

		Player.Reset ();
		// With no component in the scene, the first call creates one. Later calls return it, and
		// it stays the only one.
		var made = Keeper.Instance;
		Assert.True (made);
		Assert.Same (made, Keeper.Instance);
		Assert.Equal (new[] { made }, UnityEngine.Object.FindObjectsOfType<Keeper> ());
	}
}
