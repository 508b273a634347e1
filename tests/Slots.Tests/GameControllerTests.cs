// MobileGameController's jobs in The Heist's scene (and the plain GameController in ClassicCase) through the Player, against the server stand-in.
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class GameControllerTests : AppTests
{
	Player Game(Player p = null)
	{
		p ??= Launch();
		p.Load(GameData.gameSceneName);
		Assert.True(p.RunUntil(() => Count(p, "INSERT_MONEY") > 0));
		return p;
	}

	static int Count(Player p, string e) { return p.Output.Count(l => l.StartsWith("[event] " + e)); }

	// the value after "name=" in the last event line of that type
	static int Last(Player p, string e, string name)
	{
		string l = p.Output.Last(x => x.StartsWith("[event] " + e));
		return int.Parse(l.Substring(l.IndexOf(name + "=") + name.Length + 1).Split(' ')[0]);
	}

	static void Spin(Player p, float x = 512, float y = 624)
	{
		int n = Count(p, "READY_FOR_NEW_SPIN");
		p.Click(x, y);
		for (int i = 0; i < 20 && !p.RunUntil(() => Count(p, "READY_FOR_NEW_SPIN") > n, 1000); i++)
			p.Click(512, 233);	// The Heist's pick'em bonus waits for a safe to be picked
		Assert.True(Count(p, "READY_FOR_NEW_SPIN") > n);
	}

	// every row of reel i shows s[i]
	static void Strips(Player p, params int[] s)
	{
		for (int i = 0; i < 5; i++)
			p.Find<TheHeistSlotGame>().slotReels[i].InitReelStrip(new[] { s[i] }, 1);
	}

	internal static int Paid(Player p) { return p.Output.Where(l => l.StartsWith("[event] PAYOUT")).Sum(l => int.Parse(l.Split('=')[1])); }

	[Fact]
	public void FirstRunPutsTheBankrollUpTo10000IntoTheGame()
	{
		Player p = Game();
		Assert.Equal(10000, Last(p, "INSERT_MONEY", "credits"));
		Assert.Equal(20000, PersistentData.getBankroll());
	}

	[Fact]
	public void AnEmptyBankrollFirstGetsAFree10000()
	{
		Player p = Launch();
		PersistentData.setBankroll(0);
		Game(p);
		Assert.Equal(10000, Last(p, "INSERT_MONEY", "credits"));
		Assert.Equal(10000, PersistentData.getBankroll());
		Assert.Equal(10000, PersistentData.getBankDelta());
	}

	[Fact]
	public void SpinsTakeTheBetPayoutsAddAndABrokeGameIsRefilled()
	{
		Player p = Game();
		p.Click(320, 624);
		Strips(p, 5, 12, 5, 7, 2);	// martini, wild, martini on the line: 2 x 5
		Spin(p);
		Assert.Equal(5, Last(p, "SPIN_STARTED", "creditsPerLine") * Last(p, "SPIN_STARTED", "linesPlayed"));
		Assert.Equal(10, Paid(p));
		Assert.Equal(20000 - 5 + 10, PersistentData.getBankroll());
		p.Find<TheHeistSlotGame>().m_iCredits = 5;
		Strips(p, 0, 2, 3, 4, 5);	// no win
		Spin(p);
		Assert.StartsWith("[event] INSERT_MONEY credits=5000", p.Output.Last());
		Assert.Equal(20000 - 5 + 10 - 5 + 5000, PersistentData.getBankroll());
	}

	[Fact]
	public void CashOutSyncsTheBankrollAndGoesToCarousel()
	{
		Player p = Game();
		Strips(p, 0, 2, 3, 4, 5);	// no win: the bet of 40 lines x 5 is lost
		Spin(p);
		Assert.Equal(-200, PersistentData.getBankDelta());
		p.Click(640, 624);
		Assert.True(p.RunUntil(() => p.Scene == "Carousel"));
		Assert.Equal(0, PersistentData.getBankDelta());
		Assert.True(Logged("delta -200, bankroll now 19800"));
	}

	[Fact]
	public void TournamentCountsItsSpinsDownAndSubmitsTheScore()
	{
		Player p = Launch(tournamentId: 6);
		Assert.True(p.RunUntil(() => p.Output.Contains("[label] Spins Remaining 2") && Logged("delta -500")));
		Assert.Equal(new[] { "Setup", "SplashScreen", GameData.gameSceneName }, p.Output.Where(l => l.StartsWith("[scene] ")).Select(l => l.Substring(8)));
		Spin(p);
		Assert.Contains("[label] Spins Remaining 1", p.Output);
		Spin(p);
		int score = Last(p, "READY_FOR_NEW_SPIN", "creditsIn");
		Assert.True(p.RunUntil(() => p.Output.Contains("[label] " + score)));
		p.Click(512, 443);
		Assert.True(p.RunUntil(() => p.Scene == "TournamentsMenu"));
		Assert.True(Logged("scored " + score + " in tournament 6"));
		int seen = p.Output.Count;
		Game(p);	// the lobby's next game is a plain one: no tournament, no second fee
		Assert.DoesNotContain(p.Output.Skip(seen), l => l.StartsWith("[label] Spins Remaining"));
		Assert.Equal(19500, PersistentData.getBankroll());
	}

	[Fact]
	public async Task BigPayoutIsPostedToFacebookWhenEnabled()
	{
		Launch();
		await new HttpClient().GetStringAsync(GameData.server + "/facebook/signin.php?userId=" + PersistentData.userId + "&secret=" + PersistentData.secret);
		Player p = Game();
		p.Click(320, 624);
		Strips(p, 2, 12, 2, 7, 5);	// diamond, wild, diamond: 50 x 5
		Spin(p);
		Assert.True(Paid(p) > 5 * 5);
		Assert.True(p.RunUntil(() => Logged("facebook/post.php: posted a big win for user " + PersistentData.userId)));
	}

	[Fact]
	public void PauseSyncsTheBankroll()
	{
		Player p = Game();
		Strips(p, 0, 2, 3, 4, 5);	// no win
		Spin(p);
		Assert.Equal(-200, PersistentData.getBankDelta());
		p.Pause();
		Assert.True(p.RunUntil(() => PersistentData.getBankDelta() == 0));
		Assert.True(Logged("delta -200, bankroll now 19800"));
		PersistentData.subtractBankroll(100);
		p.Pause();
		PersistentData.addBankroll(300);	// a win while the requests are out stays for the next sync
		Assert.True(p.RunUntil(() => PersistentData.getBankDelta() != 200));
		Assert.True(Logged("delta -100, bankroll now 19700"));
		Assert.Equal(300, PersistentData.getBankDelta());
		Assert.Equal(20000, PersistentData.getBankroll());
	}
}
