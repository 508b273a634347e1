/// <summary>
/// Play the sound triggered by counting.
/// </summary>
public class OBDERELClassicSlotCounterLoop
{
	
	
	/// <summary>
	/// Begins idle with nothing loaded, a 125 ms beat and a 100 ms fade delay, so Stop and Update
	/// do nothing until Start runs.
	/// </summary>
	public OBDERELClassicSlotCounterLoop ()
	{
		pStartup = null;
		pLoop = null;
		pStinger = null;
		eState = SlotCreditCounterStates.IDLE;
		fEnderTimer = PhantomUtil.PhantomGetTimeMS();
		fBeatTime = 125;
		fFadeLoopDelay = 100;
		iEnderBeatPoint = 0;
	}

	public void SetFadeLoopDelay (float delay)
	{
		fFadeLoopDelay = delay;
	}
	
	/// <summary>
	/// Must be polled regularly: it starts the loop after a startup sample, returns to idle when a
	/// lone loop ends, and fires the stinger on the beat after Stop.
	/// </summary>
	public void Update()
	{
		switch(eState)
		{
		case SlotCreditCounterStates.IDLE:
			break;
		case SlotCreditCounterStates.LOOPING:
			if (pStartup != null)
			{
				if (!pLoop.IsPlaying())
				{
					// The loop begins once the startup has finished or its playhead passes
					// fCueTime; with a startup sample, LOOPING never returns to idle here.
					if (!pStartup.IsPlaying() || pStartup.GetCurrentPosMS() > fCueTime)
					{
						pLoop.Loop(100);
					}
				}
			}
			else if (!pLoop.IsPlaying())
			{
				eState = SlotCreditCounterStates.IDLE;
			}
			break;
		case SlotCreditCounterStates.PLAYING_STINGER:
			// The stinger waits for the next beat boundary; e.g. with fBeatTime 125 and Stop at
			// 610 ms, iEnderBeatPoint is 4, so it plays once 625 ms have passed since Start.
			if (PhantomUtil.PhantomGetTimeMS() - fEnderTimer >= (iEnderBeatPoint+1)*fBeatTime)
			{
				eState = SlotCreditCounterStates.IDLE;
				if (pStinger != null)
				{
					pStinger.Play();
				}
				
				// Only samples still sounding are faded, using fFadeLoopDelay set by
				// SetFadeLoopDelay.
				if (pStartup != null && pStartup.IsPlaying())
				{
					pStartup.SetFadeOut(fFadeLoopDelay);
				}
				if (pLoop.IsPlaying())
				{
					pLoop.SetFadeOut(fFadeLoopDelay);
				}
			}
			break;
		}
	}
	
	public void Start(string strLoopSFXFilename, string strStingerSFXFilename, float loopBeatTime)
	{
		StopOldLoop();
		pStartup = null;
		pLoop = null;
		pStinger = null;
		// An empty loop name leaves every sample null and the counter idle. Stop then does
		// nothing.
		if (strLoopSFXFilename.Length == 0)
		{
			eState = SlotCreditCounterStates.IDLE;
			return;
		}
		
		pLoop = new PhantomSample();
		pLoop.LoadSound(strLoopSFXFilename);
		
		if (strStingerSFXFilename.Length > 0)
		{
			pStinger = new PhantomSample();
			pStinger.LoadSound(strStingerSFXFilename);
		}
		// Plays the loop at once, with no startup; fEnderTimer below becomes the zero point for
		// beat counting.
		pLoop.Loop();
		
		eState = SlotCreditCounterStates.LOOPING;
		fBeatTime = loopBeatTime;
		fEnderTimer = PhantomUtil.PhantomGetTimeMS();
	}
	
	public void Start(string strStartupSFXFilename, string strLoopSFXFilename, string strStingerSFXFilename, float cueTime, float loopBeatTime)
	{
		StopOldLoop();
		pStartup = null;
		pLoop = null;
		pStinger = null;
		
		if (strLoopSFXFilename.Length == 0)
		{
			eState = SlotCreditCounterStates.IDLE;
			return;
		}

		// The cue is taken 30 ms before the given cueTime.
		fCueTime = cueTime - 30;
		pStartup = new PhantomSample();
		pStartup.LoadSound(strStartupSFXFilename);
		
		pLoop = new PhantomSample();
		pLoop.LoadSound(strLoopSFXFilename);
		if (strStingerSFXFilename.Length > 0)
		{
			pStinger = new PhantomSample();
			pStinger.LoadSound(strStingerSFXFilename);
		}
		// Only the startup plays here; Update starts the loop when the cue is reached.
		pStartup.Play();
		
		eState = SlotCreditCounterStates.LOOPING;
		fBeatTime = loopBeatTime;
		fEnderTimer = PhantomUtil.PhantomGetTimeMS();
	}
	
	public void Stop()
	{
		if (pLoop == null)
		{
			return;
		}
		
		// Only a LOOPING counter moves on, so a second Stop keeps the beat point chosen by the
		// first.
		if (eState == SlotCreditCounterStates.LOOPING)
		{
			eState = SlotCreditCounterStates.PLAYING_STINGER;
			iEnderBeatPoint = (int)((PhantomUtil.PhantomGetTimeMS() - fEnderTimer)/fBeatTime);
		}
	}
	
	public void SetFadeIn(float duration)
	{
		// Fades the sample that opens playback (startup if present, otherwise loop) and puts the
		// stinger at volume 100.
		if (eState == SlotCreditCounterStates.LOOPING)
		{
			if (pStartup != null)
			{
				pStartup.SetFadeIn(duration, 100, PhantomSample.PS_AUTO_PLAY);
			}
			else
			{
				pLoop.SetFadeIn (duration, 100, PhantomSample.PS_AUTO_LOOP);
			}
			
			if (pStinger != null)
			{
				pStinger.SetVolume(100);
			}
		}

	}
	
	public void SetVolume(int vol)
	{
		if (pStartup != null)
		{
			pStartup.SetVolume(vol);
		}
		
		if (pLoop != null)
		{
			pLoop.SetVolume(vol);
		}
		
		if (pStinger != null)
		{
			pStinger.SetVolume(vol);
		}
	}	
	
	// A loop still sounding from the last Start is stopped and leaves the update list, so that
	// neither it nor its fade keeps sounding over the new one.
	protected void StopOldLoop()
	{
		if (pLoop != null)
		{
			pLoop.Stop();
			pLoop.Unload();
		}
	}
	
	protected SlotCreditCounterStates eState;
	protected float fEnderTimer;
	protected float fFadeLoopDelay;
	protected float fBeatTime;
	protected float fCueTime;
	protected int iEnderBeatPoint;
	
	protected PhantomSample pStartup;
	protected PhantomSample pLoop;
	protected PhantomSample pStinger;
}
