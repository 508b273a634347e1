using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The slot machine: five reels, the bet, the spin, the pay of every played line and of the scatter,
/// the count-up of the win, the queue of bonus rounds and free spins, the paycharts, the sounds and
/// the drawing layers. Its defaults are the classic 5x3 game (ten symbols, 8 the scatter, 9 the
/// wild); games derive from it and override the hooks.
/// A spin runs: SetAllReelsToSpin, reels land (HandleReelLandedEvent), UpdateSpinningReelsState
/// sees them stopped, the pre-pay queue runs (AddPrePayBonusRoundsToQueue), SetSlotToPayout pays the
/// lines, the count-up ends in CheckPayoutStatus, the post-pay queue runs, then free spins start or
/// go on, or the machine is ready (READY_FOR_NEW_SPIN).
/// </summary>
public class FiveReelSlotGame : MonoBehaviour
{
	public const int CLASSIC_SCATTER_SYMBOL = 8;
	public const int CLASSIC_WILD_SYMBOL = 9;
	public const int CLASSIC_FREE_SPINS_BONUS = 0;
	public const int CLASSIC_FREE_SPIN_COUNT = 10;
	protected const float REEL_START_DELAY = 100.0f;

	// inspector art of the classic game: symbol sheet (10 x 3 tiles of 128 px: static tiles, then two
	// frames per symbol), font sheet (16 x 32 px cells, ' ' to '~'), the seven pay glasses
	public Texture2D symbolsTexture;
	public Texture2D engineFontTexture;
	public Texture2D payglass1Texture;
	public Texture2D payglass2Texture;
	public Texture2D payglass3Texture;
	public Texture2D payglass4Texture;
	public Texture2D payglass5Texture;
	public Texture2D payglass6Texture;
	public Texture2D payglass7Texture;
	// optional: drawn under and over the symbols, and the logo at the top
	public Texture2D reelPlateTexture;
	public Texture2D reelOverlayTexture;
	public Texture2D gameLogoTexture;

	public SlotTypes m_eSlotType;
	public GameStates m_eGameState;
	public RenderStates m_eRenderState;
	public SlotMachineDenominations m_eCurrentDenomination;

	public SlotReel[] slotReels;
	public int m_iNumberOfReels;
	public int m_iNumberOfPaylines;
	public int m_iMaxBetPerLine;
	public int m_iPaylinesBetCount;
	public int m_iBetPerLine;
	public int m_iCredits;
	public long m_iWinAmount;
	public long m_i64CreditsToPayout;
	public long m_i64FreeSpinWinAmount;
	public long m_i64BonusWinAmount;
	public int m_iFreeSpinsRemaining;
	public bool m_bDoingFreeSpins;
	public bool m_bSpinInProgress;

	public PhantomArrayList<WinningLineInfo> currentWinningLines = new PhantomArrayList<WinningLineInfo>();
	public int m_iCurrentWinningLineIndex = -1;
	protected bool m_bChangedPaylines;
	protected bool m_bShownAllWinningPaylines;
	protected bool m_bShowingSolidPaylines;
	protected bool m_bNeedToCheckPayoutStatus;
	protected bool m_bNeedToPlayWinningWildSound;
	protected bool m_bWinUsedWild;
	protected float m_fPaylineCycleRate;
	protected float m_fLastPaylineChangeTime;
	protected float m_fStateUpdateTimer;
	protected float m_fCreditPaidOutTimer;
	protected long m_i64PayoutStep;

	public int m_iCurrentPaychartIndex;
	public int m_iNumberOfPaycharts;
	protected PhantomRect nextPaychartRect;
	protected PhantomRect previousPaychartRect;
	protected PhantomRect closePaychartRect;
	protected PhantomRect m_CheatRect;
	protected int[] m_iCheatReelStops;

	protected int animatingSymbolCount;
	protected int[] iSymbolRank;
	protected int[,] m_iSymbolPays;
	protected int m_iNumberOfSmallPaySounds;
	public AnimatingTileMap[] animatingSymbols;
	protected PaylineRenderer paylineRenderer;

	protected PhantomTexture payglass1Drawable;
	protected PhantomTexture payglass2Drawable;
	protected PhantomTexture payglass3Drawable;
	protected PhantomTexture payglass4Drawable;
	protected PhantomTexture payglass5Drawable;
	protected PhantomTexture payglass6Drawable;
	protected PhantomTexture payglass7Drawable;
	protected PhantomTexture reelPlateDrawable;
	protected PhantomTexture reelOverlayDrawable;
	protected PhantomTexture gameLogoDrawable;
	protected PhantomFont engineFont;
	protected PhantomText m_pCreditsMeter, m_pBetMeter, m_pWinMeter, m_pInfoText, m_pLineText, m_pDenomText, m_pBannerText;
	protected PhantomText[] m_pPaychartNavTexts;

	// the bonus queue: pre-pay tasks run before the lines are paid, post-pay tasks after
	public PhantomArrayList<BonusInformation> m_BonusQueue = new PhantomArrayList<BonusInformation>();
	protected BonusInformation m_pCurrentBonus;
	protected BonusInformation m_pShowingTrigger;
	protected BonusInformation m_pPendingFreeSpins;
	protected bool m_bPrePayPhase;
	protected bool m_bReelsSpinning;
	protected bool m_bPayingFreeSpinTotal;
	protected float m_fBonusStartTime;

	protected Dictionary<string, PhantomSample> m_Sounds = new Dictionary<string, PhantomSample>();

	protected static readonly int[][] m_ClassicReelStrips = new int[][]{
		new int[]{0,1,4,2,5,3,6,7,0,5,1,6,2,8,4,0,3,5,9,1,6,2,4,0,7,3,5,1,6,4},
		new int[]{1,5,0,6,2,4,3,9,0,1,5,2,6,7,3,4,0,8,1,2,5,6,3,0,4,2,7,1,5,6},
		new int[]{2,0,6,1,4,5,8,3,0,2,6,7,1,4,9,5,0,3,2,6,1,4,5,0,3,7,6,2,1,4},
		new int[]{3,6,1,0,5,2,4,7,1,3,9,6,0,2,5,4,1,8,6,3,0,5,2,4,6,1,7,3,0,5},
		new int[]{4,2,5,0,3,1,6,8,2,4,0,5,7,1,3,6,9,2,0,4,5,1,3,6,0,2,7,4,1,5}};

	#region Start-up
	// Unity calls it when the scene is built; games set m_eSlotType first, then call it.
	public virtual void Awake()
	{
		Init();
		SlotEventDispatcher.AddSlotEventListener(SlotEventTypes.INSERT_MONEY, new SlotEventDispatcher.EventHandler(HandleInsertMoneyEvent));
	}

	public virtual void OnDestroy()
	{
		SlotEventDispatcher.RemoveSlotEventListener(SlotEventTypes.INSERT_MONEY, new SlotEventDispatcher.EventHandler(HandleInsertMoneyEvent));
	}

	// called by Awake; PhantomFiveReelSlotGame replaces it and its game calls the steps itself
	public virtual void Init()
	{
		InitGameVariables();
		InitSymbolPays();
		InitReels();
		InitReelProbs();
		InitGraphics();
		InitSounds();
	}

	public virtual void InitGameVariables()
	{
		m_iNumberOfReels = 5;
		m_iNumberOfPaylines = 20;
		m_iMaxBetPerLine = 5;
		m_iPaylinesBetCount = m_iNumberOfPaylines;
		m_iBetPerLine = 1;
		m_iNumberOfPaycharts = 7;
		m_iNumberOfSmallPaySounds = 0;
		animatingSymbolCount = 10;
		m_fPaylineCycleRate = 1600.0f;
		m_eCurrentDenomination = SlotMachineDenominations.PENNY;
		m_eGameState = GameStates.PLACING_BETS;
		m_eRenderState = RenderStates.SHOWING_REELS;
		m_iCurrentWinningLineIndex = -1;
		previousPaychartRect = new PhantomRect(0.0f, 0.9f, 0.2f, 0.1f);
		closePaychartRect = new PhantomRect(0.4f, 0.9f, 0.2f, 0.1f);
		nextPaychartRect = new PhantomRect(0.8f, 0.9f, 0.2f, 0.1f);
		m_CheatRect = new PhantomRect(0.0f, 0.0f, 0.03f, 0.04f);
	}

	// allocates the pay table and ranks for animatingSymbolCount symbols and fills the classic pays
	public virtual void InitSymbolPays()
	{
		iSymbolRank = new int[animatingSymbolCount];
		m_iSymbolPays = new int[animatingSymbolCount, 5];
		for(int i = 0; i < animatingSymbolCount; i++)
		{
			iSymbolRank[i] = i;
		}
		AddSymbolPay(0, 0, 2, 5, 20, 100);
		AddSymbolPay(1, 0, 0, 5, 25, 100);
		AddSymbolPay(2, 0, 0, 10, 40, 150);
		AddSymbolPay(3, 0, 0, 15, 60, 250);
		AddSymbolPay(4, 0, 0, 20, 80, 300);
		AddSymbolPay(5, 0, 0, 10, 30, 120);
		AddSymbolPay(6, 0, 0, 10, 30, 120);
		AddSymbolPay(7, 0, 0, 50, 200, 1000);
		AddSymbolPay(CLASSIC_SCATTER_SYMBOL, 0, 0, 2, 10, 50);
		AddSymbolPay(CLASSIC_WILD_SYMBOL, 0, 0, 100, 500, 5000);
	}

	// pays for 1..5 of a kind, in credits per credit bet on the line (the scatter: per total bet)
	protected void AddSymbolPay(int symbol, int pay1, int pay2, int pay3, int pay4, int pay5)
	{
		m_iSymbolPays[symbol, 0] = pay1;
		m_iSymbolPays[symbol, 1] = pay2;
		m_iSymbolPays[symbol, 2] = pay3;
		m_iSymbolPays[symbol, 3] = pay4;
		m_iSymbolPays[symbol, 4] = pay5;
	}

	protected int GetSymbolPay(int symbol, int count)
	{
		if(count < 1)
		{
			return 0;
		}
		return m_iSymbolPays[symbol, Math.Min(count, 5) - 1];
	}

	protected void InitReels()
	{
		slotReels = new SlotReel[m_iNumberOfReels];
		for(int i = 0; i < m_iNumberOfReels; i++)
		{
			slotReels[i] = new SlotReel(i, 1, this);
		}
	}

	// the reel strips of the base game, each reel at a random position
	public virtual void InitReelProbs()
	{
		SetClassicReelStrips(false);
	}

	// called only when free spins start: the classic free-spin strips carry a second wild
	public virtual void InitFreeSpinReelProbs()
	{
		SetClassicReelStrips(true);
	}

	protected void SetClassicReelStrips(bool bFreeSpins)
	{
		for(int i = 0; i < m_iNumberOfReels; i++)
		{
			int[] strip = (int[])m_ClassicReelStrips[i % m_ClassicReelStrips.Length].Clone();
			if(bFreeSpins)
			{
				strip[strip.Length / 2] = GetWildSymbol();
			}
			slotReels[i].InitReelStrip(strip, strip.Length);
			slotReels[i].SetReelPosition(UnityEngine.Random.Range(0, strip.Length));
		}
	}

	public virtual void InitGraphics()
	{
		if(paylineRenderer == null)
		{
			paylineRenderer = new PaylineRenderer();
		}
		if(symbolsTexture != null)
		{
			PhantomTileMap tiles = new PhantomTileMap(new PhantomTexture(symbolsTexture), SlotUtilityFunctions.GetSymbolWidth(m_eSlotType),
				SlotUtilityFunctions.GetSymbolHeight(m_eSlotType), 128, 128, 10, 3, 0, 1280f, 384f);
			animatingSymbols = new AnimatingTileMap[animatingSymbolCount];
			for(int i = 0; i < animatingSymbolCount; i++)
			{
				animatingSymbols[i] = new AnimatingTileMap(tiles, tiles, i, 10 + 2*i, 11 + 2*i, 4.0f);
			}
		}
		payglass1Drawable = new PhantomTexture(payglass1Texture);
		payglass2Drawable = new PhantomTexture(payglass2Texture);
		payglass3Drawable = new PhantomTexture(payglass3Texture);
		payglass4Drawable = new PhantomTexture(payglass4Texture);
		payglass5Drawable = new PhantomTexture(payglass5Texture);
		payglass6Drawable = new PhantomTexture(payglass6Texture);
		payglass7Drawable = new PhantomTexture(payglass7Texture);
		if(reelPlateTexture != null)
		{
			reelPlateDrawable = new PhantomTexture(reelPlateTexture);
		}
		if(reelOverlayTexture != null)
		{
			reelOverlayDrawable = new PhantomTexture(reelOverlayTexture);
		}
		if(gameLogoTexture != null)
		{
			gameLogoDrawable = new PhantomTexture(gameLogoTexture, 0.3f, 0.08f);
		}
		engineFont = new PhantomFont(engineFontTexture, 16, 32, 95, 512, 96);
		for(char c = ' '; c <= '~'; c++)
		{
			engineFont.AddCharacter(c, 16);
		}
		m_pCreditsMeter = CreateText(0.2f, 0.96f);
		m_pBetMeter = CreateText(0.5f, 0.96f);
		m_pWinMeter = CreateText(0.8f, 0.96f);
		m_pInfoText = CreateText(0.5f, 0.9f);
		m_pLineText = CreateText(0.5f, 0.03f);
		m_pDenomText = CreateText(0.05f, 0.96f);
		m_pBannerText = CreateText(0.5f, 0.5f);
		PhantomRect[] nav = {previousPaychartRect, closePaychartRect, nextPaychartRect};
		string[] navLabels = {"< PREV", "CLOSE", "NEXT >"};
		m_pPaychartNavTexts = new PhantomText[nav.Length];
		for(int i = 0; i < nav.Length; i++)
		{
			m_pPaychartNavTexts[i] = CreateText(nav[i].x + nav[i].w / 2.0f, nav[i].y + nav[i].h / 2.0f);
			m_pPaychartNavTexts[i].SetText(navLabels[i]);
		}
	}

	protected PhantomText CreateText(float x, float y)
	{
		PhantomText text = new PhantomText(engineFont);
		text.SetCenterAligned();
		text.SetMiddleAligned();
		text.SetAnchorPosition(x, y);
		return text;
	}

	// the intro sound and the storyboard music
	public virtual void InitSounds()
	{
		PlaySound(GetSlotSoundFilename(SoundTypes.INTRO), false);
		PlaySound(GetStoryboardMusicFilename(), true);
	}
	#endregion

	#region Sounds
	// plays a scene sound by name once or looping; "" plays nothing
	protected PhantomSample PlaySound(string name, bool bLoop)
	{
		if(name == null || name.Length == 0)
		{
			return null;
		}
		PhantomSample sample;
		if(!m_Sounds.TryGetValue(name, out sample))
		{
			sample = new PhantomSample();
			sample.LoadSound(name);
			m_Sounds[name] = sample;
		}
		if(bLoop)
		{
			sample.Loop();
		}
		else
		{
			sample.Play();
		}
		return sample;
	}

	protected void StopSound(string name)
	{
		PhantomSample sample;
		if(name != null && m_Sounds.TryGetValue(name, out sample))
		{
			sample.SetFadeOut(200.0f);
		}
	}

	public virtual string GetSlotSoundFilename(SoundTypes eSoundType) { return ""; }
	public virtual string GetStoryboardMusicFilename() { return ""; }
	public virtual string GetFreeSpinMusicSoundFilename() { return ""; }
	public virtual string GetWinningWildSoundFilename() { return ""; }
	public virtual string GetTriggeredFeatureSoundFilename(int triggeringSymbol) { return ""; }
	public virtual string GetWinningSymbolSoundFilename() { return ""; }
	public virtual string GetSmallPaySFXFilename() { return ""; }
	public virtual string GetCounterLoopSFXFilename(CreditCounterLoopTypes eType) { return ""; }
	public virtual string GetStingerSFXFilename(CreditCounterLoopTypes eType) { return ""; }
	public virtual float GetCounterLoopBeatTime(CreditCounterLoopTypes eType) { return 125.0f; }

	// when a win starts to count: the winning symbol's sound (a small-pay sound for small wins), then the wild's
	public virtual void PlayPayingOutSound()
	{
		string name = GetWinningSymbolSoundFilename();
		if(GetTotalWinAmount() <= m_iNumberOfPaylines * m_iMaxBetPerLine && GetSmallPaySFXFilename().Length > 0 && m_iNumberOfSmallPaySounds > 0)
		{
			name = GetSmallPaySFXFilename() + UnityEngine.Random.Range(1, m_iNumberOfSmallPaySounds + 1);
		}
		PlaySound(name, false);
		if(m_bNeedToPlayWinningWildSound && m_bWinUsedWild)
		{
			m_bNeedToPlayWinningWildSound = false;
			PlaySound(GetWinningWildSoundFilename(), false);
		}
	}

	// when a reel (or a ModularSlotReel spot) lands: the scatter's sound on a reel that shows it
	public virtual void PlaySymbolLandingSound(int reel, int row)
	{
		if(GetNumberOfSymbolsOnReel(reel, GetScatterSymbol(), false) > 0)
		{
			PlaySound(GetTriggeredFeatureSoundFilename(GetScatterSymbol()), false);
		}
	}

	// when a win starts to count (a game with a count-up sound starts it here)
	public virtual void StartCreditCounterLoop()
	{
	}

	// when the count-up is done
	public virtual void StopCreditCounterLoop()
	{
	}
	#endregion

	#region Frame
	// called by GameController every frame before Draw
	public virtual void UpdateSlot()
	{
		float now = PhantomUtil.PhantomGetTimeMS();
		PhantomSample.UpdateAllSounds();
		if(m_eRenderState == RenderStates.SHOWING_BONUS)
		{
			UpdateBonus();
		}
		else
		{
			UpdateReels();
		}
		HandleInput();
		if(m_bReelsSpinning)
		{
			UpdateSpinningReelsState();
		}
		if(m_pShowingTrigger != null && now - m_fStateUpdateTimer >= m_pShowingTrigger.fTimeToShowTriggered)
		{
			BonusInformation b = m_pShowingTrigger;
			m_pShowingTrigger = null;
			if(b.eTaskType == BonusRoundTasks.BONUS)
			{
				EnterBonus(b);
			}
			else
			{
				RunBonusQueue();
			}
		}
		if(m_eGameState == GameStates.SHOWING_PAYOUTS)
		{
			if(m_i64CreditsToPayout > 0 || m_bNeedToCheckPayoutStatus)
			{
				if(m_bDoingFreeSpins)
				{
					UpdateFreeSpinsPayingOutState();
				}
				else
				{
					UpdatePayingOutState();
				}
			}
			if(currentWinningLines.Size() > 0 && now - m_fLastPaylineChangeTime > m_fPaylineCycleRate)
			{
				m_fLastPaylineChangeTime = now;
				AdvanceWinningLines();
			}
		}
		if(m_bDoingFreeSpins && !m_bSpinInProgress && m_eRenderState == RenderStates.SHOWING_REELS && now - m_fStateUpdateTimer > 1000.0f)
		{
			FireAction(SlotActions.PLAY_REPEAT_BET);
		}
	}

	protected void UpdateReels()
	{
		for(int i = 0; i < m_iNumberOfReels; i++)
		{
			slotReels[i].Update();
		}
	}

	// called by UpdateSlot while reels spin: once all have stopped, the pre-pay queue runs
	public virtual void UpdateSpinningReelsState()
	{
		for(int i = 0; i < m_iNumberOfReels; i++)
		{
			if(slotReels[i].IsSpinning())
			{
				return;
			}
		}
		m_bReelsSpinning = false;
		m_bPrePayPhase = true;
		m_BonusQueue.Clear();
		AddPrePayBonusRoundsToQueue(m_BonusQueue);
		RunBonusQueue();
	}

	// called by SlotReel when a reel lands (row 0), by ModularSlotReel for each spot that lands
	public virtual void HandleReelLandedEvent(int reel, int row)
	{
		PlaySound(GetSlotSoundFilename(SoundTypes.REEL_STOP), false);
		PlaySymbolLandingSound(reel, row);
	}

	// called by UpdateSlot: bonus input, paychart paging, a click that ends the count-up
	public virtual void HandleInput()
	{
		if(m_eRenderState == RenderStates.SHOWING_BONUS)
		{
			HandleBonusInput();
		}
		else if(m_eRenderState == RenderStates.SHOWING_PAYCHARTS)
		{
			if(Input.GetMouseButtonUp(0))
			{
				PhantomPoint mouse = PhantomUtil.GetCurrentMouseCoord();
				if(PhantomUtil.IsPointInRect(mouse, nextPaychartRect))
				{
					FireAction(SlotActions.SHOW_NEXT_PAYCHART);
				}
				else if(PhantomUtil.IsPointInRect(mouse, previousPaychartRect))
				{
					FireAction(SlotActions.SHOW_PREVIOUS_PAYCHART);
				}
				else if(PhantomUtil.IsPointInRect(mouse, closePaychartRect))
				{
					FireAction(SlotActions.CLOSE_PAYCHARTS);
				}
			}
		}
		else if(Input.GetMouseButtonUp(0) && NeedToAwardRemainingCredits())
		{
			AwardRemainingCredits();
		}
	}

	// a click in the top-left corner while idle makes the next spin land the wild on line 1 of every reel
	protected void HandleCheatInput()
	{
		if(!Input.GetMouseButtonUp(0) || !OkToFireBetOneCredit() || !PhantomUtil.IsPointInRect(PhantomUtil.GetCurrentMouseCoord(), m_CheatRect))
		{
			return;
		}
		PaylineShape line = SlotUtilityFunctions.GetPaylineShape(0, m_eSlotType);
		m_iCheatReelStops = new int[m_iNumberOfReels];
		for(int i = 0; i < m_iNumberOfReels; i++)
		{
			int stops = slotReels[i].GetNumberOfStops();
			int pos = Array.IndexOf(slotReels[i].iReelStrip, GetWildSymbol());
			m_iCheatReelStops[i] = pos < 0 ? 0 : (pos - line.GetRowForReel(i) + stops) % stops;
		}
	}
	#endregion

	#region Actions
	public void FireAction(SlotActions action)
	{
		bool bWasShowingPaycharts = m_eRenderState == RenderStates.SHOWING_PAYCHARTS;
		switch(action)
		{
			case SlotActions.PLAY_REPEAT_BET:
				SpinReels();
				break;
			case SlotActions.SHOW_PAYCHART:
				if(OkToFireBetOneCredit())
				{
					DoShowNextPaychart();
				}
				break;
			case SlotActions.SHOW_NEXT_PAYCHART:
				if(bWasShowingPaycharts)
				{
					DoShowNextPaychart();
				}
				break;
			case SlotActions.SHOW_PREVIOUS_PAYCHART:
				if(bWasShowingPaycharts)
				{
					DoShowPreviousPaychart();
				}
				break;
			case SlotActions.CLOSE_PAYCHARTS:
				if(bWasShowingPaycharts)
				{
					DoClosePaycharts();
				}
				break;
		}
		bool bShowingPaycharts = m_eRenderState == RenderStates.SHOWING_PAYCHARTS;
		if(bShowingPaycharts && !bWasShowingPaycharts)
		{
			SlotEventDispatcher.Broadcast(new SlotEvent(SlotEventTypes.SHOW_PAYCHARTS));
		}
		else if(bWasShowingPaycharts && !bShowingPaycharts)
		{
			SlotEventDispatcher.Broadcast(new SlotEvent(SlotEventTypes.CLOSE_PAYCHARTS));
		}
	}

	// takes the bet (none in free spins) and starts the reels; false when refused
	protected bool SpinReels()
	{
		if(m_eRenderState != RenderStates.SHOWING_REELS)
		{
			return false;
		}
		if(m_bSpinInProgress && NeedToAwardRemainingCredits())
		{
			AwardRemainingCredits();
		}
		if(m_bSpinInProgress)
		{
			return false;
		}
		bool bFreeSpin = m_bDoingFreeSpins;
		if(bFreeSpin)
		{
			m_iFreeSpinsRemaining--;
		}
		else
		{
			if(m_iCredits < m_iPaylinesBetCount * m_iBetPerLine)
			{
				return false;
			}
			m_iCredits -= m_iPaylinesBetCount * m_iBetPerLine;
		}
		PreSpinCleanUp();
		ResetSpinBasedVariables();
		m_bSpinInProgress = true;
		m_bReelsSpinning = true;
		SetAllReelsToSpin();
		PlaySound(GetSlotSoundFilename(SoundTypes.LEVER_PULL), false);
		SlotEventDispatcher.Broadcast(new SlotEventSpinStarted(m_iBetPerLine, m_iPaylinesBetCount, bFreeSpin));
		return true;
	}

	// before each spin: the last spin's wins, animations and queue are cleared
	public virtual void PreSpinCleanUp()
	{
		currentWinningLines.Clear();
		m_BonusQueue.Clear();
		m_iCurrentWinningLineIndex = -1;
		m_bShownAllWinningPaylines = false;
		m_bShowingSolidPaylines = false;
		m_bNeedToCheckPayoutStatus = false;
		m_i64CreditsToPayout = 0;
		m_iWinAmount = 0;
		m_pPendingFreeSpins = null;
		m_pShowingTrigger = null;
		m_eGameState = GameStates.PLACING_BETS;
		m_bNeedToPlayWinningWildSound = true;
		m_bWinUsedWild = false;
		SetAllSymbolsState(SymbolStates.IDLE);
		StopCreditCounterLoop();
	}

	// before each spin: the per-spin values games keep
	public virtual void ResetSpinBasedVariables()
	{
		m_i64BonusWinAmount = 0;
	}

	// starts every reel in turn on a random stop (or the cheat's)
	public virtual void SetAllReelsToSpin()
	{
		float now = PhantomUtil.PhantomGetTimeMS();
		for(int i = 0; i < m_iNumberOfReels; i++)
		{
			int stop = m_iCheatReelStops != null ? m_iCheatReelStops[i] : UnityEngine.Random.Range(0, slotReels[i].GetNumberOfStops());
			slotReels[i].SpinReel(now + i * REEL_START_DELAY, GetReelSpinDuration(i), stop, ReelSpinDirections.FORWARDS);
			slotReels[i].SetOKToStopSpinning(true);
		}
		m_iCheatReelStops = null;
	}

	// ms from the spin until the reel may land: the reels stop one after another
	public float GetReelSpinDuration(int reel)
	{
		return 800.0f + 300.0f * reel;
	}

	public SlotTypes GetSlotType()
	{
		return m_eSlotType;
	}

	protected bool OkToFireBetOneCredit()
	{
		return !m_bSpinInProgress && !m_bDoingFreeSpins && m_eRenderState == RenderStates.SHOWING_REELS;
	}

	protected void SetBet(int lines, int betPerLine)
	{
		if(!OkToFireBetOneCredit())
		{
			return;
		}
		m_iPaylinesBetCount = Math.Max(1, Math.Min(lines, m_iNumberOfPaylines));
		m_iBetPerLine = Math.Max(1, Math.Min(betPerLine, m_iMaxBetPerLine));
		m_eGameState = GameStates.PLACING_BETS;
		m_bShowingSolidPaylines = true;
		SetAllSymbolsState(SymbolStates.IDLE);
	}

	public virtual void DoBetOnePayline() { SetBet(m_iPaylinesBetCount + 1, m_iBetPerLine); }
	public virtual void DoBetOneLessPayline() { SetBet(m_iPaylinesBetCount - 1, m_iBetPerLine); }
	public virtual void DoBetOneCredit() { SetBet(m_iPaylinesBetCount, m_iBetPerLine + 1); }
	public virtual void DoBetOneLessCredit() { SetBet(m_iPaylinesBetCount, m_iBetPerLine - 1); }

	public void HandleSelectLinesButtonEvent(ButtonEvent e) { DoBetOnePayline(); }
	public void HandleSelectLinesMinusButtonEvent(ButtonEvent e) { DoBetOneLessPayline(); }
	public void HandleBetPerLineButtonEvent(ButtonEvent e) { DoBetOneCredit(); }
	public void HandleBetPerLineMinusButtonEvent(ButtonEvent e) { DoBetOneLessCredit(); }
	public void HandleMaxBetButtonEvent(ButtonEvent e) { SetBet(m_iNumberOfPaylines, m_iMaxBetPerLine); }
	public void HandlePlayRepeatBetButtonEvent(ButtonEvent e) { FireAction(SlotActions.PLAY_REPEAT_BET); }

	public void HandleCashOutButtonEvent(ButtonEvent e)
	{
		if(OkToFireBetOneCredit())
		{
			SlotEventDispatcher.Broadcast(new SlotEvent(SlotEventTypes.CASH_OUT));
		}
	}

	public void HandleInsertMoneyEvent(SlotEvent e)
	{
		m_iCredits += ((SlotEventInsertMoney)e).credits;
	}
	#endregion

	#region Paycharts
	// opens the paycharts at the first page, or pages on, stopping at the last
	public virtual void DoShowNextPaychart()
	{
		if(m_eRenderState != RenderStates.SHOWING_PAYCHARTS)
		{
			m_eRenderState = RenderStates.SHOWING_PAYCHARTS;
			m_iCurrentPaychartIndex = 0;
		}
		else
		{
			m_iCurrentPaychartIndex = Math.Min(m_iCurrentPaychartIndex + 1, m_iNumberOfPaycharts - 1);
		}
	}

	// pages back; back from the first page closes them
	public virtual void DoShowPreviousPaychart()
	{
		m_iCurrentPaychartIndex -= 1;
		if(m_iCurrentPaychartIndex < 0)
		{
			DoClosePaycharts();
		}
	}

	public virtual void DoClosePaycharts()
	{
		m_eRenderState = RenderStates.SHOWING_REELS;
		m_iCurrentPaychartIndex = 0;
	}

	// the page shown and the labels of the previous / close / next click areas
	public virtual void RenderPaycharts()
	{
		PhantomTexture[] pages = {payglass1Drawable, payglass2Drawable, payglass3Drawable, payglass4Drawable, payglass5Drawable, payglass6Drawable, payglass7Drawable};
		if(m_iCurrentPaychartIndex < pages.Length)
		{
			pages[m_iCurrentPaychartIndex].Draw(new PhantomRect(0.1f, 0.05f, 0.8f, 0.8f));
		}
		for(int i = 0; i < m_pPaychartNavTexts.Length; i++)
		{
			m_pPaychartNavTexts[i].Draw();
		}
	}
	#endregion

	#region Wins
	public int GetSymbolImageIndex(int reel, int row)
	{
		return slotReels[reel].slotSymbolTypes[row];
	}

	// the symbol's count in the visible rows of a reel, wilds included when bIncludeWilds
	protected int GetNumberOfSymbolsOnReel(int reel, int symbol, bool bIncludeWilds)
	{
		int count = 0;
		for(int row = 1; row <= SlotUtilityFunctions.GetSlotRowCount(m_eSlotType); row++)
		{
			int s = GetSymbolImageIndex(reel, row);
			if(s == symbol || (bIncludeWilds && s == GetWildSymbol()))
			{
				count++;
			}
		}
		return count;
	}

	protected int GetTotalNumberOfSymbolsOnReels(int symbol)
	{
		int count = 0;
		for(int i = 0; i < m_iNumberOfReels; i++)
		{
			count += GetNumberOfSymbolsOnReel(i, symbol, false);
		}
		return count;
	}

	public virtual int GetWildSymbol() { return CLASSIC_WILD_SYMBOL; }
	public virtual int GetScatterSymbol() { return CLASSIC_SCATTER_SYMBOL; }
	public virtual int GetMultiplierForPayout() { return 1; }

	// the list the spin's wins are shown from; games add lines of their own to it
	protected PhantomArrayList<WinningLineInfo> GetRelevantPaylineList()
	{
		return currentWinningLines;
	}

	public int GetTotalWinAmount()
	{
		int total = 0;
		for(int i = 0; i < currentWinningLines.Size(); i++)
		{
			total += currentWinningLines[i].creditsWon;
		}
		return total;
	}

	// the visible positions of a symbol, as one line of the given type
	protected WinningLineInfo GetSymbolPositions(int symbol, WinningLineTypes eType)
	{
		WinningLineInfo line = new WinningLineInfo();
		line.winningLineType = eType;
		line.AddWinningSymbol(symbol);
		for(int i = 0; i < m_iNumberOfReels; i++)
		{
			for(int row = 1; row <= SlotUtilityFunctions.GetSlotRowCount(m_eSlotType); row++)
			{
				if(GetSymbolImageIndex(i, row) == symbol)
				{
					line.AddSymbolOfInterest(i, row);
				}
			}
		}
		return line;
	}

	protected int CountReelsIn(WinningLineInfo line)
	{
		int count = 0;
		for(int i = 0; i < line.symbolsOfInterest.Size(); i++)
		{
			if(i == 0 || line.symbolsOfInterest[i].reel != line.symbolsOfInterest[i-1].reel)
			{
				count++;
			}
		}
		return count;
	}

	// a payline read left to right: the wild stands in for any symbol but the scatter; the better of
	// the symbol's run and the leading wilds' own run pays, x bet per line x multiplier; null: no win
	protected WinningLineInfo EvaluatePayline(int payline)
	{
		PaylineShape shape = SlotUtilityFunctions.GetPaylineShape(payline, m_eSlotType);
		int wild = GetWildSymbol();
		int[] symbols = new int[m_iNumberOfReels];
		for(int i = 0; i < m_iNumberOfReels; i++)
		{
			symbols[i] = GetSymbolImageIndex(i, shape.GetRowForReel(i));
		}
		int wildCount = 0;
		while(wildCount < m_iNumberOfReels && symbols[wildCount] == wild)
		{
			wildCount++;
		}
		int lineSymbol = wildCount < m_iNumberOfReels ? symbols[wildCount] : wild;
		int count = wildCount;
		int pay = 0;
		if(lineSymbol != GetScatterSymbol())
		{
			while(count < m_iNumberOfReels && (symbols[count] == lineSymbol || symbols[count] == wild))
			{
				count++;
			}
			pay = GetSymbolPay(lineSymbol, count);
		}
		if(GetSymbolPay(wild, wildCount) >= pay && wildCount > 0)
		{
			lineSymbol = wild;
			count = wildCount;
			pay = GetSymbolPay(wild, wildCount);
		}
		if(pay <= 0)
		{
			return null;
		}
		int credits = pay * m_iBetPerLine * GetMultiplierForPayout();
		WinningLineInfo info = new WinningLineInfo(WinningLineTypes.NORMAL_PAYLINE, payline, count, credits, lineSymbol, "Line " + (payline + 1) + " pays " + credits);
		for(int i = 0; i < count; i++)
		{
			info.AddSymbolOfInterest(i, shape.GetRowForReel(i));
			if(symbols[i] == wild && lineSymbol != wild && !info.IsWinningSymbolType(wild))
			{
				info.AddWinningSymbol(wild);
			}
		}
		if(wildCount > 0 || info.IsWinningSymbolType(wild))
		{
			m_bWinUsedWild = true;
		}
		return info;
	}

	// the scatter pays anywhere by the number of reels showing it, x total bet x multiplier
	protected WinningLineInfo EvaluateScatter()
	{
		WinningLineInfo info = GetSymbolPositions(GetScatterSymbol(), WinningLineTypes.SCATTERED);
		int reels = CountReelsIn(info);
		info.creditsWon = GetSymbolPay(GetScatterSymbol(), reels) * m_iPaylinesBetCount * m_iBetPerLine * GetMultiplierForPayout();
		info.winningSymbolCount = reels;
		info.text = "Scatter pays " + info.creditsWon;
		return info.creditsWon > 0 ? info : null;
	}

	// called when the pre-pay queue is done: pays the lines and the scatter of the reels as they are
	public virtual void SetSlotToPayout(bool bDoPaylinePayouts, bool bDoScatterPayouts)
	{
		if(bDoPaylinePayouts)
		{
			for(int i = 0; i < m_iPaylinesBetCount; i++)
			{
				WinningLineInfo info = EvaluatePayline(i);
				if(info != null)
				{
					currentWinningLines.PushBack(info);
				}
			}
		}
		if(bDoScatterPayouts)
		{
			WinningLineInfo info = EvaluateScatter();
			if(info != null)
			{
				currentWinningLines.PushBack(info);
			}
		}
		ReSortWinningLines();
		float now = PhantomUtil.PhantomGetTimeMS();
		m_eGameState = GameStates.SHOWING_PAYOUTS;
		m_iWinAmount = 0;
		m_i64CreditsToPayout = GetTotalWinAmount();
		m_i64PayoutStep = Math.Max(1, m_i64CreditsToPayout / 40);
		m_bNeedToCheckPayoutStatus = true;
		m_fCreditPaidOutTimer = now;
		m_fStateUpdateTimer = now;
		m_fLastPaylineChangeTime = now;
		m_iCurrentWinningLineIndex = -1;
		m_bShownAllWinningPaylines = currentWinningLines.Size() == 0;
		if(currentWinningLines.Size() > 0)
		{
			AdvanceWinningLines();
		}
		if(m_i64CreditsToPayout > 0)
		{
			SlotEventDispatcher.Broadcast(new SlotEvent(SlotEventTypes.WINNING_SPIN));
			PlayPayingOutSound();
			StartCreditCounterLoop();
		}
	}

	// called before the wins are shown: the biggest first
	public virtual void ReSortWinningLines()
	{
		for(int i = 1; i < currentWinningLines.Size(); i++)
		{
			WinningLineInfo line = currentWinningLines[i];
			int j = i;
			while(j > 0 && currentWinningLines[j-1].creditsWon < line.creditsWon)
			{
				currentWinningLines[j] = currentWinningLines[j-1];
				j--;
			}
			currentWinningLines[j] = line;
		}
	}

	// every m_fPaylineCycleRate ms while wins show: the next winning line
	public virtual void AdvanceWinningLines()
	{
		if(currentWinningLines.Size() == 0)
		{
			return;
		}
		int oldIndex = m_iCurrentWinningLineIndex;
		if(++m_iCurrentWinningLineIndex >= currentWinningLines.Size())
		{
			m_iCurrentWinningLineIndex = 0;
			m_bShownAllWinningPaylines = true;
		}
		m_bChangedPaylines = m_iCurrentWinningLineIndex != oldIndex;
		paylineRenderer.SetLastPaylineChangedTime();
		SetAllWinningSymbolsToAnimate();
		RestartSymbolAnimations();
	}

	// the symbols of the line shown animate, all others stop
	public virtual void SetAllWinningSymbolsToAnimate()
	{
		SetAllSymbolsState(SymbolStates.IDLE);
		if(m_iCurrentWinningLineIndex < 0)
		{
			return;
		}
		WinningLineInfo line = currentWinningLines[m_iCurrentWinningLineIndex];
		for(int i = 0; i < line.symbolsOfInterest.Size(); i++)
		{
			slotReels[line.symbolsOfInterest[i].reel].SetSymbolToAnimate(line.symbolsOfInterest[i].row);
		}
	}

	protected void SetAllSymbolsState(SymbolStates eState)
	{
		for(int i = 0; i < m_iNumberOfReels; i++)
		{
			slotReels[i].StopAllSymbolAnimations();
		}
	}

	protected void RestartSymbolAnimations()
	{
		if(animatingSymbols == null)
		{
			return;
		}
		for(int i = 0; i < animatingSymbols.Length; i++)
		{
			if(animatingSymbols[i] != null)
			{
				animatingSymbols[i].StartAnimating();
			}
		}
	}
	#endregion

	#region Paying out
	// called by UpdateSlot while a win counts into the credits
	public virtual void UpdatePayingOutState()
	{
		float now = PhantomUtil.PhantomGetTimeMS();
		if(now - m_fCreditPaidOutTimer < 50.0f)
		{
			return;
		}
		m_fCreditPaidOutTimer = now;
		if(m_i64CreditsToPayout > 0)
		{
			long step = Math.Min(m_i64PayoutStep, m_i64CreditsToPayout);
			m_iWinAmount += step;
			m_iCredits += (int)step;
			m_i64CreditsToPayout -= step;
			m_fStateUpdateTimer = now;
		}
		else
		{
			StopCreditCounterLoop();
			if(m_bNeedToCheckPayoutStatus)
			{
				CheckPayoutStatus();
			}
		}
	}

	// called by UpdateSlot in free spins: the win counts into the free-spin total, then waits until
	// every line has been shown
	public virtual void UpdateFreeSpinsPayingOutState()
	{
		float now = PhantomUtil.PhantomGetTimeMS();
		if(now - m_fCreditPaidOutTimer < 15.0f)
		{
			return;
		}
		m_fCreditPaidOutTimer = now;
		if(m_i64CreditsToPayout > 0)
		{
			long step = Math.Min(m_i64PayoutStep, m_i64CreditsToPayout);
			m_iWinAmount += step;
			m_i64FreeSpinWinAmount += step;
			m_i64CreditsToPayout -= step;
			m_fStateUpdateTimer = now;
		}
		else
		{
			StopCreditCounterLoop();
			if(!m_bShownAllWinningPaylines)
			{
				m_fStateUpdateTimer = now;
			}
			if(now - m_fStateUpdateTimer > 1000.0f)
			{
				CheckPayoutStatus();
			}
		}
	}

	protected bool NeedToAwardRemainingCredits()
	{
		return m_i64CreditsToPayout > 0;
	}

	// a click: the rest of the win at once
	public void AwardRemainingCredits()
	{
		m_iWinAmount += m_i64CreditsToPayout;
		if(m_bDoingFreeSpins)
		{
			m_i64FreeSpinWinAmount += m_i64CreditsToPayout;
		}
		else
		{
			m_iCredits += (int)m_i64CreditsToPayout;
		}
		m_i64CreditsToPayout = 0;
		StopCreditCounterLoop();
		CheckPayoutStatus();
	}

	// the engine goes on: a bonus round that is done returns to the queue; a count-up that is done
	// is reported (PAYOUT) and the post-pay queue runs
	protected void CheckPayoutStatus()
	{
		if(m_eRenderState == RenderStates.SHOWING_BONUS)
		{
			EndBonus();
			return;
		}
		if(!m_bNeedToCheckPayoutStatus || m_i64CreditsToPayout > 0)
		{
			return;
		}
		m_bNeedToCheckPayoutStatus = false;
		if(!m_bDoingFreeSpins && m_iWinAmount > 0)
		{
			SlotEventDispatcher.Broadcast(new SlotEventPayout((int)m_iWinAmount));
		}
		if(m_bPayingFreeSpinTotal)
		{
			m_bPayingFreeSpinTotal = false;
			ReadyForNewSpin();
			return;
		}
		m_bPrePayPhase = false;
		AddPostPayBonusRoundsToQueue(m_BonusQueue);
		RunBonusQueue();
	}

	protected void ReadyForNewSpin()
	{
		m_bSpinInProgress = false;
		if(currentWinningLines.Size() == 0)
		{
			m_eGameState = GameStates.PLACING_BETS;
		}
		SlotEventDispatcher.Broadcast(new SlotEventReadyForNewSpin(m_iCredits));
	}
	#endregion

	#region Bonus rounds and free spins
	protected void AddBonusToQueue(BonusInformation pBonus, PhantomArrayList<BonusInformation> pQueue)
	{
		pQueue.PushBack(pBonus);
	}

	// after the reels stop, before the pay: three or more reels with the scatter start free spins
	protected virtual void AddPrePayBonusRoundsToQueue(PhantomArrayList<BonusInformation> pQueue)
	{
		if(!m_bDoingFreeSpins)
		{
			AddScatterFreeSpins(pQueue);
		}
	}

	// after the pay: in free spins, three or more reels with the scatter add free spins
	protected virtual void AddPostPayBonusRoundsToQueue(PhantomArrayList<BonusInformation> pQueue)
	{
		if(m_bDoingFreeSpins)
		{
			AddScatterFreeSpins(pQueue);
		}
	}

	protected void AddScatterFreeSpins(PhantomArrayList<BonusInformation> pQueue)
	{
		WinningLineInfo line = GetSymbolPositions(GetScatterSymbol(), WinningLineTypes.SPECIFIC_SYMBOLS);
		if(CountReelsIn(line) < 3)
		{
			return;
		}
		BonusInformation pArgs = new BonusInformation();
		pArgs.eTaskType = BonusRoundTasks.FREE_SPINS;
		pArgs.iUniqueID = CLASSIC_FREE_SPINS_BONUS;
		pArgs.iFreeSpinCount = CLASSIC_FREE_SPIN_COUNT;
		line.payboxColor = SlotUtilityFunctions.GetBonusPayboxColor(m_eSlotType);
		pArgs.line = line;
		AddBonusToQueue(pArgs, pQueue);
	}

	// takes the next task: free spins are awarded (or added), a bonus round starts; each shows its
	// trigger first when it asks to; an empty queue goes on to the pay or to the end of the spin
	protected void RunBonusQueue()
	{
		while(m_BonusQueue.Size() > 0)
		{
			BonusInformation b = m_BonusQueue.PopFront();
			if(b.eTaskType == BonusRoundTasks.FREE_SPINS)
			{
				if(m_bDoingFreeSpins)
				{
					AdjustNumberOfFreeSpins(b.iFreeSpinCount, true);
					b.line.text = "Free Spins Added: " + b.iFreeSpinCount;
				}
				else
				{
					m_pPendingFreeSpins = b;
				}
			}
			if(b.bNeedsToShowPaylineInfo && b.fTimeToShowTriggered > 0)
			{
				ShowTrigger(b);
				return;
			}
			if(b.eTaskType == BonusRoundTasks.BONUS)
			{
				EnterBonus(b);
				return;
			}
		}
		if(m_bPrePayPhase)
		{
			m_bPrePayPhase = false;
			SetSlotToPayout(true, true);
		}
		else
		{
			if(currentWinningLines.Size() > 0)
			{
				m_eGameState = GameStates.SHOWING_PAYOUTS;
			}
			EndOfSpin();
		}
	}

	protected void ShowTrigger(BonusInformation b)
	{
		m_pShowingTrigger = b;
		m_fStateUpdateTimer = PhantomUtil.PhantomGetTimeMS();
		m_eGameState = b.eTaskType == BonusRoundTasks.FREE_SPINS ? GameStates.SHOWING_FREE_SPINS_TRIGGERED : GameStates.SHOWING_BONUS_TRIGGERED;
		AddBonusLine(b.line);
		PlaySound(GetTriggeredFeatureSoundFilename(b.line.GetWinningSymbol()), false);
	}

	// a bonus's line joins the spin's wins (a line with no payline is a set of symbols)
	protected void AddBonusLine(WinningLineInfo line)
	{
		if(line.winningLineType == WinningLineTypes.NORMAL_PAYLINE && line.paylineIndex < 0)
		{
			line.winningLineType = WinningLineTypes.SPECIFIC_SYMBOLS;
		}
		if(!currentWinningLines.Contains(line))
		{
			currentWinningLines.PushFront(line);
		}
	}

	protected void EnterBonus(BonusInformation b)
	{
		m_pCurrentBonus = b;
		m_eRenderState = RenderStates.SHOWING_BONUS;
		m_eGameState = GameStates.SHOWING_BONUS_TRIGGERED;
		InitBonus();
	}

	// called by CheckPayoutStatus when the bonus round says it is done: its win joins the spin's
	// (or, after the pay, is paid at once), its own tasks run next
	protected void EndBonus()
	{
		BonusInformation b = m_pCurrentBonus;
		m_pCurrentBonus = null;
		m_eRenderState = RenderStates.SHOWING_REELS;
		m_fStateUpdateTimer = PhantomUtil.PhantomGetTimeMS();
		if(m_i64BonusWinAmount > 0)
		{
			int win = (int)m_i64BonusWinAmount;
			m_i64BonusWinAmount = 0;
			b.line.creditsWon += win;
			AddBonusLine(b.line);
			if(!m_bPrePayPhase)
			{
				m_iWinAmount += win;
				if(m_bDoingFreeSpins)
				{
					m_i64FreeSpinWinAmount += win;
				}
				else
				{
					m_iCredits += win;
					SlotEventDispatcher.Broadcast(new SlotEventPayout(win));
				}
			}
		}
		for(int i = b.m_TaskQueue.Size() - 1; i >= 0; i--)
		{
			m_BonusQueue.PushFront(b.m_TaskQueue[i]);
		}
		RunBonusQueue();
	}

	protected void EndOfSpin()
	{
		if(m_pPendingFreeSpins != null)
		{
			BonusInformation b = m_pPendingFreeSpins;
			m_pPendingFreeSpins = null;
			m_bDoingFreeSpins = true;
			m_i64FreeSpinWinAmount = 0;
			AdjustNumberOfFreeSpins(b.iFreeSpinCount, false);
			InitFreeSpinReelProbs();
			StopSound(GetStoryboardMusicFilename());
			PlaySound(GetFreeSpinMusicSoundFilename(), true);
			for(int i = 0; i < b.m_TaskQueue.Size(); i++)
			{
				m_BonusQueue.PushBack(b.m_TaskQueue[i]);
			}
			RunBonusQueue();
		}
		else if(m_bDoingFreeSpins && FreeSpinsRemain())
		{
			m_bSpinInProgress = false;
			m_fStateUpdateTimer = PhantomUtil.PhantomGetTimeMS();
		}
		else if(m_bDoingFreeSpins)
		{
			TransitionOutOfFreeSpins();
		}
		else
		{
			ReadyForNewSpin();
		}
	}

	// bAdd: add to the free spins left, else set them
	protected void AdjustNumberOfFreeSpins(int count, bool bAdd)
	{
		m_iFreeSpinsRemaining = bAdd ? m_iFreeSpinsRemaining + count : count;
	}

	protected bool FreeSpinsRemain()
	{
		return m_iFreeSpinsRemaining > 0;
	}

	// the last free spin is done: the base strips and music return, the free-spin total is paid
	public virtual void TransitionOutOfFreeSpins()
	{
		m_bDoingFreeSpins = false;
		m_iFreeSpinsRemaining = 0;
		StopSound(GetFreeSpinMusicSoundFilename());
		PlaySound(GetStoryboardMusicFilename(), true);
		InitReelProbs();
		float now = PhantomUtil.PhantomGetTimeMS();
		m_bPayingFreeSpinTotal = true;
		m_eGameState = GameStates.SHOWING_PAYOUTS;
		m_iWinAmount = 0;
		m_i64CreditsToPayout = m_i64FreeSpinWinAmount;
		m_i64PayoutStep = Math.Max(1, m_i64CreditsToPayout / 40);
		m_bNeedToCheckPayoutStatus = true;
		m_fCreditPaidOutTimer = now;
		m_fStateUpdateTimer = now;
		if(m_i64CreditsToPayout > 0)
		{
			StartCreditCounterLoop();
		}
	}

	protected int GetCurrentBonusID()
	{
		return m_pCurrentBonus != null ? m_pCurrentBonus.iUniqueID : -1;
	}

	// when a bonus round starts (m_eRenderState is SHOWING_BONUS)
	public virtual void InitBonus()
	{
		m_i64BonusWinAmount = 0;
		m_fBonusStartTime = PhantomUtil.PhantomGetTimeMS();
	}

	// every frame of a bonus round; the round ends when the game calls CheckPayoutStatus
	public virtual void UpdateBonus()
	{
		UpdateReels();
	}

	// every frame of a bonus round, from Draw: the bonus win so far
	public virtual void RenderBonusRound()
	{
		m_pBannerText.SetText(m_i64BonusWinAmount > 0 ? "BONUS WIN " + m_i64BonusWinAmount : "BONUS");
		m_pBannerText.Draw();
	}

	// input during a bonus round: the game's own
	public virtual void HandleBonusInput()
	{
	}
	#endregion

	#region Drawing
	// called by GameController every frame after UpdateSlot
	public virtual void Draw()
	{
		PhantomText.UpdateAllObjects();
		if(m_eRenderState == RenderStates.SHOWING_BONUS)
		{
			RenderBonusRound();
		}
		else
		{
			RenderReelPlateLayer();
			RenderCaseDenomination();
			RenderGameLogoAndInfoBanners();
			RenderSlotCaseButtons();
			RenderPreSymbolLayer();
			RenderSymbolsLayer();
			RenderSavedSymbolsLayer();
			RenderSymbolOverlayLayer();
			RenderPaylineLayer();
			RenderPaylineOverlayLayer();
			RenderCreditAndBetInformation();
			RenderDashboardInformationText();
			RenderSkittles();
			RenderGameOverlay();
		}
		if(m_eRenderState == RenderStates.SHOWING_PAYCHARTS)
		{
			RenderPaycharts();
		}
	}

	public virtual void RenderReelPlateLayer()
	{
		if(reelPlateDrawable != null)
		{
			reelPlateDrawable.Draw(SlotUtilityFunctions.GetSlotReelsClipRect(m_eSlotType));
		}
	}

	protected void RenderCaseDenomination()
	{
		int[] cents = {1, 2, 5, 10, 25, 50, 100, 200, 500, 1000, 2500};
		int value = cents[(int)m_eCurrentDenomination];
		m_pDenomText.SetText(value < 100 ? value + "c" : "$" + (value / 100));
		m_pDenomText.Draw();
	}

	public virtual void RenderGameLogoAndInfoBanners()
	{
		if(gameLogoDrawable != null)
		{
			gameLogoDrawable.DrawMid(0.5f, 0.05f);
		}
	}

	// the game's case buttons
	public virtual void RenderSlotCaseButtons()
	{
	}

	// the symbol animations step to this frame
	protected void RenderPreSymbolLayer()
	{
		if(animatingSymbols == null)
		{
			return;
		}
		for(int i = 0; i < animatingSymbols.Length; i++)
		{
			if(animatingSymbols[i] != null)
			{
				animatingSymbols[i].Update();
			}
		}
	}

	protected RenderTransform GetReelFadeTransform(int reel)
	{
		RenderTransform t = new RenderTransform();
		SlotReel r = slotReels[reel];
		if(r.iFadeState == ReelFadeStates.FADE_IN)
		{
			t.color.a = Mathf.Min(1.0f, Mathf.Max(0.0f, (PhantomUtil.PhantomGetTimeMS() - r.fFadeTimer) / r.fFadeLength));
		}
		else if(r.iFadeState == ReelFadeStates.FADE_OUT)
		{
			t.color.a = Mathf.Min(1.0f, Mathf.Max(0.0f, 1.0f - (PhantomUtil.PhantomGetTimeMS() - r.fFadeTimer) / r.fFadeLength));
		}
		return t;
	}

	// the symbols on the reels, clipped to the reel window; winning ones through RenderSymbolAnimation
	public virtual void RenderSymbolsLayer()
	{
		int rows = SlotUtilityFunctions.GetSlotRowCount(m_eSlotType);
		for(int i = 0; i < m_iNumberOfReels; i++)
		{
			if(slotReels[i].iFadeState == ReelFadeStates.NO_FADE)
			{
				continue;
			}
			RenderTransform t = GetReelFadeTransform(i);
			for(int row = 0; row <= rows + 1; row++)
			{
				if(slotReels[i].IsSymbolInvisible(row))
				{
					continue;
				}
				if(slotReels[i].IsAnimating(row) && row >= 1 && row <= rows)
				{
					RenderSymbolAnimation(slotReels[i].slotSymbolTypes[row], i, row);
					continue;
				}
				PhantomPoint pos = SlotUtilityFunctions.GetSymbolMidPosition(i, row, m_eSlotType);
				DrawUtils.SetClipRect(SlotUtilityFunctions.GetSlotReelsClipRect(m_eSlotType));
				animatingSymbols[slotReels[i].slotSymbolTypes[row]].DrawMid(pos.x, pos.y + slotReels[i].fCurrentYOffset, false, t);
				DrawUtils.UnSetClipRect();
			}
		}
	}

	// one winning symbol, animating, following its reel and its fade
	public virtual void RenderSymbolAnimation(int symbolType, int reel, int row)
	{
		PhantomPoint pos = SlotUtilityFunctions.GetSymbolMidPosition(reel, row, m_eSlotType);
		animatingSymbols[symbolType].DrawMid(pos.x, pos.y + slotReels[reel].fCurrentYOffset, true, GetReelFadeTransform(reel));
	}

	// while a bonus trigger shows: its symbols, animating, above the reels
	protected void RenderSavedSymbolsLayer()
	{
		if(m_pShowingTrigger == null || animatingSymbols == null)
		{
			return;
		}
		for(int i = 0; i < m_pShowingTrigger.line.symbolsOfInterest.Size(); i++)
		{
			SlotSymbolPosition p = m_pShowingTrigger.line.symbolsOfInterest[i];
			RenderSymbolAnimation(GetSymbolImageIndex(p.reel, p.row), p.reel, p.row);
		}
	}

	public virtual void RenderSymbolOverlayLayer()
	{
		if(reelOverlayDrawable != null)
		{
			reelOverlayDrawable.Draw(SlotUtilityFunctions.GetSlotReelsClipRect(m_eSlotType));
		}
	}

	// the played lines while the bet changes; the line shown while wins show; a trigger's symbols
	public virtual void RenderPaylineLayer()
	{
		if(m_eGameState == GameStates.PLACING_BETS && m_bShowingSolidPaylines)
		{
			for(int i = 0; i < m_iPaylinesBetCount; i++)
			{
				paylineRenderer.DrawPayline(i, 0, 0, true);
			}
			return;
		}
		WinningLineInfo line = null;
		if(m_eGameState == GameStates.SHOWING_PAYOUTS && m_iCurrentWinningLineIndex >= 0 && m_iCurrentWinningLineIndex < currentWinningLines.Size())
		{
			line = currentWinningLines[m_iCurrentWinningLineIndex];
		}
		else if(m_eGameState != GameStates.PLACING_BETS && m_eGameState != GameStates.SHOWING_PAYOUTS && currentWinningLines.Size() > 0)
		{
			line = currentWinningLines[0];
		}
		if(line == null)
		{
			return;
		}
		if(line.winningLineType == WinningLineTypes.NORMAL_PAYLINE && line.paylineIndex >= 0)
		{
			paylineRenderer.DrawPayline(line.paylineIndex, line.winningSymbolCount, line.creditsWon, false);
			return;
		}
		for(int i = 0; i < line.symbolsOfInterest.Size(); i++)
		{
			paylineRenderer.DrawPaybox(line.symbolsOfInterest[i].reel, line.symbolsOfInterest[i].row, line.creditsWon, line.payboxColor);
		}
	}

	// the text of the winning line shown
	public virtual void RenderPaylineOverlayLayer()
	{
		if(m_eGameState == GameStates.SHOWING_PAYOUTS && m_iCurrentWinningLineIndex >= 0 && m_iCurrentWinningLineIndex < currentWinningLines.Size())
		{
			m_pLineText.SetText(currentWinningLines[m_iCurrentWinningLineIndex].text);
			m_pLineText.Draw();
		}
	}

	public virtual void RenderCreditAndBetInformation()
	{
		m_pCreditsMeter.SetText("CREDITS " + m_iCredits);
		m_pCreditsMeter.Draw();
		m_pBetMeter.SetText("BET " + m_iPaylinesBetCount + "x" + m_iBetPerLine);
		m_pBetMeter.Draw();
		m_pWinMeter.SetText("WIN " + (m_bDoingFreeSpins ? m_i64FreeSpinWinAmount : m_iWinAmount));
		m_pWinMeter.Draw();
	}

	public virtual void RenderDashboardInformationText()
	{
		if(m_bDoingFreeSpins)
		{
			m_pInfoText.SetText("FREE SPINS " + m_iFreeSpinsRemaining);
			m_pInfoText.Draw();
		}
		else if(m_iCredits < m_iPaylinesBetCount * m_iBetPerLine && !m_bSpinInProgress)
		{
			m_pInfoText.SetText("INSERT CREDITS");
			m_pInfoText.Draw();
		}
	}

	// the game's line markers
	public virtual void RenderSkittles()
	{
	}

	// a shown trigger's banner
	public virtual void RenderGameOverlay()
	{
		if(m_pShowingTrigger != null)
		{
			m_pBannerText.SetText(m_pShowingTrigger.eTaskType == BonusRoundTasks.FREE_SPINS ? "FREE SPINS" : "BONUS");
			m_pBannerText.Draw();
		}
	}
	#endregion
}
