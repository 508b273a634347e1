/*
 * Runs a five-reel slot game on top of FiveReelSlotGame. Awake builds the textures, the digit
 * fonts cut from atlas regions, the meter texts, the case and dashboard buttons, the payline
 * renderer and a coin-spray particle system, so it must run before any drawing or input. Draw then
 * calls the render layers in a fixed order each frame, with paycharts drawn last over everything.
 * Input and button handlers mostly fire SlotActions, and the Do... overrides are what move
 * m_iCurrentPaychartIndex, using m_iNextPaychartToShow as the starting page. The payout states
 * move winnings into the meters one credit per timer tick. SetSlotToPayout and PreSpinCleanUp
 * start and stop the big-win coin spray through bShowingBigWin.
 */
using UnityEngine;

public class OBDERELClassicCaseSlotGame : FiveReelSlotGame
{
	// added this so that the reels are visible
	public UnityEngine.Texture2D slotCaseTexture;
	/// <summary>
	/// Built in Awake from slotCaseTexture at unit size and drawn first in RenderReelPlateLayer; it
	/// stays null until Awake runs.
	/// </summary>
	protected PhantomTexture slotCaseDrawable = null;

	/// <summary>
	/// Shared atlas: the three small digit fonts cut their glyphs from this Texture2D directly,
	/// while the case buttons use the obderelAtlas wrapper built from it.
	/// </summary>
	public UnityEngine.Texture2D obderelAtlasTexture;
	
	protected PhantomTexture obderelAtlas = null;
	
	/// <summary>
	/// Source for the dashboard buttons, the skittle sprites and the denomination badge; every UV
	/// rect for those is a fraction of this texture.
	/// </summary>
	public UnityEngine.Texture2D obderelGameInterfaceTexture;
	
	protected PhantomTexture obderelGameInterface = null;
	
	/// <summary>
	/// Unlike most textures here, the payline and paybox textures are wrapped at their pixel width
	/// and height in Awake before they go to the payline renderer.
	/// </summary>
	public UnityEngine.Texture2D paylineTexture;
	
	public UnityEngine.Texture2D payboxTexture;
	
	public UnityEngine.Texture2D specialPayboxTexture;
	
	public UnityEngine.Texture2D skittlesFontTexture;
	
	public UnityEngine.Texture2D meterNarrowFontTexture;
	
	/// <summary>
	/// Help screen textures are optional. A texture left unassigned leaves its drawable null, and
	/// RenderPaycharts then draws nothing for that page.
	/// </summary>
	public UnityEngine.Texture2D helpScreen1Texture;
	
	public UnityEngine.Texture2D helpScreen2Texture;
	
	public UnityEngine.Texture2D helpScreen3Texture;
	
	public UnityEngine.Texture2D helpScreen4Texture;
	
	public UnityEngine.Texture2D helpScreen5Texture;
	
	protected PhantomTexture helpScreen1Drawable = null;
	
	protected PhantomTexture helpScreen2Drawable = null;
	
	protected PhantomTexture helpScreen3Drawable = null;
	
	protected PhantomTexture helpScreen4Drawable = null;
	
	protected PhantomTexture helpScreen5Drawable = null;

	/// <summary>
	/// These two tile maps, the animation and the two flags are handed by value to the payline
	/// renderer's constructor in Awake, so they must be set before that call; a later change to any
	/// of them does not reach the renderer.
	/// </summary>
	protected PhantomTileMap m_pRightToLeftPayboxTileMap = null;
	
	protected PhantomTileMap m_pSpecialPayboxTileMap = null;
	
	protected AnimatingTileMap m_pSpecialPayboxAnim = null;
	
	protected bool bUseSpecialPaybox = false;
	
	protected bool bUseRightToLeftPaylines = false;
	
	protected PhantomFont obderelDashboardCreditsFont = null;
	
	protected PhantomFont winMeterLargeFont = null;
	
	protected PhantomFont winMeterMediumFont = null;
	
	protected PhantomFont winMeterSmallFont = null;
	
	protected PhantomFont skittlesFont = null;
	
	/// <summary>
	/// One text per payline skittle, so index i pairs with obderel20LineSkittleDrawCoords[i]; both
	/// arrays hold 20 entries and the Awake loop fills exactly 20.
	/// </summary>
	protected PhantomText[] skittlesText = new PhantomText[20];
	
	protected PhantomFont meterNarrowFont = null;
	
	protected PhantomFont obderelLinesPlayedFont = null;
	
	/// <summary>
	/// Lines-played and credits-per-line readouts on the case; their text is reset from the current
	/// bet fields every frame in RenderSlotCaseButtons.
	/// </summary>
	protected PhantomText obderelLinesPlayedText = null;
	
	protected PhantomFont obderelCreditsPerLineFont = null;
	
	protected PhantomText obderelCreditsPerLineText = null;
	
	/// <summary>
	/// The first six buttons sit on the case and take UVs from obderelAtlas; the dash... buttons
	/// and changeDenomButton are made in CreateDashButtons from obderelGameInterface.
	/// </summary>
	protected PhantomButton collectButton = null;
	
	protected PhantomButton linesPlayedMinusButton = null;
	
	protected PhantomButton linesPlayedPlusButton = null;
	
	protected PhantomButton creditsPerLineMinusButton = null;
	
	protected PhantomButton creditsPerLinePlusButton = null;
	
	protected PhantomButton maxBetRepeatBetPlayButton = null;
	
	protected PhantomButton dashCollectButton = null;
	
	protected PhantomButton dashHelpButton = null;
	
	protected PhantomButton dashPaytableButton = null;
	
	protected PhantomButton dashLinesButton = null;
	
	protected PhantomButton dashBetPerLineButton = null;
	
	protected PhantomButton dashSpinReelsButton = null;
	
	protected PhantomButton dashMaxBetButton = null;
	
	protected PhantomButton changeDenomButton = null;
	
	/// <summary>
	/// Meter texts drawn by RenderCreditAndBetInformation. Five of them use meterNarrowFont on one
	/// row, while freeSpinsRemainingText uses the dashboard credits font.
	/// </summary>
	protected PhantomText creditsText = null;
	
	protected PhantomText linesText = null;
	
	protected PhantomText lineBetText = null;
	
	protected PhantomText betText = null;
	
	protected PhantomText winText = null;
	
	protected PhantomText freeSpinsRemainingText = null;
	
	protected int currentWinAnimFrame = 0;
	
	/// <summary>
	/// Seeded with the current time in Awake; bShowingWinAnimation is cleared each time a payout
	/// state finishes counting.
	/// </summary>
	protected float lastWinAnimUpdateTime;
	
	protected bool bShowingWinAnimation = false;

	protected bool bWinAnimFirstLoop = false;
	
	/// <summary>
	/// Both samples are created empty in InitSounds and reloaded with a new sound each time they
	/// play, so a single instance is reused for every spin and every payout.
	/// </summary>
	protected PhantomSample spinMusic = null;
	
	protected PhantomSample payoutMusic = null;
	
	/// <summary>
	/// Created lazily the first time a line or per-line bet changes, then reloaded on every later
	/// change.
	/// </summary>
	protected PhantomSample m_pLineBetSound = null;
	
	protected PhantomSample m_pBetPerLineSound = null;
	
	public UnityEngine.Texture2D paychartButtonPanelTexture;
	
	protected PhantomTexture paychartButtonPanelDrawable = null;
	
	/// <summary>
	/// Draw rects are (x, y, width, height) as fractions of the screen, which GetSkittleDrawRect
	/// also relies on; UV rects are fractions of their texture.
	/// </summary>
	protected PhantomRect paychartDrawRect = new PhantomRect(0.18671875f, 0.018055556f, 0.625f, 0.8333333f);
	
	/// <summary>
	/// RenderPaycharts uses these three ...MODrawRect values both as the draw area of the paychart
	/// buttons and as their click area.
	/// </summary>
	protected PhantomRect paychartNextButtonMODrawRect = new PhantomRect(0.6574219f, 0.6923611f, 0.06015625f, (83.0f / 720f));
	
	protected PhantomRect paychartPrevButtonMODrawRect = new PhantomRect(0.5949219f, 0.6923611f, 0.06015625f, (83.0f / 720f));
	
	protected PhantomRect paychartReturnButtonMODrawRect = new PhantomRect(0.71953124f, 0.6923611f, 0.0609375f, (83.0f / 720f));
	
	protected PhantomRect paychartNextButtonMOUVRect = new PhantomRect(0.6513672f, 0f, 0.07519531f, 0.08105469f);
	
	protected PhantomRect paychartPrevButtonMOUVRect = new PhantomRect(0.73339844f, 0f, 0.07519531f, 0.08105469f);
	
	protected PhantomRect paychartReturnButtonMOUVRect = new PhantomRect(0.81347656f, 0f, 0.076171875f, 0.08105469f);
	
	/// <summary>
	/// Paychart indexes 0 to this value minus one are help screens; from this value on they are
	/// paytable pages. Both the next/previous logic and the three page buttons depend on it.
	/// </summary>
	protected int m_iNumberOfHelpScreens = 5;
	
	/// <summary>
	/// Anchor points for the 20 payline skittles, one per payline index: one group sits at x near
	/// 0.21 and the rest at x near 0.79.
	/// </summary>
	protected PhantomPoint[] obderel20LineSkittleDrawCoords = new PhantomPoint[]{new PhantomPoint(0.209375f, 0.3875f), new PhantomPoint(0.21015625f, 0.19027779f), new PhantomPoint(0.209375f, 0.5361111f), new PhantomPoint(0.209375f, 0.14027777f), new PhantomPoint(0.21015625f, 0.6388889f), new PhantomPoint(0.209375f, 0.48472223f), new PhantomPoint(0.209375f, 0.24166666f), new PhantomPoint(0.7890625f, 0.61388886f), new PhantomPoint(0.209375f, 0.5875f), new PhantomPoint(0.7890625f, 0.21527778f), new PhantomPoint(0.7890625f, 0.5638889f), new PhantomPoint(0.7890625f, 0.31666666f), new PhantomPoint(0.7890625f, 0.4138889f), new PhantomPoint(0.7890625f, 0.26527777f), new PhantomPoint(0.7890625f, 0.4652778f), new PhantomPoint(0.78984374f, 0.36527777f), new PhantomPoint(0.7890625f, 0.5138889f), new PhantomPoint(0.7890625f, 0.16388889f), new PhantomPoint(0.21015625f, 0.29305556f), new PhantomPoint(0.209375f, 0.4375f)};
	
	/// <summary>
	/// Holds 40 UV rects, two per payline. RenderSkittles uses index i*2 for a line that is bet and
	/// i*2+1 for one that is not; payline 3 draws entry 6 when bet and entry 7 otherwise.
	/// </summary>
	protected PhantomRect[] obderel20LineSkittleUVRects = new PhantomRect[]{new PhantomRect(0f, 0.90625f, 0.0390625f, 0.0390625f), new PhantomRect(0f, 0.94921875f, 0.0390625f, 0.0390625f), new PhantomRect(0.045898438f, 0.90625f, 0.0390625f, 0.0390625f), new PhantomRect(0.045898438f, 0.94921875f, 0.0390625f, 0.0390625f), new PhantomRect(0.09082031f, 0.90625f, 0.0390625f, 0.0390625f), new PhantomRect(0.091796875f, 0.94921875f, 0.0390625f, 0.0390625f), new PhantomRect(0.13574219f, 0.90625f, 0.0390625f, 0.0390625f), new PhantomRect(0.13671875f, 0.94921875f, 0.0390625f, 0.0390625f), new PhantomRect(0.1796875f, 0.90625f, 0.0390625f, 0.0390625f), new PhantomRect(0.18164062f, 0.94921875f, 0.0390625f, 0.0390625f), new PhantomRect(0.22558594f, 0.90625f, 0.0390625f, 0.0390625f), new PhantomRect(0.22558594f, 0.94921875f, 0.0390625f, 0.0390625f), new PhantomRect(0.2705078f, 0.90625f, 0.0390625f, 0.0390625f), new PhantomRect(0.2705078f, 0.94921875f, 0.0390625f, 0.0390625f), new PhantomRect(0.31347656f, 0.90625f, 0.0390625f, 0.0390625f), new PhantomRect(0.3154297f, 0.94921875f, 0.0390625f, 0.0390625f), new PhantomRect(0.35839844f, 0.90625f, 0.0390625f, 0.0390625f), new PhantomRect(0.36035156f, 0.94921875f, 0.0390625f, 0.0390625f), new PhantomRect(0.4033203f, 0.90625f, 0.0390625f, 0.0390625f), new PhantomRect(0.40429688f, 0.94921875f, 0.0390625f, 0.0390625f), new PhantomRect(0.44726562f, 0.90625f, 0.0390625f, 0.0390625f), new PhantomRect(0.44921875f, 0.94921875f, 0.0390625f, 0.0390625f), new PhantomRect(0.4921875f, 0.90625f, 0.0390625f, 0.0390625f), new PhantomRect(0.49414062f, 0.94921875f, 0.0390625f, 0.0390625f), new PhantomRect(0.5361328f, 0.90625f, 0.0390625f, 0.0390625f), new PhantomRect(0.53808594f, 0.94921875f, 0.0390625f, 0.0390625f), new PhantomRect(0.5800781f, 0.90625f, 0.0390625f, 0.0390625f), new PhantomRect(0.5830078f, 0.94921875f, 0.0390625f, 0.0390625f), new PhantomRect(0.62402344f, 0.90625f, 0.0390625f, 0.0390625f), new PhantomRect(0.6269531f, 0.94921875f, 0.0390625f, 0.0390625f), new PhantomRect(0.66796875f, 0.90625f, 0.0390625f, 0.0390625f), new PhantomRect(0.671875f, 0.94921875f, 0.0390625f, 0.0390625f), new PhantomRect(0.7128906f, 0.90625f, 0.0390625f, 0.0390625f), new PhantomRect(0.7167969f, 0.94921875f, 0.0390625f, 0.0390625f), new PhantomRect(0.75683594f, 0.90625f, 0.0390625f, 0.0390625f), new PhantomRect(0.7607422f, 0.94921875f, 0.0390625f, 0.0390625f), new PhantomRect(0.8027344f, 0.90625f, 0.0390625f, 0.0390625f), new PhantomRect(0.80566406f, 0.94921875f, 0.0390625f, 0.0390625f), new PhantomRect(0.84765625f, 0.90625f, 0.0390625f, 0.0390625f), new PhantomRect(0.8496094f, 0.94921875f, 0.0390625f, 0.0390625f)};
	
	/// <summary>
	/// These three arrays run in parallel with 17 entries each. RenderDashboardInformationText
	/// finds the first denomValues entry equal to the current denomination and draws that index's
	/// draw and UV rects.
	/// </summary>
	protected PhantomRect[] denomDrawRects = new PhantomRect[]{new PhantomRect(0.35703126f, 0.69305557f, 0.05234375f, 0.075f), new PhantomRect(0.35703126f, 0.69305557f, 0.05234375f, 0.075f), new PhantomRect(0.35703126f, 0.69305557f, 0.05234375f, 0.075f), new PhantomRect(0.35703126f, 0.69305557f, 0.05234375f, 0.075f), new PhantomRect(0.35703126f, 0.69305557f, 0.05234375f, 0.075f), new PhantomRect(0.35703126f, 0.69305557f, 0.05234375f, 0.075f), new PhantomRect(0.35703126f, 0.69305557f, 0.05234375f, 0.075f), new PhantomRect(0.35703126f, 0.69305557f, 0.05234375f, 0.075f), new PhantomRect(0.35703126f, 0.69305557f, 0.05234375f, 0.075f), new PhantomRect(0.35703126f, 0.69305557f, 0.05234375f, 0.075f), new PhantomRect(0.35703126f, 0.69305557f, 0.05234375f, 0.075f), new PhantomRect(0.35703126f, 0.69305557f, 0.05234375f, 0.075f), new PhantomRect(0.35703126f, 0.69305557f, 0.05234375f, 0.075f), new PhantomRect(0.35703126f, 0.69305557f, 0.05234375f, 0.075f), new PhantomRect(0.35703126f, 0.69305557f, 0.05234375f, 0.075f), new PhantomRect(0.35703126f, 0.69305557f, 0.05234375f, 0.075f), new PhantomRect(0.35703126f, 0.69305557f, 0.05234375f, 0.075f)};
	
	protected PhantomRect[] denomUVRects = new PhantomRect[]{new PhantomRect(0.00390625f, 0.86035156f, 0.045898438f, 0.040039062f), new PhantomRect(0.064453125f, 0.86035156f, 0.045898438f, 0.040039062f), new PhantomRect(0.00390625f, 0.86035156f, 0.045898438f, 0.040039062f), new PhantomRect(0.12207031f, 0.86035156f, 0.045898438f, 0.040039062f), new PhantomRect(0.1796875f, 0.86035156f, 0.045898438f, 0.040039062f), new PhantomRect(0.00390625f, 0.86035156f, 0.045898438f, 0.040039062f), new PhantomRect(0.00390625f, 0.86035156f, 0.045898438f, 0.040039062f), new PhantomRect(0.23730469f, 0.8613281f, 0.047851562f, 0.040039062f), new PhantomRect(0.2939453f, 0.86035156f, 0.048828125f, 0.040039062f), new PhantomRect(0.359375f, 0.86035156f, 0.045898438f, 0.040039062f), new PhantomRect(0.41210938f, 0.86035156f, 0.045898438f, 0.040039062f), new PhantomRect(0.4658203f, 0.86035156f, 0.045898438f, 0.040039062f), new PhantomRect(0.52246094f, 0.86035156f, 0.045898438f, 0.040039062f), new PhantomRect(0.5839844f, 0.86035156f, 0.046875f, 0.040039062f), new PhantomRect(0.00390625f, 0.86035156f, 0.045898438f, 0.040039062f), new PhantomRect(0.00390625f, 0.86035156f, 0.045898438f, 0.040039062f), new PhantomRect(0.00390625f, 0.86035156f, 0.045898438f, 0.040039062f)};
	
	/// <summary>
	/// PENNY appears at several indexes, but the search stops at the first match, so a penny game
	/// always uses index 0's rects.
	/// </summary>
	protected SlotMachineDenominations[] denomValues = new SlotMachineDenominations[]{SlotMachineDenominations.PENNY, SlotMachineDenominations.TWO_CENTS, SlotMachineDenominations.PENNY, SlotMachineDenominations.NICKEL, SlotMachineDenominations.DIME, SlotMachineDenominations.PENNY, SlotMachineDenominations.PENNY, SlotMachineDenominations.QUARTER, SlotMachineDenominations.HALF_DOLLAR, SlotMachineDenominations.DOLLAR, SlotMachineDenominations.TWO_DOLLARS, SlotMachineDenominations.FIVE_DOLLARS, SlotMachineDenominations.TEN_DOLLARS, SlotMachineDenominations.TWENTY_FIVE_DOLLARS, SlotMachineDenominations.PENNY, SlotMachineDenominations.PENNY, SlotMachineDenominations.PENNY};
	
	/// <summary>
	/// Set by the page buttons just before they fire SHOW_PAYCHART; DoShowNextPaychart copies it
	/// into m_iCurrentPaychartIndex only when paycharts are not already open.
	/// </summary>
	protected int m_iNextPaychartToShow = 0;

	/// <summary>
	/// The prefab and the tilemap are assigned in the editor. CreateCoinSprayParticleSystem reads
	/// prefab_CoinSpray during Awake, so it has to be set before then.
	/// </summary>
	public GameObject prefab_CoinSpray = null;

	protected PhantomParticleSystem pCoinSprayParticleSystem = null;

	protected PhantomSprite pCoinSpray = null;

	public Texture2D coinParticleTilemap;

	/// <summary>
	/// True from a payout that qualifies as a big win until the next PreSpinCleanUp; while it is
	/// set, RenderGameOverlay steps and draws the coin spray.
	/// </summary>
	protected bool bShowingBigWin = false;
	
	/// <summary>
	/// Subclasses override this to reuse the whole class for another slot type; Awake reads it
	/// before base.Awake and before every rect lookup that takes m_eSlotType.
	/// </summary>
	protected virtual SlotTypes GetSlotEnumType()
	{
		return SlotTypes.OBDEREL_CLASSIC_5X3;
	}
	
	override public void Awake()
	{
		// Must come first: base.Awake and the SlotUtilityFunctions rect lookups below all take
		// m_eSlotType.
		m_eSlotType = GetSlotEnumType();
		base.Awake();
		// Assigned after base.Awake, so this rate wins over anything base.Awake sets.
		m_fPaylineCycleRate = 1600.0f;
		// slot case drawn into the reels, so that the reels are not invisible
		slotCaseDrawable = new PhantomTexture(slotCaseTexture, 1.0f, 1.0f);
        obderelAtlas = new PhantomTexture(obderelAtlasTexture, 1.0f, 1.0f);
        obderelGameInterface = new PhantomTexture(obderelGameInterfaceTexture, 1.0f, 1.0f);
        lastWinAnimUpdateTime = PhantomUtil.PhantomGetTimeMS();
        
        
        // Each glyph rect is in atlas pixels divided by 1024. For example, '1' starts 27 px across
        // and 259 px down, and it is 16 by 20 px. Only digits are registered, and this font is
        // only ever given an int's ToString.
        obderelLinesPlayedFont = new PhantomFont(obderelAtlasTexture, 1024.0f, 1024.0f);
        obderelLinesPlayedFont.AddCharacter('0', new PhantomRect((1.0f / 1024.0f), (259.0f / 1024.0f), (24.0f / 1024.0f), (20.0f / 1024.0f)));
        obderelLinesPlayedFont.AddCharacter('1', new PhantomRect((27.0f / 1024.0f), (259.0f / 1024.0f), (16.0f / 1024.0f), (20.0f / 1024.0f)));
        obderelLinesPlayedFont.AddCharacter('2', new PhantomRect((53.0f / 1024.0f), (259.0f / 1024.0f), (25.0f / 1024.0f), (20.0f / 1024.0f)));
        obderelLinesPlayedFont.AddCharacter('3', new PhantomRect((79.0f / 1024.0f), (259.0f / 1024.0f), (23.0f / 1024.0f), (20.0f / 1024.0f)));
        obderelLinesPlayedFont.AddCharacter('4', new PhantomRect((105.0f / 1024.0f), (259.0f / 1024.0f), (24.0f / 1024.0f), (20.0f / 1024.0f)));
        obderelLinesPlayedFont.AddCharacter('5', new PhantomRect((131.0f / 1024.0f), (259.0f / 1024.0f), (24.0f / 1024.0f), (20.0f / 1024.0f)));
        obderelLinesPlayedFont.AddCharacter('6', new PhantomRect((157.0f / 1024.0f), (259.0f / 1024.0f), (24.0f / 1024.0f), (20.0f / 1024.0f)));
        obderelLinesPlayedFont.AddCharacter('7', new PhantomRect((183.0f / 1024.0f), (259.0f / 1024.0f), (23.0f / 1024.0f), (20.0f / 1024.0f)));
        obderelLinesPlayedFont.AddCharacter('8', new PhantomRect((209.0f / 1024.0f), (259.0f / 1024.0f), (23.0f / 1024.0f), (20.0f / 1024.0f)));
        obderelLinesPlayedFont.AddCharacter('9', new PhantomRect((235.0f / 1024.0f), (259.0f / 1024.0f), (24.0f / 1024.0f), (20.0f / 1024.0f)));
        obderelLinesPlayedText = new PhantomText(obderelLinesPlayedFont);
        // The anchor x is measured against 1024 and the y against 960: (412/1024, 896/960) is
        // about (0.402, 0.933).
        obderelLinesPlayedText.SetAnchorPosition((412.0f / 1024.0f), (896.0f / 960.0f));
        
        obderelCreditsPerLineFont = new PhantomFont(obderelAtlasTexture, 1024.0f, 1024.0f);
        obderelCreditsPerLineFont.AddCharacter('0', new PhantomRect((1.0f / 1024.0f), (281.0f / 1024.0f), (23.0f / 1024.0f), (17.0f / 1024.0f)));
        obderelCreditsPerLineFont.AddCharacter('1', new PhantomRect((26.0f / 1024.0f), (281.0f / 1024.0f), (15.0f / 1024.0f), (17.0f / 1024.0f)));
        obderelCreditsPerLineFont.AddCharacter('2', new PhantomRect((51.0f / 1024.0f), (281.0f / 1024.0f), (23.0f / 1024.0f), (17.0f / 1024.0f)));
        obderelCreditsPerLineFont.AddCharacter('3', new PhantomRect((76.0f / 1024.0f), (281.0f / 1024.0f), (22.0f / 1024.0f), (17.0f / 1024.0f)));
        obderelCreditsPerLineFont.AddCharacter('4', new PhantomRect((101.0f / 1024.0f), (281.0f / 1024.0f), (23.0f / 1024.0f), (17.0f / 1024.0f)));
        obderelCreditsPerLineFont.AddCharacter('5', new PhantomRect((126.0f / 1024.0f), (281.0f / 1024.0f), (22.0f / 1024.0f), (17.0f / 1024.0f)));
        obderelCreditsPerLineFont.AddCharacter('6', new PhantomRect((151.0f / 1024.0f), (281.0f / 1024.0f), (24.0f / 1024.0f), (17.0f / 1024.0f)));
        obderelCreditsPerLineFont.AddCharacter('7', new PhantomRect((176.0f / 1024.0f), (281.0f / 1024.0f), (21.0f / 1024.0f), (17.0f / 1024.0f)));
        obderelCreditsPerLineFont.AddCharacter('8', new PhantomRect((201.0f / 1024.0f), (281.0f / 1024.0f), (23.0f / 1024.0f), (17.0f / 1024.0f)));
        obderelCreditsPerLineFont.AddCharacter('9', new PhantomRect((226.0f / 1024.0f), (281.0f / 1024.0f), (23.0f / 1024.0f), (17.0f / 1024.0f)));
        obderelCreditsPerLineText = new PhantomText(obderelCreditsPerLineFont);
        obderelCreditsPerLineText.SetAnchorPosition(0.59453124f, 0.9284722f);
        
        // Built over a 256 by 32 texture. The loop below gives each of the 20 skittle texts a
        // centre and middle alignment at its payline's anchor, so the number is centred on the
        // skittle.
        skittlesFont = new PhantomFont(skittlesFontTexture, 256.0f, 32.0f);
        for(int i = 0; i < 20; i++)
        {
			skittlesText[i] = new PhantomText(skittlesFont);
			skittlesText[i].SetCenterAligned();
			skittlesText[i].SetMiddleAligned();
			skittlesText[i].SetAnchorPosition(obderel20LineSkittleDrawCoords[i]);
        }
        // These locals are reused as out targets for every SlotUtilityFunctions lookup, and each
        // button is built right after its own lookup fills them.
        PhantomRect drawRect, hitRect, uvNormal, uvMO, uvDisabled;
        SlotUtilityFunctions.GetOBDERELCollectButtonRects(out drawRect, out hitRect, out uvNormal, out uvMO, m_eSlotType);
        collectButton = new PhantomButton(drawRect, hitRect, obderelAtlas, uvNormal, uvMO);
        SlotUtilityFunctions.GetOBDERELLinesPlayedMinusButtonRects(out drawRect, out hitRect, out uvNormal, out uvMO, m_eSlotType);
        linesPlayedMinusButton = new PhantomButton(drawRect, hitRect, obderelAtlas, uvNormal, uvMO);
        // The minus and plus buttons are wired to separate handlers for lines and for credits per
        // line. collectButton gets no handler here.
        linesPlayedMinusButton.buttonEventHandler = HandleSelectLinesMinusButtonEvent;
        SlotUtilityFunctions.GetOBDERELLinesPlayedPlusButtonRects(out drawRect, out hitRect, out uvNormal, out uvMO, m_eSlotType);
        linesPlayedPlusButton = new PhantomButton(drawRect, hitRect, obderelAtlas, uvNormal, uvMO);
        linesPlayedPlusButton.buttonEventHandler = HandleSelectLinesButtonEvent;
        SlotUtilityFunctions.GetOBDERELCreditsPerLineMinusButtonRects(out drawRect, out hitRect, out uvNormal, out uvMO, m_eSlotType);
        creditsPerLineMinusButton = new PhantomButton(drawRect, hitRect, obderelAtlas, uvNormal, uvMO);
        creditsPerLineMinusButton.buttonEventHandler = HandleBetPerLineMinusButtonEvent;
        SlotUtilityFunctions.GetOBDERELCreditsPerLinePlusButtonRects(out drawRect, out hitRect, out uvNormal, out uvMO, m_eSlotType);
        creditsPerLinePlusButton = new PhantomButton(drawRect, hitRect, obderelAtlas, uvNormal, uvMO);
        creditsPerLinePlusButton.buttonEventHandler = HandleBetPerLineButtonEvent;
        // Only this case button also gets a disabled UV rect, which is why it uses the overload
        // with an extra out.
        SlotUtilityFunctions.GetOBDERELMaxBetPlayBetRepeatBetButtonRects(out drawRect, out hitRect, out uvNormal, out uvMO, out uvDisabled, m_eSlotType);
        maxBetRepeatBetPlayButton = new PhantomButton(drawRect, hitRect, obderelAtlas, uvNormal, uvMO, uvDisabled);
        maxBetRepeatBetPlayButton.buttonEventHandler = HandlePlayRepeatBetButtonEvent;
        // Must follow the creation of obderelGameInterface above, because every dashboard button
        // draws from it.
        CreateDashButtons();
        // Unlike the two case fonts, this one has equal-width 16 px glyphs and adds a ',' glyph
        // after the digits; only freeSpinsRemainingText uses it.
        obderelDashboardCreditsFont = new PhantomFont(obderelAtlasTexture, 1024.0f, 1024.0f);
        obderelDashboardCreditsFont.AddCharacter('0', new PhantomRect((323.0f / 1024.0f), (358.0f / 1024.0f), (16.0f / 1024.0f), (25.0f / 1024.0f)));
        obderelDashboardCreditsFont.AddCharacter('1', new PhantomRect((340.0f / 1024.0f), (358.0f / 1024.0f), (16.0f / 1024.0f), (25.0f / 1024.0f)));
        obderelDashboardCreditsFont.AddCharacter('2', new PhantomRect((357.0f / 1024.0f), (358.0f / 1024.0f), (16.0f / 1024.0f), (25.0f / 1024.0f)));
        obderelDashboardCreditsFont.AddCharacter('3', new PhantomRect((374.0f / 1024.0f), (358.0f / 1024.0f), (16.0f / 1024.0f), (25.0f / 1024.0f)));
        obderelDashboardCreditsFont.AddCharacter('4', new PhantomRect((391.0f / 1024.0f), (358.0f / 1024.0f), (16.0f / 1024.0f), (25.0f / 1024.0f)));
        obderelDashboardCreditsFont.AddCharacter('5', new PhantomRect((408.0f / 1024.0f), (358.0f / 1024.0f), (16.0f / 1024.0f), (25.0f / 1024.0f)));
        obderelDashboardCreditsFont.AddCharacter('6', new PhantomRect((425.0f / 1024.0f), (358.0f / 1024.0f), (16.0f / 1024.0f), (25.0f / 1024.0f)));
        obderelDashboardCreditsFont.AddCharacter('7', new PhantomRect((442.0f / 1024.0f), (358.0f / 1024.0f), (16.0f / 1024.0f), (25.0f / 1024.0f)));
        obderelDashboardCreditsFont.AddCharacter('8', new PhantomRect((459.0f / 1024.0f), (358.0f / 1024.0f), (16.0f / 1024.0f), (25.0f / 1024.0f)));
        obderelDashboardCreditsFont.AddCharacter('9', new PhantomRect((476.0f / 1024.0f), (358.0f / 1024.0f), (16.0f / 1024.0f), (25.0f / 1024.0f)));
        obderelDashboardCreditsFont.AddCharacter(',', new PhantomRect((493.0f / 1024.0f), (358.0f / 1024.0f), (16.0f / 1024.0f), (25.0f / 1024.0f)));
        meterNarrowFont = new PhantomFont(meterNarrowFontTexture, 256.0f, 32.0f);
        // The five meter texts share one font and the same y anchor of about 0.716, and differ
        // only in x, so they form a single row.
        creditsText = new PhantomText(meterNarrowFont);
        creditsText.SetCenterAligned();
        creditsText.SetMiddleAligned();
        creditsText.SetAnchorPosition((new PhantomPoint(0.25585938f, 0.71597224f)));
        betText = new PhantomText(meterNarrowFont);
        betText.SetCenterAligned();
        betText.SetMiddleAligned();
        betText.SetAnchorPosition((new PhantomPoint(0.6542969f, 0.71597224f)));
        freeSpinsRemainingText = new PhantomText(obderelDashboardCreditsFont);
        freeSpinsRemainingText.SetCenterAligned();
        freeSpinsRemainingText.SetMiddleAligned();
        freeSpinsRemainingText.SetAnchorPosition(new PhantomPoint(0.290625f, 0.7875f));
        linesText = new PhantomText(meterNarrowFont);
        linesText.SetCenterAligned();
        linesText.SetMiddleAligned();
        linesText.SetAnchorPosition((new PhantomPoint(0.45742187f, 0.71597224f)));
        lineBetText = new PhantomText(meterNarrowFont);
        lineBetText.SetCenterAligned();
        lineBetText.SetMiddleAligned();
        lineBetText.SetAnchorPosition((new PhantomPoint(0.54648435f, 0.71597224f)));
        winText = new PhantomText(meterNarrowFont);
        winText.SetCenterAligned();
        winText.SetMiddleAligned();
        winText.SetAnchorPosition((new PhantomPoint(0.7515625f, 0.71597224f)));
        PhantomTexture paylineDrawable = new PhantomTexture(paylineTexture, paylineTexture.width, paylineTexture.height);
        PhantomTexture payboxDrawable = new PhantomTexture(payboxTexture, payboxTexture.width, payboxTexture.height);
        // The renderer receives the current values of the paybox fields declared above; see their
        // comment for why the order matters.
        paylineRenderer = new OBDERELClassicPaylineRenderer(paylineDrawable, payboxDrawable, m_pSpecialPayboxAnim, bUseSpecialPaybox, m_pRightToLeftPayboxTileMap, bUseRightToLeftPaylines, m_eSlotType);
        paychartButtonPanelDrawable = new PhantomTexture(paychartButtonPanelTexture);
        // Unity's implicit bool conversion on a Texture2D is false when it is unassigned, so only
        // assigned help pages get a drawable.
        if(helpScreen1Texture)
        {
			helpScreen1Drawable = new PhantomTexture(helpScreen1Texture, 1.0f, 1.0f);
        }
        if(helpScreen2Texture)
        {
			helpScreen2Drawable = new PhantomTexture(helpScreen2Texture, 1.0f, 1.0f);
        }
        if(helpScreen3Texture)
        {
			helpScreen3Drawable = new PhantomTexture(helpScreen3Texture, 1.0f, 1.0f);
        }
        if(helpScreen4Texture)
        {
			helpScreen4Drawable = new PhantomTexture(helpScreen4Texture, 1.0f, 1.0f);
        }
        if(helpScreen5Texture)
        {
			helpScreen5Drawable = new PhantomTexture(helpScreen5Texture, 1.0f, 1.0f);
        }

        // Made last, once prefab_CoinSpray is available; the sprite is centred at (0.5, 0.43) and
        // stays idle until SetSlotToPayout queues its start.
        pCoinSprayParticleSystem = CreateCoinSprayParticleSystem();
        pCoinSpray = new PhantomSprite(pCoinSprayParticleSystem);
        pCoinSpray.SetMidPosition(0.5f, 0.43055555f);
	}
	
	/// <summary>
	/// Builds the seven dashboard buttons in one row at y 0.7556, each with a hit rect equal to its
	/// draw rect and a hover UV equal to its normal UV, so hovering does not change their look.
	/// Each button gets two disabled frames: the constructor's row at v 0.146 and an added row at v
	/// 0.073. Subclasses can override this to lay out a different dashboard.
	/// </summary>
	virtual public void CreateDashButtons()
	{
		PhantomRect drawRect;
		PhantomRect hitRect = new PhantomRect(0.22734375f, 0.75555557f, 0.0578125f, 0.10277778f);
		drawRect = new PhantomRect(0.22734375f, 0.75555557f, 0.0578125f, 0.10277778f);
		PhantomRect uvNormal = new PhantomRect(0.0009765625f, 0f, 0.072265625f, 0.072265625f);
		PhantomRect uvMO;
		PhantomRect uvDisabled = new PhantomRect(0.0009765625f, 0.14648438f, 0.072265625f, 0.072265625f);
		uvMO = uvNormal;
		dashCollectButton = new PhantomButton(drawRect, hitRect, obderelGameInterface, uvNormal, uvMO, uvDisabled);
		dashCollectButton.AddDisabledUVRect(new PhantomRect(0.0009765625f, 0.07324219f, 0.072265625f, 0.072265625f));
		hitRect = new PhantomRect(0.29414064f, 0.75555557f, 0.0578125f, 0.10277778f);
		drawRect = new PhantomRect(0.29414064f, 0.75555557f, 0.0578125f, 0.10277778f);
		uvNormal = new PhantomRect(0.07421875f, 0f, 0.072265625f, 0.072265625f);
		uvDisabled = new PhantomRect(0.07421875f, 0.14648438f, 0.07324219f, 0.072265625f);
		uvMO = uvNormal;
		dashHelpButton = new PhantomButton(drawRect, hitRect, obderelGameInterface, uvNormal, uvMO, uvDisabled);
		// The help button opens page 0 through HandleMenuButton, while the paytable button below
		// uses HandleHelpButton, which opens the first paytable page.
		dashHelpButton.buttonEventHandler = HandleMenuButton;
		dashHelpButton.AddDisabledUVRect(new PhantomRect(0.07421875f, 0.07324219f, 0.07324219f, 0.072265625f));
		hitRect = new PhantomRect(0.35585937f, 0.75555557f, 0.0578125f, 0.10277778f);
		drawRect = new PhantomRect(0.35585937f, 0.75555557f, 0.0578125f, 0.10277778f);
		uvNormal = new PhantomRect(0.1484375f, 0f, 0.07324219f, 0.072265625f);
		uvDisabled = new PhantomRect(0.1484375f, 0.14550781f, 0.07324219f, 0.072265625f);
		uvMO = uvNormal;
		dashPaytableButton = new PhantomButton(drawRect, hitRect, obderelGameInterface, uvNormal, uvMO, uvDisabled);
		dashPaytableButton.buttonEventHandler = HandleHelpButton;
		dashPaytableButton.AddDisabledUVRect(new PhantomRect(0.1484375f, 0.07324219f, 0.07324219f, 0.072265625f));
		hitRect = new PhantomRect(0.43671876f, 0.75555557f, 0.0578125f, 0.10277778f);
		drawRect = new PhantomRect(0.43671876f, 0.75555557f, 0.0578125f, 0.10277778f);
		uvNormal = new PhantomRect(0.22265625f, 0f, 0.091796875f, 0.072265625f);
		uvDisabled = new PhantomRect(0.22265625f, 0.14648438f, 0.091796875f, 0.072265625f);
		uvMO = uvNormal;
		dashLinesButton = new PhantomButton(drawRect, hitRect, obderelGameInterface, uvNormal, uvMO, uvDisabled);
		dashLinesButton.AddDisabledUVRect(new PhantomRect(0.22265625f, 0.07324219f, 0.091796875f, 0.072265625f));
		// The lines and bet-per-line dash buttons share the handlers of the case plus buttons, so
		// each press moves the value up one step.
		dashLinesButton.buttonEventHandler = HandleSelectLinesButtonEvent;
		hitRect = new PhantomRect(0.521875f, 0.75555557f, 0.0578125f, 0.10277778f);
		drawRect = new PhantomRect(0.521875f, 0.75555557f, 0.0578125f, 0.10277778f);
		uvNormal = new PhantomRect(0.31445312f, 0f, 0.091796875f, 0.072265625f);
		uvDisabled = new PhantomRect(0.31445312f, 0.14648438f, 0.091796875f, 0.072265625f);
		uvMO = uvNormal;
		dashBetPerLineButton = new PhantomButton(drawRect, hitRect, obderelGameInterface, uvNormal, uvMO, uvDisabled);
		dashBetPerLineButton.AddDisabledUVRect(new PhantomRect(0.31445312f, 0.07324219f, 0.091796875f, 0.072265625f));
		dashBetPerLineButton.buttonEventHandler = HandleBetPerLineButtonEvent;
		hitRect = new PhantomRect(0.6390625f, 0.75555557f, 0.0578125f, 0.10277778f);
		drawRect = new PhantomRect(0.6390625f, 0.75555557f, 0.0578125f, 0.10277778f);
		uvNormal = new PhantomRect(0.40625f, 0f, 0.09375f, 0.072265625f);
		uvDisabled = new PhantomRect(0.40625f, 0.14648438f, 0.09375f, 0.072265625f);
		uvMO = uvNormal;
		dashSpinReelsButton = new PhantomButton(drawRect, hitRect, obderelGameInterface, uvNormal, uvMO, uvDisabled);
		dashSpinReelsButton.AddDisabledUVRect(new PhantomRect(0.40625f, 0.07324219f, 0.09375f, 0.072265625f));
		dashSpinReelsButton.buttonEventHandler = HandlePlayRepeatBetButtonEvent;
		hitRect = new PhantomRect(0.71953124f, 0.75555557f, 0.0578125f, 0.10277778f);
		drawRect = new PhantomRect(0.71953124f, 0.75555557f, 0.0578125f, 0.10277778f);
		uvNormal = new PhantomRect(0.5f, 0f, 0.09375f, 0.072265625f);
		uvDisabled = new PhantomRect(0.5f, 0.14648438f, 0.09375f, 0.072265625f);
		uvMO = uvNormal;
		dashMaxBetButton = new PhantomButton(drawRect, hitRect, obderelGameInterface, uvNormal, uvMO, uvDisabled);
		dashMaxBetButton.AddDisabledUVRect(new PhantomRect(0.5f, 0.07324219f, 0.09375f, 0.072265625f));
		dashMaxBetButton.buttonEventHandler = HandleMaxBetButtonEvent;
		// The change-denomination button's hit rect is taller than its draw rect (0.0667 against
		// 0.0556) and starts a little higher, so clicks just above or below the badge still count.
		// Its hover UV is the disabled UV.
		hitRect = new PhantomRect(0.3113281f, 0.6923611f, 0.03828125f, 0.06666667f);
		drawRect = new PhantomRect(0.3113281f, 0.6979167f, 0.03828125f, 0.055555556f);
		uvNormal = new PhantomRect(0.59765625f, 0.0009765625f, 0.047851562f, 0.046875f);
		uvDisabled = new PhantomRect(0.59765625f, 0.049804688f, 0.047851562f, 0.046875f);
		uvMO = uvDisabled;
		changeDenomButton = new PhantomButton(drawRect, hitRect, obderelGameInterface, uvNormal, uvMO, uvDisabled);
        changeDenomButton.buttonEventHandler = HandleChangeDenomButton;
    }
	
	/// <summary>
	/// The two samples start empty; SetAllReelsToSpin and PlayPayingOutSound load the actual sound
	/// each time, and UpdateSpinningReelsState and StopCreditCounterLoop need these objects to
	/// exist.
	/// </summary>
	override public void InitSounds()
	{
		base.InitSounds();
		spinMusic = new PhantomSample();
		payoutMusic = new PhantomSample();
	}

	/// <summary>
	/// The case is drawn before the base plate layer, so anything the base draws lands on top of
	/// it.
	/// </summary>
	override public void RenderReelPlateLayer()
	{
		// slot case drawable so that the reels are visible
		slotCaseDrawable.DrawMid(0.5f, 0.5f);
		base.RenderReelPlateLayer();
	}
	
	override public void RenderGameLogoAndInfoBanners()
	{
		base.RenderGameLogoAndInfoBanners();
	}

	override public void UpdateSlot()
	{
		base.UpdateSlot();
	}

	override public void RenderSlotCaseButtons()
	{
		// Buttons take input and change enabled state only while the reels are shown. They are
		// still drawn under the paychart overlay, but clicks there do not reach them.
		if(m_eRenderState == RenderStates.SHOWING_REELS)
		{
        	collectButton.Update();
        	linesPlayedMinusButton.Update();
        	linesPlayedPlusButton.Update();
        	creditsPerLineMinusButton.Update();
        	creditsPerLinePlusButton.Update();
        	
        	dashCollectButton.Update();
    		// Each dashboard button is re-enabled or disabled every frame by the same
    		// OkToFireBetOneCredit test. The case buttons and maxBetRepeatBetPlayButton get no
    		// SetEnabled call here.
    		dashHelpButton.SetEnabled(OkToFireBetOneCredit());
    		dashHelpButton.Update();
    		dashPaytableButton.SetEnabled(OkToFireBetOneCredit());
    		dashPaytableButton.Update();
    		dashLinesButton.SetEnabled(OkToFireBetOneCredit());
    		dashLinesButton.Update();
    		dashBetPerLineButton.SetEnabled(OkToFireBetOneCredit());
    		dashBetPerLineButton.Update();
    		dashSpinReelsButton.SetEnabled(OkToFireBetOneCredit());
    		dashSpinReelsButton.Update();
    		dashMaxBetButton.SetEnabled(OkToFireBetOneCredit());
    		dashMaxBetButton.Update();
    		changeDenomButton.SetEnabled(OkToFireBetOneCredit());
    		changeDenomButton.Update();
    		maxBetRepeatBetPlayButton.Update();
		}
		collectButton.Draw();
        linesPlayedMinusButton.Draw();
        linesPlayedPlusButton.Draw();
        // The readouts are reset from the live bet fields every frame, so no handler has to
        // refresh them after a change.
        obderelLinesPlayedText.SetText(m_iPaylinesBetCount.ToString());
        obderelLinesPlayedText.Draw();
        creditsPerLineMinusButton.Draw();
        creditsPerLinePlusButton.Draw();
        obderelCreditsPerLineText.SetText(m_iBetPerLine.ToString());
        obderelCreditsPerLineText.Draw();
        
        dashCollectButton.Draw();
    	dashHelpButton.Draw();
    	dashPaytableButton.Draw();
    	dashLinesButton.Draw();
    	dashBetPerLineButton.Draw();
    	dashSpinReelsButton.Draw();
    	dashMaxBetButton.Draw();
    	changeDenomButton.Draw();
        
        maxBetRepeatBetPlayButton.Draw();
	}
	
	override public void RenderCreditAndBetInformation()
	{
		creditsText.SetText(m_iCredits.ToString());
		creditsText.Draw();
		linesText.SetText(m_iPaylinesBetCount.ToString());
		linesText.Draw();
		lineBetText.SetText(m_iBetPerLine.ToString());
		lineBetText.Draw();
		// The total bet is per-line bet times lines, so 5 credits on 20 lines shows 100.
		betText.SetText((m_iBetPerLine*m_iPaylinesBetCount).ToString());
		betText.Draw();
		string textToUse;
		// During free spins the win meter shows the running free-spin total rather than the win of
		// a single spin.
		if(m_bDoingFreeSpins == false)
		{
			textToUse = m_iWinAmount.ToString();
		}
		else
		{
			textToUse = m_i64FreeSpinWinAmount.ToString();
		}
		winText.SetText(textToUse);
		winText.Draw();
	}
	
	override public void RenderDashboardInformationText()
	{
		{
			int i;
			// The bound of 17 matches the three parallel denomination arrays. When the current
			// denomination has no entry, the loop ends without drawing a badge.
			for(i = 0; i < 17; i++)
			{
				if(m_eCurrentDenomination == denomValues[i])
				{
					obderelGameInterface.Draw(denomDrawRects[i], denomUVRects[i]);
					break;
				}
			}
		}
	}
	
	override public void RenderGameOverlay()
	{
		base.RenderGameOverlay();
		// The spray's Update runs inside rendering, so the particles advance only on frames where
		// the overlay is drawn and a big win is active.
		if(bShowingBigWin)
		{
			pCoinSpray.Update();
			pCoinSpray.Draw();
		}
	}
	
	override public void RenderPaylineLayer()
	{
		// While bets are placed with solid paylines on, only the highest bet line is drawn: with 7
		// lines bet, payline index 6 is drawn. With no lines bet, nothing is drawn.
		if(m_bShowingSolidPaylines && m_eGameState == GameStates.PLACING_BETS)
		{
			if(m_iPaylinesBetCount > 0)
			{
				paylineRenderer.DrawPayline(m_iPaylinesBetCount-1, 0, 0, true);	
			}
		}
		else if(m_eGameState == GameStates.SHOWING_PAYOUTS)
		{
			// While payouts are shown, only the winning line at the current index is drawn. A
			// symbol combo draws the whole payline with its count and credits, and scatter or
			// specific-symbol wins draw a paybox on each listed symbol.
			if(m_iCurrentWinningLineIndex >= 0 && currentWinningLines.Size() > 0)
			{
				WinningLineInfo currentWinningLine = currentWinningLines[m_iCurrentWinningLineIndex];
                //symbol combo win
				if(currentWinningLine.winningLineType == WinningLineTypes.SYMBOL_COMBO)
				{
					paylineRenderer.DrawPayline(currentWinningLine.paylineIndex, currentWinningLine.winningSymbolCount, currentWinningLine.creditsWon, false);
				}
				//scatter or specific symbols
				else if(currentWinningLine.winningLineType == WinningLineTypes.SPECIFIC_SYMBOLS || currentWinningLine.winningLineType == WinningLineTypes.SCATTERED)
				{
					int i;
					for(i = 0; i < currentWinningLine.symbolsOfInterest.Size(); i++)
					{
						SlotSymbolPosition symbolPosition = currentWinningLine.symbolsOfInterest[i];
						paylineRenderer.DrawPaybox(symbolPosition.reel, symbolPosition.row, currentWinningLine.creditsWon, currentWinningLine.payboxColor);
					}
				}
			}
	
		}
		//bonus game sequence start
		else if(m_eGameState == GameStates.SHOWING_FREE_SPINS_TRIGGERED || m_eGameState == GameStates.SHOWING_BONUS_TRIGGERED)
		{
			// While a bonus or free-spin trigger is shown, only the first winning line is used,
			// and only when it is a specific-symbols win.
			if(currentWinningLines.Size() > 0)
			{
				WinningLineInfo currentWinningLine = currentWinningLines[0];
				if(currentWinningLine.winningLineType == WinningLineTypes.SPECIFIC_SYMBOLS)
				{
					int i;
					for(i = 0; i < currentWinningLine.symbolsOfInterest.Size(); i++)
					{
						SlotSymbolPosition symbolPosition = currentWinningLine.symbolsOfInterest[i];
						paylineRenderer.DrawPaybox(symbolPosition.reel, symbolPosition.row, currentWinningLine.creditsWon, currentWinningLine.payboxColor);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Centres a box 25/800 wide and 40/720 tall on the payline's anchor. For payline 0 at
	/// (0.209375, 0.3875) this gives x 0.19375, y about 0.3597, width 0.03125 and height about
	/// 0.0556. An index outside 0 to 19 throws.
	/// </summary>
	public virtual PhantomRect GetSkittleDrawRect(int payline)
	{
		float width = (25.0f / 800.0f);
		float height = (40.0f / 720.0f);
		PhantomRect returnVal = new PhantomRect(obderel20LineSkittleDrawCoords[payline].x - width/2.0f, obderel20LineSkittleDrawCoords[payline].y - height/2.0f, width, height);
		return returnVal;
	}
	
	/// <summary>
	/// Paylines below m_iPaylinesBetCount draw their active sprite with the per-line bet on top;
	/// the rest draw the inactive sprite with no number. The count must stay between 0 and 20,
	/// since both loops index 20-entry arrays.
	/// </summary>
	override public void RenderSkittles()
	{
		PhantomRect skittleDrawRect;
		{
			int i;
			for(i = 0; i < m_iPaylinesBetCount; i++)
			{
				skittleDrawRect = GetSkittleDrawRect(i);
				obderelGameInterface.Draw(skittleDrawRect, obderel20LineSkittleUVRects[i*2]);
				skittlesText[i].SetText(m_iBetPerLine.ToString());
				skittlesText[i].Draw();
			}
		}
		{
			int i;
			for(i = m_iPaylinesBetCount; i < 20; i++)
			{
				skittleDrawRect = GetSkittleDrawRect(i);
				obderelGameInterface.Draw(skittleDrawRect, obderel20LineSkittleUVRects[(i*2)+1]);
				// An inactive skittle's text is emptied and not drawn.
				skittlesText[i].SetText(string.Empty);
			}
		}
	}
	
	public void StartFiveOfAKindAnim()
	{	
	}
	override public void HandleInput()
	{
		PhantomPoint mousePosition = PhantomUtil.GetCurrentMouseCoord();
		// Cheat input is read every frame before the render state is checked.
		HandleCheatInput();
		// The checks form a priority chain: bonus input first, then paychart navigation, then free
		// spins, then collecting remaining credits. Only the first branch that matches runs.
		if(m_eRenderState == RenderStates.SHOWING_BONUS)
		{
			HandleBonusInput();	
		}
		else if(m_eRenderState == RenderStates.SHOWING_PAYCHARTS)
		{
			// These clicks test the navigation rects nextPaychartRect, previousPaychartRect and
			// closePaychartRect. RenderPaycharts also fires the same actions from its own button
			// rects.
			if(Input.GetMouseButtonUp(0))
			{
				if(PhantomUtil.IsPointInRect(mousePosition, nextPaychartRect))
				{
					FireAction(SlotActions.SHOW_NEXT_PAYCHART);
				}
				else if(PhantomUtil.IsPointInRect(mousePosition, previousPaychartRect))
				{
					FireAction(SlotActions.SHOW_PREVIOUS_PAYCHART);
				}
				else if(PhantomUtil.IsPointInRect(mousePosition, closePaychartRect))
				{
					FireAction(SlotActions.CLOSE_PAYCHARTS);
				}
			}
		}
		else if(m_bDoingFreeSpins == true)
		{
			// During free spins, a mouse release anywhere fires the next spin.
			if(Input.GetMouseButtonUp(0) == true)
			{
				FireAction(SlotActions.PLAY_REPEAT_BET);
			}
		}
		else if(m_eRenderState == RenderStates.SHOWING_REELS)
		{
			if(NeedToAwardRemainingCredits() == true)
			{
				if(Input.GetMouseButtonUp(0))
				{
					AwardRemainingCredits();
				}
			}
		}
	}
	
	override public void UpdatePayingOutState()
	{
		// This runs at most one tick per 50 ms and moves one credit from the pending payout into
		// both the win and the credit meters. A 40-credit win takes about 2 seconds, or longer at
		// low frame rates, since ticks only happen on updates.
		if(PhantomUtil.PhantomGetTimeMS() - m_fCreditPaidOutTimer > 50.0f)
		{
			if(m_i64CreditsToPayout > 0)
			{
				int creditsToAdd = 1;
				if(m_i64CreditsToPayout >= creditsToAdd)
				{
					m_iWinAmount += creditsToAdd;
					m_iCredits += creditsToAdd;
					m_i64CreditsToPayout -= creditsToAdd;
				}
				else
				{
					m_iWinAmount += m_i64CreditsToPayout;
					m_iCredits += creditsToAdd;
					m_i64CreditsToPayout = 0;
				}
				// The state timer is reset on every credit, so the time the base class measures
				// starts from the last credit counted.
				m_fStateUpdateTimer = PhantomUtil.PhantomGetTimeMS();
			}
			else
			{
				// Once nothing is left to pay, the payout music fades. The state timer keeps being
				// reset until every winning line has been shown, and the payout status is checked
				// only when the base class has asked for it.
				bShowingWinAnimation = false;
				StopCreditCounterLoop();
				if(m_bShownAllWinningPaylines == false)
				{
					m_fStateUpdateTimer = PhantomUtil.PhantomGetTimeMS();
				}
				if(m_bNeedToCheckPayoutStatus == true)
				{
					CheckPayoutStatus();
				}
			}
			// Refreshed on every tick, whether or not a credit moved, so ticks stay at least 50 ms
			// apart.
			m_fCreditPaidOutTimer = PhantomUtil.PhantomGetTimeMS();
		}
	}
	
	override public void UpdateFreeSpinsPayingOutState()
	{
		// Same counting as UpdatePayingOutState, but faster at one credit per 15 ms. Credits go to
		// the win meter and the free-spin total instead of the credit meter.
		if(PhantomUtil.PhantomGetTimeMS() - m_fCreditPaidOutTimer > 15.0f)
		{
			if(m_i64CreditsToPayout > 0)
			{
				int creditsToAdd = 1;
				if(m_i64CreditsToPayout >= creditsToAdd)
				{
					m_iWinAmount += creditsToAdd;
					m_i64FreeSpinWinAmount += creditsToAdd;
					m_i64CreditsToPayout -= creditsToAdd;
				}
				else
				{
					m_iWinAmount += m_i64CreditsToPayout;
					m_i64FreeSpinWinAmount += creditsToAdd;
					m_i64CreditsToPayout = 0;
				}
				m_fStateUpdateTimer = PhantomUtil.PhantomGetTimeMS();
			}
			else
			{
				bShowingWinAnimation = false;
				StopCreditCounterLoop();
				// While not every winning line has been shown, this reset makes the 2000 ms test
				// below fail, so CheckPayoutStatus waits until all lines have been shown and then
				// 2 seconds have passed.
				if(m_bShownAllWinningPaylines == false)
				{
					m_fStateUpdateTimer = PhantomUtil.PhantomGetTimeMS();
				}
				if(PhantomUtil.PhantomGetTimeMS() - m_fStateUpdateTimer > 2000.0f)
				{
					CheckPayoutStatus();
				}
			}
			m_fCreditPaidOutTimer = PhantomUtil.PhantomGetTimeMS();
		}
	}
	
	/// <summary>
	/// This is a swap sort. Each slot i ends up holding the line that beats all later ones, and
	/// winningLine follows the new occupant of slot i, so later comparisons use it.
	/// </summary>
	override public void ReSortWinningLines()
	{
		int i, j;
		for(i = 0; i < currentWinningLines.Size()-1; i++)
		{
			WinningLineInfo winningLine = currentWinningLines[i];
			for(j = i+1; j < currentWinningLines.Size(); j++)
			{
				WinningLineInfo compareWinningLine = currentWinningLines[j];
				// Because && binds tighter than ||, the test reads as A or (B and C). A: a line
				// with index 20 or more comes before one below 20. B: both are in the same block
				// of 20. C: more credits first, and on equal credits the lower first symbol type
				// first. For example, a line at index 22 paying 10 goes ahead of a line at index 3
				// paying 50.
				if((compareWinningLine.paylineIndex >= 20 && winningLine.paylineIndex < 20) || ((winningLine.paylineIndex / 20) == (compareWinningLine.paylineIndex / 20)) && (compareWinningLine.creditsWon > winningLine.creditsWon  || (compareWinningLine.creditsWon == winningLine.creditsWon && compareWinningLine.winningSymbolTypes[0] < winningLine.winningSymbolTypes[0])))
				{
					currentWinningLines[i] = compareWinningLine;
					currentWinningLines[j] = winningLine;
					winningLine = compareWinningLine;
				}
			}
		}
	}
	
	override public void SetSlotToPayout(bool bDoPaylinePayouts, bool bDoScatterPayouts)
	{
		base.SetSlotToPayout(bDoPaylinePayouts, bDoScatterPayouts);

		// A big win is any total above 100 times the whole bet. At 5 per line on 20 lines (a bet
		// of 100), it takes more than 10000. With a bet of 0, any positive win counts.
		int totalWinAmount = GetTotalWinAmount();
		if(totalWinAmount > 100 * m_iBetPerLine * m_iPaylinesBetCount)
		{
			bShowingBigWin = true;
            pCoinSpray.QueueStartAnimation(PhantomUtil.PhantomGetTimeMS());
		}
	}

	public void HandleIncreaseBetButton(ButtonEvent e)
	{
		// The bet steps through fixed presets of 5 per line on 1, 5, 20, 25 and 30 lines, giving
		// totals of 5, 25, 100, 125 and 150; the last two are held to the game's own number of
		// lines (20 here, so 100 stays the most). A bet of 150 or more is left unchanged.
		int betAmount = m_iBetPerLine * m_iPaylinesBetCount;
		if(betAmount < 5)
		{
			m_iBetPerLine = 5;
			m_iPaylinesBetCount = 1;
		}
		else if(betAmount < 25)
		{
			m_iBetPerLine = 5;
			m_iPaylinesBetCount = 5;
		}
		else if(betAmount < 100)
		{
			m_iBetPerLine = 5;
			m_iPaylinesBetCount = 20;
		}
		else if(betAmount < 125)
		{
			m_iBetPerLine = 5;
			m_iPaylinesBetCount = System.Math.Min(25, m_iNumberOfPaylines);
		}
		else if(betAmount < 150)
		{
			m_iBetPerLine = 5;
			m_iPaylinesBetCount = System.Math.Min(30, m_iNumberOfPaylines);
		}
	}
	
	public void HandleDecreaseBetButton(ButtonEvent e)
	{
		// This is the reverse of the preset ladder. Any total of 5 or less is left unchanged, and
		// any total above 125 drops to 125 however large it is (to 100 on a 20-line game).
		int betAmount = m_iBetPerLine * m_iPaylinesBetCount;
		if(betAmount > 125)
		{
			m_iBetPerLine = 5;
			m_iPaylinesBetCount = System.Math.Min(25, m_iNumberOfPaylines);
		}
		else if(betAmount > 100)
		{
			m_iBetPerLine = 5;
			m_iPaylinesBetCount = 20;
		}
		else if(betAmount > 25)
		{
			m_iBetPerLine = 5;
			m_iPaylinesBetCount = 5;
		}
		else if(betAmount > 5)
		{
			m_iBetPerLine = 5;
			m_iPaylinesBetCount = 1;
		}
	}
	
	/// <summary>
	/// Like HandleHelpButton, this sets the start page to the first paytable page (index
	/// m_iNumberOfHelpScreens, which is 5 here) before firing SHOW_PAYCHART.
	/// </summary>
	public void HandleChangeDenomButton (ButtonEvent e)
	{
		m_iNextPaychartToShow = m_iNumberOfHelpScreens;
		FireAction(SlotActions.SHOW_PAYCHART);
	}
	
	public void HandleMenuButton(ButtonEvent e)
	{
		// Page 0 is the first help screen.
		m_iNextPaychartToShow = 0;
		FireAction(SlotActions.SHOW_PAYCHART);
	}
	
	public void HandleHelpButton(ButtonEvent e)
	{
		m_iNextPaychartToShow = m_iNumberOfHelpScreens;
		FireAction(SlotActions.SHOW_PAYCHART);
	}
	
	/// <summary>
	/// Stepping back from the first paytable page lands on the last help index (4 here), which
	/// closes the paycharts instead of showing help, so back never crosses from paytable into help.
	/// Going below 0 also closes them. Both cases reset the index to 0.
	/// </summary>
	override public void DoShowPreviousPaychart()
	{
		m_iCurrentPaychartIndex -= 1;
		if(m_iCurrentPaychartIndex < 0 || m_iCurrentPaychartIndex == (m_iNumberOfHelpScreens-1))
		{
			m_iCurrentPaychartIndex = 0;
			DoClosePaycharts();
		}
	}
	
	override public void DoShowNextPaychart()
	{
		// When paycharts are closed, this opens them at the page the caller stored in
		// m_iNextPaychartToShow and does not move past it.
		if(m_eRenderState != RenderStates.SHOWING_PAYCHARTS)
		{
			m_eRenderState = RenderStates.SHOWING_PAYCHARTS;
			m_iCurrentPaychartIndex = m_iNextPaychartToShow;
		}
		else
		{
			m_iCurrentPaychartIndex += 1;
			// The index is clamped at the last page. With 7 paytable pages and 5 help screens, 12
			// pages in all, a step from 11 stays at 11.
			if(m_iCurrentPaychartIndex >= (m_iNumberOfPaycharts+m_iNumberOfHelpScreens))
			{
				m_iCurrentPaychartIndex = (m_iNumberOfPaycharts+m_iNumberOfHelpScreens)-1;
			}
			else if(m_iCurrentPaychartIndex == m_iNumberOfHelpScreens)
			{
				m_iCurrentPaychartIndex = m_iNumberOfHelpScreens-1;
			}
		}
	}
	
	override public void DoBetOnePayline()
	{
		// The base call runs first, so the sound is chosen from the updated line count.
		base.DoBetOnePayline();
		if(m_pLineBetSound == null)
		{
			m_pLineBetSound = new PhantomSample();
		}
		// Line counts are zero-padded to two digits: 7 lines loads "selectLines07" and 12 loads
		// "selectLines12". The sample is created on first use and shared with DoBetOneLessPayline.
		if(m_iPaylinesBetCount < 10)
		{
			m_pLineBetSound.LoadSound("selectLines0"+m_iPaylinesBetCount);
		}
		else
		{
			m_pLineBetSound.LoadSound("selectLines"+m_iPaylinesBetCount);
		}
		m_pLineBetSound.Play();
	}
	
	override public void DoBetOneLessPayline()
	{
		base.DoBetOneLessPayline();
		if(m_pLineBetSound == null)
		{
			m_pLineBetSound = new PhantomSample();
		}
		if(m_iPaylinesBetCount < 10)
		{
			m_pLineBetSound.LoadSound("selectLines0"+m_iPaylinesBetCount);
		}
		else
		{
			m_pLineBetSound.LoadSound("selectLines"+m_iPaylinesBetCount);
		}
		m_pLineBetSound.Play();
	}
	
	override public void DoBetOneCredit()
	{
		base.DoBetOneCredit();
		if(m_pBetPerLineSound == null)
		{
			m_pBetPerLineSound = new PhantomSample();
		}
		// A "0" is always placed before the per-line bet, so 3 loads "betPerLine03" and 10 loads
		// "betPerLine010".
		m_pBetPerLineSound.LoadSound("betPerLine0"+m_iBetPerLine);
		m_pBetPerLineSound.Play();
	}
	
	override public void DoBetOneLessCredit()
	{
		base.DoBetOneLessCredit();
		if(m_pBetPerLineSound == null)
		{
			m_pBetPerLineSound = new PhantomSample();
		}
		m_pBetPerLineSound.LoadSound("betPerLine0"+m_iBetPerLine);
		m_pBetPerLineSound.Play();
	}

	override public void UpdateSpinningReelsState()
	{
		// This runs after the base update, so it sees reel state after that update. It asks for a
		// 200 ms fade on every update once all five reels have stopped.
		base.UpdateSpinningReelsState();
		int i;
		bool reelIsSpinning = false;
		for(i = 0; i < 5; i++)
		{
			if(slotReels[i].IsSpinning() == true)
			{
				reelIsSpinning = true;
			}
		}
		if(reelIsSpinning == false)
		{
			spinMusic.SetFadeOut(200.0f);
		}
	}

	override public void SetAllReelsToSpin()
	{
		base.SetAllReelsToSpin();
		// The previous spin sound is stopped before the new one is loaded. Unity's int
		// Random.Range excludes its maximum, so this picks "RQreelspin1" through "RQreelspin11".
		spinMusic.Stop();
		spinMusic.LoadSound("RQreelspin"+Random.Range(1, 12));
		spinMusic.Play();
	}

	override public void PlayPayingOutSound()
	{
		// The first threshold the total exceeds picks the sound: 200 credits is above 150, so it
		// plays bang7 or bang8, and exactly 3000 is not above 3000, so it plays bang18. The random
		// ranges exclude their maximum, so each lower band chooses between two sounds.
		int totalWinAmount = GetTotalWinAmount();
		if(totalWinAmount > 3000)
		{
			payoutMusic.LoadSound("bang19");
		}
		else if(totalWinAmount > 2400)
		{
			payoutMusic.LoadSound("bang18");
		}
		else if(totalWinAmount > 1800)
		{
			payoutMusic.LoadSound("bang17");
		}
		else if(totalWinAmount > 1500)
		{
			payoutMusic.LoadSound("bang16");
		}
		else if(totalWinAmount > 1100)
		{
			payoutMusic.LoadSound("bang15");
		}
		else if(totalWinAmount > 600)
		{
			payoutMusic.LoadSound("bang14");
		}
		else if(totalWinAmount > 500)
		{
			payoutMusic.LoadSound("bang13");
		}
		else if(totalWinAmount > 400)
		{
			payoutMusic.LoadSound("bang12");
		}
		else if(totalWinAmount > 300)
		{
			payoutMusic.LoadSound("bang11");
		}
		else if(totalWinAmount > 250)
		{
			payoutMusic.LoadSound("bang"+Random.Range(9, 11));
		}
		else if(totalWinAmount > 150)
		{
			payoutMusic.LoadSound("bang"+Random.Range(7, 9));
		}
		else if(totalWinAmount > 120)
		{
			payoutMusic.LoadSound("bang"+Random.Range(5, 7));
		}
		else if(totalWinAmount > 60)
		{
			payoutMusic.LoadSound("bang"+Random.Range(3, 5));
		}
		else
		{
			payoutMusic.LoadSound("bang"+Random.Range(1, 3));
		}
		payoutMusic.Play();
	}

	/// <summary>
	/// Called by both payout states once the pending credits reach zero; it fades the payout sound
	/// over 200 ms instead of cutting it off.
	/// </summary>
	override public void StopCreditCounterLoop()
	{
		payoutMusic.SetFadeOut(200.0f);
	}
	override public void DoClosePaycharts()
	{
		// Closing also resets the index to 0, so a later open depends on m_iNextPaychartToShow,
		// not on the last page shown.
		m_eRenderState = RenderStates.SHOWING_REELS;
		m_iCurrentPaychartIndex = 0;
	}

	override public void InitSymbolPays ()
	{
		base.InitSymbolPays ();
	}
	
	override public void RenderPaylineOverlayLayer()
	{
		base.RenderPaylineOverlayLayer();
	}
	
	override public void Draw()
	{
		// All text objects are updated once per frame before any of them is drawn.
		PhantomText.UpdateAllObjects();
		// The bonus round replaces the whole reel scene. Paycharts are drawn after either one, so
		// they always sit on top.
		if(m_eRenderState == RenderStates.SHOWING_BONUS)
		{
			RenderBonusRound();
		}
		else
		{
			// The order sets the stacking: the case first, then buttons and symbols, then
			// paylines, meters, skittles and finally the overlay with the coin spray. Moving a
			// call changes what covers what.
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
	
	override public void RenderPaycharts()
	{
		// Help screens take indexes 0 to m_iNumberOfHelpScreens-1. Paytable images follow in seven
		// fixed slots, payglass1 to payglass7, and any index past those draws no page.
		if(m_iCurrentPaychartIndex < m_iNumberOfHelpScreens)
		{
			// Only five help drawables exist. Any help index of 5 or more draws nothing here even
			// if m_iNumberOfHelpScreens is raised.
			// Each help drawable exists only when its texture is assigned in Awake; a page whose
			// texture was left empty draws nothing.
			if(m_iCurrentPaychartIndex == 0 && helpScreen1Drawable != null)
			{
				helpScreen1Drawable.Draw(paychartDrawRect);
			}
			else if(m_iCurrentPaychartIndex == 1 && helpScreen2Drawable != null)
			{
				helpScreen2Drawable.Draw(paychartDrawRect);
			}
			else if(m_iCurrentPaychartIndex == 2 && helpScreen3Drawable != null)
			{
				helpScreen3Drawable.Draw(paychartDrawRect);
			}
			else if(m_iCurrentPaychartIndex == 3 && helpScreen4Drawable != null)
			{
				helpScreen4Drawable.Draw(paychartDrawRect);
			}
			else if(m_iCurrentPaychartIndex == 4 && helpScreen5Drawable != null)
			{
				helpScreen5Drawable.Draw(paychartDrawRect);
			}
		}
		else if(m_iCurrentPaychartIndex == (m_iNumberOfHelpScreens))
		{
			payglass1Drawable.Draw(paychartDrawRect);
		}
		else if(m_iCurrentPaychartIndex == (m_iNumberOfHelpScreens+1))
		{
			payglass2Drawable.Draw(paychartDrawRect);
		}
		else if(m_iCurrentPaychartIndex == (m_iNumberOfHelpScreens+2))
		{
			payglass3Drawable.Draw(paychartDrawRect);
		}
		else if(m_iCurrentPaychartIndex == (m_iNumberOfHelpScreens+3))
		{
			payglass4Drawable.Draw(paychartDrawRect);
		}
		else if(m_iCurrentPaychartIndex == (m_iNumberOfHelpScreens+4))
		{
			payglass5Drawable.Draw(paychartDrawRect);
		}
		else if(m_iCurrentPaychartIndex == (m_iNumberOfHelpScreens+5))
		{
			payglass6Drawable.Draw(paychartDrawRect);
		}
		else if(m_iCurrentPaychartIndex == (m_iNumberOfHelpScreens+6))
		{
			payglass7Drawable.Draw(paychartDrawRect);
		}
		// The three navigation buttons are drawn whatever the page, and their draw rects also act
		// as click areas. The else-if chain lets one mouse release fire at most one action.
		PhantomPoint mousePosition = PhantomUtil.GetCurrentMouseCoord();
		paychartButtonPanelDrawable.Draw(paychartPrevButtonMODrawRect, paychartPrevButtonMOUVRect);
		paychartButtonPanelDrawable.Draw(paychartReturnButtonMODrawRect, paychartReturnButtonMOUVRect);
		paychartButtonPanelDrawable.Draw(paychartNextButtonMODrawRect, paychartNextButtonMOUVRect);
		if(paychartPrevButtonMODrawRect.Contains(mousePosition))
		{
			if(Input.GetMouseButtonUp(0))
			{
				FireAction(SlotActions.SHOW_PREVIOUS_PAYCHART);
			}
		}
		else if(paychartReturnButtonMODrawRect.Contains(mousePosition))
		{
			if(Input.GetMouseButtonUp(0))
			{
				FireAction(SlotActions.CLOSE_PAYCHARTS);
			}
		}
		else if(paychartNextButtonMODrawRect.Contains(mousePosition))
		{
			if(Input.GetMouseButtonUp(0))
			{
				FireAction(SlotActions.SHOW_NEXT_PAYCHART);
			}
		}
	}



	override public void PreSpinCleanUp()
	{
		base.PreSpinCleanUp();

		// Clears the big-win flag and queues the spray to stop, so a new spin never starts with
		// coins still flying from the last one.
		bShowingBigWin = false;
        pCoinSpray.QueueStopAnimation(PhantomUtil.PhantomGetTimeMS());
	}

    override public void RenderSymbolAnimation(int symbolType, int reel, int row)
    {
        // Symbol alpha comes from the reel's fade: elapsed over length. For example, 100 ms into a
        // 400 ms fade gives 0.25 fading in and 0.75 fading out.
        RenderTransform renderOffset = new RenderTransform();
        //fade animation settings
        if (slotReels[reel].iFadeState == ReelFadeStates.FADE_IN)
        {
            renderOffset.color.a = (PhantomUtil.PhantomGetTimeMS() - slotReels[reel].fFadeTimer) / slotReels[reel].fFadeLength;
        }
        else if (slotReels[reel].iFadeState == ReelFadeStates.FADE_OUT)
        {
            renderOffset.color.a = 1.0f - ((PhantomUtil.PhantomGetTimeMS() - slotReels[reel].fFadeTimer) / slotReels[reel].fFadeLength);
        }
        else
        {
            renderOffset.color.a = 1.0f;
        }
        // The clamp keeps alpha between 0 and 1 once the fade has run past its length. With a zero
        // length and positive elapsed time, the ratio becomes infinite and clamps to 1 when fading
        // in or 0 when fading out.
        if (renderOffset.color.a > 1.0f)
        {
            renderOffset.color.a = 1.0f;
        }
        else if (renderOffset.color.a < 0.0f)
        {
            renderOffset.color.a = 0.0f;
        }

        PhantomPoint symbolPos = SlotUtilityFunctions.GetSymbolMidPosition(reel, row, m_eSlotType);
        float xCoord = symbolPos.x;
        // Adding the reel's current y offset makes the animated symbol move with the reel instead
        // of staying at the row's rest position.
        float yCoord = symbolPos.y + slotReels[reel].fCurrentYOffset;
        animatingSymbols[symbolType].DrawMid(xCoord, yCoord, renderOffset);

    }

    override public void SetAllWinningSymbolsToAnimate()
    {
        // Every symbol is set idle first, so only the current winning line's symbols animate. A
        // negative index leaves them all idle.
        SetAllSymbolsState(SymbolStates.IDLE);
        if (m_iCurrentWinningLineIndex >= 0)
        {
            int i, row;
            SlotSymbolPosition symbolPosition;

            WinningLineInfo currentWinningLine = currentWinningLines[m_iCurrentWinningLineIndex];

            //symbol combo win
            if (currentWinningLine.winningLineType == WinningLineTypes.SYMBOL_COMBO)
            {

                for (i = 0; i < currentWinningLine.winningSymbolCount; i++)
                {
                    // if this is a reverse 5 line we need to swap : 5,4,3,2,1 -> 1,2,3,4,5
                    int reel = (i);
                    // Paylines at index 20 and above are read from the right. A 3-symbol win on
                    // such a line animates reels 4, 3 and 2, each on the row that the payline
                    // shape gives for that reel.
                    if (currentWinningLine.paylineIndex >= 20) {
                        reel = (4 - i);
                    }

                    row = SlotUtilityFunctions.GetPaylineShape(currentWinningLine.paylineIndex, m_eSlotType).paylineIndexes[reel];
                    slotReels[reel].SetSymbolToAnimate(row);
                }

            }
            //scatter or specific symbols
            else if (currentWinningLine.winningLineType == WinningLineTypes.SPECIFIC_SYMBOLS || currentWinningLine.winningLineType == WinningLineTypes.SCATTERED)
            {
                // Scatter and specific-symbol wins list their own positions, so each listed reel
                // and row is animated directly without a payline shape.
                for (int j = 0; j < currentWinningLine.symbolsOfInterest.Size(); j++)
                {
                    symbolPosition = currentWinningLine.symbolsOfInterest[j];
                    slotReels[symbolPosition.reel].SetSymbolToAnimate(symbolPosition.row);
                }

            }

        }
    }

    override public void AdvanceWinningLines()
    {
        int oldWinningLineIndex = m_iCurrentWinningLineIndex;
        // Passing the last winning line wraps back to 0 and records that every line has been
        // shown, which the payout states check.
        if ((++m_iCurrentWinningLineIndex) >= currentWinningLines.Size())
        {
            m_iCurrentWinningLineIndex = 0;
            m_bShownAllWinningPaylines = true;
        }
        // With only one winning line, the wrap lands on the same index, so m_bChangedPaylines is
        // not set.
        if (m_iCurrentWinningLineIndex != oldWinningLineIndex)
        {
            m_bChangedPaylines = true;
        }

        // The renderer's change time is stamped, and then the animations are reset to the new line
        // and restarted.
        paylineRenderer.SetLastPaylineChangedTime();

        SetAllWinningSymbolsToAnimate();
        RestartSymbolAnimations();
    }
    /// <summary>
    /// Builds a system with one emitter, set up through the last emitter index right after
    /// CreateEmitter. It emits 150 particles per unit time at x 0.5, y 0.77 across a 0.205-wide
    /// strip, and each particle lives 2000 to 3000.
    /// </summary>
    public PhantomParticleSystem CreateCoinSprayParticleSystem()
    {
        PhantomParticleSystem p1 = new PhantomParticleSystem();
        p1.CreateEmitter();
        p1.emitters[p1.emitters.Size() - 1].particlePrefab = prefab_CoinSpray;
        p1.emitters[p1.emitters.Size() - 1].emitterName = "CoinSpray";
        p1.emitters[p1.emitters.Size() - 1].particleWidthPixels = 64.0f;
        p1.emitters[p1.emitters.Size() - 1].particleHeightPixels = 64.0f;
        p1.emitters[p1.emitters.Size() - 1].emitterStartTime = 14297454.0f;
        p1.emitters[p1.emitters.Size() - 1].emitterStartTimeOffset = 0.0f;
        p1.emitters[p1.emitters.Size() - 1].emissionDuration = 32000000000.0f;
        p1.emitters[p1.emitters.Size() - 1].emissionRate = 150.0f;
        p1.emitters[p1.emitters.Size() - 1].emitterLocation = new PhantomPoint();
        p1.emitters[p1.emitters.Size() - 1].emitterLocation.x = 0.5f;
        p1.emitters[p1.emitters.Size() - 1].emitterLocation.y = 0.77f;
        p1.emitters[p1.emitters.Size() - 1].bEmitterActive = true;
        p1.emitters[p1.emitters.Size() - 1].emitterQuota = 150.0f;
        p1.emitters[p1.emitters.Size() - 1].lastEmissionTime = 14300626.0f;
        p1.emitters[p1.emitters.Size() - 1].emitterType = 2;
        p1.emitters[p1.emitters.Size() - 1].emitterCircleRadius = 0.0f;
        p1.emitters[p1.emitters.Size() - 1].emitterRectWidth = 0.205f;
        p1.emitters[p1.emitters.Size() - 1].emitterRectHeight = 0.0f;
        p1.emitters[p1.emitters.Size() - 1].emitterTolerance = 0.0f;
        p1.emitters[p1.emitters.Size() - 1].bAdditive = false;
        p1.emitters[p1.emitters.Size() - 1].bReverse = false;
        p1.emitters[p1.emitters.Size() - 1].particleLifetimeMin = 2000.0f;
        p1.emitters[p1.emitters.Size() - 1].particleLifetimeMax = 3000.0f;
        p1.emitters[p1.emitters.Size() - 1].xVelMin = -0.2f;
        p1.emitters[p1.emitters.Size() - 1].xVelMax = +0.2f;
        p1.emitters[p1.emitters.Size() - 1].xAccelMin = 0.0f;
        p1.emitters[p1.emitters.Size() - 1].xAccelMax = 0.0f;
        // Vertical velocity and vertical acceleration have opposite signs, so each coin's vertical
        // motion reverses and it moves in an arc.
        p1.emitters[p1.emitters.Size() - 1].yVelMin = -0.85f;
        p1.emitters[p1.emitters.Size() - 1].yVelMax = -1.15f;
        p1.emitters[p1.emitters.Size() - 1].yAccelMin = +1.2f;
        p1.emitters[p1.emitters.Size() - 1].yAccelMax = +1.5f;
        // Coins grow from a scale of 1.2 to 1.5 up to 2.0 to 2.5 over their life. Start and end
        // fade are both 1, so they do not fade out.
        p1.emitters[p1.emitters.Size() - 1].startScaleMin = 1.2f;
        p1.emitters[p1.emitters.Size() - 1].startScaleMax = 1.5f;
        p1.emitters[p1.emitters.Size() - 1].endScaleMin = 2.0f;
        p1.emitters[p1.emitters.Size() - 1].endScaleMax = 2.5f;
        p1.emitters[p1.emitters.Size() - 1].startRotationMin = -20.0f;
        p1.emitters[p1.emitters.Size() - 1].startRotationMax = +20.0f;
        p1.emitters[p1.emitters.Size() - 1].rotateRateMin = 0.0f;
        p1.emitters[p1.emitters.Size() - 1].rotateRateMax = 0.0f;
        p1.emitters[p1.emitters.Size() - 1].bMatchRotationToDirection = false;
        p1.emitters[p1.emitters.Size() - 1].startFadeMin = 1.0f;
        p1.emitters[p1.emitters.Size() - 1].startFadeMax = 1.0f;
        p1.emitters[p1.emitters.Size() - 1].endFadeMin = 1.0f;
        p1.emitters[p1.emitters.Size() - 1].endFadeMax = 1.0f;
        // The colours are 0 to 255 channel values divided by 255, moving from gold or white at the
        // start toward a deeper gold or white at the end.
        p1.emitters[p1.emitters.Size() - 1].startColorMin = new PhantomColor(255.0f / 255.0f, 212.0f / 255.0f, 101.0f / 255.0f, 255.0f / 255.0f);
        p1.emitters[p1.emitters.Size() - 1].startColorMax = new PhantomColor(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
        p1.emitters[p1.emitters.Size() - 1].endColorMin = new PhantomColor(255.0f / 255.0f, 181.0f / 255.0f, 27.0f / 255.0f, 255.0f / 255.0f);
        p1.emitters[p1.emitters.Size() - 1].endColorMax = new PhantomColor(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
        p1.emitters[p1.emitters.Size() - 1].bAllParticlesUseSameColor = false;
        p1.emitters[p1.emitters.Size() - 1].bWavy = false;
        p1.emitters[p1.emitters.Size() - 1].amplitude = 0.0f;
        p1.emitters[p1.emitters.Size() - 1].period = 0.0f;
        p1.emitters[p1.emitters.Size() - 1].bUseAngleSpread = false;
        p1.emitters[p1.emitters.Size() - 1].velMin = 0.0f;
        p1.emitters[p1.emitters.Size() - 1].velMax = 0.0f;
        p1.emitters[p1.emitters.Size() - 1].angleDegrees = 0.0f;
        p1.emitters[p1.emitters.Size() - 1].spreadDegrees = 0.0f;
        p1.emitters[p1.emitters.Size() - 1].localAccelMin = 0.0f;
        p1.emitters[p1.emitters.Size() - 1].localAccelMax = 0.0f;
        p1.emitters[p1.emitters.Size() - 1].emitterRotateRate = 0.0f;
        p1.emitters[p1.emitters.Size() - 1].bUsesTilemap = true;
        // Each tilemap frame is one eighth of the texture wide and its full height, and the
        // emitter uses 5 such frames.
        p1.emitters[p1.emitters.Size() - 1].tilemapFrameSize = new PhantomRect(0.0f, 0.0f, 1.0f/8.0f, 1.0f);
        p1.emitters[p1.emitters.Size() - 1].tilemapFrameCount = 5;
        return p1;
    }
}
