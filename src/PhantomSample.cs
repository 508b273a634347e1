/*
 * Wraps one Unity AudioSource with 0–100 integer volume, millisecond positions, semitone pitch
 * shifts and timed fades. Each instance adds itself to the static currentSounds list when
 * constructed, and UpdateAllSounds calls Update on every entry, so fades advance only while that
 * keeps being called. SetFadeIn and SetFadeOut just record a start time, a duration and a target,
 * and Update turns elapsed time into volume. All AudioSource access is null-checked, so without a
 * source the calls do nothing or return defaults.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

public class PhantomSample
{
	/// <summary>
	/// These are bit flags combined with OR. SetFadeIn reads the play-style ones, and SetFadeOut
	/// stores the after-fade ones for Update.
	/// </summary>
	public const int PS_AUTO_PLAY = 1;
	public const int PS_AUTO_LOOP = 2;
	public const int PS_PAUSE_AFTER_FADE = 4;
	public const int PS_STOP_AFTER_FADE = 8;
	public const int PS_NO_PLAYBACK_CHANGE = 16; // only fade volume, no play-states changed
	
	public const int PHANTOM_SAMPLE_TYPE_SFX = 0;
	public const int PHANTOM_SAMPLE_TYPE_MUSIC = 1;
	public const int PHANTOM_SAMPLE_TYPE_AMBIENT = 2;
	public const int PHANTOM_SAMPLE_TYPE_AMBIENT_MUSIC = 3;
	
	/// <summary>
	/// Sentinel for SetFadeOut meaning start from the current volume.
	/// </summary>
	public const int PHANTOM_SAMPLE_DEFAULT_VOLUME = -1;
	
	protected AudioSource audioSource;
	
	protected int currentVolume;
	protected int m_iSampleType;
	
	/// <summary>
	/// Fade Variables
	/// </summary>
	protected bool m_bFadingIn;
	protected float m_fFadeInStartTime;
	protected float m_fFadeInDuration;
	protected int m_iDestFadeInVolume;
	
	protected bool m_bFadingOut;
	protected float m_fFadeOutStartTime;
	protected float m_fFadeOutDuration;
	protected int m_iOriginalFadeOutVolume;
	protected int m_dwAfterFadeOutFlags;

	public PhantomSample(AudioSource audioSource)
	{
		this.audioSource = audioSource;
		currentSounds.Add(this);
	}

	public PhantomSample()
	{
		currentVolume = 100;
		m_bFadingIn = false;
		m_fFadeInStartTime = 0;
		m_fFadeInDuration = 0;
		
		m_bFadingOut = false;
		m_fFadeOutStartTime = 0;
		m_fFadeOutDuration = 0;
		m_iOriginalFadeOutVolume = 0;
		m_iDestFadeInVolume = 0;
		
		m_iSampleType = PHANTOM_SAMPLE_TYPE_SFX;
		
		currentSounds.Add(this);
	}
	
	/// <summary>
	/// Update Handling
	/// </summary>
	
	protected static PhantomArrayList<PhantomSample> currentSounds = new PhantomArrayList<PhantomSample>();
	
	/// <summary>
	/// After this, UpdateAllSounds no longer advances this sample's fades.
	/// </summary>
	public void RemoveFromUpdateList()
	{
		currentSounds.Remove(this);
	}
	
	public static void UpdateAllSounds()
	{
		for (int i = 0; i < currentSounds.Size(); i++)
		{
			currentSounds[i].Update();
		}
	}
	
	public void Update()
	{
		// if any fades are in progress, handle them here
		float currentTime = PhantomUtil.PhantomGetTimeMS();
		
		// Example: duration 2000, 500 elapsed and target 80 give ratio 0.25 and volume 20.
		if (m_bFadingIn)
		{
			float fadeRatio = (currentTime - m_fFadeInStartTime ) / m_fFadeInDuration;
			SetVolume ( (int)(fadeRatio * m_iDestFadeInVolume) );
			
			if (fadeRatio >= 1 )
			{
				m_bFadingIn = false;
			}
		}
		else if (m_bFadingOut)
		{
			// Example: starting volume 60, duration 1000 and 250 elapsed give ratio 0.75 and
			// volume 45.
			float fadeRatio = 1.0f - ((currentTime - m_fFadeOutStartTime)) / m_fFadeOutDuration;
			SetVolume ( (int)(fadeRatio * m_iOriginalFadeOutVolume) );
			
			if (fadeRatio <= 0 )
			{
				m_bFadingOut = false;
				
				// When several flags are set, NO_PLAYBACK_CHANGE takes precedence over STOP, and
				// STOP over PAUSE.
				if ((m_dwAfterFadeOutFlags & PS_NO_PLAYBACK_CHANGE) != 0)
				{
					// nothing, so play-state won't change
				}
				else if ( (m_dwAfterFadeOutFlags & PS_STOP_AFTER_FADE) != 0 )
				{
					Stop();
				}
				else if ( (m_dwAfterFadeOutFlags & PS_PAUSE_AFTER_FADE) != 0 )
				{
					Pause();
				}
			}
		}
	}
	
	public void Pause()
	{		
		if (audioSource != null)
		{
			audioSource.Pause();
		}
	}
	
	public void LoadSound(string filename)
	{
		LoadSound(filename, PHANTOM_SAMPLE_TYPE_SFX);
	}

	public void LoadSound(string filename, int sampleType)
	{
		// The sound is looked up as a scene GameObject with this name; if none is found, the
		// current source stays in place.
		GameObject audioSourceObject = GameObject.Find(filename);
		if (audioSourceObject != null)
		{
			audioSource = audioSourceObject.GetComponent<AudioSource>();
		}
	}
	
	public void Unload()
	{
		currentSounds.Remove(this);
		audioSource = null;
	}
	
	public void Play()
	{
		Play(100);
	}
	
	public void Play(int vol)
	{
		// Cancels a fade-out so it cannot later stop or pause this playback; a running fade-in
		// continues.
		m_bFadingOut = false;
		if (audioSource != null)
		{
			audioSource.loop = false;
			SetVolume(vol);
			audioSource.Play();
		}
	}

	public void Stop()
	{		
		if (audioSource != null)
		{
			audioSource.Stop();
		}
	}

	public void Loop()
	{
		Loop(100);
	}

	public void Loop(int vol)
	{
		if (audioSource != null)
		{
			audioSource.loop = true;
			// An already playing source only switches to looping and keeps its volume and
			// position.
			if (!audioSource.isPlaying)
			{
				SetVolume(vol);
				audioSource.Play();
			}
		}
	}

	public bool IsPlaying(int index)
	{
		return IsPlaying();
	}

	public bool IsPlaying()
	{
		if (audioSource != null)
		{
			return audioSource.isPlaying;
		}
		return false;
	}
	
	public void SetVolume()
	{
		SetVolume(100);
	}

	public void SetVolume(int vol)   // sets the playback volume, ranges from 0 - 100
	{       
		if (audioSource != null)
		{
			// Maps 0–100 onto Unity's 0–1 range, e.g. 50 becomes 0.5.
			audioSource.volume = (float)vol/100;
		}
	}

	public void SetCurrentPosMS(int pos)   
	{
		if (audioSource != null)
		{
			// Converts milliseconds to seconds, e.g. 1500 becomes 1.5.
			audioSource.time = (float)pos/1000;
		}
	}

	public int GetCurrentPosMS()
	{
		if (audioSource != null)
		{
			return (int)(audioSource.time*1000);
		}
		return 0;
	}

	public void SetFadeIn(float fadeInDuration)
	{
		// Defaults to fading up to full volume and starting the sample looping.
		SetFadeIn(fadeInDuration, 100, PS_AUTO_LOOP);
	}

	public void SetFadeIn(float fadeInDuration, int endingVol, int dwPlayStyleFlags)
	{
		m_bFadingIn = true;
		m_bFadingOut = false;
		m_fFadeInDuration = fadeInDuration;
		m_fFadeInStartTime = PhantomUtil.PhantomGetTimeMS();
		m_iDestFadeInVolume = endingVol;
		
		// Volume-only if no playback
		if ((dwPlayStyleFlags & PS_NO_PLAYBACK_CHANGE) != 0)
		{
		}
		else if ((dwPlayStyleFlags & PS_AUTO_PLAY) != 0) 
		{
			// The flags are checked in the order NO_PLAYBACK_CHANGE, AUTO_PLAY, AUTO_LOOP, so only
			// the first one set acts; Play here also turns looping off.
			SetVolume(0);
			Play(0);	// start at 0 vol before fading
		}
		else if ((dwPlayStyleFlags & PS_AUTO_LOOP) != 0) 
		{
			SetVolume(0);
			// If the source is already playing, Loop leaves it running, and SetVolume(0) above
			// supplies the zero start.
			Loop(0);	// start at 0 vol before fading
		}
	} 

	public void SetFadeOut(float fadeOutDuration)
	{
		SetFadeOut(fadeOutDuration, PHANTOM_SAMPLE_DEFAULT_VOLUME, PS_STOP_AFTER_FADE);
	}

	public void SetFadeOut(float fadeOutDuration, int startingVol, int dwFinishFadeFlags)
	{
		m_bFadingOut = true;
		m_bFadingIn = false;
		m_fFadeOutDuration = fadeOutDuration;
		m_fFadeOutStartTime = PhantomUtil.PhantomGetTimeMS();

		// Capturing the start volume here lets Update scale down linearly from it, even as Update
		// rewrites the live volume.
		int origVol = (startingVol == PHANTOM_SAMPLE_DEFAULT_VOLUME) ? GetVolume() : startingVol;
		m_iOriginalFadeOutVolume = origVol;
		m_dwAfterFadeOutFlags = dwFinishFadeFlags;
	}

	public void SetPlaybackRate(int newRate)
	{ 
		if (audioSource == null || audioSource.clip == null)  
		{
			return;
		}
		// Pitch is the ratio to the clip's own rate, e.g. 44100 on a 22050 Hz clip gives pitch 2.
		float pitch = (float)newRate / (float)audioSource.clip.frequency;
		audioSource.pitch = pitch;
	}

	public int GetPlaybackRate() 
	{        	
		if (audioSource == null || audioSource.clip == null) 
		{
			return 44100; // sensible default?
		}
		return audioSource.clip.frequency;
	}

	// pitch is like a musical note, this is a convenience function to find a playback rate for a given note
	public int GetPlaybackRateForToneOffset() 
	{
		return GetPlaybackRateForToneOffset(0); // 0 means it should return the original rate
	}

	public int GetPlaybackRateForToneOffset(float toneOffset) {
		if (audioSource == null || audioSource.clip == null) {
			return 44100;
		}

		// Based on the twelfth root of two, this is the ratio that musical notes
		// (on a chromatic scale) are spaced apart (so moving 1 pitch offset up is 1.0594631f * currentAudioFrequency)
		float pitch = 1.0594631f; 

		// Offset n gives frequency × 1.0594631^n, so +12 on a 44100 Hz clip gives about 88200 and
		// −12 about 22050; the result is truncated to an int.
		if (toneOffset > 0) {
			return (int)(audioSource.clip.frequency * Mathf.Pow(pitch, toneOffset));
		} else {
			return (int)(audioSource.clip.frequency * Mathf.Pow(1.0f/pitch, -toneOffset));
		}        
	}

	public int GetVolume() {        
		if (audioSource != null) 
		{
			return (int)(audioSource.volume * 100);
		}
		return 0;
	}

	public void SetPan(float fPan) 
	{		        
		if (audioSource != null) 
		{
			audioSource.pan = fPan;
		}
	}
	
	// where offset is in half tones
	public void SetToneOffset(float offset) 
	{
		// The rate is converted back to a pitch relative to the clip's frequency, so the result
		// depends only on the offset, e.g. +12 gives a pitch of about 2.
		SetPlaybackRate(GetPlaybackRateForToneOffset(offset));
	}	
}
