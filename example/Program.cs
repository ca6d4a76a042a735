// The start: does the Unity player's part for the game on the stand-in engine. It builds the scenes,
// loads the Title, runs frames of 1/30 s and takes the player's input as typed commands, a line each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public const float frameTime = 1 / 30f;

	public static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Run(line);
		}
	}

	public static void Start()
	{
		Scenes.Register();
		SceneManager.LoadScene("Title");
		// One frame loads it, the next draws it
		Frames(2);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.RunFrame(frameTime);
		}
	}

	// hold KEYS N, mouse DY N, click X Y, wait N, screen
	public static void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string command = words.Length > 0 ? words[0] : "";
		float[] n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
		bool numbers = n.Length > 0 && !n.Any(float.IsNaN);

		if (command == "screen" && n.Length == 0)
		{
			foreach (GUI.Drawn d in GUI.drawn)
			{
				Console.WriteLine("{0} \"{1}\"{2}", d.rect, d.text, d.color.a < 1 ? string.Format(" alpha {0:0.00}", d.color.a) : "");
			}
		}
		else if (command == "hold" && n.Length == 2 && !float.IsNaN(n[1]) && Keys(words[1]) != null)
		{
			Input.held.UnionWith(Keys(words[1]));
			Frames((int)n[1]);
			Input.held.Clear();
		}
		else if (command == "mouse" && n.Length == 2 && numbers)
		{
			Input.mouseY = n[0];
			Frames((int)n[1]);
			Input.mouseY = 0;
		}
		else if (command == "click" && n.Length == 2 && numbers)
		{
			Engine.click = new Vector2(n[0], n[1]);
			Frames(1);
		}
		else if (command == "wait" && n.Length == 1 && numbers)
		{
			Frames((int)n[0]);
		}
		else
		{
			Console.WriteLine("Can't read \"" + line + "\": try hold KEYS N, mouse DY N, click X Y, wait N or screen");
		}
	}

	// Keys joined by +, or null
	static KeyCode[] Keys(string names)
	{
		string[] split = names.Split('+');
		bool known = split.All(n => Enum.GetNames<KeyCode>().Skip(1).Contains(n, StringComparer.OrdinalIgnoreCase));
		return known ? split.Select(n => Enum.Parse<KeyCode>(n, true)).ToArray() : null;
	}
}
