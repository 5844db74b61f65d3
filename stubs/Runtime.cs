// Plain stand-in for the Unity engine: Time, Input, Application, Random, Debug, PlayerPrefs,
// TextAsset, WWW and WaitForSeconds. The host (example/ or a test) sets input and the settings file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
	}

	public enum KeyCode { Escape, Menu }

	/// <summary>The host presses the mouse or a key for one frame.</summary>
	public static class Input
	{
		private static bool pressed;
		private static KeyCode? key;

		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButtonDown(int button) { return pressed && button == 0; }
		public static bool GetKeyDown(KeyCode k) { return key == k; }

		public static void Press(Vector3 screenPoint)
		{
			pressed = true;
			mousePosition = screenPoint;
		}

		public static void PressKey(KeyCode k) { key = k; }

		internal static void clear()
		{
			pressed = false;
			key = null;
		}
	}

	public static class Application
	{
		public static string loadedLevelName = "";

		/// <summary>Set by Quit; the host ends the program when it sees it.</summary>
		public static bool quitRequested { get; internal set; }

		public static void Quit() { quitRequested = true; }
	}

	public static class Random
	{
		private static System.Random generator = new System.Random();

		public static int seed { set { generator = new System.Random(value); } }

		/// <summary>The top is excluded.</summary>
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
	}

	/// <summary>Ints kept in a plain text file, one "key=value" a line, written on each set.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, int> values = new Dictionary<string, int>();
		private static string file;

		/// <summary>The host names the file; what it holds is read.</summary>
		public static void UseFile(string path)
		{
			file = path;
			values.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('=');
				values[parts[0]] = int.Parse(parts[1]);
			}
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static int GetInt(string key) { return values.ContainsKey(key) ? values[key] : 0; }

		public static void SetInt(string key, int value)
		{
			values[key] = value;
			if (file == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in values) lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(file, lines);
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}

	/// <summary>Fetches the address when made; error is set when that fails.</summary>
	public class WWW
	{
		public string text;
		public string error;

		public WWW(string url)
		{
			try
			{
				text = new HttpClient().GetStringAsync(url).Result;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
