// Plain stand-in for the Unity engine: Animation with named clips that play for their length at
// their speed. Nothing moves; each clip that starts is printed on standard output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once, Clamp }

	public enum AnimationBlendMode { Blend }

	public class AnimationState
	{
		public string name;
		public float length;
		public float speed = 1f;
		public int layer;
		public AnimationBlendMode blendMode;
		public WrapMode wrapMode;
		internal float time;
		internal bool playing;
	}

	public class Animation : Component
	{
		public WrapMode wrapMode;
		private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] { get { return states[name]; } }

		public bool isPlaying { get { return new List<AnimationState>(states.Values).Exists(s => s.playing); } }

		/// <summary>Adds a clip of the given length in seconds; the host builds the scene with it.</summary>
		public void AddClip(string name, float length) { states[name] = new AnimationState { name = name, length = length }; }

		/// <summary>A clip already playing goes on; others on its layer stop.</summary>
		public void Play(string name)
		{
			AnimationState state = states[name];
			foreach (AnimationState other in states.Values)
			{
				if (other != state && other.layer == state.layer) other.playing = false;
			}
			if (state.playing) return;
			state.time = 0f;
			state.playing = true;
			Console.WriteLine("[animation] " + gameObject.name + " plays " + name);
		}

		public void CrossFade(string name, float fadeLength) { Play(name); }

		public void Stop()
		{
			foreach (AnimationState state in states.Values) state.playing = false;
		}

		internal override void tick()
		{
			foreach (AnimationState state in states.Values)
			{
				if (!state.playing) continue;
				state.time += Time.deltaTime * state.speed;
				if (state.time >= state.length) state.playing = false;
			}
		}

		internal override void cloned()
		{
			Dictionary<string, AnimationState> original = states;
			states = new Dictionary<string, AnimationState>();
			foreach (AnimationState state in original.Values) AddClip(state.name, state.length);
		}
	}
}
