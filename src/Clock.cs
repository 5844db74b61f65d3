using UnityEngine;

/// <summary>
/// Play time of a game. It counts real time, so aggression mode's time scale does not change it.
/// </summary>
public class Clock : MonoBehaviour
{
	private float playTime = 0f;
	private bool running = false;
	private bool paused = false;

	public void startClock()
	{
		playTime = 0f;
		running = true;
		paused = false;
	}

	public void stopClock()
	{
		running = false;
	}

	public void pauseClock()
	{
		paused = true;
	}

	public void resumeClock()
	{
		paused = false;
	}

	/// <summary>
	/// Gives the play time as "mm:ss".
	/// </summary>
	public string getTime()
	{
		int seconds = (int)playTime;
		return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
	}

	private void Update()
	{
		if (running && !paused)
		{
			playTime += Time.unscaledDeltaTime;
		}
	}
}
