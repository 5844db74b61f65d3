using UnityEngine;

/// <summary>
/// Day and night: the night overlay fades in for the night and out for the day.
/// </summary>
public class DayNightManager : MonoBehaviour
{
	public static DayNightManager instance;

	public GameObject nightOverlay;
	public DAY_TIME timeOfTheDay = DAY_TIME.DAY;

	private void Awake()
	{
		if (instance)
		{
			print("Only one instance of the DayNightManager script in a scene is allowed");
			return;
		}

		instance = this;
	}

	public void changeDayTime(DAY_TIME dayTime)
	{
		timeOfTheDay = dayTime;

		iTween.ColorTo(nightOverlay, iTween.Hash(
			"a", (dayTime == DAY_TIME.NIGHT) ? 1.0f : 0.0f,
			"time", NinjaData.DAY_AND_NIGHT_ANIMATION_SPEED,
			"easetype", iTween.EaseType.linear
			));
	}
}
