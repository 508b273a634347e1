using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The Heist on PhantomFiveReelSlotGame in the Player's game scene, clicked at the README's pixels: the dashboard
// row at y 624 (lines 320, bet per line 384, max bet 448, spin 512, paytable 576, cash out 640), the safes at y 233.
// Reel stops are fixed by one-symbol strips: every row of that reel shows the symbol.
[Collection("Engine")]
public class HeistGameTests : IDisposable
{
	Player p;
	TheHeistSlotGame g;

	public HeistGameTests()
	{
		PlayerPrefs.DeleteAll();
		p = new Player(true);
		p.Load(GameData.gameSceneName);
		g = p.Find<TheHeistSlotGame>();
		p.Wait(100);
	}

	public void Dispose() { p.Load("Carousel"); }   // the scene's OnDestroy takes its listeners away

	void Strips(params int[] s)
	{
		for (int i = 0; i < 5; i++)
			g.slotReels[i].InitReelStrip(new[] { s[i] }, 1);
	}

	void Click(int x) { p.Click(x, 624); }
	void Until(Func<bool> done) { Assert.True(p.RunUntil(done, 120000)); }   // game time is fixed; only a loaded machine is slow
	bool Ready() { return !g.m_bSpinInProgress && g.m_i64CreditsToPayout == 0; }

	T Field<T>(string name)
	{
		for (Type t = g.GetType(); ; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (f != null)
				return (T)f.GetValue(g);
		}
	}

	int Bonus() { BonusInformation b = Field<BonusInformation>("m_pCurrentBonus"); return b == null ? -1 : b.iUniqueID; }

	[Fact]
	public void SpinPaysTheFortyLinesWithWildAndScatterLineByLineWhileTheCounterLoopRuns()
	{
		Strips(5, 12, 5, 7, 2);          // every line: martini, wild, martini = three martinis, 2 x 5 per line
		Click(512);
		Assert.Equal(10000 - 200, g.m_iCredits);
		Assert.Contains("[event] SPIN_STARTED creditsPerLine=5 linesPlayed=40 bFreeSpin=False", p.Output);
		Until(() => g.m_i64CreditsToPayout > 0);
		Assert.Equal(40, g.currentWinningLines.Size());
		Assert.Equal(400, g.GetTotalWinAmount());
		Assert.True(GameObject.Find("THCounterLoop").GetComponent<AudioSource>().isPlaying);
		int shown = g.m_iCurrentWinningLineIndex;
		p.Wait(1700);
		Assert.NotEqual(shown, g.m_iCurrentWinningLineIndex);
		Until(Ready);
		Assert.Equal(10200, g.m_iCredits);
		Assert.Contains("[event] PAYOUT creditsPaid=400", p.Output);

		Strips(8, 4, 8, 7, 8);           // the scatter on three reels: 3 x the total bet; no line starts with it
		Click(512);
		Until(() => g.m_eGameState == GameStates.SHOWING_PAYOUTS);
		Assert.Equal(1, g.currentWinningLines.Size());
		Assert.Equal(WinningLineTypes.SCATTERED, g.currentWinningLines[0].winningLineType);
		Until(Ready);
		Assert.Equal(10200 - 200 + 600, g.m_iCredits);
	}

	[Fact]
	public void SmallButtonsSetLinesBetAndMaxBetOpenThePaytableAndCashOut()
	{
		Click(320);
		Assert.Equal(1, g.m_iPaylinesBetCount);   // 40 lines wrap round to 1
		Click(320);
		Assert.Equal(2, g.m_iPaylinesBetCount);
		Click(384);
		Assert.Equal(1, g.m_iBetPerLine);         // 5 per line wraps round to 1
		Click(448);
		Assert.Equal(40, g.m_iPaylinesBetCount);
		Assert.Equal(5, g.m_iBetPerLine);
		Click(576);
		Assert.Equal(RenderStates.SHOWING_PAYCHARTS, g.m_eRenderState);
		Assert.Contains("[event] SHOW_PAYCHARTS", p.Output);
		Click(512);                               // no spin under the paytable
		Assert.Equal(10000, g.m_iCredits);
		p.Click(512, 729);
		Assert.Equal(RenderStates.SHOWING_REELS, g.m_eRenderState);
		Assert.Contains("[event] CLOSE_PAYCHARTS", p.Output);
		Click(640);
		Assert.Contains("[event] CASH_OUT", p.Output);
		Assert.Equal("Carousel", p.Scene);
	}

	[Fact]
	public void ThreeBonusSymbolsGiveTenFreeSpinsAfterTheCrewPopOutARetriggerAddsTenWinsArePaidAtTheEnd()
	{
		bool[] crew = Field<bool[]>("hasCrewMember");
		crew[TheHeistSlotGame.SAFECRACKER] = true;
		Click(320);                               // one line
		Strips(1, 5, 1, 7, 1);
		Click(512);
		Until(() => Bonus() == TheHeistSlotGame.HEIST_BONUS_CREW_POPOUT);
		Assert.True(g.m_bDoingFreeSpins);
		Assert.Equal(10, g.m_iFreeSpinsRemaining);
		crew[TheHeistSlotGame.SAFECRACKER] = false;   // no crew in the spins below: their pays stay fixed
		Field<bool[]>("freeSpinCrewSelected")[TheHeistSlotGame.SAFECRACKER] = false;
		Strips(1, 5, 1, 7, 1);
		Until(() => g.m_iFreeSpinsRemaining == 19);
		Until(() => g.currentWinningLines.Size() > 0);
		Assert.Equal("Free Spins Added: 10", g.currentWinningLines[0].text);
		Until(() => !g.m_bSpinInProgress);
		int credits = g.m_iCredits;
		g.m_iFreeSpinsRemaining = 1;
		Strips(2, 12, 2, 7, 5);                   // diamond, wild, diamond: 50 x 5
		Until(() => g.m_i64FreeSpinWinAmount == 250 && !g.m_bDoingFreeSpins);
		Assert.Equal(credits, g.m_iCredits);      // counted into the free-spin total, not the credits
		Until(Ready);
		Assert.Equal(credits + 250, g.m_iCredits);
		Assert.Contains("[event] PAYOUT creditsPaid=250", p.Output);
		// the bankroll paid for the first spin only; the free spins took nothing
		Assert.Equal(10000 - 5 + GameControllerTests.Paid(p), PersistentData.getBankroll());
	}

	[Fact]
	public void SpecialSymbolOnReelFiveOpensThePickASafeScreenAndPaysTheSafePicked()
	{
		Strips(5, 7, 5, 7, 11);
		Click(512);
		Until(() => Field<TheHeistStates>("m_eSubGameState") == TheHeistStates.PICK_SAFE);
		p.Click(512, 233);
		Assert.Equal(TheHeistStates.REVEALING_PRIZES, Field<TheHeistStates>("m_eSubGameState"));
		int value = Field<GhostedInteger[]>("pickemValues")[1].getint();
		int prize = Math.Abs(value);
		Assert.Contains(prize, new[] { 200, 400, 600 });
		Until(Ready);
		Assert.Equal(10000 - 200 + prize, g.m_iCredits);
		Assert.Equal(value < 0, Field<bool[]>("hasCrewMember").Contains(true));
		Assert.Contains("[event] PAYOUT creditsPaid=" + prize, p.Output);
	}

	[Fact]
	public void CrewBonusesInFreeSpinsTurnSymbolsWildMultiplyAndThePayIsCheckedAgain()
	{
		Click(320);
		Strips(1, 5, 1, 7, 1);
		Click(512);
		Until(() => g.m_bDoingFreeSpins && !g.m_bSpinInProgress);
		bool[] selected = Field<bool[]>("freeSpinCrewSelected");
		selected[0] = selected[1] = selected[2] = true;
		g.m_iFreeSpinsRemaining = 1;
		Strips(12, 12, 2, 12, 12);                // line 1 lands wild, wild, diamond, wild, wild: five diamonds, 500
		Until(() => Bonus() == TheHeistSlotGame.HEIST_BONUS_SAFECRACKER);
		Until(() => Bonus() == TheHeistSlotGame.HEIST_BONUS_DEMOLITIONS_GUY);
		Until(() => Bonus() == TheHeistSlotGame.HEIST_BONUS_TECH_WIZ);
		Until(() => g.m_eGameState == GameStates.SHOWING_PAYOUTS);
		for (int row = 1; row <= 4; row++)          // the safes and the thrown wilds took every diamond
			Assert.Equal(12, g.slotReels[2].slotSymbolTypes[row]);
		int multiplier = Field<GhostedInteger>("techWizMultiplier").getint();
		Assert.InRange(multiplier, 2, 9);
		Assert.Equal(3000 * 5 * multiplier, g.GetTotalWinAmount());   // five wilds, x the tech wiz
		Until(Ready);
		Assert.Contains("[event] PAYOUT creditsPaid=" + 3000 * 5 * multiplier, p.Output);
	}

	[Fact]
	public void TheReelsAsLeftComeBackNextTimeAndATournamentCannotCashOut()
	{
		int[] stops = g.slotReels.Select(r => r.GetReelPosition()).ToArray();
		p.Load("Carousel");
		p.Load(GameData.gameSceneName);
		g = p.Find<TheHeistSlotGame>();
		Assert.Equal(stops, g.slotReels.Select(r => r.GetReelPosition()).ToArray());
		p.Wait(100);
		g.m_iCredits = 0;
		g.SetTournamentMode(true);
		Click(640);
		Assert.DoesNotContain("[event] CASH_OUT", p.Output);
		Assert.Equal(10000, g.m_iCredits);
	}
}
