/*
 * Runs start-up as a state machine driven by Update. With a connection, it loads the stored
 * account or registers a new one, then syncs the bankroll and opens the next scene. Coroutines do
 * the network work and set mode to a done state when they finish; on later frames Update turns
 * each start or done state into the next step, and the waiting states do nothing. Without a
 * connection, or when the server gives no usable answer, OnGUI shows an offline message with a
 * button to continue.
 */
using UnityEngine;
using System.Collections;

public class SetupScript : MonoBehaviour
{
	public  GUISkin       menuSkin;
	private string        noConnectionMessage = "No Internet Connection - You can continue to play, but your bankroll will not sync properly without a data connection. Winnings from this session will eventually be reflected in your common bankroll on other games.";
	/// <summary>
	/// Current step; Update acts only on the startup, start and done states.
	/// </summary>
	private SetupMode     mode;
	/// <summary>
	/// Set by getAccountData; once the data has been fetched, it decides between syncing and
	/// registering anew.
	/// </summary>
	private bool          accountLoaded;
	
	void Start() {
		Debug.Log ("starting setup script");
	}

	void Update() {
		if (mode == SetupMode.startupMode) {
			if (Device.hasNetworkConnection()) {
				// A stored userId key means this device already has an account.
				if (PlayerPrefs.HasKey("userId")) {
					Debug.Log ("setting mode to startGettingAccountData");
					mode = SetupMode.startGettingAccountData;
				} else {
					Debug.Log ("setting mode to startRegistering");
					mode = SetupMode.startRegistering;
				}
			} else {
				Debug.Log("setting mode to promptNoConnection");
				mode = SetupMode.promptNoConnection;
			}
		}

		// Switching to a waiting state right after starting the coroutine keeps later frames from
		// starting it again.
		if (mode == SetupMode.startGettingAccountData) {
			StartCoroutine(getAccountData());
			Debug.Log ("setting mode to waitingForAccountData");
			mode = SetupMode.waitingForAccountData;
		}
	
		// A reply without success equal to 1 leads to a fresh registration.
		if (mode == SetupMode.doneGettingAccountData) {
			if (accountLoaded) {
				Debug.Log ("setting mode to startSyncBankrol");
				mode = SetupMode.startSyncBankroll;
			} else {
				Debug.Log ("setting mode to startRegistering");
				mode = SetupMode.startRegistering;
			}
		}

		if (mode == SetupMode.startRegistering) {
			StartCoroutine(register());
			Debug.Log("setting mode to waitingForRegistering");
			mode = SetupMode.waitingForRegistering;
		}

		if (mode == SetupMode.startSyncBankroll) {
			StartCoroutine(syncBankroll());
			Debug.Log ("setting mode to waitingForSyncBankroll");
			mode = SetupMode.waitingSyncBankroll;
		}

		if (mode == SetupMode.doneSyncBankroll) {
			// With auto-run and a nonzero tournament id, the splash screen is loaded with the
			// inTournament and tournamentId values that MobileGameController reads on its first
			// run.
			if (Device.consumeAutoRunFlag()) {
				int tid = Device.consumeAutoTournamentId();
				if (tid != 0) {
					LevelLoader.Load("SplashScreen", new object[] { "inTournament", true, "tournamentId", tid});
				} else {
					Application.LoadLevel("SplashScreen");
				}
			} else {
				Application.LoadLevel("Carousel");
			}
		}
	}
	
	/// <summary>
	/// Sends a new random 16-character secret with the device id and type. The userId, username and
	/// secret from the reply go into PlayerPrefs and PersistentData, and the account is then
	/// fetched as it would be for a returning player.
	/// </summary>
	IEnumerator register() {
		Debug.Log ("registering");
		string secret = Util.buildRandomString(16);
		string url = GameData.server + "/register.php?secret=" + WWW.EscapeURL(secret);
		url = url + "&uid=" + WWW.EscapeURL(Device.getDeviceId());
		url = url + "&type=" + WWW.EscapeURL(Device.getDeviceType());
		Debug.Log ("requesting URL: " + GameData.server + "/register.php");
		WWW www = new WWW(url);
		yield return www;
		print ("WWW returned");
		// No answer, or no account in it: nothing is saved, and the player is offered to play offline.
		JSONObject result = www.text.Length == 0 ? null : new JSONObject(www.text);
		if (result == null || result.getULong("userId") == 0) {
			Debug.Log("setting mode to promptNoConnection");
			mode = SetupMode.promptNoConnection;
			yield break;
		}
		ulong uid = result.getULong("userId");
		string username = result.getString("username");
		string newSecret = result.getString("secret");
		PlayerPrefs.SetString("userId", uid.ToString());
		PlayerPrefs.SetString("secret", newSecret);
		PlayerPrefs.SetString("username", username);
		PersistentData.userId = uid;
		PersistentData.secret = newSecret;
		PersistentData.username = username;
		Debug.Log ("setting mode to startGettingAccountData");
		mode = SetupMode.startGettingAccountData;
	}
	
	/// <summary>
	/// Reads the credentials from PlayerPrefs and copies them into PersistentData only on success.
	/// </summary>
	IEnumerator getAccountData() {
		accountLoaded = false;
		Debug.Log ("getting account data for " + PlayerPrefs.GetString("userId"));
		WWW www = new WWW(GameData.server + "/account_info.php?secret=" + WWW.EscapeURL(PlayerPrefs.GetString("secret")) + "&uid=" + WWW.EscapeURL(PlayerPrefs.GetString("userId")));
		yield return www;
		print ("WWW returned " + www.text);
		// No answer keeps the stored account: the player is offered to play offline, not registered anew.
		if (www.text.Length == 0) {
			Debug.Log("setting mode to promptNoConnection");
			mode = SetupMode.promptNoConnection;
			yield break;
		}
		JSONObject result = new JSONObject(www.text);
		if (result.getInteger("success") == 1) {
			bool fbEnabled = result.getInteger("facebookEnabled") == 1;
			PlayerPrefs.SetInt("facebookEnabled", result.getInteger("facebookEnabled"));
			PersistentData.facebookEnabled = fbEnabled;
			long bankroll = (long)result.getULong("bankroll");
			// The server bankroll replaces the stored one while the delta is kept, so the sync
			// step that follows sends changes made offline.
			PersistentData.setBankroll(bankroll);
			PersistentData.userId = ulong.Parse(PlayerPrefs.GetString("userId"));
			PersistentData.secret = PlayerPrefs.GetString("secret");
			PersistentData.username = PlayerPrefs.GetString("username");
			accountLoaded = true;
		} else {
			accountLoaded = false;
		}
		Debug.Log ("setting mode to doneGettingAccountData");
		mode = SetupMode.doneGettingAccountData;
	}

	/// <summary>
	/// Waits for trySyncBankroll to finish before moving to doneSyncBankroll.
	/// </summary>
	IEnumerator syncBankroll() {
		Debug.Log ("starting syncBankroll at " + Time.time);
		yield return StartCoroutine(PersistentData.trySyncBankroll());
		Debug.Log ("after syncBankroll at " + Time.time);
		Debug.Log ("setting mode to doneSynkBankroll");
		mode = SetupMode.doneSyncBankroll;
	}
	
	void OnGUI () {
		if (mode == SetupMode.promptNoConnection) {
			GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width/1024f, Screen.height/768f, 1));
			GUI.Label(new Rect(30, 40, 960, 400), noConnectionMessage, menuSkin.customStyles[0]);
			if (GUI.Button(new Rect(400,300,184,56), string.Empty, menuSkin.customStyles[2])) {
				// On this offline path the tournament id is not read, so an auto-run opens the
				// plain splash screen.
				if (Device.consumeAutoRunFlag()) {
					Application.LoadLevel("SplashScreen");
				} else {
					Application.LoadLevel("Carousel");
				}
			}
		}
	}
}
