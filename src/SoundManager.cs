/*
 * Plays one-shot sound effects by SOUND_IDS through the required AudioSource. Awake registers the
 * first instance as shared and maps the fixed ids to clips assigned in the inspector. Four ids
 * instead pick a random clip from their lists. playSound does nothing when there is no audio
 * component or Configuration.soundIsOn returns false. Otherwise it stores and applies the pitch it
 * was given, which getCurrentPitch then reports.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class SoundManager : MonoBehaviour {
	public static SoundManager instance;
	
	public AudioClip fishImpactOnNinja;
	public AudioClip fishImpactOnWater;
	
	public AudioClip ninjaHitTopLeft;
	public AudioClip ninjaHitTopRight;
	public AudioClip ninjaHitDownLeft;	
	public AudioClip ninjaHitDownRight;
	
	public AudioClip poofImpactV1;
	public AudioClip poofImpactV2;
	
	public AudioClip gongSound;
	public AudioClip drumsSound;
	
	public AudioClip ninjaDie;
	
	public AudioClip katanaReadySound;
	public AudioClip katanaGoSound;
	
	public List<AudioClip> fishCutOutSounds;          //sounds of enemies
	public List<AudioClip> ninjaSlowWordsList;
	public List<AudioClip> ninjaMediumWordsList;
	public List<AudioClip> ninjaFastWordsList;
	
	/// <summary>
	/// Built once in Awake. It holds only the fixed ids; looking up an id that is not in it throws.
	/// </summary>
	private Dictionary<SOUND_IDS, AudioClip>soundsList;
	
	private float currentPitch = 0.0f;
	
	private void Awake()
	{
		if (instance)
		{
			print("Only one instance of the SoundManager script in a scene is allowed");
			return;
		}
		
		instance = this;
		
		
		soundsList = new Dictionary<SOUND_IDS, AudioClip>()
		{
			{SOUND_IDS.FISH_IMPACT_ON_NINJA, fishImpactOnNinja},
			{SOUND_IDS.FISH_IMPACT_ON_WATER, fishImpactOnWater},
			
			{SOUND_IDS.NINJA_HIT_TOP_LEFT, ninjaHitTopLeft},
			{SOUND_IDS.NINJA_HIT_TOP_RIGHT, ninjaHitTopRight},
			{SOUND_IDS.NINJA_HIT_DOWN_LEFT, ninjaHitDownLeft},
			{SOUND_IDS.NINJA_HIT_DOWN_RIGHT, ninjaHitDownRight},
			
			{SOUND_IDS.POOF_IMPACT_V1, poofImpactV1},
			{SOUND_IDS.POOF_IMPACT_V2, poofImpactV2},
			
			{SOUND_IDS.GONG_SOUND, gongSound},
			{SOUND_IDS.DRUMS_SOUND, drumsSound},
			
			{SOUND_IDS.NINJA_DIE, ninjaDie},
			
			{SOUND_IDS.KATANA_READY_SOUND, katanaReadySound},
			{SOUND_IDS.KATANA_GO_SOUND, katanaGoSound}
		};
	}
	
	public float getCurrentPitch()
	{
		return currentPitch;
	}
	
	public void playSound(SOUND_IDS soundId, float pitch)
	{
		// When sound is off, neither the pitch nor currentPitch changes in this overload.
		if(audio && Configuration.soundIsOn())
		{
			audio.loop = false;
			
			currentPitch = pitch;
			audio.pitch = currentPitch;
			
			AudioClip audioClip = null;
			
			
			if(soundId == SOUND_IDS.FISH_CUT_OUT_RANDOM)
			{
				// The int overload of Random.Range excludes its maximum, so any index from 0 to
				// Count - 1 can come up. An empty list gives index 0, and reading it throws.
				int rIndex = UnityEngine.Random.Range(0, fishCutOutSounds.Count);
				audioClip = fishCutOutSounds[rIndex];
			}
			else if(soundId == SOUND_IDS.NINJA_SLOW_WORD_RANDOM)
			{
				int rIndex = UnityEngine.Random.Range(0, ninjaSlowWordsList.Count);
				audioClip = ninjaSlowWordsList[rIndex];
			}
			else if(soundId == SOUND_IDS.NINJA_MEDIUM_WORD_RANDOM)
			{		
				int rIndex = UnityEngine.Random.Range(0, ninjaMediumWordsList.Count);		
				audioClip = ninjaMediumWordsList[rIndex];
			}
			else if(soundId == SOUND_IDS.NINJA_FAST_WORD_RANDOM)
			{
				int rIndex = UnityEngine.Random.Range(0, ninjaFastWordsList.Count);		
				audioClip = ninjaFastWordsList[rIndex];
			}
			else
			{	
				audioClip = soundsList[soundId];
			}
			
			audio.PlayOneShot(audioClip, 1f);
		}
	}
	
	public void playSound(SOUND_IDS soundId)
	{
		// Set to 1 even when sound is off, so getCurrentPitch reports 1 after this call in every
		// case.
		currentPitch = 1;
		playSound(soundId, currentPitch);
	}
}
