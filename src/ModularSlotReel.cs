/*
 * Runs one reel as six independent symbol spots, each with its own state, start and end time,
 * target stop, animation frame and frame rate. SpinReel arms all six spots, or SpinSymbolSpot arms
 * just one. Update, called each frame, starts a waiting spot once the clock passes its start time,
 * cycles its animation frame and slows its frame rate during the reel slow-down. When the spin
 * time has run out and stopping is allowed, Update lands the spot's symbol and tells the parent
 * game. The reel-level iState follows the spots, and IsSpinning stays true while any spot has not
 * stopped; all times are milliseconds from PhantomUtil.PhantomGetTimeMS.
 */
using System;
using UnityEngine;

public class ModularSlotReel : SlotReel
{ 
	/// <summary>
	/// Highest animation frame index; frames run 0 to 14 and then wrap, giving 15 frames per cycle.
	/// </summary>
	protected int		iMaxAnimFrame;
	protected ReelStates[]	iStates		   = new ReelStates[6];
	protected int[]		iFinalStops	   = new int[6];
	protected int[]		iCurrentAnimFrame = new int[6];
	protected float[]	fAnimTime			= new float[6];
	protected float[]	fReelSpinStartTimes = new float[6];
	protected float[]	fReelSpinEndTimes   = new float[6];
	protected float[]	fFramesPerSecond    = new float[6];

	public ModularSlotReel(int reelIdx, int reelStopCount, FiveReelSlotGame parentGame)
	: base(reelIdx, reelStopCount, parentGame)
	{
		for(int i = 0; i < 6; ++i)
		{
			iStates[i] = ReelStates.STOPPED;
			iFinalStops[i] = 0;
			iCurrentAnimFrame[i] = 0;
			fAnimTime[i] = PhantomUtil.PhantomGetTimeMS();
			fReelSpinStartTimes[i] = PhantomUtil.PhantomGetTimeMS();
			fReelSpinEndTimes[i] = PhantomUtil.PhantomGetTimeMS();
			fFramesPerSecond[i] = 15;
		}

		iMaxAnimFrame = 14;
	}

	/// <summary>
	/// Fills all six spots with random strip symbols and then overwrites spot 1 with the symbol at
	/// idx, so only spot 1 reflects the requested position.
	/// </summary>
	public override void SetReelPosition(int idx)
	{
		for(int i = 0; i < 6; ++i)
			slotSymbolTypes[i] = iReelStrip[UnityEngine.Random.Range(0, iMaxReelStop)];

		slotSymbolTypes [1] = iReelStrip [idx];
	}
	
	public override void SpinReel(float startTime, float spinDuration, int reelStopIdx, ReelSpinDirections direction)
	{
		iState = ReelStates.WAITING_TO_START_SPIN;
		
		for(int i = 0; i < 6; ++i)
		{
			iStates[i] = ReelStates.WAITING_TO_START_SPIN;
			fReelSpinStartTimes[i] = startTime;
			fReelSpinEndTimes[i] = startTime + spinDuration;
			
			// Only spot 1 lands on the requested stop; the other spots land on random stops,
			// matching SetReelPosition.
			if(i == 1)
				iFinalStops[i] = reelStopIdx;
			else
				iFinalStops[i] = UnityEngine.Random.Range(0, iMaxReelStop);
			
			fFramesPerSecond[i] = 15;
			iCurrentAnimFrame[i] = 0;
			fAnimTime[i] = PhantomUtil.PhantomGetTimeMS();		
		}
	}

	/// <summary>
	/// Re-arms the single spot pos (0 to 5). Unlike SpinReel it does not reset fFramesPerSecond, so
	/// the spot keeps whatever frame rate it last had.
	/// </summary>
	public void SpinSymbolSpot(float startTime, float spinDuration, int reelStopIdx, ReelSpinDirections direction, int pos)
	{
		iState = ReelStates.WAITING_TO_START_SPIN;
		iStates[pos] = ReelStates.WAITING_TO_START_SPIN;
		fReelSpinStartTimes[pos] = startTime;
		fReelSpinEndTimes[pos] = startTime + spinDuration;
		iFinalStops[pos] = reelStopIdx;
		iCurrentAnimFrame[pos] = 0;
		fAnimTime[pos] = PhantomUtil.PhantomGetTimeMS();		
	}
	
	public override void Update()
	{
		float		nextAnimFrameTime;
		
		for(int i = 0; i < 6; ++i)
		{
			switch(iStates[i])
			{
			case ReelStates.STOPPED:
				break;
			case ReelStates.WAITING_TO_START_SPIN:
				if(PhantomUtil.PhantomGetTimeMS() > fReelSpinStartTimes[i])
				{
					iState = ReelStates.SPINNING;
					iStates[i] = ReelStates.SPINNING;
				}
				break;
			case ReelStates.SPINNING:
				// At 15 fps the interval is 1000/15, about 66.7 ms; at the 5 fps floor it is 200
				// ms.
				nextAnimFrameTime = fAnimTime[i] + (1000/fFramesPerSecond[i]);
				
				// If our frame timer goes off, advance to the next symbol in the strip
				if(PhantomUtil.PhantomGetTimeMS() > nextAnimFrameTime)
				{
					fAnimTime[i] = PhantomUtil.PhantomGetTimeMS();
					if(++iCurrentAnimFrame[i] > iMaxAnimFrame)
						iCurrentAnimFrame[i] = 0;
				}
				
				// If we're in the reel slow down mode, reduce the anim speed
				if(bDoingReelSlowDown)
				{
					float fElapsedTime = PhantomUtil.PhantomGetTimeMS() - fReelSlowDownStartTime;
					// frac ramps from 0 to 1 over the first half of the slow-down and then holds
					// at 1. For example, with a 2000 ms duration and 500 ms elapsed, frac is 0.5
					// and the rate becomes 10 fps; from 1000 ms on it stays at 5 fps.
					float frac = Mathf.Min(Mathf.Max(0.0f, fElapsedTime / (fReelSlowDownDuration/2.0f)), 1.0f);
					fFramesPerSecond[i] = 15 - 10*frac;
				}				
				
				// If our spin timer is done, and this reel is OK to stop, stop spinning
				if(PhantomUtil.PhantomGetTimeMS() > fReelSpinEndTimes[i] && bOKToStopSpinning)
				{
					slotSymbolTypes[i] = iReelStrip[iFinalStops[i]];
					iStates[i] = ReelStates.STOPPED;
					m_pParentGame.HandleReelLandedEvent(iReelIdx, i);
				}
				break;
			default:
				break;
			}
		}
		
		// A fade finishes once fFadeLength ms have passed since fFadeTimer; any other fade state
		// is left unchanged.
		switch(iFadeState)
		{
		case ReelFadeStates.FADE_OUT:
			if(PhantomUtil.PhantomGetTimeMS() - fFadeTimer >= fFadeLength)
				iFadeState = ReelFadeStates.INVISIBLE;			
			break;
		case ReelFadeStates.FADE_IN:
			if(PhantomUtil.PhantomGetTimeMS() - fFadeTimer >= fFadeLength)
				iFadeState = ReelFadeStates.VISIBLE;
			break;
		}
		
		// Self healing code KABOOM!
		if(IsSpinning() == false && iState == ReelStates.SPINNING)
		{
			iState = ReelStates.STOPPED;
		}
		
		// Store off the current time as the last frame update time
		lastUpdateTimeMS = PhantomUtil.PhantomGetTimeMS();
	}
	
	public override bool IsSpinning()
	{
		bool isSpinning = false;
		
		for(int i = 0; i < 6; ++i)
		{
			if(iStates[i] != ReelStates.STOPPED)
				isSpinning = true;
		}
		
		return isSpinning;
	}

	/// <summary>
	/// pos is a spot index from 0 to 5; the result is from 0 to iMaxAnimFrame.
	/// </summary>
	public int GetAnimFrame(int pos)
	{
		return iCurrentAnimFrame[pos];
	}

	public ReelStates GetSymbolSpotState(int pos)
	{
		return iStates[pos];
	}
}
