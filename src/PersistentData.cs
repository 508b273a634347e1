/*
 * Keeps the account fields in static members and the bankroll in PlayerPrefs as strings that are
 * parsed to long. Every add or subtract also moves a separate delta by the same amount.
 * trySyncBankroll sends that delta to the server, then sets the bankroll to the server's total
 * plus whatever delta built up in the meantime.
 */
using UnityEngine;
using System.Collections;

public class PersistentData {
	public static ulong  userId;
	public static string secret;
	public static string username;
	public static bool   facebookEnabled;
	
	/// <summary>
	/// A missing key reads as 0, and so does the delta below.
	/// </summary>
	public static long getBankroll() {
		long val = 0;
		if (PlayerPrefs.HasKey("bankroll")) {
			val = long.Parse(PlayerPrefs.GetString("bankroll"));
		}
		return val;
	}
	
	public static long getBankDelta() {
		long val = 0;
		if (PlayerPrefs.HasKey("delta")) {
			val = long.Parse(PlayerPrefs.GetString("delta"));
		}
		return val;
	}
	
	public static void setBankroll(long b) {
		PlayerPrefs.SetString("bankroll", b.ToString());
	}
	
	public static void setBankDelta(long delta) {
		PlayerPrefs.SetString("delta", delta.ToString());
	}
	
	public static void addBankroll(long amount) {
		setBankroll(amount + getBankroll());
		setBankDelta(amount + getBankDelta());
	}
	
	/// <summary>
	/// The bankroll stops at 0, but the delta takes the full amount: subtracting 300 from 200
	/// stores 0 and lowers the delta by 300.
	/// </summary>
	public static void subtractBankroll(long amount) {
		long newBankroll = getBankroll() - amount;
		if (newBankroll < 0) {
			newBankroll = 0;
		}
		setBankroll(newBankroll);
		setBankDelta(getBankDelta() - amount);
	}
	
	/// <summary>
	/// Does nothing without a connection or when the delta is zero. Otherwise it asks for a
	/// timestamp and challenge, then repeats the request with an MD5 token over the challenge, the
	/// timestamp minus 7, the delta, the user id and the device id.
	/// </summary>
	public static IEnumerator trySyncBankroll() {
		if (Device.hasNetworkConnection()) {
			long delta = getBankDelta();
			if (delta != 0) {
				string url = GameData.server + "/update_bankroll.php";
				url = url + "?uid=" + WWW.EscapeURL(userId.ToString());
				url = url + "&secret=" + WWW.EscapeURL(secret);
				url = url + "&delta=" + delta;
				WWW www = new WWW(url);
				yield return www;

				JSONObject jo = new JSONObject(www.text);
				long ts = (long)jo.getULong("t");
				string challenge = jo.getString("c");
				string token = Util.Md5Sum(challenge + ((ts - 7L)).ToString() + delta.ToString() + userId.ToString() + Device.getDeviceId());
				url = url + "&t=" + ts;
				url = url + "&a=" + token;
				WWW www2 = new WWW(url);
				yield return www2;

				jo = new JSONObject(www2.text);
				if (jo.getString("status").Equals("ok")) {
					// what was won or bet while the requests were out stays to be sent next time
					setBankDelta(getBankDelta() - delta);
					long bankroll = (long)jo.getULong("bankroll");
					// Example: a delta of 500 is sent and a 150 win comes in before the reply, so
					// the delta becomes 150 and the bankroll becomes the server total plus 150.
					setBankroll(bankroll + getBankDelta());
				}
			}
		}
	}
}
