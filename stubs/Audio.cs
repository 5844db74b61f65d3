// Plain stand-in for the Unity engine: AudioClip and AudioSource. Nothing is heard; each sound and
// each music play, pause and stop is printed on standard output.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;
		public float volume = 1f;
		private bool paused;

		public bool isPlaying { get; private set; }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Console.WriteLine("[sound] " + clip.name);
		}

		/// <summary>Resumes after Pause, else plays from the start.</summary>
		public void Play()
		{
			Console.WriteLine("[music] " + (paused ? "resume " : "play ") + clip.name + " at pitch " + pitch.ToString("0.00"));
			paused = false;
			isPlaying = true;
		}

		public void Pause()
		{
			if (!isPlaying) return;
			Console.WriteLine("[music] pause " + clip.name);
			paused = true;
			isPlaying = false;
		}

		public void Stop()
		{
			if (!isPlaying && !paused) return;
			Console.WriteLine("[music] stop " + clip.name);
			paused = false;
			isPlaying = false;
		}
	}
}
