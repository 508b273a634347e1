// Stand-in for the game's server (not the real one): HTTP on 127.0.0.1, accounts and tournaments in memory,
// answering the app's requests (register, account_info, update_bankroll, submit_tournament_score, set_username,
// tournament_detail, facebook/*) with JSON computed from them. One line per request goes to the console and to Log.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

public class GameServer
{
	public const long NEW_ACCOUNT_BANKROLL = 20000;

	class Account
	{
		public ulong userId;
		public string secret, username, deviceId, challenge;
		public long bankroll, challengeTime;
		public bool facebookEnabled;
	}

	class Tournament
	{
		public int spins, entryFee;
		public Dictionary<ulong, int> scores = new Dictionary<ulong, int>();
	}

	public List<string> Log = new List<string>();
	private readonly Dictionary<ulong, Account> accounts = new Dictionary<ulong, Account>();
	private readonly Dictionary<string, Tournament> tournaments = new Dictionary<string, Tournament>();
	private readonly HttpListener listener = new HttpListener();
	private ulong nextUserId = 1001;

	public GameServer(int port, params string[] tournamentSpecs)
	{
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		foreach (string spec in tournamentSpecs) {
			string[] p = spec.Split(':');
			tournaments[p[0]] = new Tournament { spins = int.Parse(p[1]), entryFee = int.Parse(p[2]) };
		}
	}

	public static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	public void Start()
	{
		listener.Start();
		new Thread(() => {
			while (listener.IsListening) {
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); } catch (Exception) { return; }
				string json;
				lock (accounts) json = JsonSerializer.Serialize(Handle(ctx.Request.Url.AbsolutePath, ctx.Request.QueryString));
				byte[] body = Encoding.UTF8.GetBytes(json);
				ctx.Response.ContentType = "application/json";
				try { ctx.Response.OutputStream.Write(body, 0, body.Length); ctx.Response.Close(); } catch (Exception) { }	// the client went away
			}
		}) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		listener.Stop();
	}

	private void Say(string line)
	{
		lock (Log) Log.Add(line);
		Console.WriteLine("[server] " + line);
	}

	public static string Md5(string s)
	{
		return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();
	}

	private Dictionary<string, object> Handle(string path, System.Collections.Specialized.NameValueCollection q)
	{
		var r = new Dictionary<string, object>();
		if (path == "/register.php") {
			Account n = new Account { userId = nextUserId++, deviceId = q["uid"], secret = RandomString(16), bankroll = NEW_ACCOUNT_BANKROLL };
			n.username = "Player" + n.userId;
			accounts[n.userId] = n;
			r["userId"] = n.userId; r["username"] = n.username; r["secret"] = n.secret;
			Say("register.php: new user " + n.userId + " '" + n.username + "' for device " + n.deviceId + " (" + q["type"] + "), bankroll " + n.bankroll);
			return r;
		}
		if (path == "/tournament_detail.php") {
			Tournament t;
			if (tournaments.TryGetValue(q["tid"] ?? "", out t)) {
				r["spins"] = t.spins; r["entryFee"] = t.entryFee;
				Say("tournament_detail.php: tournament " + q["tid"] + ": " + t.spins + " spins, entry fee " + t.entryFee);
			} else {
				r["status"] = "unknown tournament";
				Say("tournament_detail.php: unknown tournament " + q["tid"]);
			}
			return r;
		}
		bool fb = path.StartsWith("/facebook/");
		Account a = null;
		ulong uid;
		if (ulong.TryParse(fb ? q["userId"] : q["uid"], out uid) && accounts.TryGetValue(uid, out a) && a.secret != q["secret"])
			a = null;
		string name = path.TrimStart('/');
		if (a == null) {
			r[path == "/account_info.php" ? "success" : "status"] = path == "/account_info.php" ? (object)0 : "unknown user or wrong secret";
			Say(name + ": refused, unknown user or wrong secret (" + (fb ? q["userId"] : q["uid"]) + ")");
			return r;
		}
		switch (path) {
		case "/account_info.php":
			r["success"] = 1; r["bankroll"] = a.bankroll; r["facebookEnabled"] = a.facebookEnabled ? 1 : 0;
			Say("account_info.php: user " + a.userId + " bankroll " + a.bankroll + ", facebook " + (a.facebookEnabled ? "on" : "off"));
			break;
		case "/update_bankroll.php":
		case "/submit_tournament_score.php":
			bool score = path == "/submit_tournament_score.php";
			string value = score ? q["score"] : q["delta"];
			if (q["a"] == null) {
				a.challengeTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				a.challenge = RandomString(12);
				r["t"] = a.challengeTime; r["c"] = a.challenge;
				Say(name + ": challenge " + a.challenge + " at " + a.challengeTime + " for user " + a.userId);
				break;
			}
			string expected = a.challenge == null ? null : Md5(a.challenge + (a.challengeTime - 7) + value + a.userId + a.deviceId);
			a.challenge = null;
			long v;
			if (q["a"] != expected || q["t"] != a.challengeTime.ToString() || !long.TryParse(value, out v)) {
				r["status"] = "bad token";
				Say(name + ": refused, bad token for user " + a.userId);
				break;
			}
			if (score) {
				Tournament t;
				tournaments.TryGetValue(q["tournamentId"] ?? "", out t);
				if (t != null) t.scores[a.userId] = (int)v;
				Say("submit_tournament_score.php: user " + a.userId + " scored " + v + " in tournament " + q["tournamentId"] + (t == null ? " (unknown tournament)" : ""));
			} else {
				a.bankroll = Math.Max(0, a.bankroll + v);
				Say("update_bankroll.php: user " + a.userId + " delta " + v + ", bankroll now " + a.bankroll);
			}
			r["status"] = "ok"; r["bankroll"] = a.bankroll;
			break;
		case "/set_username.php":
			a.username = q["username"];
			r["status"] = "ok";
			Say("set_username.php: user " + a.userId + " is now '" + a.username + "'");
			break;
		case "/facebook/signin.php":
		case "/facebook/disable.php":
			a.facebookEnabled = path == "/facebook/signin.php";
			r["status"] = "ok";
			Say(name + ": user " + a.userId + " facebook " + (a.facebookEnabled ? "on" : "off"));
			break;
		case "/facebook/post.php":
			r["status"] = a.facebookEnabled ? "ok" : "facebook not enabled";
			Say("facebook/post.php: " + (a.facebookEnabled ? "posted a big win for user " + a.userId : "not posted, facebook off for user " + a.userId));
			break;
		default:
			r["status"] = "unknown request";
			Say(name + ": unknown request");
			break;
		}
		return r;
	}

	private static string RandomString(int n)
	{
		const string letters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
		char[] c = new char[n];
		for (int i = 0; i < n; i++) c[i] = letters[RandomNumberGenerator.GetInt32(letters.Length)];
		return new string(c);
	}
}
