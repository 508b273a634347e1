using UnityEngine;

/// <summary>
/// The engine of the Phantom games (The Heist: 5x4, 40 lines). The game runs the init steps itself
/// after Init; this class adds what those games share: the OBDEREL payline renderer and highlighter,
/// the line markers beside the reels, the dashboard (one big spin button, small buttons for lines,
/// bet per line, max bet, paytable and cash out), one counter loop per size of win, the reels saved
/// between sessions and the tournament mode.
/// </summary>
public class PhantomFiveReelSlotGame : FiveReelSlotGame
{
	// a tournament starts from this stake; its score is the credits left
	protected const int TOURNAMENT_CREDITS = 10000;
	protected const float DASHBOARD_Y = 0.8125f;

	// inspector art: payline sheet (128 px wide, one column per line), the paybox's two layers, the
	// highlighter's border pieces, the line markers' atlas and the dashboard's button atlas (1024 px)
	public Texture2D paylineTexture;
	public Texture2D innerPayboxTexture;
	public Texture2D outerPayboxTexture;
	public Texture2D paylineHighlighterTexture;
	public Texture2D skittleMarkersTexture;
	public Texture2D dashboardTexture;
	// a game's alternative reel strips
	public bool bDreamWorld;

	protected PhantomTexture pLeftSkittles;
	protected PhantomTexture pRightSkittles;
	protected PhantomPoint leftSkittlesCoord;
	protected PhantomPoint rightSkittlesCoord;

	protected int m_iNumberOfNormalPayCounterLoops = 1;
	protected OBDERELSlotCounterLoop[] m_pCounterLoops;
	protected int m_iCurrentCounterLoop;

	protected OBDERELPaylineHighlighter paylineHighlighter;
	protected OBDERELSkittleRenderer skittleRenderer;
	protected int m_iSkittleLines = -1, m_iSkittleBet = -1;
	protected PhantomTexture dashboardAtlas;
	protected OBDERELBigDashboardButton spinButton;
	protected OBDERELSmallDashboardButton linesButton, betPerLineButton, maxBetButton, paytableButton, cashOutButton;
	protected bool m_bTournamentMode;
	protected string m_strEncouragement;

	public PhantomFiveReelSlotGame() : base()
	{
	}

	#region Init and DeInit
	// the game calls the init steps itself after this: here only what they do not set
	public override void Init()
	{
		m_bTournamentMode = false;
		m_strEncouragement = null;
		PhantomRect reels = SlotUtilityFunctions.GetSlotReelsClipRect(m_eSlotType);
		float half = SlotUtilityFunctions.GetSymbolWidth(m_eSlotType) / 4f;
		leftSkittlesCoord.Init(reels.x - half, reels.y + reels.h / 2f);
		rightSkittlesCoord.Init(reels.x + reels.w + half, reels.y + reels.h / 2f);
	}

	// the payline renderer and the highlighter for the game's number of lines
	protected void InitPaylineRenderer()
	{
		PhantomTexture paybox = new PhantomTexture(innerPayboxTexture, SlotUtilityFunctions.GetPayboxWidth(m_eSlotType), SlotUtilityFunctions.GetPayboxHeight(m_eSlotType));
		PhantomTexture payboxGlow = new PhantomTexture(outerPayboxTexture, SlotUtilityFunctions.GetPayboxWidth(m_eSlotType), SlotUtilityFunctions.GetPayboxHeight(m_eSlotType));
		paylineRenderer = new OBDERELPaylineRenderer(new PhantomTexture(paylineTexture), paybox, payboxGlow, null, m_eSlotType, m_iNumberOfPaylines);
		paylineHighlighter = new OBDERELPaylineHighlighter(new PhantomTexture(paylineHighlighterTexture), m_eSlotType, m_iNumberOfPaylines);
	}

	// the reels as the player left them (saved by DeInit)
	protected void SetSavedReels()
	{
		string key = "savedReels_" + GetType().Name;
		if(!PlayerPrefs.HasKey(key))
		{
			return;
		}
		string[] stops = PlayerPrefs.GetString(key).Split(',');
		for(int i = 0; i < m_iNumberOfReels; i++)
		{
			slotReels[i].SetReelPosition(int.Parse(stops[i]));
		}
	}

	// where the game's bonus screens sit
	public virtual void InitBonusCoords()
	{
	}

	// the line markers and the dashboard under the reels
	public override void InitGraphics()
	{
		base.InitGraphics();
		skittleRenderer = new OBDERELSkittleRenderer(new PhantomTexture(skittleMarkersTexture), m_eSlotType, m_iNumberOfPaylines);
		dashboardAtlas = new PhantomTexture(dashboardTexture);
		PhantomRect smallLabel = new PhantomRect(0f, 0f, 0.025f, 0.044444446f);
		spinButton = new OBDERELBigDashboardButton(dashboardAtlas, new PhantomPoint(0.5f, DASHBOARD_Y), new PhantomRect(0f, 0f, 0.05f, 0.08f), new PhantomRect(0f, 640f/1024f, 86f/1024f, 87f/1024f));
		spinButton.buttonEventHandler = HandlePlayRepeatBetButtonEvent;
		linesButton = CreateSmallButton(0.3125f, 0, smallLabel);
		linesButton.buttonEventHandler = HandleLinesButtonEvent;
		betPerLineButton = CreateSmallButton(0.375f, 1, smallLabel);
		betPerLineButton.buttonEventHandler = HandleBetButtonEvent;
		maxBetButton = CreateSmallButton(0.4375f, 2, smallLabel);
		maxBetButton.buttonEventHandler = HandleMaxBetButtonEvent;
		paytableButton = CreateSmallButton(0.5625f, 3, smallLabel);
		paytableButton.buttonEventHandler = HandlePaytableButtonEvent;
		cashOutButton = CreateSmallButton(0.625f, 4, smallLabel);
		cashOutButton.buttonEventHandler = HandleCashOutButtonEvent;
	}

	// labels sit in one row of 34 px tiles at y 600 of the dashboard atlas
	protected OBDERELSmallDashboardButton CreateSmallButton(float x, int label, PhantomRect labelDrawRect)
	{
		return new OBDERELSmallDashboardButton(dashboardAtlas, new PhantomPoint(x, DASHBOARD_Y), labelDrawRect, new PhantomRect(35f * label / 1024f, 600f/1024f, 34f/1024f, 34f/1024f));
	}

	// one counter loop per size of win
	public override void InitSounds()
	{
		base.InitSounds();
		m_pCounterLoops = new OBDERELSlotCounterLoop[m_iNumberOfNormalPayCounterLoops];
		for(int i = 0; i < m_iNumberOfNormalPayCounterLoops; i++)
		{
			m_pCounterLoops[i] = new OBDERELSlotCounterLoop();
		}
		m_iCurrentCounterLoop = 0;
	}

	public override void OnDestroy()
	{
		paylineHighlighter.OnDestroy();
		skittleRenderer.OnDestroy();
		DeInit();
		base.OnDestroy();
	}

	// the reels are saved for the next session, the count-up sound ends
	public virtual void DeInit()
	{
		StopCreditCounterLoop();
		string stops = "";
		for(int i = 0; i < m_iNumberOfReels; i++)
		{
			stops += (i > 0 ? "," : "") + slotReels[i].GetReelPosition();
		}
		PlayerPrefs.SetString("savedReels_" + GetType().Name, stops);
	}

	public virtual void DeleteSounds()
	{
	}

	public virtual void DeleteAllocatedResources()
	{
	}

	public virtual void UnloadTextures()
	{
	}
	#endregion

	#region Tournament and dashboard
	// a tournament plays a fixed stake and cannot be cashed out
	public void SetTournamentMode(bool bTournament)
	{
		m_bTournamentMode = bTournament;
		if(bTournament)
		{
			m_iCredits = TOURNAMENT_CREDITS;
		}
	}

	// lines and bet per line step up and wrap round to 1
	public void HandleLinesButtonEvent(ButtonEvent e)
	{
		if(m_iPaylinesBetCount < m_iNumberOfPaylines)
		{
			HandleSelectLinesButtonEvent(e);
		}
		else
		{
			SetBet(1, m_iBetPerLine);
		}
	}

	public void HandleBetButtonEvent(ButtonEvent e)
	{
		if(m_iBetPerLine < m_iMaxBetPerLine)
		{
			HandleBetPerLineButtonEvent(e);
		}
		else
		{
			SetBet(m_iPaylinesBetCount, 1);
		}
	}

	public void HandlePaytableButtonEvent(ButtonEvent e)
	{
		FireAction(SlotActions.SHOW_PAYCHART);
	}

	public virtual string GetEncouragementText()
	{
		return "Good Luck";
	}
	#endregion

	#region Counter loops
	public override void StartCreditCounterLoop()
	{
		int bet = m_iPaylinesBetCount * m_iBetPerLine;
		int size = m_i64CreditsToPayout > 50 * bet ? 2 : (m_i64CreditsToPayout > 10 * bet ? 1 : 0);
		m_iCurrentCounterLoop = System.Math.Min(size, m_iNumberOfNormalPayCounterLoops - 1);
		CreditCounterLoopTypes eType = CreditCounterLoopTypes.NORMAL + m_iCurrentCounterLoop;
		m_pCounterLoops[m_iCurrentCounterLoop].Start(GetCounterLoopSFXFilename(eType), GetStingerSFXFilename(eType), GetCounterLoopBeatTime(eType));
	}

	public override void StopCreditCounterLoop()
	{
		m_pCounterLoops[m_iCurrentCounterLoop].Stop();
	}
	#endregion

	#region Frame
	// the loops step; the meshes hide until this frame's Draw shows them
	public override void UpdateSlot()
	{
		base.UpdateSlot();
		for(int i = 0; i < m_pCounterLoops.Length; i++)
		{
			m_pCounterLoops[i].Update();
		}
		paylineHighlighter.Update();
		skittleRenderer.Update();
	}

	public override void PreSpinCleanUp()
	{
		base.PreSpinCleanUp();
		m_strEncouragement = null;
	}

	// the dashboard takes clicks only while the reels show
	public override void RenderSlotCaseButtons()
	{
		if(m_eRenderState == RenderStates.SHOWING_REELS)
		{
			bool bIdle = OkToFireBetOneCredit();
			spinButton.SetEnabled(bIdle);
			linesButton.SetEnabled(bIdle);
			betPerLineButton.SetEnabled(bIdle);
			maxBetButton.SetEnabled(bIdle);
			paytableButton.SetEnabled(bIdle);
			cashOutButton.SetEnabled(bIdle && !m_bTournamentMode);
			spinButton.Update();
			linesButton.Update();
			betPerLineButton.Update();
			maxBetButton.Update();
			paytableButton.Update();
			cashOutButton.Update();
		}
		spinButton.Draw();
		linesButton.Draw();
		betPerLineButton.Draw();
		maxBetButton.Draw();
		paytableButton.Draw();
		cashOutButton.Draw();
	}

	// the line's text, and the border round the winning symbols of the line shown
	public override void RenderPaylineOverlayLayer()
	{
		base.RenderPaylineOverlayLayer();
		if(m_eGameState != GameStates.SHOWING_PAYOUTS || m_iCurrentWinningLineIndex < 0 || m_iCurrentWinningLineIndex >= currentWinningLines.Size())
		{
			return;
		}
		WinningLineInfo line = currentWinningLines[m_iCurrentWinningLineIndex];
		if(line.winningLineType == WinningLineTypes.NORMAL_PAYLINE && line.paylineIndex >= 0)
		{
			paylineHighlighter.CreateHighlight(line.paylineIndex, line.winningSymbolCount);
		}
		else
		{
			int[] rows = {-1, -1, -1, -1, -1};
			for(int i = 0; i < line.symbolsOfInterest.Size(); i++)
			{
				rows[line.symbolsOfInterest[i].reel] = line.symbolsOfInterest[i].row;
			}
			paylineHighlighter.CreateScatterHighlight(rows);
		}
		paylineHighlighter.Draw();
	}

	// idle, the game's encouragement, picked once per spin
	public override void RenderDashboardInformationText()
	{
		if(m_bDoingFreeSpins || m_bSpinInProgress || m_iCredits < m_iPaylinesBetCount * m_iBetPerLine)
		{
			base.RenderDashboardInformationText();
			return;
		}
		if(m_strEncouragement == null)
		{
			m_strEncouragement = GetEncouragementText();
		}
		m_pInfoText.SetText(m_strEncouragement);
		m_pInfoText.Draw();
	}

	// the line markers (lines played, bet per line) over the skittles, under the banner
	public override void RenderGameOverlay()
	{
		if(m_iSkittleLines != m_iPaylinesBetCount || m_iSkittleBet != m_iBetPerLine)
		{
			m_iSkittleLines = m_iPaylinesBetCount;
			m_iSkittleBet = m_iBetPerLine;
			skittleRenderer.CreateSkittles(m_iPaylinesBetCount, m_iBetPerLine);
		}
		skittleRenderer.Draw();
		base.RenderGameOverlay();
	}
	#endregion
}
