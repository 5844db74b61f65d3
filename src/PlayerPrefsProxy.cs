using UnityEngine;

public class PlayerPrefsProxy : MonoBehaviour {

	/// <summary>
	/// Sets the bool.
	/// </summary>
	public static void SetBool(string key, bool val)
	{
		// Stored as int 1 or 0, since PlayerPrefs has no bool type.
		PlayerPrefs.SetInt(key, val ? 1 : 0);
	}
	
	/// <summary>
	/// Gets the bool.
	/// </summary>
	/// <returns>
	/// The bool.
	/// </returns>
	public static bool GetBool(string key)
	{
		// Any value other than 1, including a missing key read as 0, gives false.
		return PlayerPrefs.GetInt(key) == 1 ? true : false;		
	}
	/// <summary>
	/// Gets the bool.
	/// </summary>
	/// <returns>
	/// The bool.
	/// </returns>
	public static bool GetBool(string key, bool defaultValue)
	{
		if(PlayerPrefs.HasKey(key))
		{
			return GetBool(key);
		}
		else
		{
			return defaultValue;
		}
	}
}
