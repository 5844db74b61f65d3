// The start: plays the Unity player's part. It builds the scene, then reads one command a line
// from standard input and runs frames at 60 a second:
//   wait SECONDS | tap NAME | key Escape|Menu | apppause true|false | seed N | show | # comment
// A line that is no command, or whose argument can't be read, is answered "unknown command".
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public const float FRAME = 1f / 60f;

	public static void Main()
	{
		PlayerPrefs.UseFile("playerprefs.txt");
		GameScene.build();
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			Console.WriteLine("> " + line);
			if (!run(line))
			{
				Console.WriteLine("unknown command: " + line);
			}
		}
		if (Application.quitRequested)
		{
			Console.WriteLine("quit");
		}
	}

	/// <summary>Runs one command; false when it is not one or its argument can't be read.</summary>
	public static bool run(string line)
	{
		string[] words = line.Split(new char[] { ' ' }, 2);
		string argument = words.Length > 1 ? words[1].Trim() : "";
		try
		{
			return run(words[0], argument);
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
		{
			return false;
		}
	}

	private static bool run(string command, string argument)
	{
		switch (command)
		{
			case "wait":
				wait(float.Parse(argument, CultureInfo.InvariantCulture));
				return true;
			case "tap":
				return tap(argument);
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument));
				Engine.Step(FRAME);
				return true;
			case "apppause":
				Engine.ApplicationPause(bool.Parse(argument));
				return true;
			case "seed":
				UnityEngine.Random.seed = int.Parse(argument);
				return true;
			case "show":
				show();
				return true;
		}
		return false;
	}

	public static void wait(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds * 60) && !Application.quitRequested; i++)
		{
			Engine.Step(FRAME);
		}
	}

	/// <summary>A press, for one frame, where the HUD camera sees the live object whose name begins with name.</summary>
	public static bool tap(string name)
	{
		GameObject target = Engine.LiveObjects().Find(go => go.name.StartsWith(name));
		if (target == null)
		{
			Console.WriteLine("nothing named " + name);
			return true;
		}
		Input.Press(GameScene.hudCam.GetComponent<Camera>().WorldToScreenPoint(target.transform.position));
		Engine.Step(FRAME);
		return true;
	}

	/// <summary>Each live text with its alpha; each fish, the moon and the pause button with its place
	/// and alpha; the health bar's x scale, the night overlay's alpha and the time scale.</summary>
	public static void show()
	{
		foreach (GameObject go in Engine.LiveObjects())
		{
			CCText text = go.GetComponent<CCText>();
			if (text != null)
			{
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0}: \"{1}\" alpha {2:0.00}", go.name, text.Text.Replace("\n", " / "), go.renderer.material.color.a));
			}
			else if (go.GetComponent<EnemyBehaviour>() != null || go.name == "moon" || go.name == "pauseButton")
			{
				Vector3 place = go.transform.position;
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} at ({1:0.00}, {2:0.00}) alpha {3:0.00}", go.name, place.x, place.y, go.renderer.material.color.a));
			}
		}
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  health bar {0:0.00}, night {1:0.00}, time scale {2:0.00}",
			GameMainScript.instance.healthBar.transform.localScale.x, DayNightManager.instance.nightOverlay.renderer.material.color.a, Time.timeScale));
	}
}
