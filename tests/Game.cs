using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as the start does: its scenes, its frames and its typed commands
static class Game
{
	/// <summary>
	/// Looked up on each use, so it follows a player made by a new Play or a respawn.
	/// </summary>
	public static Player player { get { return UnityEngine.Object.FindObjectOfType<Player>(); } }

	public static void StartPlayfield()
	{
		Program.Start();
		Click("Play");
		// One frame lets the new scene run its first update before a test reads it.
		Program.Run("wait 1");
	}

	public static bool Shows(string text)
	{
		return GUI.drawn.Any(d => d.text == text);
	}

	public static Key Key(int type)
	{
		// First throws once no key of that type is left in the scene.
		return UnityEngine.Object.FindObjectsOfType<Key>().First(k => k.keyType == type);
	}

	public static Prison Prison(int type)
	{
		// Unlike Key, this gives null when no prison of that type is found.
		return UnityEngine.Object.FindObjectsOfType<Prison>().FirstOrDefault(p => p.keyType == type);
	}

	// As a tester drags the player there: away first, so that a touch begins
	public static void Visit(Vector3 position)
	{
		player.transform.position = new Vector3(0, 80, 0);
		Program.Run("wait 1");
		player.transform.position = position;
		Program.Run("wait 1");
	}

	// Brings a god all the keys that its prison still needs
	public static void Free(int type)
	{
		Prison prison = Prison(type);
		// The lock count is read once. Each pass carries one key, and the key is found anew
		// because the last one was taken.
		for (int locks = prison.locks; locks > 0; locks--)
		{
			Visit(Key(type).transform.position);
			Visit(prison.transform.position);
		}
	}

	// Puts the player facing a wall of the first building, that far in front of it
	public static GameObject FaceWall(float distance)
	{
		Transform building = UnityEngine.Object.FindObjectOfType<BuildingFactory>().buildings[0].transform;
		// A wall whose local rotation is near identity. Its face is set towards -z, so a player
		// with heading 0 faces it from the min.z side.
		BoxCollider wall = UnityEngine.Object.FindObjectsOfType<BoxCollider>().First(c => c.transform.parent == building && c.name.StartsWith("Wall") && c.transform.localRotation.w > 0.99f);
		Bounds bounds = wall.bounds;
		player.heading = 0;
		player.transform.position = new Vector3(bounds.center.x, bounds.center.y - 1, bounds.min.z - distance);
		return wall.gameObject;
	}

	// A click in the middle of what the last frame drew with that text
	public static void Click(string text)
	{
		Rect r = GUI.drawn.Last(d => d.text == text).rect;
		// Invariant culture writes the coordinates with a dot in any locale.
		Program.Run(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", r.x + r.width / 2, r.y + r.height / 2));
	}

	// What the command printed
	public static string Output(string command)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Program.Run(command);
		// Console output goes back to the writer it had before the command.
		Console.SetOut(console);
		return output.ToString();
	}
}
