// The device: network state, its id and model, and the launch by another app (deep link "slots://play?tournamentId=ID").
using UnityEngine;

public class Device {
	private static string launchUrl;
	private static bool   bAutoRun;
	private static int    iAutoTournamentId;

	public static bool hasNetworkConnection() {
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	public static string getDeviceId() {
		return SystemInfo.deviceUniqueIdentifier;
	}

	public static string getDeviceType() {
		return SystemInfo.deviceModel;
	}

	// a new launch link arms the flag and the id once; each consume answers them once, then resets
	private static void ReadLaunch() {
		string url = Application.absoluteURL ?? string.Empty;
		if (url == launchUrl)
			return;
		launchUrl = url;
		bAutoRun = url.Length > 0;
		iAutoTournamentId = 0;
		int i = url.IndexOf("tournamentId=");
		if (i >= 0)
			int.TryParse(url.Substring(i + 13).Split('&')[0], out iAutoTournamentId);
	}

	public static bool consumeAutoRunFlag() {
		ReadLaunch();
		bool b = bAutoRun;
		bAutoRun = false;
		return b;
	}

	public static int consumeAutoTournamentId() {
		ReadLaunch();
		int id = iAutoTournamentId;
		iAutoTournamentId = 0;
		return id;
	}
}
