// The start-up account flow, splash screen, options and share menus through the Player, against the server stand-in.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// What the app's tests share: the server stand-in on a free loopback port, PlayerPrefs in a temp file, Setup run through the Player.
public abstract class AppTests : IDisposable
{
	protected readonly GameServer server;
	Player last;

	protected AppTests()
	{
		// Each test starts as a fresh install with no stored account, so Setup registers a new
		// one.
		PlayerPrefs.DeleteAll();
		int port = GameServer.FreePort();
		server = new GameServer(port, "5:3:500", "6:2:500");
		server.Start();
		GameData.server = "http://127.0.0.1:" + port;
	}

	// the last scene is left (its objects stop listening to the game's events) and LevelLoader's pairs are dropped
	public void Dispose()
	{
		LevelLoader.Load("Carousel", new object[0]);
		last?.Frame();
		server.Stop();
	}

	protected Player New(bool offline = false, int tournamentId = 0)
	{
		return last = new Player(offline, tournamentId);
	}

	// Setup run until it leaves for the scene it chooses
	protected Player Launch(bool offline = false, int tournamentId = 0)
	{
		Player p = New(offline, tournamentId);
		p.Load("Setup");
		if (!offline)
			Assert.True(p.RunUntil(() => p.Scene != "Setup"));
		return p;
	}

	/// <summary>
	/// The log is locked while read, since the running server adds to it.
	/// </summary>
	protected bool Logged(string s) { lock (server.Log) return server.Log.Any(l => l.Contains(s)); }
}

/// <summary>
/// Same collection as the other engine tests, so xUnit never runs them side by side over the shared
/// static Host and PlayerPrefs.
/// </summary>
[Collection("Engine")]
public class AccountFlowTests : AppTests
{
	[Fact]
	public void FirstLaunchRegistersLoadsTheAccountAndGoesToCarousel()
	{
		Player p = Launch();
		Assert.Equal("Carousel", p.Scene);
		string uid = PlayerPrefs.GetString("userId");
		Assert.True(Logged("register.php: new user " + uid + " 'Player" + uid + "'"));
		Assert.True(Logged("account_info.php: user " + uid + " bankroll 20000"));
		Assert.Equal("Player" + uid, PlayerPrefs.GetString("username"));
		Assert.Equal(16, PlayerPrefs.GetString("secret").Length);
		Assert.Equal(20000, PersistentData.getBankroll());
	}

	[Fact]
	public void LaterLaunchSendsThePendingDeltaWithItsToken()
	{
		Launch();
		// The loss is held as a pending delta until the next launch sends it.
		PersistentData.subtractBankroll(700);
		Player p = Launch();
		Assert.Equal("Carousel", p.Scene);
		Assert.True(Logged("delta -700, bankroll now 19300"));
		Assert.Equal(0, PersistentData.getBankDelta());
		Assert.Equal(19300, PersistentData.getBankroll());
	}

	[Fact]
	public void OfflineLaunchShowsTheMessageAndItsButtonGoesOn()
	{
		Player p = Launch(offline: true);
		p.Frame();
		p.Frame();
		Assert.Contains(p.Output, l => l.Contains("No Internet Connection"));
		p.Click(492, 328);
		p.Frame();
		Assert.Equal("Carousel", p.Scene);
		Assert.Empty(server.Log);
	}

	[Fact]
	public void ServerGivingNoAnswerKeepsTheAccountAndOffersToPlayOffline()
	{
		Launch();
		string uid = PlayerPrefs.GetString("userId"), secret = PlayerPrefs.GetString("secret");
		server.Stop();	// the device has a network, the server does not answer
		Player p = New();
		p.Load("Setup");
		Assert.True(p.RunUntil(() => p.Output.Any(l => l.Contains("No Internet Connection"))));
		Assert.Equal(uid, PlayerPrefs.GetString("userId"));
		Assert.Equal(secret, PlayerPrefs.GetString("secret"));
		PlayerPrefs.DeleteAll();	// a new device: its registration gets no answer either
		p = New();
		p.Load("Setup");
		Assert.True(p.RunUntil(() => p.Output.Any(l => l.Contains("No Internet Connection"))));
		// A registration that got no answer stores no account.
		Assert.False(PlayerPrefs.HasKey("userId"));
	}

	[Fact]
	public void OptionsRenamesGoesBackAndOpensSupport()
	{
		Launch();
		Player p = New();
		p.Load("Options");
		p.Click(260, 340);
		p.Wait(200);
		// The optionsSkin[0] button shows only after the name is edited; until then no rename is
		// sent.
		Assert.DoesNotContain("[button] optionsSkin[0]", p.Output);
		Assert.False(Logged("set_username.php"));
		p.Type("X");
		Assert.Contains("[button] optionsSkin[0]", p.Output);
		// The same spot now sends the new name; the stored name changes only once the server
		// answers.
		p.Click(260, 340);
		string name = "Player" + PersistentData.userId + "X";
		Assert.True(p.RunUntil(() => PlayerPrefs.GetString("username") == name));
		Assert.Equal(name, PersistentData.username);
		Assert.True(Logged("is now '" + name + "'"));
		p.Click(780, 700);
		Assert.Contains(p.Output, l => l.StartsWith("[url] http://www.slotstudio.example/support/"));
		p.Click(158, 712);
		Assert.Equal("Carousel", p.Scene);
	}

	[Fact]
	public async Task ShareEnablesFacebookThroughTheBrowserThenDisablesIt()
	{
		Launch();
		Player p = New();
		p.Load("Share");
		p.Frame();
		Assert.Contains(p.Output, l => l.Contains("Connect with your Facebook account"));
		p.Click(181, 480);
		// Connecting opens the sign-in page and quits the app.
		Assert.True(p.Quit);
		string signin = p.Output.Single(l => l.StartsWith("[url] ")).Substring(6);
		Assert.Equal(GameData.server + "/facebook/signin.php?userId=" + PersistentData.userId + "&secret=" + PersistentData.secret, signin);
		// Fetching the link stands for the user finishing sign-in in the browser; the next launch
		// learns the account is enabled.
		await new HttpClient().GetStringAsync(signin);

		Launch();
		Assert.True(PersistentData.facebookEnabled);
		p = New();
		p.Load("Share");
		p.Frame();
		Assert.Contains(p.Output, l => l.Contains("Facebook Settings"));
		p.Click(267, 192);
		Assert.Contains("[toggle] Post Small Jackpots [x]", p.Output);
		p.Load("Share");	// the choice is kept for the next visit
		p.Frame();
		Assert.Equal(2, p.Output.Count(l => l == "[toggle] Post Small Jackpots [x]"));
		p.Click(181, 540);
		// Disabling opens disable.php and clears the flag at once.
		Assert.Contains(p.Output, l => l.Contains("/facebook/disable.php?userId=" + PersistentData.userId));
		Assert.False(PersistentData.facebookEnabled);
		p.Click(235, 720);
		Assert.Equal("Carousel", p.Scene);
	}

	[Fact]
	public void JsonReadsNumbersGivenAsNumbersOrTextAndMissingKeysAsNothing()
	{
		// An id past long's range arrives as text and still reads exactly; numbers may come as
		// numbers or text.
		JSONObject j = new JSONObject("{\"userId\":\"18446744073709551615\",\"spins\":25,\"entryFee\":\"300\",\"c\":\"ab\"}");
		Assert.Equal(ulong.MaxValue, j.getULong("userId"));
		Assert.Equal(25, j.getInteger("spins"));
		Assert.Equal(300, j.getInteger("entryFee"));
		Assert.Equal("ab", j.getString("c"));
		// Missing keys read as 0 and null rather than throwing.
		Assert.Equal(0, j.getInteger("success"));
		Assert.Null(j.getString("status"));
	}
}
