/*
 * Shows the Facebook sharing screen on a 480 by 320 layout scaled to the screen. When Facebook is
 * enabled, it offers three jackpot toggles and a disable button; otherwise it offers an enable
 * button that opens the server's sign-in page in the browser and quits. The toggles are read from
 * PlayerPrefs in Start and written back in OnDestroy.
 */
using UnityEngine;

public class ShareMenuScript : MonoBehaviour
{
	private bool facebookEnabled;	
	private bool postSmallWins;
	private bool postMediumWins;
	private bool postBigWins;
	private const float nativeWidth = 480f;
	private const float nativeHeight = 320f;
	
	void Start () {
		facebookEnabled = PersistentData.facebookEnabled;
		// When nothing is stored, small jackpots default to off, and medium and big to on.
		postSmallWins = PlayerPrefs.GetInt("postSmallWins", 0) == 1;
		postMediumWins = PlayerPrefs.GetInt("postMediumWins", 1) == 1;
		postBigWins = PlayerPrefs.GetInt("postBigWins", 1) == 1;
	}
	
	// the jackpot choices are kept for the next visit
	void OnDestroy () {
		PlayerPrefs.SetInt("postSmallWins", postSmallWins ? 1 : 0);
		PlayerPrefs.SetInt("postMediumWins", postMediumWins ? 1 : 0);
		PlayerPrefs.SetInt("postBigWins", postBigWins ? 1 : 0);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI() {
		// Scaling from 480 by 320 makes the rectangles below relative to that size.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width/nativeWidth, Screen.height/nativeHeight, 1));
		
		GUI.Label(new Rect(10, 10, 200, 20), "Share High Scores on Facebook");

		if (facebookEnabled) {
			GUI.Label(new Rect(25, 50, 200, 20), "Facebook Settings");
			postSmallWins = GUI.Toggle(new Rect(25, 70, 200, 20), postSmallWins, "Post Small Jackpots");
			postMediumWins = GUI.Toggle(new Rect(25, 95, 200, 20), postMediumWins, "Post Medium Jackpots");
			postBigWins = GUI.Toggle(new Rect(25, 120, 200, 20), postBigWins, "Post Big Jackpots");

			// Disabling goes through the server page in the browser, and the local flags switch
			// off at once without waiting for any answer.
			if (GUI.Button(new Rect(10, 210, 150, 30), "Disable Facebook")) {
				string url = GameData.server + "/facebook/disable.php";
				url = url + "?userId=" + WWW.EscapeURL(PersistentData.userId.ToString());
				url = url + "&secret=" + WWW.EscapeURL(PersistentData.secret);
				Application.OpenURL(url);
				facebookEnabled = false;
				PersistentData.facebookEnabled = false;
			}
		} else {
			GUI.Label(new Rect(10, 30, 460, 100), "Connect with your Facebook account to show off your biggest jackpots. Automatically post to your wall when you score that giant win! Settings are configurable. When you enable Facebook by clicking below you will be asked to approve a few permissions. Please click \"Allow\" on the following page to start making your friends jealous of your score.");
			if (GUI.Button(new Rect(10, 150, 150, 100), "Enable Facebook")) {
				string url = GameData.server + "/facebook/signin.php";
				url = url + "?userId=" + WWW.EscapeURL(PersistentData.userId.ToString());
				url = url + "&secret=" + WWW.EscapeURL(PersistentData.secret);
				Application.OpenURL (url);
				// The app quits after opening sign-in; the enabled state later comes back as
				// facebookEnabled in the account data that SetupScript loads.
				Application.Quit();
			}
		}

		if (GUI.Button(new Rect(10, 290, 200, 20), "Exit")) {
			Application.LoadLevel("Carousel");
		}
	}
}
