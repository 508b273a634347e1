/*
 * Runs a 5-reel, 4-row, 40-payline slot game whose features revolve around a three-member crew.
 * Init performs its setup steps in a fixed order. On each spin the pre-pay queue can add three
 * kinds of bonus: crew bonuses (only during free spins), the free-spin trigger or retrigger from
 * three bonus symbols, and the safe pick-em from a special symbol on the last reel. InitBonus
 * draws each bonus's random outcome and queues its sprite actions; UpdateBonus waits for those
 * actions and then calls CheckPayoutStatus, and RenderBonusRound draws the bonus over the reels.
 * hasCrewMember is the shared state: the pick-em sets it, the crew pop-out reads it, and
 * TransitionOutOfFreeSpins or ResetGameData clears it.
 */
using UnityEngine;

public class TheHeistSlotGame : PhantomFiveReelSlotGame {
    /// <summary>
    /// Crew indices 0 to 2 double as the index into every per-crew array: hasCrewMember,
    /// theCrewIcons, pickemCrewTextures, freeSpinCrewPopouts and the awarded/activated sound
    /// arrays.
    /// </summary>
    public const int SAFECRACKER = 0;
    public const int DEMOLITIONS_GUY = 1;
    public const int TECH_WIZ = 2;
    
    /// <summary>
    /// Bonus ids stored as iUniqueID in the queued BonusInformation and compared against
    /// GetCurrentBonusID in InitBonus, UpdateBonus and RenderBonusRound.
    /// </summary>
    public const int HEIST_BONUS_PICKEM = 0;
    public const int HEIST_BONUS_FREESPINS = 1;
    public const int HEIST_BONUS_SAFECRACKER = 2;
    public const int HEIST_BONUS_DEMOLITIONS_GUY = 3;
    public const int HEIST_BONUS_TECH_WIZ = 4;
    public const int HEIST_BONUS_CREW_POPOUT = 5;
    
    /// <summary>
    /// Also sizes freeSpinAllCrewAnimations as 3*2-1 = 5, one entry per reel.
    /// </summary>
    public const int THE_HEIST_NUMBER_OF_COUNTER_LOOPS = 3;
    public const int THE_HEIST_NUMBER_OF_SMALL_PAY_SOUNDS = 8;
    /// <summary>
    /// Serves as the number of bonus symbols needed for free spins and as the length of every
    /// three-way array: crew members, pick-em safes and the numbered sound variants.
    /// </summary>
    public const int THE_HEIST_NUMBER_OF_BONUS_TRIGGERS = 3;
    /// <summary>
    /// Size the first dimension of the per-drop sound tables, so each dynamite or safe within one
    /// bonus can use its own sample instances.
    /// </summary>
    public const int THE_HEIST_MAX_DYNAMITE = 10;
    public const int THE_HEIST_MAX_SAFE = 10;
    
    /// <summary>
    /// Symbol ids are the values stored in the reel strips and the indices into iSymbolRank, the
    /// pay table, soundFiles and animatingSymbols.
    /// </summary>
    public const int THE_HEIST_SYMBOL_ARTWORK = 0;
    public const int THE_HEIST_SYMBOL_BONUS = 1;
    public const int THE_HEIST_SYMBOL_DIAMOND = 2;
    public const int THE_HEIST_SYMBOL_DYNAMITE = 3;
    public const int THE_HEIST_SYMBOL_FLASHLIGHT = 4;
    public const int THE_HEIST_SYMBOL_MARTINI = 5;
    public const int THE_HEIST_SYMBOL_MONEY_STACK = 6;
    public const int THE_HEIST_SYMBOL_PISTOL = 7;
    public const int THE_HEIST_SYMBOL_SCATTER = 8;
    public const int THE_HEIST_SYMBOL_SECURITY_CAM = 9;
    public const int THE_HEIST_SYMBOL_SECURITY_GUARD = 10;
    public const int THE_HEIST_SYMBOL_SPECIAL = 11;
    public const int THE_HEIST_SYMBOL_WILD = 12;
    public const int THE_HEIST_SYMBOL_COUNT = 13; //also the number of animatingSymbols
	#region Members

	 /// <summary>
	 /// Filled in by InitBonus for the pick-em and read when the reveal sound is chosen, to map a
	 /// safe's credit value to one of three sounds.
	 /// </summary>
	 public int minSafeCredits;
	 public int maxSafeCredits;
	
	/// <summary>
	/// One trigger sample per bonus reel; PlaySymbolLandingSound indexes it with reel/2, so reels
	/// 0, 2 and 4 play samples 1, 2 and 3.
	/// </summary>
	protected PhantomSample[] m_pSampleBonusTriggers = new PhantomSample[THE_HEIST_NUMBER_OF_BONUS_TRIGGERS];
	/// <summary>
	/// Every row loads the same three files. The row is the dynamite's index within the current
	/// Demolitions bonus, so each throw has its own instances, and the column is a random variant.
	/// </summary>
	protected PhantomSample[,] dynamiteSounds = new PhantomSample[THE_HEIST_MAX_DYNAMITE, THE_HEIST_NUMBER_OF_BONUS_TRIGGERS]; //[dynamiteCount, trigger]
	protected PhantomSample[,] dynamiteLandSounds = new PhantomSample[THE_HEIST_MAX_DYNAMITE, THE_HEIST_NUMBER_OF_BONUS_TRIGGERS];
	protected PhantomSample bonusButtonMOSound;
	protected PhantomSample specialTrigSound;
	protected PhantomSample pickemSafeDialSound;
	protected PhantomSample freeSpinSafeDialSound;
	protected PhantomSample[] crewAddedSounds = new PhantomSample[THE_HEIST_NUMBER_OF_BONUS_TRIGGERS];
	protected PhantomSample[] crewActivatedSounds = new PhantomSample[THE_HEIST_NUMBER_OF_BONUS_TRIGGERS];
	protected PhantomSample[] safeCreditSounds = new PhantomSample[THE_HEIST_NUMBER_OF_BONUS_TRIGGERS];
	/// <summary>
	/// Indexed by the safe's order within one Safecracker bonus, which drops at most four safes,
	/// well inside THE_HEIST_MAX_SAFE.
	/// </summary>
	protected PhantomSample[] bonusSafeDialSound = new PhantomSample[THE_HEIST_MAX_SAFE];
	protected PhantomSample[,] bonusSafeLand = new PhantomSample[THE_HEIST_MAX_SAFE,THE_HEIST_NUMBER_OF_BONUS_TRIGGERS];
	protected PhantomSample laptopSound;
	protected PhantomSample[] laptopMultSounds = new PhantomSample[THE_HEIST_NUMBER_OF_BONUS_TRIGGERS];
	
	 /// <summary>
	 /// Drives the pick-em only: FADING_IN_PICKEM, PICK_SAFE, REVEALING_PRIZES and
	 /// FADING_OUT_PICKEM, then back to INITIAL_STATE once the award is paid.
	 /// </summary>
	 protected TheHeistStates m_eSubGameState;
	 protected PhantomTileMap m_pStaticSymbols;
	 protected PhantomTileMap m_pSymbolAnims;
	 protected PhantomTileMap m_pLargeSymbolAnims;
	 protected PhantomTileMap m_pScatterAnim;
	
	// stuff shared by all the bonuses
	protected AnimatingTileMap[,] bonusHitEffectAnimations = new AnimatingTileMap[THE_HEIST_NUMBER_OF_BONUS_TRIGGERS,4];
	protected PhantomTileMap bonusHitEffect;
	
	protected PhantomTexture theCrewNamePlate;
	/// <summary>
	/// Second index 0 is the plain icon and 1 the acquired one; RenderGameLogoAndInfoBanners
	/// chooses between them with hasCrewMember.
	/// </summary>
	protected PhantomTexture[,] theCrewIcons = new PhantomTexture[THE_HEIST_NUMBER_OF_BONUS_TRIGGERS, 2];
	public Texture2D leftSkittlesTexture;
    public Texture2D rightSkittlesTexture;
    public Texture2D staticSymbolsTexture;
    public Texture2D symbolAnims000Texture;
    public Texture2D symbolAnims001Texture;
    public Texture2D symbolAnims002Texture;
    public Texture2D largeSymbolAnims000Texture;
    public Texture2D scatterAnim000Texture;
    public Texture2D scatterAnim001Texture;
    public Texture2D TheCrewNamePlateTexture;
    public Texture2D DemolitionsGuyPickemTexture;
    public Texture2D SafecrackerPickemTexture;
    public Texture2D TechWizPickemTexture;
    public Texture2D DemolitionsGuyTexture;
    public Texture2D DemolitionsGuyAcquiredTexture;
    public Texture2D SafecrackerTexture;
    public Texture2D SafecrackerAcquiredTexture;
    public Texture2D TechWizTexture;
    public Texture2D TechWizAcquiredtexture;
    public Texture2D SafePickemBGTexture;
    public Texture2D LogoDoorOverlayTexture;
    public Texture2D PickemSafeTexture;
    public Texture2D SafecrackerPopoutTexture;
    public Texture2D DemoGuyPopoutTexture;
    public Texture2D TechWizPopoutTexture;
    public Texture2D PickEmFontTexture;
    public Texture2D BonusHitEffect000Texture;
    public Texture2D PickemSafe_MOTexture;
    public Texture2D x10000Texture;
    public Texture2D AllCrewMembersTriggered000Texture;
    public Texture2D BonusDynamiteBundle000Texture;
    public Texture2D BonusDynamiteBundleExplosion000Texture;
    public Texture2D BonusSafeDial000Texture;
    public Texture2D Cable000Texture;
    public Texture2D Laptop000Texture;
    public Texture2D LaptopDecode000Texture;
    public Texture2D LogoDoorOverlay000Texture;
    public Texture2D Multipliers000Texture;
    public Texture2D PickemSafe000Texture;
    
	// pick em stuff
	protected PhantomTexture pickemBackground;
	/// <summary>
	/// Five animations, one per reel, all started together when every crew member is selected on
	/// the same spin.
	/// </summary>
	protected AnimatingTileMap[] freeSpinAllCrewAnimations = new AnimatingTileMap[THE_HEIST_NUMBER_OF_COUNTER_LOOPS*2-1];
	
	protected PhantomPoint pickemBackgroundCoord;
	protected PhantomTexture pickemSafe;
	protected PhantomTexture pickemSafeMO;
	/// <summary>
	/// Index of the clicked safe. HandleBonusInput sets it, and it is read until FADING_OUT_PICKEM
	/// pays the award.
	/// </summary>
	protected int pickemSafePicked;
	/// <summary>
	/// Safe under the cursor on the previous frame, or -1. The mouse-over sound plays only when the
	/// cursor enters a different safe.
	/// </summary>
	protected int pickemLastSafePicked;
	protected PhantomPoint[] pickemSafeCoords = new PhantomPoint[THE_HEIST_NUMBER_OF_BONUS_TRIGGERS];
	protected PhantomRect[] pickemSafeRects = new PhantomRect[THE_HEIST_NUMBER_OF_BONUS_TRIGGERS];
	
	protected GhostedInteger pickemCrewMember; // which crew member was given
	protected PhantomTexture[] pickemCrewTextures = new PhantomTexture[THE_HEIST_NUMBER_OF_BONUS_TRIGGERS];//[crew member], icon placed over safe in safe pickem screen
	protected PhantomText[] pickemText = new PhantomText[THE_HEIST_NUMBER_OF_BONUS_TRIGGERS];
	protected PhantomFont pickemFont;
	/// <summary>
	/// Credit value per safe. At most one entry is negative; that safe awards pickemCrewMember plus
	/// the absolute value in credits.
	/// </summary>
	protected GhostedInteger[] pickemValues = new GhostedInteger[THE_HEIST_NUMBER_OF_BONUS_TRIGGERS];
	/// <summary>
	/// Limits the reveal sounds to one play per pick; HandleBonusInput resets it.
	/// </summary>
	protected bool pickemPlayedSound;
	
	/// <summary>
	/// Millisecond timestamp of the last pick-em state change; each state measures its fade or wait
	/// from it.
	/// </summary>
	protected float pickemTimer;
	protected AnimatingTileMap pickemSafeOpenAnimation;
	/// <summary>
	/// All three sprites share the single pickemSafeOpenAnimation, so frame state is common to
	/// them; only the picked safe is ever animated.
	/// </summary>
	protected PhantomSprite[] pickemSafeOpenSprites = new PhantomSprite[THE_HEIST_NUMBER_OF_BONUS_TRIGGERS];
	
	// logo door
	protected PhantomTexture logoDoorOverlay;
	protected PhantomPoint logoDoorCoord;
	protected AnimatingTileMap logoDoorAnimation;
	protected PhantomSprite logoDoorSprite;
	
	// free spin crew pop out
	protected PhantomPoint freeSpinCrewPopoutStart;
	protected PhantomPoint freeSpinCrewPopoutEnd;
	protected PhantomTexture[] freeSpinCrewPopouts = new PhantomTexture[THE_HEIST_NUMBER_OF_BONUS_TRIGGERS];
	protected PhantomSprite[] freeSpinCrewPopoutSprites = new PhantomSprite[THE_HEIST_NUMBER_OF_BONUS_TRIGGERS];
	/// <summary>
	/// Set by the crew pop-out. On the next free spin, AddPrePayBonusRoundsToQueue turns each true
	/// entry into that member's bonus.
	/// </summary>
	protected bool[] freeSpinCrewSelected = new bool[THE_HEIST_NUMBER_OF_BONUS_TRIGGERS];
	/// <summary>
	/// Crew won from the pick-em. It persists across base-game spins and is cleared when free spins
	/// end or on a denomination change.
	/// </summary>
	protected bool[] hasCrewMember = new bool[THE_HEIST_NUMBER_OF_BONUS_TRIGGERS];
	
	// safecracker
	protected AnimatingTileMap[,] safecrackerSafeAnimations = new AnimatingTileMap[5, 4];
	protected PhantomSprite[,] safecrackerSafeSprites = new PhantomSprite[5, 4];
	/// <summary>
	/// Cells that receive a falling safe in the current bonus; UpdateBonus turns them wild when
	/// every safe has finished.
	/// </summary>
	protected bool[,] safecrackerDroppingSafeOnSymbol = new bool[5, 4];
	
	// explosives stuff
	protected AnimatingTileMap[,] demolitionsGuyDynamiteAnimations = new AnimatingTileMap[5,4];
	protected PhantomSprite[,] demolitionsGuyDynamiteSprites = new PhantomSprite[5,4];
	protected PhantomSprite[,] demolitionsGuyThrownWilds = new PhantomSprite[5,4];
	protected AnimatingTileMap[,] demolitionsGuyExplosionAnimations = new AnimatingTileMap[5,4];
	protected PhantomSprite[,] demolitionsGuyExplosionSprites = new PhantomSprite[5,4];
	/// <summary>
	/// DropOnWild marks an existing wild that the dynamite hits. TurnWild marks the cell where its
	/// thrown wild lands, which becomes wild.
	/// </summary>
	protected bool[,] demolitionsGuyDropOnWild = new bool[5,4];
	protected bool[,] demolitionsGuyTurnWild = new bool[5,4];
	
	// techwiz stuff
    protected AnimatingTileMap techWizIntroAnimation;
	protected PhantomSprite techWizIntroSprite;
	protected AnimatingTileMap techWizMatrixAnimation;
	protected PhantomSprite techWizMatrixSprite;
	protected AnimatingTileMap[] techWizCableAnimations = new AnimatingTileMap[2];
	protected PhantomSprite[] techWizCableSprites = new PhantomSprite[2];
	/// <summary>
	/// Free-spin payout multiplier. It is 1 except after a Tech Wiz bonus, and
	/// ResetSpinBasedVariables restores 1 for every spin.
	/// </summary>
	protected GhostedInteger techWizMultiplier;
	protected PhantomPoint techWizComputerCoord;
	/// <summary>
	/// One result animation for each multiplier from 2 to 9, indexed as multiplier minus 2.
	/// </summary>
	protected AnimatingTileMap[] techWizResultAnimations = new AnimatingTileMap[8];
	protected PhantomSprite[] techWizResultSprites = new PhantomSprite[8];
	#endregion

	#region Init and Deinit
	public TheHeistSlotGame():base() {
	}
	
	/// <summary>
	/// The slot type is assigned before base.Awake, so the base setup already sees the 5x4 layout.
	/// </summary>
	public override void Awake() {
        m_eSlotType = SlotTypes.UNITY_5X4;
		base.Awake();
    }

	/// <summary>
	/// The order matters: variables first, reels before their strips, bonus coordinates before
	/// graphics (InitBonusGraphics positions sprites from those coordinates), and sounds last.
	/// </summary>
	public override void Init() {
		base.Init();
		
		// first thing to do is allocate memory and initialize member variables
		InitGameVariables();

		// set up the payline renderer and slot reels
		InitPaylineRenderer();
		InitSymbolPays();
		InitReels();
		InitReelProbs();
		SetSavedReels();
		InitBonusCoords();
		
		InitGraphics();

		InitSounds();
	}
	
	/// <summary>
	/// Resets the feature state and sets the line configuration the pick-em values are computed
	/// from: 40 paylines bet at 5 per line.
	/// </summary>
	public override void InitGameVariables() {
		base.InitGameVariables();
		m_eSubGameState = TheHeistStates.INITIAL_STATE;
		animatingSymbolCount = THE_HEIST_SYMBOL_COUNT;
		
		// this game only has 40 paylines
		m_iNumberOfPaylines = 40;
		m_iNumberOfPaycharts = 2;
		m_iPaylinesBetCount = 40;
		m_iBetPerLine = 5;
		
		m_iNumberOfSmallPaySounds = THE_HEIST_NUMBER_OF_SMALL_PAY_SOUNDS;
		m_iNumberOfNormalPayCounterLoops = THE_HEIST_NUMBER_OF_COUNTER_LOOPS;

		for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
			hasCrewMember[i] = false;
		}
		
		// 1 is the neutral value GetMultiplierForPayout returns during free spins until a Tech Wiz
		// result replaces it.
		techWizMultiplier.value = 1;
	}
	
	/// <summary>
	/// Sets ranks and pay figures per symbol id; the base call runs first so these entries override
	/// it.
	/// </summary>
	public override void InitSymbolPays() {
		base.InitSymbolPays();
		
		// symbol payout multipliers
		iSymbolRank[THE_HEIST_SYMBOL_WILD] = 0;
		iSymbolRank[THE_HEIST_SYMBOL_DIAMOND] =  1;	//ANIM_DIAMOND
		
		iSymbolRank[THE_HEIST_SYMBOL_SECURITY_GUARD] = 2;	//ANIM_GUARD			
		
		iSymbolRank[THE_HEIST_SYMBOL_DYNAMITE] =  3;	//ANIM_DYNAMITE
		
		iSymbolRank[THE_HEIST_SYMBOL_SECURITY_CAM] =  4;	//ANIM_CAM
		
		iSymbolRank[THE_HEIST_SYMBOL_FLASHLIGHT] =  5;	//ANIM_FLASHLIGHT
		
		iSymbolRank[THE_HEIST_SYMBOL_MONEY_STACK] =  6;	//ANIM_MONEY
		
		iSymbolRank[THE_HEIST_SYMBOL_ARTWORK] =  7;	//'A' CARD ANIM_PICKEM
		
		// Five pay figures per symbol. BONUS and SPECIAL are all zero because they pay through the
		// free-spin and pick-em bonuses instead.
		AddSymbolPay(THE_HEIST_SYMBOL_ARTWORK, 0, 0, 5, 25, 100);	// ANIM_PICKEM
		AddSymbolPay(THE_HEIST_SYMBOL_BONUS, 0, 0, 0, 0, 0);		// ANIM_BONUS
		AddSymbolPay(THE_HEIST_SYMBOL_DIAMOND, 0, 0, 50, 150, 500);	// ANIM_DIAMOND
		AddSymbolPay(THE_HEIST_SYMBOL_DYNAMITE, 0, 0, 10, 75, 250);	// ANIM_DYNAMITE
		AddSymbolPay(THE_HEIST_SYMBOL_FLASHLIGHT, 0, 0, 10, 50, 150);	// ANIM_FLASHLIGHT
		AddSymbolPay(THE_HEIST_SYMBOL_MARTINI, 0, 0, 2, 10, 50);	// ANIM_MARTINI
		AddSymbolPay(THE_HEIST_SYMBOL_MONEY_STACK, 0, 0, 5, 35, 125);	// ANIM_MONEY
		AddSymbolPay(THE_HEIST_SYMBOL_PISTOL, 0, 0, 2, 15, 75);	// ANIM_PISTOL
		AddSymbolPay(THE_HEIST_SYMBOL_SCATTER, 0, 0, 3, 20, 80);	// ANIM_SCATTER
		AddSymbolPay(THE_HEIST_SYMBOL_SECURITY_CAM, 0, 0, 10, 75, 200);	// ANIM_CAM
		AddSymbolPay(THE_HEIST_SYMBOL_SECURITY_GUARD, 0, 0, 30, 75, 500);	// ANIM_GUARD		
		AddSymbolPay(THE_HEIST_SYMBOL_SPECIAL, 0, 0, 0, 0, 0);	// ANIM_SPECIAL
		AddSymbolPay(THE_HEIST_SYMBOL_WILD, 0, 0, 75, 500, 3000);	// ANIM_WILD
	}
	
	/// <summary>
	/// Chooses one of two strip sets by bDreamWorld, loads a 64-stop strip onto each of the five
	/// reels and starts each at a random stop. Random.Range with int bounds excludes the upper
	/// bound, giving stops 0 to 63.
	/// </summary>
	public override void InitReelProbs() {
		base.InitReelProbs();

		if (bDreamWorld) {
			int[][] reels ={ //If you even need to change anything the math geeks say to change, come talk to me first
				new int[] { 2,3,6,1,4,6,12,5,6,10,9,12,7,4,6,10,    5,2,9,7,6,1,5,9,7,3,0,5,12,0,7,6,7,12,1,0,10,6,8,5,9,3,     4,7,1,5,0,9,4,0,4,7,5,0,8,0,4,2,9,10,8,2,3,5 },
				new int[] { 2,3,6,9,12,5,7,0,6,10,2,5,7,6,5,10,7,0,9,7,12,0,5,6,7,3,6,12,7,0,8,6,4,7,9,5,10,4,12,6,9,3,4,0,6,5,0,9,7,0,4,5,4,0,5,9,4,2,9,10,8,2,3,4 },
				new int[] { 2,3,6,1,4,6,7,5,6,10,9,12,7,2,12,10,    5,2,9,7,6,1,5,9,7,3,0,5,4,0,12,6,7,12,1,0,10,6,8,10,9,3,    4,7,1,5,0,9,4,0,4,7,5,0,3,0,4,2,9,10,8,2,3,5 },
				new int[] { 2,3,6,9,4,5,7,0,6,10,2,5,7,6,12,10,7,0,9,7,2,3,5,10,7,3,6,12,7,0,8,6,4,12,9,5,10,3,12,6,9,3,4,     0,6,5,0,9,7,0,4,5,4,0,5,9,4,2,9,10,8,2,3,4 },
				new int[] { 2,3,5,1,4,6,7,5,6,10,5,11,7,2,6,10,     12,2,9,7,6,1,5,9,7,3,0,5,4,0,12,6,7,12,1,0,10,6,8,10,9,3,  4,7,1,5,0,9,4,0,4,7,8,0,3,0,4,2,9,10,8,2,3,5 },
			};
	
			slotReels[0].InitReelStrip(reels[0], 64);
			slotReels[0].SetReelPosition(((UnityEngine.Random.Range(0,64))));
			slotReels[1].InitReelStrip(reels[1], 64);
			slotReels[1].SetReelPosition(((UnityEngine.Random.Range(0,64))));
			slotReels[2].InitReelStrip(reels[2], 64);
			slotReels[2].SetReelPosition(((UnityEngine.Random.Range(0,64))));
			slotReels[3].InitReelStrip(reels[3], 64);
			slotReels[3].SetReelPosition(((UnityEngine.Random.Range(0,64))));
			slotReels[4].InitReelStrip(reels[4], 64);
			slotReels[4].SetReelPosition(((UnityEngine.Random.Range(0,64))));
		} else {
			int[][] reels ={ //copied from workspace
				new int[] { 2,3,6,1,4,6,7,5,6,10,9,12,7,4,6,10,     5,2,9,7,6,1,5,9,7,3,0,5,4,0,7,6,7,12,1,0,10,6,8,5,9,3,      4,7,1,5,0,9,4,0,4,7,5,0,8,0,4,2,9,10,8,2,3,5 },
				new int[] { 2,3,6,9,4,5,7,0,6,10,2,5,7,6,5,10,7,0,9,7,12,0,5,6,7,3,6,12,7,0,8,6,4,7,9,5,10,4,12,6,9,3,4,     0,6,5,0,9,7,0,4,5,4,0,5,9,4,2,9,10,8,2,3,4 },
				new int[] { 2,3,6,1,4,6,7,5,6,10,9,12,7,2,6,10,     5,2,9,7,6,1,5,9,7,3,0,5,4,0,12,6,7,12,1,0,10,6,8,10,9,3,    4,7,1,5,0,9,4,0,4,7,5,0,3,0,4,2,9,10,8,2,3,5 },
				new int[] { 2,3,6,9,4,5,7,0,6,10,2,5,7,6,5,10,7,0,9,7,2,3,5,10,7,3,6,12,7,0,8,6,4,7,9,5,10,3,12,6,9,3,4,     0,6,5,0,9,7,0,4,5,4,0,5,9,4,2,9,10,8,2,3,4 },
				new int[] { 2,3,5,1,4,6,7,5,6,10,5,11,7,2,6,10,     5,2,9,7,6,1,5,9,7,3,0,5,4,0,12,6,7,12,1,0,10,6,8,10,9,3,  4,7,1,5,0,9,4,0,4,7,8,0,3,0,4,2,9,10,8,2,3,5 },
			};
	
			slotReels[0].InitReelStrip(reels[0], 64);
			slotReels[0].SetReelPosition(((UnityEngine.Random.Range(0,64))));
			slotReels[1].InitReelStrip(reels[1], 64);
			slotReels[1].SetReelPosition(((UnityEngine.Random.Range(0,64))));
			slotReels[2].InitReelStrip(reels[2], 64);
			slotReels[2].SetReelPosition(((UnityEngine.Random.Range(0,64))));
			slotReels[3].InitReelStrip(reels[3], 64);
			slotReels[3].SetReelPosition(((UnityEngine.Random.Range(0,64))));
			slotReels[4].InitReelStrip(reels[4], 64);
			slotReels[4].SetReelPosition(((UnityEngine.Random.Range(0,64))));
		}
	}
	
	/// <summary>
	/// Loads the free-spin strip set the same way as InitReelProbs, then starts the logo door
	/// opening.
	/// </summary>
	public override void InitFreeSpinReelProbs() {
		base.InitReelProbs();
		
		if (bDreamWorld) {
			int[][] reels ={ //If you even need to change anything the math geeks say to change, come talk to me first
				new int[] { 2,3,6,1,4,6,7,5,6,10,9,12,7,4,6,10,     5,2,9,7,6,1,5,9,7,3,0,5,4,0,7,6,7,12,1,0,10,6,8,5,9,3,      4,7,1,5,0,9,4,0,4,7,5,0,8,0,4,2,9,10,8,2,3,5 },
				new int[] { 2,3,6,9,4,5,7,0,6,10,2,5,7,6,5,10,7,0,9,7,12,0,5,6,7,3,6,12,7,0,8,6,4,7,9,5,10,4,12,6,9,3,4,0,6,5,0,9,7,0,4,5,4,0,5,9,4,2,9,10,8,2,3,4 },
				new int[] { 2,3,6,1,4,6,7,5,6,10,9,12,7,2,6,10,     5,2,9,7,6,1,5,9,7,3,0,5,4,0,12,6,7,12,1,0,10,6,8,10,9,3,    4,7,1,5,0,9,4,0,4,7,5,0,3,0,4,2,9,10,8,2,3,5 },
				new int[] { 2,3,6,9,4,5,7,0,6,10,2,5,7,6,5,10,7,0,9,7,2,3,5,10,7,3,6,12,7,0,8,6,4,7,9,5,10,3,12,6,9,3,4,    0,6,5,0,9,7,0,4,5,4,0,5,9,4,2,9,10,8,2,3,4 },
				new int[] { 2,3,5,1,6,6,7,5,6,10,5,12,7,2,6,10,     5,2,9,7,6,4,5,9,7,3,0,5,4,0,12,6,7,12,1,0,10,6,8,10,9,3,  4,7,1,5,0,9,4,0,4,7,8,0,3,0,4,2,9,10,8,2,3,5 },
			};

	
			slotReels[0].InitReelStrip(reels[0], 64);
			slotReels[0].SetReelPosition(((UnityEngine.Random.Range(0,64))));
			slotReels[1].InitReelStrip(reels[1], 64);
			slotReels[1].SetReelPosition(((UnityEngine.Random.Range(0,64))));
			slotReels[2].InitReelStrip(reels[2], 64);
			slotReels[2].SetReelPosition(((UnityEngine.Random.Range(0,64))));
			slotReels[3].InitReelStrip(reels[3], 64);
			slotReels[3].SetReelPosition(((UnityEngine.Random.Range(0,64))));
			slotReels[4].InitReelStrip(reels[4], 64);
			slotReels[4].SetReelPosition(((UnityEngine.Random.Range(0,64))));
		} else {
			int[][] reels ={ //copied from workspace
				new int[] { 2,3,6,1,4,6,7,5,6,10,9,12,7,4,6,10,     5,2,9,7,6,1,5,9,7,3,0,5,4,0,7,6,7,12,1,0,10,6,8,5,9,3,      4,7,1,5,0,9,4,0,4,7,5,0,8,0,4,2,9,10,8,2,3,5 },
				new int[] { 2,3,6,9,4,5,7,0,6,10,2,5,7,6,5,10,7,0,9,7,12,0,5,6,7,3,6,12,7,0,8,6,4,7,9,5,10,4,12,6,9,3,4,     0,6,5,0,9,7,0,4,5,4,0,5,9,4,2,9,10,8,2,3,4 },
				new int[] { 2,3,6,1,4,6,7,5,6,10,9,12,7,2,6,10,     5,2,9,7,6,1,5,9,7,3,0,5,4,0,12,6,7,12,1,0,10,6,8,10,9,3,    4,7,1,5,0,9,4,0,4,7,5,0,3,0,4,2,9,10,8,2,3,5 },
				new int[] { 2,3,6,9,4,5,7,0,6,10,2,5,7,6,5,10,7,0,9,7,2,3,5,10,7,3,6,12,7,0,8,6,4,7,9,5,10,3,12,6,9,3,4,     0,6,5,0,9,7,0,4,5,4,0,5,9,4,2,9,10,8,2,3,4 },
				new int[] { 2,3,5,1,6,6,7,5,6,10,5,12,7,2,6,10,     5,2,9,7,6,4,5,9,7,3,0,5,4,0,12,6,7,12,1,0,10,6,8,10,9,3,  4,7,1,5,0,9,4,0,4,7,8,0,3,0,4,2,9,10,8,2,3,5 },
			};
	
			slotReels[0].InitReelStrip(reels[0], 64);
			slotReels[0].SetReelPosition(((UnityEngine.Random.Range(0,64))));
			slotReels[1].InitReelStrip(reels[1], 64);
			slotReels[1].SetReelPosition(((UnityEngine.Random.Range(0,64))));
			slotReels[2].InitReelStrip(reels[2], 64);
			slotReels[2].SetReelPosition(((UnityEngine.Random.Range(0,64))));
			slotReels[3].InitReelStrip(reels[3], 64);
			slotReels[3].SetReelPosition(((UnityEngine.Random.Range(0,64))));
			slotReels[4].InitReelStrip(reels[4], 64);
			slotReels[4].SetReelPosition(((UnityEngine.Random.Range(0,64))));
		}
		
		// very early on in freespins
		logoDoorSprite.QueueStartAnimation(PhantomUtil.PhantomGetTimeMS()+1000);
		freeSpinSafeDialSound.Play();
	}

	#endregion

	#region Initializations
	/// <summary>
	/// Builds the skittles, the symbol tile maps and one AnimatingTileMap per symbol id, then the
	/// bonus graphics. animatingSymbols must keep THE_HEIST_SYMBOL_COUNT entries, because
	/// RenderSymbolsLayer indexes it directly with reel symbol types.
	/// </summary>
	public override void InitGraphics() {
		base.InitGraphics();
		
        pLeftSkittles = new PhantomTexture(leftSkittlesTexture, 0.0625f, 0.6666667f);
        pRightSkittles = new PhantomTexture(rightSkittlesTexture, 0.0625f, 0.6666667f);
        
		m_pStaticSymbols = new PhantomTileMap(new PhantomTexture(staticSymbolsTexture), SlotUtilityFunctions.GetSymbolWidth(m_eSlotType),
			SlotUtilityFunctions.GetSymbolHeight(m_eSlotType), 110,110, 9, 2, 1, 1024f, 256f);
		m_pSymbolAnims = new PhantomTileMap(new PhantomTexture(symbolAnims000Texture), 
			SlotUtilityFunctions.GetSymbolWidth(m_eSlotType), SlotUtilityFunctions.GetSymbolHeight(m_eSlotType), 110,110, 9, 9, 1, 1024f, 1024f);
		m_pSymbolAnims.AddTexture(new PhantomTexture(symbolAnims001Texture), 9, 9, 1024f, 1024f);
		m_pSymbolAnims.AddTexture(new PhantomTexture(symbolAnims002Texture), 9, 9, 1024f, 1024f);

		// Flashlight and security camera share this sheet: the flashlight uses frames 0 to 14 and
		// the camera frames 15 to 44.
		m_pLargeSymbolAnims = new PhantomTileMap(new PhantomTexture(largeSymbolAnims000Texture), 1f/8f, 1f/6f, 126,126, 8, 6, 1, 1024f, 1024f);
		m_pScatterAnim = new PhantomTileMap(new PhantomTexture(scatterAnim000Texture), 0.18066406f, 0.24088542f, 183,183, 5, 5, 1, 1024f, 1024f);
		m_pScatterAnim.AddTexture(new PhantomTexture(scatterAnim001Texture), 5, 4, 1024f, 1024f);
       
		animatingSymbols = new AnimatingTileMap[THE_HEIST_SYMBOL_COUNT];
		// Entries built with a null animation map and end frame -1 draw from the static symbol
		// sheet only.
		animatingSymbols[THE_HEIST_SYMBOL_ARTWORK] = new AnimatingTileMap(m_pStaticSymbols, null, THE_HEIST_SYMBOL_ARTWORK, 0, -1, 15f);
		animatingSymbols[THE_HEIST_SYMBOL_BONUS] = new AnimatingTileMap(m_pStaticSymbols, m_pSymbolAnims, THE_HEIST_SYMBOL_BONUS, 0, 44, 15f);
		animatingSymbols[THE_HEIST_SYMBOL_DIAMOND] = new AnimatingTileMap(m_pStaticSymbols, m_pSymbolAnims, THE_HEIST_SYMBOL_DIAMOND, 45, 74, 15f);
		animatingSymbols[THE_HEIST_SYMBOL_DYNAMITE] = new AnimatingTileMap(m_pStaticSymbols, m_pSymbolAnims, THE_HEIST_SYMBOL_DYNAMITE, 75, 119, 15f);
		animatingSymbols[THE_HEIST_SYMBOL_FLASHLIGHT] = new AnimatingTileMap(m_pStaticSymbols, m_pLargeSymbolAnims, THE_HEIST_SYMBOL_FLASHLIGHT, 0, 14, 15f);
		animatingSymbols[THE_HEIST_SYMBOL_MARTINI] = new AnimatingTileMap(m_pStaticSymbols, null, THE_HEIST_SYMBOL_MARTINI, 0, -1, 15f);
		animatingSymbols[THE_HEIST_SYMBOL_MONEY_STACK] = new AnimatingTileMap(m_pStaticSymbols, null, THE_HEIST_SYMBOL_MONEY_STACK, 0, -1, 15f);
		animatingSymbols[THE_HEIST_SYMBOL_PISTOL] = new AnimatingTileMap(m_pStaticSymbols, null, THE_HEIST_SYMBOL_PISTOL, 0, -1, 15f);
		animatingSymbols[THE_HEIST_SYMBOL_SCATTER] = new AnimatingTileMap(m_pStaticSymbols, m_pScatterAnim, THE_HEIST_SYMBOL_SCATTER, 0, 44, 15f);
		animatingSymbols[THE_HEIST_SYMBOL_SECURITY_CAM] = new AnimatingTileMap(m_pStaticSymbols, m_pLargeSymbolAnims, THE_HEIST_SYMBOL_SECURITY_CAM, 15, 44, 15f);
		animatingSymbols[THE_HEIST_SYMBOL_SECURITY_GUARD] = new AnimatingTileMap(m_pStaticSymbols, m_pSymbolAnims, THE_HEIST_SYMBOL_SECURITY_GUARD, 120, 149, 15f);
		animatingSymbols[THE_HEIST_SYMBOL_SPECIAL] = new AnimatingTileMap(m_pStaticSymbols, m_pSymbolAnims, THE_HEIST_SYMBOL_SPECIAL, 150, 194, 15f);
		animatingSymbols[THE_HEIST_SYMBOL_WILD] = new AnimatingTileMap(m_pStaticSymbols, m_pSymbolAnims, THE_HEIST_SYMBOL_WILD, 195, 239, 15f);
			
		InitBonusGraphics();
	}
	
	public void InitBonusGraphics() {
		// demolitions guy
		for (int i = 0; i < 5; i++) {
			for (int j = 0; j < 4; j++) {
				demolitionsGuyDynamiteAnimations[i,j] = new AnimatingTileMap(new PhantomTileMap(new PhantomTexture(BonusDynamiteBundle000Texture), 0.18554688f, 0.13020833f, 190,100,5,5,0, 1024f, 512f), 0, 21, 15.0f, false);
				demolitionsGuyDynamiteSprites[i,j] = new PhantomSprite(demolitionsGuyDynamiteAnimations[i,j]);
				
				demolitionsGuyExplosionAnimations[i,j] = new AnimatingTileMap(new PhantomTileMap(new PhantomTexture(BonusDynamiteBundleExplosion000Texture), 0.29296875f, 0.390625f, 300, 300, 3, 3, 0, 1024f, 1024f), 0, 6, 15.0f, false);
				demolitionsGuyExplosionSprites[i,j] = new PhantomSprite(demolitionsGuyExplosionAnimations[i,j]);
				
				// The thrown wild is a static-sheet sprite fixed on the wild tile and later flown
				// to the cell it converts.
				demolitionsGuyThrownWilds[i,j] = new PhantomSprite(m_pStaticSymbols);
				demolitionsGuyThrownWilds[i,j].SetCurrentTile(THE_HEIST_SYMBOL_WILD);
			}	
		}

		// the effect above the reels
		bonusHitEffect = new PhantomTileMap(new PhantomTexture(BonusHitEffect000Texture), 0.14648438f, 0.1953125f, 148,148, 5, 3, 1, 1024f, 512f);
		// Every bonus-reel and row pair gets its own hit effect, all sharing one tile map but
		// animating separately.
		for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
			for (int j = 0; j < 4; j++) {
				bonusHitEffectAnimations[i,j] = new AnimatingTileMap(bonusHitEffect, 0, 15, 15.0f, false);
			}
		}
		
		// the crew 'faces'
		theCrewNamePlate = new PhantomTexture(TheCrewNamePlateTexture, 0.125f, 0.083333336f);
		pickemCrewTextures[DEMOLITIONS_GUY] = new PhantomTexture(DemolitionsGuyPickemTexture, 0.25f, 0.33333334f);
		pickemCrewTextures[SAFECRACKER] = new PhantomTexture(SafecrackerPickemTexture, 0.25f, 0.33333334f);
		pickemCrewTextures[TECH_WIZ] = new PhantomTexture(TechWizPickemTexture, 0.25f, 0.33333334f);
		
		// pop out animations when you get all three and trigger
		for (int i = 0; i < THE_HEIST_NUMBER_OF_COUNTER_LOOPS*2-1; i++) {
			freeSpinAllCrewAnimations[i] = new AnimatingTileMap(new PhantomTileMap(new PhantomTexture(AllCrewMembersTriggered000Texture), 0.078125f, 0.32552084f, 80, 250, 12, 3, 0, 1024f, 1024f), 0, 29, 15.0f);
		}
		theCrewIcons[DEMOLITIONS_GUY,0] = new PhantomTexture(DemolitionsGuyTexture, 0.25f, 0.33333334f);
		theCrewIcons[DEMOLITIONS_GUY,1] = new PhantomTexture(DemolitionsGuyAcquiredTexture, 0.25f, 0.33333334f);
		theCrewIcons[SAFECRACKER,0] = new PhantomTexture(SafecrackerTexture, 0.25f, 0.33333334f);
		theCrewIcons[SAFECRACKER,1] = new PhantomTexture(SafecrackerAcquiredTexture, 0.25f, 0.33333334f);
		theCrewIcons[TECH_WIZ,0] = new PhantomTexture(TechWizTexture, 0.25f, 0.33333334f);
		theCrewIcons[TECH_WIZ,1] = new PhantomTexture(TechWizAcquiredtexture, 0.25f, 0.33333334f);
		
		// techwiz intro laptop
		techWizIntroAnimation = new AnimatingTileMap(new PhantomTileMap(new PhantomTexture(Laptop000Texture), 0.29296875f, 0.33333334f, 300, 256, 3, 2, 0, 1024f, 512f), 0, 5-1, 7.5f, false);
		techWizIntroSprite = new PhantomSprite(techWizIntroAnimation);
		techWizIntroSprite.SetMidPosition(0.5f, 0.79817706f);
		techWizIntroSprite.SetFadeLevel(0f);
		
		// techwiz matrix screen
		techWizMatrixAnimation = new AnimatingTileMap(new PhantomTileMap(LaptopDecode000Texture, 0.20019531f, 0.125f, 205, 96, 4, 2, 0, 1024f, 512f), 0, 15, 15.0f, false);
		for (int i = 0; i < 2; i++) {
			techWizCableAnimations[i] = new AnimatingTileMap(new PhantomTileMap(Cable000Texture, 0.3955078f, 0.30078125f, 405, 231, 2, 4, 0, 1024f, 1024f), 0, 8-1, 15.0f, false);
			techWizCableSprites[i] = new PhantomSprite(techWizCableAnimations[i]);
			techWizCableSprites[i].SetFadeLevel(0);
		}
		// The left cable is the right cable mirrored horizontally.
		techWizCableSprites[0].SetMidPosition(0.22851562f, 0.79296875f);
		techWizCableSprites[0].SetHorizontalFlip(true);
		techWizCableSprites[1].SetMidPosition(0.77246094f, 0.79296875f);
		techWizMatrixSprite = new PhantomSprite(techWizMatrixAnimation);
		techWizMatrixSprite.SetMidPosition(0.5053711f, 0.7708333f);
		techWizMatrixSprite.SetFadeLevel(0f);
		
		// pick em background, safes pop open etc.
		pickemBackground = new PhantomTexture(SafePickemBGTexture, 0.5f, 0.33333334f);		
		logoDoorOverlay = new PhantomTexture(LogoDoorOverlayTexture, 0.25f, 4f/6f);
		
		// safecracker
		for (int i = 0; i < 5; i++) {
			for (int j = 0; j < 4; j++) {
				// Each cell has its own safe dial animation, so safes landing at different times
				// run their dials independently.
				safecrackerSafeAnimations[i,j] = new AnimatingTileMap(new PhantomTileMap(new PhantomTexture(BonusSafeDial000Texture), 0.24414062f, 0.23177083f, 250, 178, 1, 5, 0, 256, 1024), 0, 5-1, 7.5f, false);
				safecrackerSafeSprites[i,j] = new PhantomSprite(safecrackerSafeAnimations[i,j]);
			}
		}
		
		pickemSafe = new PhantomTexture(PickemSafeTexture, 0.25f, 0.33333334f);
		logoDoorAnimation = new AnimatingTileMap(new PhantomTileMap(new PhantomTexture(LogoDoorOverlay000Texture), 0.14648438f, 0.6666667f, 150, 512, 5, 1, 0, 1024f, 512f), 0, 5-1, 7.5f, false);
		logoDoorSprite = new PhantomSprite(logoDoorAnimation);
		// Reads logoDoorCoord, which InitBonusCoords must have set earlier in Init.
		logoDoorSprite.SetMidPosition(logoDoorCoord);

		// Multiplier i+2 uses frames i*13 to i*13+12; for example x5 (i = 3) uses frames 39 to 51.
		// Only index 7 (x9) takes its sheet from x10000Texture with a wider 128-pixel tile.
		for (int i = 0; i < 8; i++) {
			if (i == 7) {
				techWizResultAnimations[i] = new AnimatingTileMap(new PhantomTileMap(new PhantomTexture(x10000Texture), 0.125f, 0.1171875f, 128, 90, 10, 11, 0, 1024f, 256f), i*13, i*13+12, 15, false);
			} else {
				techWizResultAnimations[i] = new AnimatingTileMap(new PhantomTileMap(new PhantomTexture(Multipliers000Texture), 0.09765625f, 0.1171875f, 100, 90, 10, 11, 0, 1024f, 1024f), i*13, i*13+12, 15, false);
			}
			techWizResultSprites[i] = new PhantomSprite(techWizResultAnimations[i]);
			techWizResultSprites[i].SetMidPosition(0.5019531f, 0.7734375f);
			techWizResultSprites[i].SetFadeLevel(0f);
		}
		
		
		// pickem safe pop open etc.
		pickemSafeMO = new PhantomTexture(PickemSafe_MOTexture, 0.25f, 0.33333334f);
		freeSpinCrewPopouts[SAFECRACKER] = new PhantomTexture(SafecrackerPopoutTexture, 0.5f, 4f/6f);
		freeSpinCrewPopouts[DEMOLITIONS_GUY] = new PhantomTexture(DemoGuyPopoutTexture, 0.5f, 4f/6f);
		freeSpinCrewPopouts[TECH_WIZ] = new PhantomTexture(TechWizPopoutTexture, 0.5f, 4f/6f);
		for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
			freeSpinCrewPopoutSprites[i] = new PhantomSprite(freeSpinCrewPopouts[i]);
			freeSpinCrewPopoutSprites[i].Init();
		}
		

		// this is an external font definition
		pickemFont = new PhantomFont(PickEmFontTexture, 40, 58, 10, 512, 64);
		pickemFont.AddCharacter('0', 40);
		pickemFont.AddCharacter('1', 31);
		pickemFont.AddCharacter('2', 38);
		pickemFont.AddCharacter('3', 39);
		pickemFont.AddCharacter('4', 40);
		pickemFont.AddCharacter('5', 37);
		pickemFont.AddCharacter('6', 40);
		pickemFont.AddCharacter('7', 38);
		pickemFont.AddCharacter('8', 40);
		pickemFont.AddCharacter('9', 40);
		for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
			pickemText[i] = new PhantomText(pickemFont);
			pickemText[i].SetCenterAligned();
			pickemText[i].SetMiddleAligned();
		}
		
		// pickem open safe animation
		pickemSafeOpenAnimation = new AnimatingTileMap(new PhantomTileMap(new PhantomTexture(PickemSafe000Texture), 0.25f, 0.33333334f, 256, 256, 4, 4, 0, 1024f, 1024f), 0, 15, 15.0f, false);
		for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
			pickemSafeOpenSprites[i] = new PhantomSprite(pickemSafeOpenAnimation);
			// Needs pickemSafeCoords from InitBonusCoords, which Init runs before InitGraphics.
			pickemSafeOpenSprites[i].SetMidPosition(pickemSafeCoords[i]);
		}
	}
	
	public void UnloadBonusTextures() {
		// nop, unity handles this for us
	}
	
	/// <summary>
	/// Loads every sample once at startup. Numbered files use i+1, so index 0 loads the file ending
	/// in 1.
	/// </summary>
	public override void InitSounds() {
		base.InitSounds();
		
		// these sounds are pre-loaded and started.
		for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
			m_pSampleBonusTriggers[i] = new PhantomSample();
			m_pSampleBonusTriggers[i].LoadSound("THBonusTrig"+(i+1));
		}
		
		bonusButtonMOSound = new PhantomSample();
		bonusButtonMOSound.LoadSound("MouseOver");
		
		specialTrigSound = new PhantomSample();
		specialTrigSound.LoadSound("THReel5Trig");
		
		// Ten rows of three variants each, so a bonus with several throws still gives every throw
		// separate sample objects.
		for (int i = 0; i < THE_HEIST_MAX_DYNAMITE; i++) {
			for (int j = 0; j < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; j++) {
				dynamiteSounds[i,j] = new PhantomSample();
				dynamiteSounds[i,j].LoadSound("THBonusDynamiteBundle"+(j+1));
				dynamiteLandSounds[i,j] = new PhantomSample();
				dynamiteLandSounds[i,j].LoadSound("THSafeLand"+(j+1));
			}
		}
		
		// All three samples in each array are created first, so the named loads below can index
		// them by crew constant.
		for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
			crewAddedSounds[i] = new PhantomSample();
			crewActivatedSounds[i] = new PhantomSample();
		}
		crewAddedSounds[SAFECRACKER].LoadSound("THSafecrackerAwarded");
		crewAddedSounds[DEMOLITIONS_GUY].LoadSound("THDemolitionsAwarded");
		crewAddedSounds[TECH_WIZ].LoadSound("THTechWizAwarded");
		
		crewActivatedSounds[SAFECRACKER].LoadSound("THSafecrackerActivated");
		crewActivatedSounds[DEMOLITIONS_GUY].LoadSound("THDemolitionsActivated");
		crewActivatedSounds[TECH_WIZ].LoadSound("THTechWizActivated");

		
		for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
			safeCreditSounds[i] = new PhantomSample();
			safeCreditSounds[i].LoadSound("THSafeCredits"+(i+1));
		}
		
		laptopSound = new PhantomSample();
		laptopSound.LoadSound("THBonusLaptop");
		for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
			laptopMultSounds[i] = new PhantomSample();
			laptopMultSounds[i].LoadSound("THLaptopMult"+(i+1));
		}

		pickemSafeDialSound = new PhantomSample();
		pickemSafeDialSound.LoadSound("THPickemSafe");
		
		// Each of the ten safe slots gets its own dial sample and three landing variants; a
		// Safecracker bonus indexes them by its safeValueIndex.
		for (int i = 0; i < THE_HEIST_MAX_SAFE; i++) {
			bonusSafeDialSound[i] = new PhantomSample();
			bonusSafeDialSound[i].LoadSound("THBonusSafeDial");
			for (int j = 0; j < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; j++) {
				bonusSafeLand[i,j] = new PhantomSample();
				bonusSafeLand[i,j].LoadSound("THSafeLand"+(j+1));
			}
		}
		
		freeSpinSafeDialSound = new PhantomSample();
		freeSpinSafeDialSound.LoadSound("THLogoDoorOverlay");
		
	}

	public override void DeleteSounds() {
		// nop, unity handles this for us
	}
	
	/// <summary>
	/// Tears down in a fixed order: the base DeInit first, then the sounds, allocated resources and
	/// textures, which here are empty or defer to the base.
	/// </summary>
	public override void DeInit() {
		base.DeInit();
		DeleteSounds();
		DeleteAllocatedResources();
		UnloadTextures();
	}

	public override void DeleteAllocatedResources() {
		// Nop, unity handles this for us
		base.DeleteAllocatedResources();
	}
	
	public override void UnloadTextures() {
		base.UnloadTextures();
		UnloadBonusTextures();
	}
	#endregion
	
	#region Sounds
	/// <summary>
	/// Any sound type not listed returns an empty file name.
	/// </summary>
	public override string GetSlotSoundFilename(SoundTypes eSoundType) {
		switch (eSoundType) {
			case SoundTypes.INTRO:		return "THIntro";
			case SoundTypes.LEVER_PULL:	return "THLeverPull";
			case SoundTypes.REEL_STOP:	return "THReelStop";
			
			default:	return "";
		}
	}

	public override string GetStoryboardMusicFilename() {
		return "THStoryboard";
	}
	
	public override string GetFreeSpinMusicSoundFilename() {
		return "THSpinMusic";
	}
	
	public override string GetWinningWildSoundFilename() {
		return "THWild";
	}

	/// <summary>
	/// Only the bonus and special symbols have a trigger sound; any other symbol gets an empty
	/// name.
	/// </summary>
	public override string GetTriggeredFeatureSoundFilename(int triggeringSymbol) {
		switch (triggeringSymbol) {
			case THE_HEIST_SYMBOL_BONUS:	return "THBonus";
			case THE_HEIST_SYMBOL_SPECIAL:	return "THCrewBonus";
			
			default:	return "";
		}
	}

	/// <summary>
	/// Picks the sound of the symbol behind the highest-paying line of this spin, checking only
	/// symbols that have a non-empty file in soundFiles. It returns an empty name during free
	/// spins, for small wins, or when no qualifying line paid.
	/// </summary>
	public override string GetWinningSymbolSoundFilename() {
		int highestWinSymbol = 0;
		int highestWin = -1;
		string currentSoundFile = "";
		string[] soundFiles = new string[THE_HEIST_SYMBOL_COUNT];
		soundFiles[THE_HEIST_SYMBOL_ARTWORK] = "";
		soundFiles[THE_HEIST_SYMBOL_BONUS] = "THBonus";
		soundFiles[THE_HEIST_SYMBOL_DIAMOND] = "THDiamond";
		soundFiles[THE_HEIST_SYMBOL_DYNAMITE] = "THDynamite";
		soundFiles[THE_HEIST_SYMBOL_FLASHLIGHT] = "THFlashlight";
		soundFiles[THE_HEIST_SYMBOL_MARTINI] = "";
		soundFiles[THE_HEIST_SYMBOL_MONEY_STACK] = "";
		soundFiles[THE_HEIST_SYMBOL_PISTOL] = "";
		soundFiles[THE_HEIST_SYMBOL_SCATTER] = "THScatter";
		soundFiles[THE_HEIST_SYMBOL_SECURITY_CAM] = "THSecurityCam";
		soundFiles[THE_HEIST_SYMBOL_SECURITY_GUARD] = "THSecurityGuard";
		soundFiles[THE_HEIST_SYMBOL_SPECIAL] = "";
		soundFiles[THE_HEIST_SYMBOL_WILD] = "THWild";
		
		if (m_bDoingFreeSpins) {
			return "";
		}
		
		// don't play winning symbol sound for streamer wins
		if (GetTotalWinAmount() <= 1 * m_iNumberOfPaylines*m_iMaxBetPerLine && GetSmallPaySFXFilename().Length > 0) {
			return "";
		}
		
		// A later line replaces the current choice only when it pays strictly more, so on ties the
		// earlier line's symbol is kept.
		for (int i = 0; i < currentWinningLines.Size(); i++) {
			WinningLineInfo info = currentWinningLines[i];
			if (info.winningLineType == WinningLineTypes.NORMAL_PAYLINE) {
				for (int j = 0; j < THE_HEIST_SYMBOL_COUNT; j++) {
					if (info.IsWinningSymbolType(j)) {
						if (info.creditsWon > highestWin && soundFiles[j].Length > 0) {
							highestWin = info.creditsWon;
							highestWinSymbol = j;
						}
						// Stops at the lowest-numbered winning symbol type on the line, even if
						// that type has no sound and so cannot be chosen.
						break;
					}
				}
			} else if (info.winningLineType == WinningLineTypes.SPECIFIC_SYMBOLS) {
				// Scatter wins come through SPECIFIC_SYMBOLS lines and compete on the same credits
				// figure.
				if (info.IsWinningSymbolType(GetScatterSymbol()) && info.creditsWon > highestWin && soundFiles[GetScatterSymbol()].Length > 0) {
					highestWin = info.creditsWon;
					highestWinSymbol = GetScatterSymbol();
				}
			}
		}
		
		if (highestWin > 0) {
			// When the wild wins the choice, the separate pending winning-wild sound flag is
			// cleared.
			if (highestWinSymbol == GetWildSymbol()) {
				m_bNeedToPlayWinningWildSound = false;
			}
			currentSoundFile = soundFiles[highestWinSymbol];
		}
		return currentSoundFile;
	}

	/// <summary>
	/// Plays the bonus trigger sound when the landing reel shows a bonus symbol and every even reel
	/// up to it (0, 2, 4) also shows one. For example, reel 2 landing with bonuses on reels 0 and 2
	/// plays sample index 1.
	/// </summary>
	public override void PlaySymbolLandingSound(int reel, int row) {
		if (GetNumberOfSymbolsOnReel(reel, THE_HEIST_SYMBOL_BONUS, false) > 0) {
			bool playTrig = true;
			for (int i = 0; i <= reel; i += 2) {
				if (GetNumberOfSymbolsOnReel(i, THE_HEIST_SYMBOL_BONUS, false) == 0) {
					playTrig = false;
				}
			}
			if (playTrig) {
				m_pSampleBonusTriggers[reel/2].Play();
			}
		}
		// A special symbol on the last reel, the one that starts the pick-em, has its own landing
		// sound.
		if (reel == 4 && GetNumberOfSymbolsOnReel(reel, THE_HEIST_SYMBOL_SPECIAL, false) > 0) {
			specialTrigSound.Play();
		}
	}

	/// <summary>
	/// Beat lengths in milliseconds for each credit counter loop type; unlisted types fall back to
	/// the generic ding length.
	/// </summary>
	public override float GetCounterLoopBeatTime(CreditCounterLoopTypes eType) {
		
		switch (eType) {
			case CreditCounterLoopTypes.GENERIC_DING:		return 125.0f;
			case CreditCounterLoopTypes.NORMAL:				return 565.0f;
			case CreditCounterLoopTypes.SMALL_JACKPOT:		return 495.0f;
			case CreditCounterLoopTypes.LARGE_JACKPOT:		return 491.0f;
			default:										return 125.0f;
		}
	}

	public override string GetCounterLoopSFXFilename(CreditCounterLoopTypes eType) {
		
		switch (eType) {
			case CreditCounterLoopTypes.NORMAL:				return "THCounterLoop";
			case CreditCounterLoopTypes.SMALL_JACKPOT:		return "THSmallJackLoop";
			case CreditCounterLoopTypes.LARGE_JACKPOT:		return "THLargeJackLoop";
			default:										return "";
		}
	}

	public override string GetStingerSFXFilename(CreditCounterLoopTypes eType) {
		
		switch (eType) {
			case CreditCounterLoopTypes.NORMAL:				return "THStinger";
			case CreditCounterLoopTypes.SMALL_JACKPOT:		return "THSmallJackStinger";
			case CreditCounterLoopTypes.LARGE_JACKPOT:		return "THLargeJackStinger";
			default:										return "";
		}
	}

	/// <summary>
	/// No small-pay sound is used, so the small-win check in GetWinningSymbolSoundFilename does not
	/// suppress the symbol sound.
	/// </summary>
	public override string GetSmallPaySFXFilename() {
		return "";
	}
	#endregion

	#region Symbols
	public override int GetWildSymbol() {
		return THE_HEIST_SYMBOL_WILD;
	}
	
	public override int GetScatterSymbol() {
		return THE_HEIST_SYMBOL_SCATTER;
	}
	
	/// <summary>
	/// All 13 entries are identical, so the random index from 0 to 12 always yields the same text.
	/// </summary>
	public override string GetEncouragementText() {
		int random = UnityEngine.Random.Range(0, THE_HEIST_SYMBOL_COUNT);
		string[] encourages ={"Good Luck", "Good Luck", "Good Luck", "Good Luck", "Good Luck", "Good Luck", "Good Luck", "Good Luck", "Good Luck",
							"Good Luck", "Good Luck", "Good Luck", "Good Luck"};
		
		return encourages[random];
	}
	#endregion
	
	#region Rendering
	/// <summary>
	/// Draws the three crew icons in acquired or plain form from hasCrewMember, then the name
	/// plate, then the logo door.
	/// </summary>
	public override void RenderGameLogoAndInfoBanners() {
		base.RenderGameLogoAndInfoBanners();
		// names at the top left of the game
		theCrewIcons[TECH_WIZ, hasCrewMember[TECH_WIZ]?1:0].DrawMid(0.0703125f, 0.15625f, null);
		theCrewIcons[DEMOLITIONS_GUY, hasCrewMember[DEMOLITIONS_GUY]?1:0].DrawMid(0.0390625f, 0.35677084f, null);
		theCrewIcons[SAFECRACKER, hasCrewMember[SAFECRACKER]?1:0].DrawMid(0.068359375f, 0.48046875f, null);
		theCrewNamePlate.DrawMid(0.0703125f, 0.6223958f, null);
		
		// The sprite is updated every frame, so its queued opening runs even when the static
		// overlay is the one being drawn.
		logoDoorSprite.Update();
		// The static door is drawn only outside free spins and after the sprite has no pending
		// actions; otherwise the animated sprite is drawn.
		if (logoDoorSprite.ActionsComplete() && !m_bDoingFreeSpins) {
			logoDoorOverlay.DrawMid(logoDoorCoord, null);
		} else {
			logoDoorSprite.Draw();
		}
	}

	/// <summary>
	/// Fixed positions as fractions of the screen. The pick-em rects are the click and hover areas,
	/// 0.1367 wide and centred around the safe positions.
	/// </summary>
	public override void InitBonusCoords() {
		pickemBackgroundCoord.Init(0.5f, 0.29166666f);
		
		pickemSafeCoords[0].Init(0.35351562f, 0.3033854f);
		pickemSafeCoords[1].Init(0.5f, 0.3033854f);
		pickemSafeCoords[2].Init(0.6464844f, 0.3033854f);
		pickemSafeRects[0].Init(0.28515625f, 0.1796875f, 0.13671875f, 0.24739583f);
		pickemSafeRects[1].Init(0.43164062f, 0.1796875f, 0.13671875f, 0.24739583f);
		pickemSafeRects[2].Init(0.578125f, 0.1796875f, 0.13671875f, 0.24739583f);
		
		logoDoorCoord.Init(0.890625f, 0.29947916f);
		
		// A negative x starts the pop-out off the left edge; the end point slides it on screen.
		freeSpinCrewPopoutStart.Init(-0.2529297f, 0.66015625f);
		freeSpinCrewPopoutEnd.Init(0.24511719f, 0.66015625f);

		techWizComputerCoord.Init(0.5f, 0.79817706f);
	}
	
	/// <summary>
	/// Only a mouse-button release during PICK_SAFE of the pick-em counts. The first safe rect
	/// containing the cursor becomes the pick, which moves the state to REVEALING_PRIZES and starts
	/// the opening one second later.
	/// </summary>
	public override void HandleBonusInput() {
		if (Input.GetMouseButtonUp(0) && GetCurrentBonusID() == HEIST_BONUS_PICKEM && m_eSubGameState == TheHeistStates.PICK_SAFE) {
			for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
				if (pickemSafeRects[i].Contains(new PhantomPoint(PhantomUtil.GetCurrentMouseCoord().x, PhantomUtil.GetCurrentMouseCoord().y))) {
					pickemSafePicked = i;
					pickemPlayedSound = false;
					m_eSubGameState = TheHeistStates.REVEALING_PRIZES;
					pickemTimer = PhantomUtil.PhantomGetTimeMS();
					// Clears any earlier queue and rewinds the shared open animation to tile 0
					// before this pick's opening is queued.
					pickemSafeOpenSprites[i].ClearActionsQueue();
					pickemSafeOpenSprites[i].SetCurrentTile(0);
					pickemSafeOpenSprites[i].SetFadeLevel(1f);
					pickemSafeOpenSprites[i].QueueStartAnimation(PhantomUtil.PhantomGetTimeMS() + 1000f);
					pickemSafeDialSound.Play();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Builds this spin's pre-pay bonuses in order: first the crew bonuses selected by the last
	/// pop-out, then the free-spin trigger or retrigger, then the pick-em.
	/// </summary>
	protected override void AddPrePayBonusRoundsToQueue(PhantomArrayList<BonusInformation> pQueue) {
		bool skipAnimations = false;
		
		// free spins to award additional crew members, no interactivity
		if (m_bDoingFreeSpins) {
			if (freeSpinCrewSelected[SAFECRACKER]) {
				BonusInformation pArgs = new BonusInformation();
				pArgs.eTaskType = BonusRoundTasks.BONUS;
				pArgs.iUniqueID = HEIST_BONUS_SAFECRACKER;
				pArgs.fTimeToShowTriggered = 0;
				pArgs.bNeedsToShowPaylineInfo = false;
				pArgs.bHideHUDItems = false;
				AddBonusToQueue(pArgs, pQueue);
			}
			if (freeSpinCrewSelected[DEMOLITIONS_GUY]) {
				BonusInformation pArgs = new BonusInformation();
				pArgs.eTaskType = BonusRoundTasks.BONUS;
				pArgs.iUniqueID = HEIST_BONUS_DEMOLITIONS_GUY;
				pArgs.fTimeToShowTriggered = 0;
				pArgs.bNeedsToShowPaylineInfo = false;
				pArgs.bHideHUDItems = false;
				AddBonusToQueue(pArgs, pQueue);
			}
			if (freeSpinCrewSelected[TECH_WIZ]) {
				BonusInformation pArgs = new BonusInformation();
				pArgs.eTaskType = BonusRoundTasks.BONUS;
				pArgs.iUniqueID = HEIST_BONUS_TECH_WIZ;
				pArgs.fTimeToShowTriggered = 0;
				pArgs.bNeedsToShowPaylineInfo = false;
				pArgs.bHideHUDItems = false;
				AddBonusToQueue(pArgs, pQueue);
			}
		}
		
		// trigger free spins or give free spins
		if (GetTotalNumberOfSymbolsOnReels(THE_HEIST_SYMBOL_BONUS) >= THE_HEIST_NUMBER_OF_BONUS_TRIGGERS) {
			if (!m_bDoingFreeSpins) {
				int i, j;
				BonusInformation pArgs = new BonusInformation();
				pArgs.eTaskType = BonusRoundTasks.FREE_SPINS;
				pArgs.iUniqueID = HEIST_BONUS_FREESPINS;
				pArgs.m_bUsePayoutTaskQueue = true;
				pArgs.iFreeSpinCount = 10;
				pArgs.line.payboxColor = SlotUtilityFunctions.GetBonusPayboxColor(m_eSlotType);
				pArgs.line.AddWinningSymbol(THE_HEIST_SYMBOL_BONUS);
				pArgs.line.winningLineType = WinningLineTypes.SPECIFIC_SYMBOLS;
				// Visible rows are 1 to GetSlotRowCount, so every bonus symbol on screen is
				// highlighted as a symbol of interest.
				for (i = 0; i < 5; i++) {
					for (j = 1; j <= SlotUtilityFunctions.GetSlotRowCount(m_eSlotType); j++) {
						if (GetSymbolImageIndex(i, j) == THE_HEIST_SYMBOL_BONUS) {
							pArgs.line.AddSymbolOfInterest(i, j);
						}
					}
				}
				
				if (skipAnimations) {
					pArgs.fTimeToShowTriggered = 0;
				}
				
				// With a crew in hand, the pop-out is nested in the free-spin bonus's own task
				// queue, so it runs as part of starting free spins.
				if (HasCrew()) {
					BonusInformation pCrewArgs = new BonusInformation();
					pCrewArgs.eTaskType = BonusRoundTasks.BONUS;
					pCrewArgs.iUniqueID = HEIST_BONUS_CREW_POPOUT;
					pCrewArgs.fTimeToShowTriggered = 0;
					pCrewArgs.bNeedsToShowPaylineInfo = false;
					pCrewArgs.bHideHUDItems = true;
					pArgs.m_TaskQueue.PushBack(pCrewArgs);
				} else {
					// With no crew, old selections are cleared so no crew bonus fires on the first
					// free spin.
					for (i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
						freeSpinCrewSelected[i] = false;
					}
				}

				AddBonusToQueue(pArgs, pQueue);
			} else {
				// During free spins, 10 spins are added and an info line is pushed onto the
				// current payline list so the bonus symbols are shown with the added count.
				AdjustNumberOfFreeSpins(10, true);
				WinningLineInfo	pNewFreeSpins = new WinningLineInfo();
				pNewFreeSpins.payboxColor = SlotUtilityFunctions.GetBonusPayboxColor(m_eSlotType);
				pNewFreeSpins.winningLineType = WinningLineTypes.SPECIFIC_SYMBOLS;
				for (int i = 0; i < 5; i++) {
					for (int j = 1; j <= SlotUtilityFunctions.GetSlotRowCount(m_eSlotType); j++) {
						if (GetSymbolImageIndex(i, j) == THE_HEIST_SYMBOL_BONUS) {
							pNewFreeSpins.AddSymbolOfInterest(i, j);
						}
					}
				}
				pNewFreeSpins.text = "Free Spins Added: " + StringConverter.ToString(10);
				GetRelevantPaylineList().PushBack(pNewFreeSpins);
			}
		}

		// the special icon award sequence happens after free spins have been added
		if (GetNumberOfSymbolsOnReel(4, THE_HEIST_SYMBOL_SPECIAL, false) > 0) {
			BonusInformation pArgs = new BonusInformation();
			pArgs.eTaskType = BonusRoundTasks.BONUS;
			pArgs.iUniqueID = HEIST_BONUS_PICKEM;
			pArgs.bHideHUDItems = false;
			pArgs.bNeedsToShowPaylineInfo = true;
			pArgs.bAddPaylinePayoutsEvent = false;
			pArgs.bAddScatterPayoutsEvent = false;
			pArgs.line.payboxColor = SlotUtilityFunctions.GetBonusPayboxColor(m_eSlotType);
			pArgs.line.AddWinningSymbol(THE_HEIST_SYMBOL_SPECIAL);
			pArgs.line.winningLineType = WinningLineTypes.SPECIFIC_SYMBOLS;
			for (int j = 1; j <= SlotUtilityFunctions.GetSlotRowCount(m_eSlotType); j++) {
				if (GetSymbolImageIndex(4, j) == THE_HEIST_SYMBOL_SPECIAL) {
					pArgs.line.AddSymbolOfInterest(4, j);
				}
			}
			if (skipAnimations) {
				pArgs.fTimeToShowTriggered = 0;
			}
			AddBonusToQueue(pArgs, pQueue);
		}
	}
	
	/// <summary>
	/// True if any crew member is held; false when all three flags are clear.
	/// </summary>
	public bool HasCrew() {
		for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
			if (hasCrewMember[i]) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// After a free spin is paid, if spins remain and any crew is held, the pop-out is queued. It
	/// chooses which members act on the next spin through the pre-pay queue.
	/// </summary>
	protected override void AddPostPayBonusRoundsToQueue(PhantomArrayList<BonusInformation> pQueue) {
		// god forbid that you have the crew bonus pop out and freespins left
		if (m_bDoingFreeSpins && FreeSpinsRemain() && HasCrew()) {
			BonusInformation pArgs = new BonusInformation();
			pArgs.eTaskType = BonusRoundTasks.BONUS;
			pArgs.iUniqueID = HEIST_BONUS_CREW_POPOUT;
			pArgs.fTimeToShowTriggered = 0f;
			pArgs.bNeedsToShowPaylineInfo = false;
			pArgs.bHideHUDItems = true;
			AddBonusToQueue(pArgs, pQueue);
		}
	}
	
	/// <summary>
	/// Sets up the current bonus: rolls its random result, stores it in member fields and queues
	/// the sprite timeline that UpdateBonus and RenderBonusRound play out.
	/// </summary>
	public override void InitBonus() {
		// set this to true to always skip all the bonus animations and go straight to final payoffs
		// very useful for debugging with AET's because bonus animations don't show on playout windows
		bool skipAnimations = false;
		base.InitBonus();
		
		switch (GetCurrentBonusID()) {
			case HEIST_BONUS_PICKEM : {
				// With 40 lines at 5 per line this gives 200 and 600; the three safe values are
				// always 200, 400 and 600 in some order.
				minSafeCredits = 1*m_iPaylinesBetCount*m_iBetPerLine;
				maxSafeCredits = 3*m_iPaylinesBetCount*m_iBetPerLine;
				
				int[] hasntReceivedPositions = new int[THE_HEIST_NUMBER_OF_BONUS_TRIGGERS];
				int hasntReceivedCount = 0;
				pickemCrewMember.value = -1;
				// A random start level plus a step of 1 or 2, taken modulo 3, visits each level
				// once. For example, start 1 with step 2 gives levels 1, 0, 2 and values 400, 200,
				// 600.
				int creditLevel = UnityEngine.Random.Range(0, THE_HEIST_NUMBER_OF_BONUS_TRIGGERS);
				int increment = 1;
				if (UnityEngine.Random.Range(0, 2) == 0) {
					increment = 2;
				}
				for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
					pickemValues[i].value = (creditLevel+1)*m_iPaylinesBetCount*m_iBetPerLine;
					creditLevel = (creditLevel+increment)%THE_HEIST_NUMBER_OF_BONUS_TRIGGERS;
				}
				
				// Collects the members not yet held; if all three are held, no safe is negated and
				// pickemCrewMember stays -1.
				for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++){
					if (hasCrewMember[i] == false) {
						hasntReceivedPositions[hasntReceivedCount] = i;
						hasntReceivedCount++;
					}
				}
				if (hasntReceivedCount > 0) {
					// The negated safe is drawn from all three safes independently of which
					// missing crew member it will award.
					pickemValues[UnityEngine.Random.Range(0, THE_HEIST_NUMBER_OF_BONUS_TRIGGERS)].value *= -1;
						
					int index = hasntReceivedPositions[UnityEngine.Random.Range(0, hasntReceivedCount)];
					pickemCrewMember.value = index;
				}
					
				for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++){
					pickemText[i].SetText(StringConverter.ToString(pickemValues[i].getint()));
					pickemText[i].SetAnchorPosition(pickemSafeCoords[i]);
					pickemText[i].Update();
				}
				
				// Shortcut that pays safe 0 immediately, awarding the same way FADING_OUT_PICKEM
				// does.
				if (skipAnimations) {
					pickemSafePicked = 0;
					m_eSubGameState = TheHeistStates.INITIAL_STATE;
					if (pickemValues[pickemSafePicked].getint() >= 0) {
						m_i64BonusWinAmount = pickemValues[pickemSafePicked].getint();
					} else {
						// you won a crew member
						m_i64BonusWinAmount = -pickemValues[pickemSafePicked].getint();
						hasCrewMember[pickemCrewMember.getint()] = true;
					}
					CheckPayoutStatus();
				} else {
					// Starts the 500 ms fade-in that UpdateBonus times from pickemTimer.
					m_eSubGameState = TheHeistStates.FADING_IN_PICKEM;
					pickemTimer = PhantomUtil.PhantomGetTimeMS();
				}
				
				break;
			}
			case HEIST_BONUS_CREW_POPOUT : {
				// Fades out any Tech Wiz laptop left from an earlier spin before the crew slides
				// in.
				FadeOutTechWizStuff();
				
				float offset = 0f;
				int crewCount = 0;
				for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
					freeSpinCrewPopoutSprites[i].SetMidPosition(freeSpinCrewPopoutStart);
					// 1 in 3 chance to get the animation
					if (hasCrewMember[i] && UnityEngine.Random.Range(0, THE_HEIST_NUMBER_OF_BONUS_TRIGGERS) == 0) {
						freeSpinCrewSelected[i] = true;
						if (!skipAnimations) {
							// Each selected member slides in over 500 ms, stays for 1000 ms, then
							// slides out over 500 ms. Members are staggered by 2000 ms, so a
							// second member starts as the first leaves.
							freeSpinCrewPopoutSprites[i].QueueMove(PhantomUtil.PhantomGetTimeMS()+offset, freeSpinCrewPopoutStart, freeSpinCrewPopoutEnd, 500);
							freeSpinCrewPopoutSprites[i].QueuePlaySound(PhantomUtil.PhantomGetTimeMS()+offset, crewActivatedSounds[i]);
							freeSpinCrewPopoutSprites[i].QueueMove(PhantomUtil.PhantomGetTimeMS()+offset+500*3, freeSpinCrewPopoutEnd, freeSpinCrewPopoutStart, 500);
						}
						offset += 2000;
						crewCount++;
					} else {
						freeSpinCrewSelected[i] = false;
					}
				}
				break;
			}
			case HEIST_BONUS_SAFECRACKER : {				
				// pick 1-4 random positions, they are the positions the safes will land on
				PhantomArrayList<int> positions = new PhantomArrayList<int>();
				for (int i = 0; i < 5; i++) {
					for (int j = 0; j < 4; j++) {
						safecrackerDroppingSafeOnSymbol[i,j] = false;
						if (GetSymbolImageIndex(i, j+1) != THE_HEIST_SYMBOL_BONUS && GetSymbolImageIndex(i, j+1) != THE_HEIST_SYMBOL_SPECIAL && GetSymbolImageIndex(i, j+1) != THE_HEIST_SYMBOL_WILD) {
							positions.PushBack(i);
							positions.PushBack(j);
						}
					}
				}
				
				int[] weightedChances = {1,1,1,1,2,2,2,2,3,4}; //gets between 1 and 4 safe drops
				// Drop counts are 1 or 2 with 40% each, and 3 or 4 with 10% each.
				int amount = weightedChances[UnityEngine.Random.Range(0, weightedChances.Length)];
				// Stops early when fewer candidate cells remain than the drawn count, so the
				// result can be smaller or zero.
				for (int i = 0; i < amount && positions.Size() > 1; i++) {
					// An even index always points to the reel half of a pair.
					int random = UnityEngine.Random.Range(0, positions.Size()/2)*2;
					safecrackerDroppingSafeOnSymbol[positions[random],positions[random+1]] = true;
					// The row entry is removed first so that the reel entry's index is still valid
					// when it is removed.
					positions.RemoveAt(random+1);
					positions.RemoveAt(random);
				}
				
				// safeValueIndex counts safes in reel-then-row order and picks each safe's own
				// sample slot.
				int safeValueIndex = 0;
				for (int x = 0; x < 5; x++) {
					for (int y = 0; y < 4; y++) {
						if (safecrackerDroppingSafeOnSymbol[x,y]) {
							if (!skipAnimations) {
								safecrackerSafeAnimations[x,y].SetCurrentFrame(0);
								// The safe starts one sixth of the screen above the top, at its
								// target reel's x.
								safecrackerSafeSprites[x,y].SetMidPosition(SlotUtilityFunctions.GetSymbolMidPosition(x,y+1,m_eSlotType).x, -1f/6f);
								// random delay before falling down
								float delay = UnityEngine.Random.Range(0, 500);
								// QueueMoveAtSpeed returns the fall time. Adding it makes the
								// landing sounds play at touchdown and the dial start one second
								// after that.
								delay += safecrackerSafeSprites[x,y].QueueMoveAtSpeed(PhantomUtil.PhantomGetTimeMS()+delay, 
									SlotUtilityFunctions.GetSymbolMidPosition(x,y+1,m_eSlotType), 0.75f, PhantomSpriteInterpolationCurveTypes.EXPONENTIAL, 2);
								
								// show the values after it landed, play sounds, 
								safecrackerSafeSprites[x,y].QueueStartAnimation(PhantomUtil.PhantomGetTimeMS()+delay+1000);
								safecrackerSafeSprites[x,y].QueuePlaySound(PhantomUtil.PhantomGetTimeMS()+delay, bonusSafeLand[safeValueIndex, UnityEngine.Random.Range(0, THE_HEIST_NUMBER_OF_BONUS_TRIGGERS)]);
								safecrackerSafeSprites[x,y].QueuePlaySound(PhantomUtil.PhantomGetTimeMS()+delay, bonusSafeDialSound[safeValueIndex]);
							}
							safeValueIndex++;
						}
					}
				}
				break;
			}
			case HEIST_BONUS_DEMOLITIONS_GUY : {
				
				// demolitons guy randomly pick another position to transform into a wild
				PhantomArrayList<int> positions = new PhantomArrayList<int>();
				// Candidate target cells are the non-wild, non-bonus, non-special ones, stored as
				// reel, row pairs; both flag grids are reset in the same pass.
				for (int i = 0; i < 5; i++) {
					for (int j = 0; j < 4; j++) {
						if (GetSymbolImageIndex(i, j+1) != THE_HEIST_SYMBOL_WILD && GetSymbolImageIndex(i, j+1) != THE_HEIST_SYMBOL_BONUS && GetSymbolImageIndex(i, j+1) != THE_HEIST_SYMBOL_SPECIAL) {
							positions.PushBack(i);
							positions.PushBack(j);
						}
						
						demolitionsGuyTurnWild[i,j] = false;
						demolitionsGuyDropOnWild[i,j] = false;
					}
				}
                
				// at most 10 wilds will be converted
				int valueIndex = 0;
				for (int x = 0; x < 5; x++) {
					for (int y = 0; y < 4; y++) {
						// Each wild already on screen, in reel-then-row order, sends one wild to a
						// different random candidate, until the candidates run out.
						if (GetSymbolImageIndex(x, y+1) == THE_HEIST_SYMBOL_WILD && positions.Size() > 0) {
							int random = UnityEngine.Random.Range(0, positions.Size()/2)*2;
							demolitionsGuyTurnWild[positions[random], positions[random+1]] = true;
							demolitionsGuyDropOnWild[x,y] = true;
							
							demolitionsGuyDynamiteAnimations[x,y].SetCurrentFrame(0);
							demolitionsGuyDynamiteSprites[x,y].Init();
							demolitionsGuyExplosionSprites[x,y].Init();
							demolitionsGuyThrownWilds[x,y].Init();
							
							// this whole thing has a random delay of up to 500 ms, then uses skewed parabolas to move stuff
							float delay = UnityEngine.Random.Range(0, 500);
							if (!skipAnimations) {
								demolitionsGuyDynamiteSprites[x,y].SetVisible(true);
								// Dynamite is launched from just off the left edge at a fixed
								// height.
								demolitionsGuyDynamiteSprites[x,y].SetMidPosition(new PhantomPoint(-0.14648438f, 0.32552084f));
								// go outside the reels then skewparabola it to the wild
								float totalTime = demolitionsGuyDynamiteSprites[x,y].QueueSkewedParabolaAtSpeed(PhantomUtil.PhantomGetTimeMS()+delay, 
									SlotUtilityFunctions.GetSymbolMidPosition(x,y+1,m_eSlotType),
									-(UnityEngine.Random.Range(0, 250)+75)/1024f, 0.75f);
								// The dynamite spins through 720 degrees over exactly its flight
								// time.
								demolitionsGuyDynamiteSprites[x,y].QueueRotation(PhantomUtil.PhantomGetTimeMS()+delay, totalTime, 0f, 720);
								delay += totalTime;
								
								demolitionsGuyDynamiteSprites[x,y].QueueStartAnimation(PhantomUtil.PhantomGetTimeMS()+delay);
								demolitionsGuyDynamiteSprites[x,y].QueuePlaySound(PhantomUtil.PhantomGetTimeMS()+delay, dynamiteSounds[valueIndex, UnityEngine.Random.Range(0, THE_HEIST_NUMBER_OF_BONUS_TRIGGERS)]);
								
								//the fuse lit, now the dynamite bomb explodes
								demolitionsGuyDynamiteSprites[x,y].QueueVisible(PhantomUtil.PhantomGetTimeMS()+delay+22f*(1000f/15f), false);
								
								demolitionsGuyExplosionSprites[x,y].SetVisible(false);
								demolitionsGuyExplosionSprites[x,y].SetMidPosition(SlotUtilityFunctions.GetSymbolMidPosition(x,y+1,m_eSlotType));
								demolitionsGuyExplosionSprites[x,y].QueueVisible(PhantomUtil.PhantomGetTimeMS()+delay+22f*(1000f/15f), true);
								demolitionsGuyExplosionSprites[x,y].QueueStartAnimation(PhantomUtil.PhantomGetTimeMS()+delay+22f*(1000f/15f));
								// The explosion stays visible until 2000 ms after the dynamite
								// lands.
								demolitionsGuyExplosionSprites[x,y].QueueVisible(PhantomUtil.PhantomGetTimeMS()+delay+2000f, false);
								
								demolitionsGuyThrownWilds[x,y].SetVisible(false);
								demolitionsGuyThrownWilds[x,y].SetMidPosition(SlotUtilityFunctions.GetSymbolMidPosition(x,y+1,m_eSlotType));
								// show the wild after the explosion
								demolitionsGuyThrownWilds[x,y].QueueVisible(PhantomUtil.PhantomGetTimeMS()+delay+1500f, true);
								// then launch it towards the wild it will become with an overshooting skewparabola
								demolitionsGuyThrownWilds[x,y].QueueSkewedParabolaAtSpeed(PhantomUtil.PhantomGetTimeMS()+delay+1500f,
									SlotUtilityFunctions.GetSymbolMidPosition(positions[random],positions[random+1]+1,m_eSlotType),
									-(UnityEngine.Random.Range(0, 250)+75)/1024f, 0.75f);
								demolitionsGuyThrownWilds[x,y].QueuePlaySound(PhantomUtil.PhantomGetTimeMS()+delay+1500f, dynamiteLandSounds[valueIndex, UnityEngine.Random.Range(0, THE_HEIST_NUMBER_OF_BONUS_TRIGGERS)]);
							}
				
							// The used target is removed, so no two wilds convert the same cell.
							positions.RemoveAt(random+1);
							positions.RemoveAt(random);
							valueIndex++;
						}
					}
				}
				break;
			}
			case HEIST_BONUS_TECH_WIZ : {
				// chooses a multiplier of one of x2-9
				int[] weightedChances = {2,2,2,3,3,3,4,4,4,5,5,6,7,8,9}; //weighted towards lower multis
				// x2, x3 and x4 each have 3 in 15 chances, x5 has 2 in 15, and x6 to x9 have 1 in
				// 15 each.
				techWizMultiplier.value = weightedChances[UnityEngine.Random.Range(0, weightedChances.Length)];
				
				if (!skipAnimations) {
					// some hacky magic to queue up all these animations to happen when the laptop
					// initially pops up it looks like it they some kind of nifty animation
					techWizIntroSprite.SetCurrentTile(0);
					techWizIntroSprite.SetFadeLevel(1f);
					// The laptop rises from below the screen over 333 ms, and its opening frames
					// start when it arrives.
					techWizIntroSprite.QueueMove(PhantomUtil.PhantomGetTimeMS(), new PhantomPoint(0.5f, 1.171875f), new PhantomPoint(0.5f, 0.8177083f), 333f);
					techWizIntroSprite.QueueStartAnimation(PhantomUtil.PhantomGetTimeMS()+333f);
					
					techWizMatrixSprite.SetCurrentTile(0);
					techWizMatrixSprite.SetFadeLevel(0f);
					// Cables appear at 500 ms and the decoding screen at 800 ms.
					techWizMatrixSprite.QueueFade(PhantomUtil.PhantomGetTimeMS()+800, 1f, 0f);
					techWizMatrixSprite.QueueStartAnimation(PhantomUtil.PhantomGetTimeMS()+800);
					// 1067 ms matches the matrix's 16 frames at 15 fps, so the screen vanishes as
					// its animation ends.
					techWizMatrixSprite.QueueFade(PhantomUtil.PhantomGetTimeMS()+1067f+800, 0, 0);
					
					for (int i = 0; i < 2; i++) {
						techWizCableSprites[i].SetCurrentTile(0);
						techWizCableSprites[i].SetFadeLevel(0f);
						techWizCableSprites[i].QueueFade(PhantomUtil.PhantomGetTimeMS()+500, 1f, 0f);
						techWizCableSprites[i].QueueStartAnimation(PhantomUtil.PhantomGetTimeMS()+500);
					}
					
					// Multiplier m shows result sprite m-2 at about 2267 ms, about 400 ms after
					// the matrix vanishes.
					techWizResultSprites[techWizMultiplier.getint()-2].QueueFade(PhantomUtil.PhantomGetTimeMS()+2266.6665f, 1f, 0);
					// (m-2)/3 groups the sounds: x2 to x4 use sound 0, x5 to x7 use 1, and x8 and
					// x9 use 2.
					techWizResultSprites[techWizMultiplier.getint()-2].QueuePlaySound(PhantomUtil.PhantomGetTimeMS()+2266.6665f, laptopMultSounds[(techWizMultiplier.getint()-2)/3]);
					techWizResultSprites[techWizMultiplier.getint()-2].QueueStartAnimation(PhantomUtil.PhantomGetTimeMS()+2266.6665f);
					
					laptopSound.Play();
				}
				
				break;
			}
		}
	}

	/// <summary>
	/// Advances the current bonus each frame. Every branch ends by calling CheckPayoutStatus once
	/// its animations or timers are done, and board changes are applied just before that call.
	/// </summary>
	public override void UpdateBonus() {
		base.UpdateBonus();
		switch (GetCurrentBonusID()) {
			case HEIST_BONUS_PICKEM : {
				switch (m_eSubGameState) {
					case TheHeistStates.FADING_IN_PICKEM : {
						// After the 500 ms fade-in, clicks are accepted in PICK_SAFE.
						if (PhantomUtil.PhantomGetTimeMS() - pickemTimer >= 500) {
							m_eSubGameState = TheHeistStates.PICK_SAFE;
						}
						break;
					}
					case TheHeistStates.REVEALING_PRIZES : {
						// The reveal lasts at least 5 seconds from the click and also waits for
						// the open animation to finish.
						if (pickemSafeOpenSprites[pickemSafePicked].ActionsComplete() && PhantomUtil.PhantomGetTimeMS() - pickemTimer >= 5000) {
							m_eSubGameState = TheHeistStates.FADING_OUT_PICKEM;
							pickemSafeOpenSprites[pickemSafePicked].QueueFade(PhantomUtil.PhantomGetTimeMS(), 0f, 500);
							pickemTimer = PhantomUtil.PhantomGetTimeMS();	
						}
						break;
					}
					case TheHeistStates.FADING_OUT_PICKEM : {
						if (PhantomUtil.PhantomGetTimeMS() - pickemTimer >= 500) {
							m_eSubGameState = TheHeistStates.INITIAL_STATE;
							// A non-negative value pays as credits; a negative one pays its
							// absolute value and marks pickemCrewMember as held. For example, -400
							// pays 400 and awards the crew member.
							if (pickemValues[pickemSafePicked].getint() >= 0) {
								m_i64BonusWinAmount = pickemValues[pickemSafePicked].getint();
							} else {
								// you won a crew member
								m_i64BonusWinAmount = -pickemValues[pickemSafePicked].getint();
								hasCrewMember[pickemCrewMember.getint()] = true;
							}
							CheckPayoutStatus();
						}
						break;
					}
				}
				break;
			}
			case HEIST_BONUS_CREW_POPOUT : {
				// Keeps calling CheckPayoutStatus each frame once every pop-out sprite is idle,
				// including when no member was selected.
				bool allComplete = true;
				for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
					freeSpinCrewPopoutSprites[i].Update();
					if (!freeSpinCrewPopoutSprites[i].ActionsComplete()) {
						allComplete = false;
					}
				}
				if (allComplete) {
					CheckPayoutStatus();
					
					bool allCrew = true;
					for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
						if (!freeSpinCrewSelected[i]) {
							allCrew = false;
						}
					}
					// Only when all three members act on the same spin does the celebration play
					// across all five reels.
					if (allCrew) {
						for (int i = 0; i < 5; i++) {
							freeSpinAllCrewAnimations[i].StartAnimating();
						}
					}
				}
				break;
			}
			case HEIST_BONUS_SAFECRACKER : {
				// Done once every dropped safe's queued actions finish; with no safes dropped it
				// is done on the first frame.
				bool complete = true;
				for (int i = 0; i < 5; i++) {
					for (int j = 0; j < 4; j++) {
						if (safecrackerDroppingSafeOnSymbol[i,j]) {
							safecrackerSafeSprites[i,j].Update();
							
							if (safecrackerSafeSprites[i,j].ActionsComplete() == false) {
								complete = false;
							}
						}
					}
				}
				if (complete) {
					for (int i = 0; i < 5; i++) {
						for (int j = 0; j < 4; j++) {
							if (safecrackerDroppingSafeOnSymbol[i,j]) {
								// Cell rows are 0-based and reel rows 1-based, hence j+1.
								slotReels[i].SetSymbolType(j+1, THE_HEIST_SYMBOL_WILD);
							}
						}
					}
					CheckPayoutStatus();
				}
				break;
			}
			case HEIST_BONUS_DEMOLITIONS_GUY : {
				bool complete = true;
				for (int i = 0; i < 5; i++) {
					for (int j = 0; j < 4; j++) {
						if (demolitionsGuyDropOnWild[i, j]) {
							demolitionsGuyDynamiteSprites[i,j].Update();
							demolitionsGuyExplosionSprites[i,j].Update();
							demolitionsGuyThrownWilds[i,j].Update();
							if (
								!demolitionsGuyDynamiteSprites[i,j].ActionsComplete() || !demolitionsGuyExplosionSprites[i,j].ActionsComplete()
								|| !demolitionsGuyThrownWilds[i,j].ActionsComplete()) {
								complete = false;
							}
						}
					}
				}
				if (complete) {
					for (int i = 0; i < 5; i++) {
						for (int j = 0; j < 4; j++) {
							if (demolitionsGuyTurnWild[i, j]) {
								// Only the targets become wild; the wilds that threw the dynamite
								// were already wild.
								slotReels[i].SetSymbolType(j+1, THE_HEIST_SYMBOL_WILD);
							}
						}
					}
					CheckPayoutStatus();
				}
				break;
			}
			case HEIST_BONUS_TECH_WIZ : {
				// Done when the laptop has finished and the chosen result sprite has played; the
				// multiplier then applies through GetMultiplierForPayout.
				if (techWizIntroSprite.ActionsComplete() && techWizResultSprites[techWizMultiplier.getint()-2].ActionsComplete()) {
					CheckPayoutStatus();
				}
				break;
			}
		}
	}

	/// <summary>
	/// Draws the normal reel screen layers in back-to-front order, so bonuses can draw on top of
	/// the reels.
	/// </summary>
	public void RenderReelStuff() {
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
	
	/// <summary>
	/// Every bonus first draws the reel screen with RenderReelStuff, then its own layer on top.
	/// </summary>
	public override void RenderBonusRound() {
		base.RenderBonusRound();
		switch (GetCurrentBonusID()) {
			case HEIST_BONUS_PICKEM : {
				RenderReelStuff();

				switch (m_eSubGameState) {
					case TheHeistStates.FADING_IN_PICKEM : {
						RenderTransform transform = new RenderTransform();
						// Alpha rises linearly from 0 to 1 over the 500 ms fade-in and is clamped
						// to that range.
						transform.color.a = UnityEngine.Mathf.Min(1f, UnityEngine.Mathf.Max(0f, (PhantomUtil.PhantomGetTimeMS() - pickemTimer)/500.0f));
						pickemBackground.DrawMid(pickemBackgroundCoord, transform);
						for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
							pickemSafe.DrawMid(pickemSafeCoords[i], transform);
						}
						break;
					}
					case TheHeistStates.PICK_SAFE : {
						// Tracks whether any safe is under the cursor; if none is, the last-hover
						// index is reset so re-entering the same safe plays the mouse-over sound
						// again.
						bool lastWasMO = false;
						pickemBackground.DrawMid(pickemBackgroundCoord, null);
						for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
							if (pickemSafeRects[i].Contains(new PhantomPoint(PhantomUtil.GetCurrentMouseCoord().x, PhantomUtil.GetCurrentMouseCoord().y))) {
								if (pickemLastSafePicked != i) {
									pickemLastSafePicked = i;
									bonusButtonMOSound.Play();
								}
								pickemSafeMO.DrawMid(pickemSafeCoords[i], null);
								lastWasMO = true;
							} else {
								pickemSafe.DrawMid(pickemSafeCoords[i], null);
							}
						}
						if (!lastWasMO) {
							pickemLastSafePicked = -1;
						}
						break;
					}
					case TheHeistStates.REVEALING_PRIZES : {
						RenderTransform transform = new RenderTransform();
						// The prize alpha ramps from 0 to 1 between 1500 and 2000 ms after the
						// pick. The sound fires on the first frame where it is above 0.
						transform.color.a = UnityEngine.Mathf.Min(1f, UnityEngine.Mathf.Max(0f, (PhantomUtil.PhantomGetTimeMS() - pickemTimer-1500)/500.0f));
						pickemBackground.DrawMid(pickemBackgroundCoord, null);
						for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
							if (i != pickemSafePicked) {
								pickemSafe.DrawMid(pickemSafeCoords[i], null);
							}
						}
						// Only the picked safe is updated and drawn as the opening animation; the
						// other two stay closed.
						for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
							if (i == pickemSafePicked) {
								pickemSafeOpenSprites[pickemSafePicked].Update();
								pickemSafeOpenSprites[pickemSafePicked].Draw();
							}
						}
						for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
							if (i == pickemSafePicked) {
								if (pickemValues[i].getint() < 0) {
									pickemCrewTextures[pickemCrewMember.getint()].DrawMid(pickemSafeCoords[i], transform);
								}
								pickemText[i].Draw(transform);
							} else {
								// Unpicked safes show their values at half the alpha so the player
								// sees what they missed; the crew icon is drawn wherever the
								// negative value is.
								RenderTransform otherTransform = new RenderTransform();
								otherTransform.color.a = transform.color.a*0.5f;
								if (pickemValues[i].getint() < 0) {
									pickemCrewTextures[pickemCrewMember.getint()].DrawMid(pickemSafeCoords[i], otherTransform);
								}
								pickemText[i].Draw(otherTransform);
							}
						}
						
						if (transform.color.a > 0 && !pickemPlayedSound) {
							pickemPlayedSound = true;
							if (pickemValues[pickemSafePicked].getint() < 0) {
								crewAddedSounds[pickemCrewMember.getint()].Play();
							}
							// Maps the picked value to a sound index: with min 200 and max 600,
							// (|value| - 200) / 200 gives 0, 1 or 2 for 200, 400 or 600.
							safeCreditSounds[(UnityEngine.Mathf.Abs(pickemValues[pickemSafePicked].getint())-minSafeCredits)/((maxSafeCredits-minSafeCredits)/2)].Play();
						}
						break;
					}
					case TheHeistStates.FADING_OUT_PICKEM : {
						RenderTransform transform = new RenderTransform();
						// Alpha falls from 1 to 0 over 500 ms; the open safe fades out by its own
						// queued fade.
						transform.color.a = 1f-UnityEngine.Mathf.Min(1f, UnityEngine.Mathf.Max(0f, (PhantomUtil.PhantomGetTimeMS() - pickemTimer)/500.0f));
						pickemBackground.DrawMid(pickemBackgroundCoord, transform);
						for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
							if (i == pickemSafePicked) {
								pickemSafeOpenSprites[i].Update();
								pickemSafeOpenSprites[i].Draw();
							} else {
								pickemSafe.DrawMid(pickemSafeCoords[i], transform);
							}
						}
						break;
					}
				}
				break;
			}
			case HEIST_BONUS_CREW_POPOUT : {
				RenderReelStuff();
				
				for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
					freeSpinCrewPopoutSprites[i].Draw();
				}
				break;
			}
			case HEIST_BONUS_SAFECRACKER : {
				RenderReelStuff();
				
				for (int i = 0; i < 5; i++) {
					for (int j = 0; j < 4; j++) {
						if (safecrackerDroppingSafeOnSymbol[i, j])
							safecrackerSafeSprites[i,j].Draw();
					}
				}
				
				break;
			}
			case HEIST_BONUS_DEMOLITIONS_GUY : {
				RenderReelStuff();
				
				for (int i = 0; i < 5; i++) {
					for (int j = 0; j < 4; j++) {
						if (demolitionsGuyDropOnWild[i,j]) {
							demolitionsGuyDynamiteSprites[i,j].Draw();
							demolitionsGuyExplosionSprites[i,j].Draw();
						}
					}
				}
				
				for (int i = 0; i < 5; i++) {
					for (int j = 0; j < 4; j++) {
						if (demolitionsGuyDropOnWild[i,j])
							demolitionsGuyThrownWilds[i,j].Draw();
					}
				}
				
				break;
			}
			case HEIST_BONUS_TECH_WIZ : {
				RenderReelStuff();
				
				break;
			}
		}
	}

	/// <summary>
	/// Runs each spin. It stops the bonus hit effects and all-crew animations, fades out the laptop
	/// and resets the multiplier to 1, so a Tech Wiz result affects only its own spin.
	/// </summary>
	public override void ResetSpinBasedVariables() {
		for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
			for (int j = 0; j < 4; j++) {
				bonusHitEffectAnimations[i,j].StopAnimating();
			}
		}
		for (int i = 0; i < THE_HEIST_NUMBER_OF_COUNTER_LOOPS*2-1; i++) {
			freeSpinAllCrewAnimations[i].StopAnimating();
		}
		FadeOutTechWizStuff();
		techWizMultiplier.value = 1;
	}
	
	public void FadeOutTechWizStuff() {
		for (int i = 0; i < 8; i++) {
			// Result sprites disappear at once, while the laptop, matrix and cables fade over 500
			// ms.
			techWizResultSprites[i].QueueFade(PhantomUtil.PhantomGetTimeMS(), 0, 0);
		}
		techWizIntroSprite.QueueFade(PhantomUtil.PhantomGetTimeMS(), 0, 500f);
		techWizMatrixSprite.QueueFade(PhantomUtil.PhantomGetTimeMS(), 0, 500f);
		for (int i = 0; i < 2; i++) {
			techWizCableSprites[i].QueueFade(PhantomUtil.PhantomGetTimeMS(), 0, 500f);
		}
	}

	/// <summary>
	/// When a reel lands with a bonus symbol on every even reel up to it, the hit effect starts on
	/// each bonus cell of that reel. For example, reel 4 landing with bonuses on reels 0, 2 and 4
	/// lights its bonus rows.
	/// </summary>
	public override void HandleReelLandedEvent(int reel, int row) {
		base.HandleReelLandedEvent(reel, row);
		
		bool pop = true;
		for (int i = 0; i <= reel; i += 2) {
			if (GetNumberOfSymbolsOnReel(i, THE_HEIST_SYMBOL_BONUS, false) == 0) {
				pop = false;
				break;
			}
		}
		if (pop) {
			for (int i = 0; i < 4; i++) {
				if (GetSymbolImageIndex(reel, i+1) == THE_HEIST_SYMBOL_BONUS) {
					bonusHitEffectAnimations[reel/2, i].StartAnimating();
				}
			}
		}
	}

	/// <summary>
	/// Draws effects above the symbols: the all-crew celebration, the bonus hit effects, then the
	/// Tech Wiz sprites. The Tech Wiz sprites are updated and drawn every frame and stay invisible
	/// at fade 0 outside the bonus.
	/// </summary>
	public override void RenderSymbolOverlayLayer() {
		for (int i = 0; i < THE_HEIST_NUMBER_OF_COUNTER_LOOPS*2-1; i++) {
			freeSpinAllCrewAnimations[i].Update();
			if (freeSpinAllCrewAnimations[i].IsAnimating()) {
				RenderTransform transform = new RenderTransform();
				transform.globalScale = 2.0f;
				// Centred on reel i, halfway between visible rows 2 and 3, at double scale.
				freeSpinAllCrewAnimations[i].DrawMid(SlotUtilityFunctions.GetSymbolMidPosition(i, 0, m_eSlotType).x, 
					(SlotUtilityFunctions.GetSymbolMidPosition(i, 2, m_eSlotType).y+SlotUtilityFunctions.GetSymbolMidPosition(i, 3, m_eSlotType).y)/2, true, transform);
			}
		}
		
		// Only reels 0, 2 and 4 have hit effects; i/2 maps them to indices 0 to 2.
		for (int i = 0; i < 5; i += 2) {
			for (int j = 0; j < 4; j++) {
				bonusHitEffectAnimations[i/2,j].Update();
				if (bonusHitEffectAnimations[i/2,j].IsAnimating()) {
					bonusHitEffectAnimations[i/2,j].DrawMid(SlotUtilityFunctions.GetSymbolMidPosition(i, j+1, m_eSlotType), null);
				}
			}
		}
		
		for (int i = 0; i < 2; i++) {
			techWizCableSprites[i].Update();
			techWizCableSprites[i].Draw();
		}
		
		techWizIntroSprite.Update();
		techWizIntroSprite.Draw();
		
		techWizMatrixSprite.Update();
		techWizMatrixSprite.Draw();
		
		for (int i = 0; i < 8; i++) {
			techWizResultSprites[i].Update();
			techWizResultSprites[i].Draw();
		}
	}
	
	/// <summary>
	/// Crew members last only until free spins end.
	/// </summary>
	public override void TransitionOutOfFreeSpins() {
		base.TransitionOutOfFreeSpins();
		for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
			hasCrewMember[i] = false;
		}
		FadeOutTechWizStuff();
	}
	
	/// <summary>
	/// The Tech Wiz multiplier applies only during free spins; base-game payouts use 1.
	/// </summary>
	public override int GetMultiplierForPayout() {
		if (m_bDoingFreeSpins) {
			return techWizMultiplier.getint();
		}
		return 1;
	}
	
	/// <summary>
	/// Draws the reel symbols in two passes so that animating scatters, drawn in the second pass,
	/// sit above every other symbol.
	/// </summary>
	public override void RenderSymbolsLayer() {
		int i = 0;
		int j = 0;
		float xPos = 0;
		float yPos = 0;
		RenderTransform usedStuff = new RenderTransform();
		for (i = 0; i < m_iNumberOfReels; i++) {
			// Rows 0 to 5 include positions outside the visible rows 1 to GetSlotRowCount; those
			// and non-animating symbols are drawn clipped to the reel window.
			for (j = 0; j < 6; j++) {
				if (slotReels[i].iFadeState != ReelFadeStates.NO_FADE && slotReels[i].slotSymbolAnimStates[j] != SymbolAnimStates.INVISIBLE) {
					if (slotReels[i].iFadeState == ReelFadeStates.FADE_IN) {
						// Fade alpha is the elapsed share of fFadeLength; it is clamped to 0 to 1
						// below.
						usedStuff.color.a = (PhantomUtil.PhantomGetTimeMS()-slotReels[i].fFadeTimer)/slotReels[i].fFadeLength;
					} else if (slotReels[i].iFadeState == ReelFadeStates.FADE_OUT) {
						usedStuff.color.a = 1.0f-(PhantomUtil.PhantomGetTimeMS()-slotReels[i].fFadeTimer)/slotReels[i].fFadeLength;
					} else {
						usedStuff.color.a = 1.0f;
					}
					
					if (usedStuff.color.a > 1.0f) {
						usedStuff.color.a = 1.0f;
					} else if (usedStuff.color.a < 0.0f) {
						usedStuff.color.a = 0.0f;
					}
					
					var pos = SlotUtilityFunctions.GetSymbolMidPosition(i, j, m_eSlotType);
					xPos = pos.x;
					yPos = pos.y + slotReels[i].fCurrentYOffset;
					
					// Animating symbols on visible rows are drawn unclipped so larger animations
					// can extend past the cell; scatters are skipped here and drawn in the second
					// pass.
					if (slotReels[i].slotSymbolAnimStates[j] == SymbolAnimStates.ANIMATING && j >= 1 && j <= SlotUtilityFunctions.GetSlotRowCount(m_eSlotType)) {
						if (slotReels[i].slotSymbolTypes[j] != THE_HEIST_SYMBOL_SCATTER)
							animatingSymbols[slotReels[i].slotSymbolTypes[j]].DrawMid(xPos, yPos, true, usedStuff);
					} else {
						DrawUtils.SetClipRect(SlotUtilityFunctions.GetSlotReelsClipRect(m_eSlotType));
						animatingSymbols[slotReels[i].slotSymbolTypes[j]].DrawMid(xPos, yPos, false, usedStuff);
						DrawUtils.UnSetClipRect();
					}
				}
			}
		}
		
		// Second pass: repeats the same alpha and position work but draws only animating scatters
		// on visible rows.
		for (i = 0; i < m_iNumberOfReels; i++) {
			for (j = 0; j < 6; j++) {
				if (slotReels[i].iFadeState != ReelFadeStates.NO_FADE && slotReels[i].slotSymbolAnimStates[j] != SymbolAnimStates.INVISIBLE) {
					if (slotReels[i].iFadeState == ReelFadeStates.FADE_IN) {
						usedStuff.color.a = (PhantomUtil.PhantomGetTimeMS()-slotReels[i].fFadeTimer)/slotReels[i].fFadeLength;
					} else if (slotReels[i].iFadeState == ReelFadeStates.FADE_OUT) {
						usedStuff.color.a = 1.0f-(PhantomUtil.PhantomGetTimeMS()-slotReels[i].fFadeTimer)/slotReels[i].fFadeLength;
					} else {
						usedStuff.color.a = 1.0f;
					}
					
					if (usedStuff.color.a > 1.0f) {
						usedStuff.color.a = 1.0f;
					} else if (usedStuff.color.a < 0.0f) {
						usedStuff.color.a = 0.0f;
					}
					
					var pos = SlotUtilityFunctions.GetSymbolMidPosition(i, j, m_eSlotType);
					xPos = pos.x;
					yPos = pos.y + slotReels[i].fCurrentYOffset;
					
					if (slotReels[i].slotSymbolAnimStates[j] == SymbolAnimStates.ANIMATING && j >= 1 && j <= SlotUtilityFunctions.GetSlotRowCount(m_eSlotType) && slotReels[i].slotSymbolTypes[j] == THE_HEIST_SYMBOL_SCATTER) {
						animatingSymbols[slotReels[i].slotSymbolTypes[j]].DrawMid(xPos, yPos, true, usedStuff);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// A denomination change drops all crew members.
	/// </summary>
	public void DoChangeDenom() {
		ResetGameData();
	}
	
	public void ResetGameData() {
		for (int i = 0; i < THE_HEIST_NUMBER_OF_BONUS_TRIGGERS; i++) {
			hasCrewMember[i] = false;
		}
	}
	
	/// <summary>
	/// Draws the left and right skittles at their stored coordinates.
	/// </summary>
	public override void RenderSkittles() {
		pLeftSkittles.DrawMid(leftSkittlesCoord.x, leftSkittlesCoord.y, null); 
		pRightSkittles.DrawMid(rightSkittlesCoord.x, rightSkittlesCoord.y, null);
    }
    #endregion
}
