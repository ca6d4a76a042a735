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
	public static Player player { get { return UnityEngine.Object.FindObjectOfType<Player>(); } }

	public static void StartPlayfield()
	{
		Program.Start();
		Click("Play");
		Program.Run("wait 1");
	}

	public static bool Shows(string text)
	{
		return GUI.drawn.Any(d => d.text == text);
	}

	// A click in the middle of what the last frame drew with that text
	public static void Click(string text)
	{
		Rect r = GUI.drawn.Last(d => d.text == text).rect;
		Program.Run(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", r.x + r.width / 2, r.y + r.height / 2));
	}

	// What the command printed
	public static string Output(string command)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Program.Run(command);
		Console.SetOut(console);
		return output.ToString();
	}
}
