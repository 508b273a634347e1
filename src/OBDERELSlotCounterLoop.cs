/*
 * Sequences a looping sound and an optional closing stinger across three states. Start loads and
 * plays the loop and stamps its start time, and Stop records which beat is in progress. Update,
 * called repeatedly, then waits for the next beat boundary, plays the stinger and fades the loop
 * out over 100 ms. While the counter is looping, it drops back to idle if the loop stops by
 * itself.
 */
using UnityEngine;
public class OBDERELSlotCounterLoop
{
	protected SlotCreditCounterStates eState;
	protected float fEnderTimer;
	protected float fFadeLoopDelay;
	protected float fBeatTime;
	protected int iEnderBeatPoint;
	protected PhantomSample pLoop;
	protected PhantomSample pStinger;
	public OBDERELSlotCounterLoop()
	{
		this.pLoop = null;
		this.pStinger = null;
		this.eState = SlotCreditCounterStates.IDLE;
		this.fEnderTimer = PhantomUtil.PhantomGetTimeMS();
		this.fBeatTime = 125f;
		this.fFadeLoopDelay = 100f;
		this.iEnderBeatPoint = 0;
	}
	public void Update()
	{
		if (this.eState != SlotCreditCounterStates.LOOPING)
		{
			if (this.eState == SlotCreditCounterStates.PLAYING_STINGER)
			{
				// Example: with a 125 ms beat, a Stop at 430 ms records beat 3, so the stinger
				// starts once 500 ms have passed.
				if (PhantomUtil.PhantomGetTimeMS() - this.fEnderTimer >= (this.iEnderBeatPoint + 1f) * this.fBeatTime)
				{
					this.eState = SlotCreditCounterStates.IDLE;
					if (this.pStinger != null)
					{
						this.pStinger.Play();
					}
					this.pLoop.SetFadeOut(this.fFadeLoopDelay);
				}
			}
		}
		else if (!this.pLoop.IsPlaying())
		{
			this.eState = SlotCreditCounterStates.IDLE;
		}
	}
	public void Start(string strLoopSFXFilename, string strStingerSFXFilename, float loopBeatTime)
	{
		// A loop still sounding is stopped and leaves the update list, so its fade cannot reach the
		// new one. An empty loop name leaves both samples null and the counter idle.
		if (this.pLoop != null)
		{
			this.pLoop.Stop();
			this.pLoop.Unload();
		}
		this.pLoop = null;
		this.pStinger = null;
		if (strLoopSFXFilename.Length == 0)
		{
			this.eState = SlotCreditCounterStates.IDLE;
			return;
		}
		this.pLoop = new PhantomSample();
		this.pLoop.LoadSound(strLoopSFXFilename);
		if (strStingerSFXFilename.Length > 0)
		{
			this.pStinger = new PhantomSample();
			this.pStinger.LoadSound(strStingerSFXFilename);
		}
		this.pLoop.Play();
		this.eState = SlotCreditCounterStates.LOOPING;
		this.fBeatTime = loopBeatTime;
		this.fEnderTimer = PhantomUtil.PhantomGetTimeMS();
	}
	public void Stop()
	{
		if (this.pLoop == null)
		{
			return;
		}
		// Only a looping counter moves to the stinger state, so repeated Stop calls keep the first
		// recorded beat.
		if (this.eState == SlotCreditCounterStates.LOOPING)
		{
			this.eState = SlotCreditCounterStates.PLAYING_STINGER;
			// The cast truncates, which gives the index of the beat in progress.
			this.iEnderBeatPoint = (int)((PhantomUtil.PhantomGetTimeMS() - this.fEnderTimer) / this.fBeatTime);
		}
	}
	/// <summary>
	/// Works only while looping: the loop fades up to volume 100 and the stinger is set to 100 at
	/// once.
	/// </summary>
	public void SetFadeIn(float duration)
	{
		if (this.eState == SlotCreditCounterStates.LOOPING)
		{
			this.pLoop.SetFadeIn(duration, 100, PhantomSample.PS_NO_PLAYBACK_CHANGE);
			if (this.pStinger != null)
			{
				this.pStinger.SetVolume(100);
			}
		}
	}
	public void SetVolume(int vol)
	{
		if (this.pLoop != null)
		{
			this.pLoop.SetVolume(vol);
		}
		if (this.pStinger != null)
		{
			this.pStinger.SetVolume(vol);
		}
	}
}
