/*
 * Looks up fixed English texts by key from one static table; no other language is held.
 */
using System.Collections.Generic;
using UnityEngine;

public class Localizer : MonoBehaviour
{
	private static Dictionary<string, string> english = new Dictionary<string, string>()
	{
		{"hits", "hits"},
		{"ready", "Ready"},
		{"go", "Go!"},
		{"enemyWave", "Wave"},
		{"currentLevel", "Level"},
		{"tapToPlay", "Tap to play"},
		{"tapToResume", "Tap to resume"},
		{"score", "Score"},
		{"highscore", "Highscore"},
		{"tryAgain", "Try again"},
		{"time", "Time"},
		{"fish", "Fish"},
		{"multiplier", "Multiplier"},
		{"newHighscore", "New highscore!"},
	};

	public static string getString(string key)
	{
		// A key that is not in the table throws KeyNotFoundException.
		return english[key];
	}
}
