using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class GameMainMusicManager : MonoBehaviour
{
	public static GameMainMusicManager instance;

	public AudioClip music;

	private void Awake()
	{
		if (instance)
		{
			print("Only one instance of the GameMainMusicManager script in a scene is allowed");
			return;
		}

		instance = this;
		audio.clip = music;
		audio.loop = true;
	}

	/// <summary>
	/// Plays the music from the start at the given pitch.
	/// </summary>
	public void playMusic(float pitch)
	{
		audio.Stop();
		audio.pitch = pitch;
		audio.Play();
	}

	/// <summary>
	/// Plays the music, or resumes it after pauseMusic.
	/// </summary>
	public void playMusic()
	{
		audio.Play();
	}

	public void pauseMusic()
	{
		audio.Pause();
	}

	public void stopMusic()
	{
		audio.Stop();
	}

	public void changePitch(float pitch)
	{
		audio.pitch = pitch;
	}

	public float getCurrentPitch()
	{
		return audio.pitch;
	}

	/// <summary>
	/// The fade ignores the time scale, so it runs while the game is paused.
	/// </summary>
	public void tweenVolumeTo(float volume, float time)
	{
		iTween.ValueTo(gameObject, iTween.Hash(
			"ignoretimescale", true,
			"from", audio.volume,
			"to", volume,
			"time", time,
			"onupdatetarget", gameObject,
			"onupdate", "updateVolume",
			"easetype", iTween.EaseType.linear
			));
	}

	private void updateVolume(float volume)
	{
		audio.volume = volume;
	}
}
