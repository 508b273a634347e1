/*
 * Runs the slot game scene on top of GameController and keeps the stored bankroll and the
 * tournament state in step with the slot events it hears. Awake registers seven handlers with
 * SlotEventDispatcher, and OnDestroy removes them. The first Update starts onFirstRun, which reads
 * the tournament values passed through LevelLoader, charges any entry fee, and outside tournaments
 * puts credits into the machine. Each spin then passes through onSpinStarted, onPayout and
 * onReadyForNewSpin, which either move the bankroll or count down tournament spins. When a
 * tournament runs out of spins, OnGUI shows the end box, and submitting the score sets quitFlag so
 * that the next Update leaves for the tournaments menu.
 */
using UnityEngine;
using System.Collections;

public class MobileGameController : GameController
{
	/// <summary>
	/// Read once in onFirstRun; it decides whether bets and payouts change the stored bankroll or
	/// only the tournament spin count.
	/// </summary>
	private bool         inTournament;
	/// <summary>
	/// Set when a tournament has no spins left; while it is true, Update skips base.Update and
	/// OnGUI draws the score box.
	/// </summary>
	private bool         showTournamentEnded;
	/// <summary>
	/// Keeps a second press of the submit button from starting another submission.
	/// </summary>
	private bool         submittingTournamentScore;
	/// <summary>
	/// Set at the end of submitTournamentScore; Update checks it every frame.
	/// </summary>
	private bool		 quitFlag;
	private bool	     showingPaychart;
	/// <summary>
	/// Loaded from the tournament detail reply and lowered by one for each paid spin; free spins
	/// leave it alone.
	/// </summary>
	private int          tournamentSpinsRemaining;
	private int          tournamentScore;
	private int          tournamentId;
	/// <summary>
	/// Credits per line times lines played for the latest spin, so 5 per line on 20 lines gives
	/// 100; it is the divisor of the payout multiplier and the threshold for refreshing credits.
	/// </summary>
	private int          betAmount;
	/// <summary>
	/// True until the first Update, which starts onFirstRun in place of a base.Update call.
	/// </summary>
	private bool		 firstRun = true;
	private const int    REFRESH_DEPOSIT_AMOUNT = 5000;
	private const int    INITIAL_DEPOSIT_AMOUNT = 10000;
	
	public  GUISkin      submitScoreSkin;
	
	public MobileGameController() {}
	public override void Start() { base.Start(); }
	
	/// <summary>
	/// OnDestroy removes delegates built from the same methods on this object, and these compare
	/// equal to the ones added here.
	/// </summary>
	public override void Awake() {
		SlotEventDispatcher.AddSlotEventListener (SlotEventTypes.CASH_OUT, new SlotEventDispatcher.EventHandler(onCashout));
		SlotEventDispatcher.AddSlotEventListener (SlotEventTypes.PAYOUT, new SlotEventDispatcher.EventHandler(onPayout));
		SlotEventDispatcher.AddSlotEventListener (SlotEventTypes.READY_FOR_NEW_SPIN, new SlotEventDispatcher.EventHandler(onReadyForNewSpin));
		SlotEventDispatcher.AddSlotEventListener (SlotEventTypes.WINNING_SPIN, new SlotEventDispatcher.EventHandler(onWinningSpin));
		SlotEventDispatcher.AddSlotEventListener (SlotEventTypes.SPIN_STARTED, new SlotEventDispatcher.EventHandler(onSpinStarted));
		SlotEventDispatcher.AddSlotEventListener (SlotEventTypes.SHOW_PAYCHARTS, new SlotEventDispatcher.EventHandler(onShowPaycharts));
		SlotEventDispatcher.AddSlotEventListener (SlotEventTypes.CLOSE_PAYCHARTS, new SlotEventDispatcher.EventHandler(onClosePaycharts));
	}
	
	public override void OnDestroy() {
		SlotEventDispatcher.RemoveSlotEventListener (SlotEventTypes.CASH_OUT, new SlotEventDispatcher.EventHandler(onCashout));
		SlotEventDispatcher.RemoveSlotEventListener (SlotEventTypes.PAYOUT, new SlotEventDispatcher.EventHandler(onPayout));
		SlotEventDispatcher.RemoveSlotEventListener (SlotEventTypes.READY_FOR_NEW_SPIN, new SlotEventDispatcher.EventHandler(onReadyForNewSpin));
		SlotEventDispatcher.RemoveSlotEventListener (SlotEventTypes.WINNING_SPIN, new SlotEventDispatcher.EventHandler(onWinningSpin));
		SlotEventDispatcher.RemoveSlotEventListener (SlotEventTypes.SPIN_STARTED, new SlotEventDispatcher.EventHandler(onSpinStarted));
		SlotEventDispatcher.RemoveSlotEventListener (SlotEventTypes.SHOW_PAYCHARTS, new SlotEventDispatcher.EventHandler(onShowPaycharts));
		SlotEventDispatcher.RemoveSlotEventListener (SlotEventTypes.CLOSE_PAYCHARTS, new SlotEventDispatcher.EventHandler(onClosePaycharts));
		base.OnDestroy();
	}

	/// <summary>
	/// Runs once, as a coroutine started by the first Update; SetTournamentMode is only told the
	/// mode after any server reply has arrived.
	/// </summary>
	IEnumerator onFirstRun() {
		inTournament = LevelLoader.getBool("inTournament");
		if (inTournament) {
			tournamentId = LevelLoader.getInt("tournamentId");
			string url = GameData.server + "/tournament_detail.php" + "?tid=" + WWW.EscapeURL(tournamentId.ToString());
			WWW www = new WWW(url);
			// Waits for the server reply before the spin count and entry fee are read from it.
			yield return www;
			JSONObject jo = new JSONObject(www.text);
			tournamentSpinsRemaining = jo.getInteger("spins");
			int entryFee = jo.getInteger("entryFee");
			// The fee is taken only when the bankroll covers it; otherwise the tournament goes
			// ahead without a charge.
			if (PersistentData.getBankroll() >= entryFee) {
				PersistentData.subtractBankroll(entryFee);
				StartCoroutine(PersistentData.trySyncBankroll());
			}
		}
		
		((PhantomFiveReelSlotGame)myGame).SetTournamentMode(inTournament);
		
		if (!inTournament) {
			long maxDeposit = PersistentData.getBankroll();
			// force a free deposit if we're broke and in non-tournament mode
			if (maxDeposit == 0) {
				PersistentData.addBankroll(INITIAL_DEPOSIT_AMOUNT);
				maxDeposit = INITIAL_DEPOSIT_AMOUNT;
			}
			// The machine gets at most INITIAL_DEPOSIT_AMOUNT credits: a bankroll of 25000 inserts
			// 10000, while one of 3000 inserts 3000.
			int deposit = (int)Mathf.Min(INITIAL_DEPOSIT_AMOUNT, maxDeposit);
			SlotEventDispatcher.Broadcast(new SlotEventInsertMoney(deposit, 0, false));
		}
	}

	public override void Update() {
		if (firstRun) {
			firstRun = false;
			StartCoroutine(onFirstRun());
		} else if (!showTournamentEnded) {
			base.Update();
		}
		
		// Checked after the branches above, so it also applies on a frame that skipped
		// base.Update.
		if (quitFlag) {
			Application.LoadLevel("TournamentsMenu");
		}

	}
	
	public void onCashout(SlotEvent e) {
		StartCoroutine(cashOut());
	}

	/// <summary>
	/// Waits for the bankroll delta to be sent before the scene changes, so the change is not lost
	/// when this object is destroyed.
	/// </summary>
	IEnumerator cashOut() {
		yield return StartCoroutine(PersistentData.trySyncBankroll());
		Application.LoadLevel("Carousel");
	}
	
	public void onPayout(SlotEvent e) {
		int amount = ((SlotEventPayout)e).creditsPaid;
		if (!inTournament)
			PersistentData.addBankroll(amount);
		// Payout relative to the bet: 600 paid on a 100 bet gives 6, which is above the 5.0
		// threshold below.
		var multiplier = (float)amount / (float)betAmount;
		if (PersistentData.facebookEnabled) {
			// A request to the Facebook post endpoint goes out only for wins of more than five
			// times the bet.
			if (multiplier > 5.0f) {
				string baseUrl = GameData.server + "/facebook/post.php";
				baseUrl = baseUrl + "?userId=" + WWW.EscapeURL(PersistentData.userId.ToString());
				baseUrl = baseUrl + "&secret=" + WWW.EscapeURL(PersistentData.secret);
				WWW www = new WWW (baseUrl);
			}
		}
	}
	
	public void onReadyForNewSpin(SlotEvent e) {
		SlotEventReadyForNewSpin e2 = (SlotEventReadyForNewSpin)e;
		// In a tournament, a spin count at or below zero ends play and takes the machine's current
		// credits as the score. Outside one, credits that can't cover the last bet trigger a
		// refresh: with 40 credits left after a 100 bet, 5000 are added to the bankroll and
		// inserted.
		if (inTournament) {
			if (tournamentSpinsRemaining <= 0) {
				tournamentScore = e2.creditsIn;
				showTournamentEnded = true;
			}
		} else if (betAmount > e2.creditsIn) {
			PersistentData.addBankroll(REFRESH_DEPOSIT_AMOUNT);
			SlotEventDispatcher.Broadcast(
					new SlotEventInsertMoney(REFRESH_DEPOSIT_AMOUNT, 0, false));
		}
	}
	
	public void onWinningSpin(SlotEvent e) {}
	
	public void onSpinStarted(SlotEvent e) {
		SlotEventSpinStarted e2 = (SlotEventSpinStarted)e;
		betAmount = e2.creditsPerLine * e2.linesPlayed;
		// Free spins neither use up a tournament spin nor cost bankroll; a paid spin does one or
		// the other depending on the mode.
		if (inTournament && !e2.bFreeSpin) {
			tournamentSpinsRemaining--;
		} else if (!e2.bFreeSpin) {
			PersistentData.subtractBankroll(betAmount);
		}
	}
	
	public void onShowPaycharts(SlotEvent e) {
		showingPaychart = true;
	}
	
	public void onClosePaycharts(SlotEvent e) {
		showingPaychart = false;
	}
		
	public void OnGUI() {
		// Scales a 1024 by 768 layout to the screen, so the rectangles below are in that virtual
		// space.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width/1024f, Screen.height/768f, 1));
		GUI.skin = submitScoreSkin;
		if (inTournament && !showingPaychart) {
			GUI.Label(new Rect(10, 710, 450, 60), "Spins Remaining " + tournamentSpinsRemaining, submitScoreSkin.customStyles[2]);
		}
		if (showTournamentEnded) {
			GUI.Box(new Rect(80, 212, 860, 330), string.Empty, submitScoreSkin.customStyles[0]);
			GUI.Label(new Rect(266, 344, 486, 60), tournamentScore.ToString());
			// The press counts only while no submission is running, and nothing here clears the
			// flag, so the score is sent once.
			if (GUI.Button(new Rect(420,415,184,56), string.Empty, submitScoreSkin.customStyles[1]) && !submittingTournamentScore) {
				submittingTournamentScore = true;
				StartCoroutine(submitTournamentScore());
			}
		}
	}

	/// <summary>
	/// Sends any pending bankroll delta on both pause and resume, since the flag is not checked.
	/// </summary>
	public void OnApplicationPause(bool pause) {
		StartCoroutine(PersistentData.trySyncBankroll());
	}

	/// <summary>
	/// Makes two requests to the same endpoint. The first, carrying user id, secret, score and
	/// tournament id, returns a timestamp t and a challenge c. The second repeats that URL with t
	/// and an MD5 token over c, t minus 7, the score, the user id and the device id. quitFlag is
	/// set once the second reply arrives, whatever it contains.
	/// </summary>
	public IEnumerator submitTournamentScore() {
		string url = GameData.server + "/submit_tournament_score.php";
		url = url + "?uid=" + WWW.EscapeURL(PersistentData.userId.ToString());
		url = url + "&secret=" + WWW.EscapeURL(PersistentData.secret);
		url = url + "&score=" + tournamentScore;
		url = url + "&tournamentId=" + tournamentId;
		WWW www = new WWW (url);
		yield return www;
		JSONObject jo = new JSONObject(www.text);
		long ts = (long)jo.getULong("t");
		string challenge = jo.getString("c");
		string token = Util.Md5Sum(challenge + (ts - 7L) + tournamentScore.ToString() + PersistentData.userId.ToString() + Device.getDeviceId());
		url = url + "&t=" + ts;
		url = url + "&a=" + token;
		WWW www2 = new WWW (url);
		yield return www2;
		quitFlag = true;
	}
}
