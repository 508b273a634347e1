using UnityEngine;

// The reel class, controls the reel movement.
public class SlotReel
{
	// How many bounces the reel does when it lands
	public int iBounceCount;
	
	// The height of each symbol on the reel, used for vertical offsetting when reel is moving
	public float fSlotSymbolHeight;

	// The reel strip we are using.
	public int[] iReelStrip;

	// What are out symbols on our reel.
	public int[] slotSymbolTypes;

	// Which states are each of the symbols in, visible/invisible, animating etc
	public SymbolAnimStates[] slotSymbolAnimStates;
	
	public ReelStates iState;
	
	// How fast the reel is spinning
	public float fSpinPixelsPerSecond;
	
	public float fBouncePixelsPerSecond;
	
	// The time of the last update, in milliseconds.
	public float lastUpdateTimeMS;
	
	// What direction is the reel spinning
	public ReelSpinDirections iSpinDirection;
	
	// The Current Y vertical offset of the reel
	public float fCurrentYOffset;
	
	// The index of our reel
	public int iReelIdx;
	
	// What is the next symbol to be added to the reel
	public int iNextReelStop;

	// What is our final stop 
	public int iFinalReelStop;

	// When should the reel start spinning
	public float fReelSpinStartTime;	

	// When should the reel stop spinning
	public float fReelSpinEndTime;
	
	// What is the total number of available stops?
	public int iMaxReelStop;

	public bool bAlwaysAdjustWhenStopping;

	// Is the reel allowed to stop spinning.
	public bool bOKToStopSpinning;

	// Wee need to adjust the reel when our net end time transpires.
	public bool bHasMadeReelAdjustment;

	// How many bounces have happened, bounces are when the reel lands.
	public int iCurrentBounce;
	
	// How long has the fade lasted?
	public float fFadeTimer;
	
	// How long the fade animation should last.
	public float fFadeLength;
	
	// Fade State.
	public ReelFadeStates iFadeState;

	// Our parent slot game.
	public FiveReelSlotGame m_pParentGame;

	// The slot type.
	public SlotTypes m_eSlotType;

	// Are we slowing down?
	public bool bDoingReelSlowDown;

	// The time which the slowdown started.
	public float fReelSlowDownStartTime;

	// How long to the slowdown last for.
	public float fReelSlowDownDuration;

	// Slow down amount
	public float fSlowDownAmount;

	// Standard reel spin speed.
	public float fStandardReelSpinSpeed;
	
	public int iStopsToShift;
	
	public int iShiftedCount;
	
	public bool bMovedOneStop;


	// Constructor.
	public SlotReel(int reelIdx, int reelStopCount, FiveReelSlotGame parentGame)
	{			
		// Set our the reel index
        m_pParentGame = parentGame;
		m_eSlotType = m_pParentGame.GetSlotType();
		fSlotSymbolHeight = SlotUtilityFunctions.GetSymbolHeight(m_eSlotType);
		// Init the reel variables
		iState = ReelStates.STOPPED;
        iSpinDirection = ReelSpinDirections.FORWARDS;
		iReelIdx = reelIdx;
		// Setup initial symbols
		slotSymbolTypes = new int[6];
		slotSymbolAnimStates = new SymbolAnimStates[6];
		for(int i = 0; i < 6; i++)
		{
			slotSymbolTypes[i] = i;
			slotSymbolAnimStates[i] = SymbolAnimStates.STOPPED;
		}

		// Store the current time in milliseconds
		lastUpdateTimeMS = PhantomUtil.PhantomGetTimeMS();
			
		// Start position
        iReelStrip = null;
		// This overrides the time stored above. The first Update therefore sees a large gap, which
		// the clamp cuts to 1000 ms.
		lastUpdateTimeMS = 0;
		iNextReelStop = 0;
		iFinalReelStop = 0;
		fReelSpinStartTime = 0;
		fReelSpinEndTime = 0;
		
		// Speeds
		fStandardReelSpinSpeed = 0.00355f;
        // Speeds are per millisecond, because Update multiplies them by a millisecond delta. At
        // 0.00355 a 16 ms frame moves the reel 0.0568 units.
        fSpinPixelsPerSecond = fStandardReelSpinSpeed;
		// 0.00015 per millisecond, later scaled by the bounce multiplier of 4, 3, 2 or 1.
		fBouncePixelsPerSecond = 150.0f / 1000000.0f;
		
		// Bouncing values
		iBounceCount = 3;
		iMaxReelStop = reelStopCount;
		bOKToStopSpinning = true;
		bHasMadeReelAdjustment = false;
		bAlwaysAdjustWhenStopping = false;

        // Setup the offset for the symbols
		iCurrentBounce = 0;
		fCurrentYOffset = 0.0f;
		
		// Fading
		iFadeState = ReelFadeStates.VISIBLE;
		
		// Initial values
		bDoingReelSlowDown = false;
		fReelSlowDownStartTime = (float)PhantomUtil.PhantomGetTimeMS();
		fReelSlowDownDuration = 3000.0f;
		// At full slowdown the spin speed falls from 0.00355 to 0.0008. It must stay below the
		// standard speed, or the reel would stall or reverse.
		fSlowDownAmount = 0.00275f;
		
		// For shifting
		iStopsToShift = 0;
		iShiftedCount = 0;
		bMovedOneStop = false;
	}
	
	// Sets the reel at the given position
	public virtual void SetReelPosition(int idx) 
	{
		// Fills all six slots, hidden ones included, from strip positions idx to idx+5, wrapping
		// around. idx must not be negative.
		for (int i = 0; i < 6; ++i)
		{
			slotSymbolTypes[i] = iReelStrip[(idx + i) % iMaxReelStop];
		}
		// Slot 0 holds the strip symbol at idx, and that same index is stored as the next stop.
		iNextReelStop = idx % iMaxReelStop;
	}
	
	// Get the current center position
	public int GetReelPosition() {
		return GetReelPosition(0);
	}
	
	// Gets the current position of the reel
	public int GetReelPosition(int offset) 
	{
		// Any offset, negative or past the strip length, is wrapped into 0..iMaxReelStop-1 by the
		// loops below. iMaxReelStop must be positive, or they never end.
		int pos = iNextReelStop + offset;

		while (pos < 0) {
			pos += iMaxReelStop;
		}
		while (pos >= iMaxReelStop) {
			pos -= iMaxReelStop;
		}
		
		return pos;
	}
	
	// Initializes the reel strip
	public void InitReelStrip(int[] reelStrip, int reelStripSize)
	{
		if(iReelStrip != null)
		{
			iReelStrip = null;
		}
		// Only the first reelStripSize entries are copied. The source must hold at least that
		// many, and the position resets to 0.
		iReelStrip = new int[reelStripSize];
		
		for(int i = 0; i < reelStripSize; i++)
		{
			iReelStrip[i] = reelStrip[i];
		}
		iNextReelStop = 0;
		iMaxReelStop = reelStripSize;
	}
	
	public virtual int GetNumberOfStops()
	{
		return iMaxReelStop;
	}
	
	// Update function.
	public virtual void Update()
	{
		// Store our time since our last update.
		// We are clamping the time so hitting that spin button has meaningful scope.
		float fTimeSinceLastUpdate = Mathf.Min(Mathf.Max(0.0f, ((float)PhantomUtil.PhantomGetTimeMS() - lastUpdateTimeMS)), 1000.0f); 
		// Useful for our math and whats being added to the list.
		int symbolIndex = 0;
        bool handleReelAdjustmentNextFrame = false;
		
		// State machine for the reel
		switch(iState)
		{
			case ReelStates.STOPPED:
				// Do nothing, we are done.
				break;
			case ReelStates.WAITING_TO_START_SPIN:
				// Spin the reels if their time has come...
				if((float)PhantomUtil.PhantomGetTimeMS() > fReelSpinStartTime)
				{
					iState = ReelStates.WINDING_UP;
				}
				break;
			case ReelStates.WINDING_UP:
				if(iSpinDirection == ReelSpinDirections.FORWARDS)
				{
					// Wind-up moves against the spin direction at a third of the spin speed until
					// it passes half a symbol height. The strip index then steps once, so spinning
					// starts one stop on.
					fCurrentYOffset -= fTimeSinceLastUpdate * (fSpinPixelsPerSecond / 3.0f);
					// Wait for the reel to wind up, lifting the reel momentarily
					if(fCurrentYOffset < -(fSlotSymbolHeight / 2.0f))
					{
						// We need to add a symbol before spinning.
						iState = ReelStates.SPINNING;
						// We need to remove one from the end of the list and add one to the start.
						if (--iNextReelStop < 0) {
							iNextReelStop = iMaxReelStop - 1;
						}
					}
				}
				else if(iSpinDirection == ReelSpinDirections.BACKWARDS)
				{
					fCurrentYOffset += fTimeSinceLastUpdate * (fSpinPixelsPerSecond / 3.0f);
					// Wait for the reel to wind up, lifting the reel momentarily
					if(fCurrentYOffset > (fSlotSymbolHeight / 2.0f))
					{
						// We need to add a symbol before spinning.
						iState = ReelStates.SPINNING;
						// We need to remove one from the end of the list and add one to the start.
						if (++iNextReelStop >= iMaxReelStop) {
							iNextReelStop = 0;
						}
					}
				}
				break;
			case ReelStates.SPINNING:
				if(iSpinDirection == ReelSpinDirections.FORWARDS)
				{
					// Move the reel in the y axis.
					fCurrentYOffset += (fTimeSinceLastUpdate * fSpinPixelsPerSecond);
					
					// If slow down is activated then calc the new speed
					if(bDoingReelSlowDown)
					{
						// How long has the reel been slowing down
						float fTimeSinceSlow = (float)PhantomUtil.PhantomGetTimeMS() - fReelSlowDownStartTime;
						// How much which we currently be slowing down
						float slowAmount = Mathf.Min(Mathf.Max(0.0f, (fTimeSinceSlow / (fReelSlowDownDuration / 2.0f))), 1.0f);
						// Set the speed
                        fSpinPixelsPerSecond = fStandardReelSpinSpeed - (fSlowDownAmount * slowAmount);
					}
					// We need to check for adding a symbol and moving stuff around the array cause we have cycle through our reel strip
					while(fCurrentYOffset >= fSlotSymbolHeight)
					{
                        handleReelAdjustmentNextFrame = false;
						fCurrentYOffset -= fSlotSymbolHeight;
						// Move all the slot sybols down a space.
						for(symbolIndex = 5; symbolIndex > 0; symbolIndex--)
						{
							slotSymbolTypes[symbolIndex] = slotSymbolTypes[symbolIndex - 1];
						}
						// Put a new one on the start.
						slotSymbolTypes[0] = iReelStrip[iNextReelStop];
						
						// If its our time to stop, change the state of our reel, the symbols we wish and the bounce.
						if((float)PhantomUtil.PhantomGetTimeMS() > fReelSpinEndTime && bOKToStopSpinning && bMovedOneStop)
						{
							// A reel only lands on a step where the next strip index equals the
							// final stop. With bAlwaysAdjustWhenStopping set, it must first have
							// made the jump below, which keeps the run-out length fixed.
							if(iNextReelStop == iFinalReelStop)
							{
								if(bHasMadeReelAdjustment || !bAlwaysAdjustWhenStopping)
								{
									// Reset slowdown to false
									bDoingReelSlowDown = false;
									// Set the state
									iState = ReelStates.BOUNCING;
									// Let the game know about this event
									m_pParentGame.HandleReelLandedEvent(iReelIdx, 0);
									// Set the bounce reelated settings.
									iCurrentBounce = 0;
									fCurrentYOffset = 0.0f;
									// This break leaves only the while loop, not the switch; the
									// offset is zeroed so the bounce starts from the rest
									// position.
									break;
								}
							}
							// Check if we have made a readjustment
							if(!bHasMadeReelAdjustment)
							{	
								// This ensures we land exactly where we need to land!
								// Set the new next, final stop
                                iNextReelStop = (iFinalReelStop 
                                                 + SlotUtilityFunctions.GetSlotRowCount(m_eSlotType) ) % iMaxReelStop;
							
								// Set that we want to skip the rest of the new symbol insertion.
								bHasMadeReelAdjustment = true;
								// Skips this step's decrement, so the jump is not moved on by one
								// before counting down begins.
								handleReelAdjustmentNextFrame = true;
							}
						}
						
						if (!handleReelAdjustmentNextFrame)
						{
							// Remove it from the end and put it in the start, this is where we actually update the reel strip.
							if (--iNextReelStop < 0) {
								iNextReelStop = iMaxReelStop - 1;
							}
							// As long as we have taken one step we mark the bool as true
							bMovedOneStop = true;
						}
					}
				}
				else if(iSpinDirection == ReelSpinDirections.BACKWARDS)
				{
					// Move the reel in the y axis.
					fCurrentYOffset -= fTimeSinceLastUpdate * fSpinPixelsPerSecond;
					
					// If slow down is activated then calc the new speed
					if(bDoingReelSlowDown)
					{
						// How long has the reel been slowing down
						float fTimeSinceSlow = (float)PhantomUtil.PhantomGetTimeMS() - fReelSlowDownStartTime;
						// How much which we currently be slowing down
						float slowAmount = Mathf.Min(Mathf.Max(0.0f, (fTimeSinceSlow / (fReelSlowDownDuration / 2.0f))), 1.0f);
						// Set the speed
                        fSpinPixelsPerSecond = fStandardReelSpinSpeed - (fSlowDownAmount * slowAmount);
					}
					// We need to check for adding a symbol and moving stuff around the array cause we have cycle through our reel strip
					while(fCurrentYOffset < -fSlotSymbolHeight)
					{
                        handleReelAdjustmentNextFrame = false;
						fCurrentYOffset += fSlotSymbolHeight;
						// Move all the slot sybols down a space and 1 for the top invisible symbol
						for(symbolIndex = 0; symbolIndex < 5; symbolIndex++)
						{
							slotSymbolTypes[symbolIndex] = slotSymbolTypes[symbolIndex + 1];
						}
						// Put a new one on the start.
						slotSymbolTypes[SlotUtilityFunctions.GetSlotRowCount(m_eSlotType) + 1] = iReelStrip[iNextReelStop];
						
						// If its our time to stop, change the state of our reel, the symbols we wish and the bounce.
						if((float)PhantomUtil.PhantomGetTimeMS() > fReelSpinEndTime && bOKToStopSpinning && bMovedOneStop)
						{
							if(iNextReelStop == iFinalReelStop)
							{
								if(bHasMadeReelAdjustment || !bAlwaysAdjustWhenStopping)
								{
									// Reset slowdown to false
									bDoingReelSlowDown = false;
									// Set the state
									iState = ReelStates.BOUNCING;
									// Let the game know about this event
									m_pParentGame.HandleReelLandedEvent(iReelIdx, 0);
									// Set the bounce reelated settings.
									iCurrentBounce = 0;
									fCurrentYOffset = 0.0f;
									break;
								}
							}
							// Check if we have made a readjustment
							if(!bHasMadeReelAdjustment)
							{	
								if(iNextReelStop != iFinalReelStop)
								{
									// This ensures we land exactly where we need to land!
									// Set the new next, final stop
                                    int calculatedIndex = 0;
									
                                    // Backwards mirror of the forward jump: the target is
                                    // row-count stops before the final one, wrapped into range.
                                    // With final 1, three rows and 20 stops it is 18.
                                    if (iFinalReelStop > (SlotUtilityFunctions.GetSlotRowCount(m_eSlotType) - 1))
                                    {
										// We need to subtract the first stops from the final one
										calculatedIndex = iFinalReelStop - SlotUtilityFunctions.GetSlotRowCount(m_eSlotType);
									}
									else
                                    {
										// We cant subtract first time around so we need to do this.
										calculatedIndex = iMaxReelStop + (iFinalReelStop - SlotUtilityFunctions.GetSlotRowCount(m_eSlotType));
									}
									// Do the assignment
									iNextReelStop = calculatedIndex;
								}
							
								// Set that we want to skip the rest of the new symbol insertion.
								bHasMadeReelAdjustment = true;
								handleReelAdjustmentNextFrame = true;
							}
						}
						
						if (!handleReelAdjustmentNextFrame)
						{	
							// Remove it from the end and put it in the start, this is where we actually update the reel strip.
							if (++iNextReelStop >= iMaxReelStop) {
								iNextReelStop = 0;
							}
							// As long as we have taken one step we mark the bool as true
							bMovedOneStop = true;
						}
					}
					
				}
				break;
			case ReelStates.BOUNCING:
				// When winding down the reel, we do a reel bounce.
				// We use three bounces and two stops.
				
				// Setup our speed multiplyer for the bounce
				float fBounceSpeed = (4 - iCurrentBounce) ;
				
				if(iSpinDirection == ReelSpinDirections.FORWARDS)
				{
					// Forward bounce goes up to a fifth of a symbol, down to minus a twelfth, up
					// to a twelfth, then settles at 0 and stops.
					if(iCurrentBounce == 0)
					{
						fCurrentYOffset += (fTimeSinceLastUpdate * (fBouncePixelsPerSecond * fBounceSpeed));
						if(fCurrentYOffset > (fSlotSymbolHeight / 5.0f))	
						{
							fCurrentYOffset = fSlotSymbolHeight / 5.0f;
							iCurrentBounce++;
						}
					}
					else if(iCurrentBounce == 1)
					{
						fCurrentYOffset -= (fTimeSinceLastUpdate * (fBouncePixelsPerSecond * fBounceSpeed));
						if(fCurrentYOffset < -(fSlotSymbolHeight / 12.0f))	
						{
							fCurrentYOffset = -(fSlotSymbolHeight / 12.0f);
							iCurrentBounce++;
						}
					}
					else if(iCurrentBounce == 2)
					{
						fCurrentYOffset += (fTimeSinceLastUpdate * (fBouncePixelsPerSecond * fBounceSpeed));
						if(fCurrentYOffset > (fSlotSymbolHeight / 12.0f))	
						{
							fCurrentYOffset = fSlotSymbolHeight / 12.0f;
							iCurrentBounce++;
						}
					}
					else if(iCurrentBounce == 3)
					{
						fCurrentYOffset -= (fTimeSinceLastUpdate * (fBouncePixelsPerSecond * fBounceSpeed));
						if(fCurrentYOffset < 0)	
						{
							fCurrentYOffset = 0.0f;
							iState = ReelStates.STOPPED;
						}
					}
				}
				else if(iSpinDirection == ReelSpinDirections.BACKWARDS)
				{
					// Backward bounce dips to minus a fifth of a symbol, returns to 0, dips to
					// minus a twelfth, then settles at 0.
					if(iCurrentBounce == 0)
					{
						fCurrentYOffset -= (fTimeSinceLastUpdate * (fBouncePixelsPerSecond * fBounceSpeed));
						if(fCurrentYOffset < -fSlotSymbolHeight / 5.0f)	
						{
							fCurrentYOffset = -fSlotSymbolHeight / 5.0f;
							iCurrentBounce++;
						}
					}
					else if(iCurrentBounce == 1)
					{
						fCurrentYOffset += (fTimeSinceLastUpdate * (fBouncePixelsPerSecond * fBounceSpeed));
						if(fCurrentYOffset > 0)	
						{
							fCurrentYOffset = 0.0f;
							iCurrentBounce++;
						}
					}
					else if(iCurrentBounce == 2)
					{
						fCurrentYOffset -= (fTimeSinceLastUpdate * (fBouncePixelsPerSecond * fBounceSpeed));
						if(fCurrentYOffset < -fSlotSymbolHeight / 12.0f)	
						{
							fCurrentYOffset = -fSlotSymbolHeight / 12.0f;
							iCurrentBounce++;
						}
					}
					else if(iCurrentBounce == 3)
					{
						fCurrentYOffset += (fTimeSinceLastUpdate * (fBouncePixelsPerSecond * fBounceSpeed));
						if(fCurrentYOffset > 0)	
						{
							fCurrentYOffset = 0.0f;
							iState = ReelStates.STOPPED;
						}
					}
				}
				break;
			case ReelStates.SHIFTING:
				if(iSpinDirection == ReelSpinDirections.FORWARDS)
				{
					// Move the reel in the y axis.
					fCurrentYOffset += (fTimeSinceLastUpdate * fSpinPixelsPerSecond);
					if(fCurrentYOffset > fSlotSymbolHeight)
					{
						// Move all the slot sybols down a space and 1 for the top invisible symbol
						for(symbolIndex = 5; symbolIndex > 0; symbolIndex--)
						{
							slotSymbolTypes[symbolIndex] = slotSymbolTypes[symbolIndex - 1];
						}
						// Put a new one on the start.
						slotSymbolTypes[0] = iReelStrip[iNextReelStop];
						
						// Remove it from the end and put it in the start, this is where we actually update the reel strip.
						if(--iNextReelStop < 0) {
							iNextReelStop = iMaxReelStop - 1;
						}
						
						fCurrentYOffset -= fSlotSymbolHeight;
						// Clamped to 0 so leftover movement does not carry into the next stop
						// while shifting.
						if(fCurrentYOffset < 0)
						{
							fCurrentYOffset = 0;
						}
						
						// Check if we have shifter the correct number of stops yet?
						if(++iShiftedCount == iStopsToShift)
						{
							// Set the final state
							iState = ReelStates.STOPPED;
						}
					}
				}
				else if(iSpinDirection == ReelSpinDirections.BACKWARDS)
				{
					// Move the reel in the y axis.
					fCurrentYOffset -= (fTimeSinceLastUpdate * fSpinPixelsPerSecond);
					if(fCurrentYOffset < -fSlotSymbolHeight)
					{
						// Move all the slot sybols down a space and 1 for the top invisible symbol
						for(symbolIndex = 0; symbolIndex < 5; symbolIndex++)
						{
							slotSymbolTypes[symbolIndex] = slotSymbolTypes[symbolIndex + 1];
						}
						// Put a new one on the start.
						slotSymbolTypes[SlotUtilityFunctions.GetSlotRowCount(m_eSlotType) + 1] = iReelStrip[iNextReelStop];
						
						// Remove it from the end and put it in the start, this is where we actually update the reel strip.
						if(++iNextReelStop >= iMaxReelStop) {
							iNextReelStop = 0;
						}
						
						fCurrentYOffset += fSlotSymbolHeight;
						
						// Check if we have shifter the correct number of stops yet?
						if(++iShiftedCount == iStopsToShift)
						{
							// Set the final state
							iState = ReelStates.STOPPED;
						}
					}
				}
				break;
				default:
					break;
		}
		
		// State machine for fading stuff
		switch(iFadeState)
		{
			case ReelFadeStates.FADE_OUT:
				// This is where we are timing our fade out, so if we do our things right we should be set.
				if(((float)PhantomUtil.PhantomGetTimeMS() - fFadeTimer) >= fFadeLength)
				{
					// Fading out is done
					iFadeState = ReelFadeStates.INVISIBLE;
				}
				break;
			case ReelFadeStates.FADE_IN:
				// This is where we are timing our fade in, so if we do our things right we should be set.
				if(((float)PhantomUtil.PhantomGetTimeMS() - fFadeTimer) >= fFadeLength)
				{
					// Fading in is done
					iFadeState = ReelFadeStates.VISIBLE;
				}
				break;
		}
		
		// Store the current time in milliseconds
		lastUpdateTimeMS = PhantomUtil.PhantomGetTimeMS();
	}
	
	// Retrieve the current symbol for a position.
	public int GetReelSymbol(int pos)
	{
		return slotSymbolTypes[pos];
	}
	
	// Obligitory setter for the variables in the slot reel.
	public virtual void SpinReel(float startTime, float spinDuration, int reelStopIdx, ReelSpinDirections direction)
	{
		iState = ReelStates.WAITING_TO_START_SPIN;
		iSpinDirection = direction;
		fReelSpinStartTime = startTime;
		fReelSpinEndTime = (startTime + spinDuration);
		// Must be cleared per spin so the first step after wind-up can never be the landing step.
		bMovedOneStop = false;
		
		iFinalReelStop = reelStopIdx;
		
		bHasMadeReelAdjustment = false;
		// A new spin cannot land until SetOKToStopSpinning(true) is called, and that call also
		// resets the end time.
		bOKToStopSpinning = false;
		
		bDoingReelSlowDown = false;
        fSpinPixelsPerSecond = fStandardReelSpinSpeed;
	}

	// Sets whether or not the reel is now OK to stop spinning.
	public void SetOKToStopSpinning(bool bValue)
	{
		// When we set the bool to be true we update whats the spin duration will be.
		if(!bOKToStopSpinning && bValue)
		{
			fReelSpinEndTime = (float)PhantomUtil.PhantomGetTimeMS() + m_pParentGame.GetReelSpinDuration(iReelIdx);
		}
		bOKToStopSpinning = bValue;
	}
	
	// Stop the spinning after the given delay.
	public void Stop(float delay)
	{
		// The state is left as it is. A reel already spinning lands on the first matching stop
		// after the delay, and the landing jump may be made again.
		fReelSpinStartTime = (float)PhantomUtil.PhantomGetTimeMS();
		fReelSpinEndTime = fReelSpinStartTime + delay;
		
		bHasMadeReelAdjustment = false;
	}
	
	// Check to see if the reel is still spinning.
	public virtual bool IsSpinning()
	{
		return (iState != ReelStates.STOPPED);
	}
	
	// Takes into account the Bounce back
	public bool IsDoneSpinning()
	{
		// True while bouncing, because the landed symbols are already final then.
		return ((iState == ReelStates.STOPPED) || (iState == ReelStates.BOUNCING));
	}

	public bool IsShifting()
	{
		// True in any non-stopped state, spinning included, not only while shifting.
		return (iState != ReelStates.STOPPED);
	}
		
	// Symbol flags for animating.
	public void SetSymbolToAnimate(int pos)
	{
		slotSymbolAnimStates[pos] = SymbolAnimStates.ANIMATING;
	}

	// For clearing and setting cleared symbols.
	public void SetSymbolInvisible(int pos) 
	{
		slotSymbolAnimStates[pos] = SymbolAnimStates.INVISIBLE;
	}

	
	// Checks to see if the animation flag is set.
	public bool IsAnimating(int pos)
	{
		return (slotSymbolAnimStates[pos] == SymbolAnimStates.ANIMATING);
	}
	
	// Takes the animation flag off of the symbol
	public void StopSymbolAnimation(int pos)
	{
		slotSymbolAnimStates[pos] = SymbolAnimStates.STOPPED;
	}

	
	// Takes the animation flag off of all the symbols.
	public void StopAllSymbolAnimations()
	{
		for(int i = 0; i < 6; i++)
		{
			slotSymbolAnimStates[i] = SymbolAnimStates.STOPPED;
		}
	}
	
	// Fadeing In
	public void SetToFadeIn(float fDuration)
	{
		fFadeLength = fDuration;
		fFadeTimer = (float)PhantomUtil.PhantomGetTimeMS();
		iFadeState = ReelFadeStates.FADE_IN;
	}
	
	// Fadeing Out
	public void SetToFadeOut(float fDuration)
	{
		fFadeLength = fDuration;
		fFadeTimer = (float)PhantomUtil.PhantomGetTimeMS();
		iFadeState = ReelFadeStates.FADE_OUT;
	}
	
	    
	// Set visible, we use this after the fade out and fade in have completed.
	public void SetVisible()
	{
		iFadeState = ReelFadeStates.VISIBLE;
	}
	
	// Set invisible, we use this after the fade out has completed
	public void SetInvisible()
	{
		iFadeState = ReelFadeStates.INVISIBLE;
	}
	
	// Sets the symbol type at a position.
	public void SetSymbolType(int pos, int type)
	{
		slotSymbolTypes[pos] = type;
	}
	
	// Get the count of a particular symbol type one a reel.
	public int GetSymbolCountOnReel(int symbolType)
	{
		int count = 0;
		// Counts only visible rows 1..row count, leaving out the hidden slots at each end.
		for(int i = 1; i <= SlotUtilityFunctions.GetSlotRowCount(m_eSlotType); i++)
		{
			if(slotSymbolTypes[i] == symbolType)
			{
				count++;
			}
		}
		
		return count;	
	}
	
	// Start the reel slow down process
	public void StartSlowDown(float duration)
	{
		bDoingReelSlowDown = true;
		fReelSlowDownDuration = duration;
		fReelSlowDownStartTime = (float)PhantomUtil.PhantomGetTimeMS();
		
		// Finalise the reel spin length
		fReelSpinEndTime = ((float)PhantomUtil.PhantomGetTimeMS() + fReelSlowDownDuration);
	}
	
	// Start the reel slow down process with the default duration.
	public void StartSlowDown()
	{
		bDoingReelSlowDown = true;
		fReelSlowDownDuration = 3000.0f;
		fReelSlowDownStartTime = (float)PhantomUtil.PhantomGetTimeMS();
		
		// Finalise the reel spin length
		fReelSpinEndTime = ((float)PhantomUtil.PhantomGetTimeMS() + fReelSlowDownDuration);
	}
	
	// Start the reel shift.
	public void StartShift(int numStopsToShift, ReelSpinDirections direction)
	{
		iState = ReelStates.SHIFTING;
		iSpinDirection = direction;
		iStopsToShift = numStopsToShift;
		iShiftedCount = 0;
		fReelSpinStartTime = (float)PhantomUtil.PhantomGetTimeMS();
		
		if(iSpinDirection == ReelSpinDirections.BACKWARDS)
		{
			iFinalReelStop = ((iNextReelStop - numStopsToShift) % iMaxReelStop);
		}
		else
		{
			iFinalReelStop = ((iNextReelStop + numStopsToShift) % iMaxReelStop);
		}
		
        // Shifts run at a fifth of the standard spin speed.
        fSpinPixelsPerSecond = fStandardReelSpinSpeed / 5.0f;
	}
	
	// Checks to see if the symbol is currently invisible.
	public bool IsSymbolInvisible(int pos)
	{
		return (slotSymbolAnimStates[pos] == SymbolAnimStates.INVISIBLE);
	}
	
}
