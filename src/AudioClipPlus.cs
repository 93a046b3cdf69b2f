/*
 * Wraps a clip and its own volume so it can be played either as a one-shot sound effect or as a
 * looping background track, each scaled by the matching global volume from GlobalInfo. A source
 * stored on the instance takes priority over the one passed in. Playing does nothing and returns
 * false when the clip is missing or no source is available. SelectAudioClip picks one entry from a
 * list at random.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class AudioClipPlus
{	
	public AudioSource audioS_audioSource;
	public AudioClip audioC_audioClip;
	
	[Range(0, 1)]
	public float f_volume = 1;
	
	/// <summary>
	/// Effective volume is f_volume times the global SFX volume, e.g. 0.5 * 0.8 = 0.4; the passed
	/// source is used only when no source is stored.
	/// </summary>
	public bool PlaySoundSFX(AudioSource source = null)
	{
		bool returnValue = false;
		
		if(audioC_audioClip != null)
		{
			if(audioS_audioSource != null) {
				audioS_audioSource.PlayOneShot(audioC_audioClip, f_volume * GlobalInfo.Instance().GetSfxVolume());
				returnValue = true;
			} else if(source != null) {
				source.PlayOneShot(audioC_audioClip, f_volume * GlobalInfo.Instance().GetSfxVolume());
				returnValue = true;
			}
		}
		
		return returnValue;
	}
	
	/// <summary>
	/// Replaces the source's clip and sets it looping, so whatever that source was playing stops;
	/// the volume is set once here and changes later only if something else writes it.
	/// </summary>
	public bool PlaySoundBGM(AudioSource source = null)
	{
		bool returnValue = false;
		
		if(audioC_audioClip != null)
		{
			if(audioS_audioSource != null) {
				audioS_audioSource.loop = true;
				audioS_audioSource.clip = audioC_audioClip;
				audioS_audioSource.volume = f_volume * GlobalInfo.Instance().GetBgmVolume();
				audioS_audioSource.Play();
				returnValue = true;
			} else if(source != null) {
				source.loop = true;
				source.clip = audioC_audioClip;
				source.volume = f_volume * GlobalInfo.Instance().GetBgmVolume();
				source.Play();
				returnValue = true;
			}
		}
		
		return returnValue;
	}
	
	public static AudioClipPlus SelectAudioClip(List<AudioClipPlus> list)
	{
		if(list == null)
		{
			return null;
		}
		
		// A new generator is seeded from milliseconds since startup on every call, so two calls
		// within the same millisecond pick the same index.
		System.Random random = new System.Random((int)(Time.realtimeSinceStartup * 1000));
		
		AudioClipPlus clipToPlay = null;
		
		// An empty list falls through and returns null; Next's upper bound is exclusive, so every
		// index from 0 to Count-1 can be picked.
		if(list.Count > 1)
		{
			int randomIndex = random.Next(0, list.Count);
			clipToPlay = list[randomIndex];
		}
		else if(list.Count == 1)
		{
			clipToPlay = list[0];
		}
		
		return clipToPlay;
	}
	
	public void StopSource()
	{
		if(audioS_audioSource != null) {
			audioS_audioSource.Stop();
		}
	}
}
