using UnityEngine;

/// <summary>
/// Player settings kept across runs: music and sound switches (on until turned off) and the best
/// score.
/// </summary>
public class Configuration : MonoBehaviour
{
	private const string MUSIC_KEY = "musicIsOn";
	private const string SOUND_KEY = "soundIsOn";
	private const string HIGHSCORE_KEY = "highscore";

	public static bool musicIsOn()
	{
		return PlayerPrefsProxy.GetBool(MUSIC_KEY, true);
	}

	public static void musicIsOn(bool state)
	{
		PlayerPrefsProxy.SetBool(MUSIC_KEY, state);
	}

	public static bool soundIsOn()
	{
		return PlayerPrefsProxy.GetBool(SOUND_KEY, true);
	}

	public static void soundIsOn(bool state)
	{
		PlayerPrefsProxy.SetBool(SOUND_KEY, state);
	}

	public static int highscoreResult()
	{
		return PlayerPrefs.GetInt(HIGHSCORE_KEY);
	}

	public static void highscoreResult(int result)
	{
		PlayerPrefs.SetInt(HIGHSCORE_KEY, result);
	}
}
