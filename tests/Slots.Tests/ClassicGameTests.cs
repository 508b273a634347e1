using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The classic game on the engine, in the Player's ClassicCase scene (clicks at the README's pixels).
// Reel stops are fixed by giving each reel a one-symbol strip: every row of that reel shows it.
[Collection("Engine")]
public class ClassicGameTests
{
	Player p = new Player();
	OBDERELClassicCaseSlotGame g;

	public ClassicGameTests()
	{
		p.Load("ClassicCase");
		g = p.Find<OBDERELClassicCaseSlotGame>();
		p.Wait(100);
	}

	void Strips(params int[] s)
	{
		for (int i = 0; i < 5; i++)
			g.slotReels[i].InitReelStrip(new[] { s[i] }, 1);
	}

	void Spin() { p.Click(684, 620); }
	void ClickReels() { p.Click(512, 300); }
	int Events(string e) { return p.Output.Count(l => l.StartsWith("[event] " + e)); }
	bool BigWin() { return (bool)typeof(OBDERELClassicCaseSlotGame).GetField("bShowingBigWin", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(g); }

	[Fact]
	public void SpinTakesTheBetPaysEveryLinePerThePayTableAndReportsIt()
	{
		Strips(7, 7, 9, 1, 2);          // on each of the 20 lines: seven, seven, wild = three sevens, 50
		Spin();
		Assert.Equal(10000 - 20, g.m_iCredits);
		Assert.Contains("[event] SPIN_STARTED creditsPerLine=1 linesPlayed=20 bFreeSpin=False", p.Output);
		p.Wait(3000);
		Assert.Equal(20, g.currentWinningLines.Size());
		Assert.Equal(1000, g.GetTotalWinAmount());
		Assert.Equal(1, Events("WINNING_SPIN"));
		int shown = g.m_iCurrentWinningLineIndex;
		p.Wait(1700);
		Assert.NotEqual(shown, g.m_iCurrentWinningLineIndex);
		Assert.True(g.m_iCredits < 10980);  // still counting up
		ClickReels();
		Assert.Equal(10980, g.m_iCredits);
		Assert.Contains("[event] PAYOUT creditsPaid=1000", p.Output);
		Assert.Contains("[event] READY_FOR_NEW_SPIN creditsIn=10980", p.Output);
		Assert.False(BigWin());
		int glyphs = 0;                 // the credits meter: its font's draws left of the lines meter
		Graphics.Drawn = (m, pos, mat) => glyphs += mat.mainTexture == g.meterNarrowFontTexture && m.vertices[0].x < 0.35f ? 1 : 0;
		p.Frame();
		Graphics.Drawn = null;
		Assert.Equal(5, glyphs);
	}

	[Fact]
	public void SpinWithTooFewCreditsIsRefused()
	{
		g.m_iCredits = 19;
		Spin();
		p.Wait(500);
		Assert.Equal(19, g.m_iCredits);
		Assert.False(g.m_bSpinInProgress);
		Assert.Equal(0, Events("SPIN_STARTED"));
	}

	[Fact]
	public void LinesBetPerLineAndMaxBetStayWithinTheirLimits()
	{
		p.Click(364, 714);              // lines -
		Assert.Equal(19, g.m_iPaylinesBetCount);
		p.Click(471, 714);              // lines + twice: 20 is the most
		p.Click(471, 714);
		Assert.Equal(20, g.m_iPaylinesBetCount);
		p.Click(563, 714);              // credits per line -: 1 is the least
		Assert.Equal(1, g.m_iBetPerLine);
		p.Click(671, 714);              // credits per line +
		Assert.Equal(2, g.m_iBetPerLine);
		p.Click(767, 620);              // max bet
		p.Click(671, 714);
		Assert.Equal(20, g.m_iPaylinesBetCount);
		Assert.Equal(5, g.m_iBetPerLine);
		Spin();
		Assert.Equal(10000 - 100, g.m_iCredits);
		g.DoBetOneLessPayline();        // no change while the reels spin
		Assert.Equal(20, g.m_iPaylinesBetCount);
	}

	[Fact]
	public void HelpAndPaytableOpenTheirPagesAndPageThroughThem()
	{
		p.Click(331, 620);              // help: help page 1
		Assert.Equal(RenderStates.SHOWING_PAYCHARTS, g.m_eRenderState);
		Assert.Equal(0, g.m_iCurrentPaychartIndex);
		Assert.Equal(1, Events("SHOW_PAYCHARTS"));
		for (int i = 0; i < 6; i++)
			p.Click(704, 576);          // next stops on the last help page
		Assert.Equal(4, g.m_iCurrentPaychartIndex);
		p.Click(768, 576);              // return
		Assert.Equal(RenderStates.SHOWING_REELS, g.m_eRenderState);
		Assert.Equal(1, Events("CLOSE_PAYCHARTS"));
		p.Click(394, 620);              // paytable: the first pay glass
		Assert.Equal(5, g.m_iCurrentPaychartIndex);
		for (int i = 0; i < 9; i++)
			p.Click(704, 576);
		Assert.Equal(11, g.m_iCurrentPaychartIndex);
		for (int i = 0; i < 7; i++)
			p.Click(640, 576);          // previous past the first pay glass closes
		Assert.Equal(RenderStates.SHOWING_REELS, g.m_eRenderState);
		Assert.Equal(2, Events("CLOSE_PAYCHARTS"));
	}

	[Fact]
	public void CoinSprayStartsOnlyOnAWinOverAHundredTimesTheBet()
	{
		Strips(9, 9, 9, 1, 2);          // three wilds, 100 a line: 2000 = 100 x the bet of 20
		Spin();
		p.Wait(3000);
		Assert.Equal(2000, g.GetTotalWinAmount());
		Assert.False(BigWin());
		ClickReels();
		Strips(9, 9, 9, 9, 1);          // four wilds, 500 a line
		Spin();
		p.Wait(3000);
		Assert.Equal(10000, g.GetTotalWinAmount());
		Assert.True(BigWin());
	}

	[Fact]
	public void CheatCornerLandsTheWildOnTheFirstLineOfEveryReel()
	{
		p.Click(5, 5);
		Spin();
		p.Wait(3000);
		for (int reel = 0; reel < 5; reel++)
			Assert.Equal(FiveReelSlotGame.CLASSIC_WILD_SYMBOL, g.slotReels[reel].slotSymbolTypes[2]);
		Assert.True(BigWin());
	}

	[Theory]
	[InlineData(new[] { 7, 9, 7, 1, 2 }, 100)]   // the wild stands in: three sevens, 50 x 2 a line
	[InlineData(new[] { 9, 9, 9, 7, 1 }, 400)]   // four sevens (200) beat the three wilds' own 100
	[InlineData(new[] { 9, 9, 9, 1, 2 }, 200)]   // three wilds (100) beat four bars (25)
	[InlineData(new[] { 0, 0, 1, 9, 0 }, 4)]     // left to right only: two cherries
	[InlineData(new[] { 9, 8, 9, 9, 9 }, 0)]     // the wild does not stand in for the scatter
	[InlineData(new[] { 8, 1, 8, 2, 8 }, 4)]     // three reels with the scatter anywhere: 2 x the total bet
	public void OneLinePaysPerThePayTable(int[] strip, int win)
	{
		g.m_iPaylinesBetCount = 1;
		g.m_iBetPerLine = 2;
		Strips(strip);
		Spin();
		Assert.True(p.RunUntil(() => g.m_eGameState == GameStates.SHOWING_PAYOUTS));
		g.AwardRemainingCredits();
		Assert.Equal(10000 - 2 + win, g.m_iCredits);
	}

	[Fact]
	public void ModularReelsLandSpotBySpotAndPay()
	{
		for (int i = 0; i < 5; i++)
		{
			ModularSlotReel r = new ModularSlotReel(i, 1, g);
			r.InitReelStrip(new[] { 7 }, 1);
			g.slotReels[i] = r;
		}
		g.m_iPaylinesBetCount = 1;
		Spin();
		p.Wait(3000);
		Assert.DoesNotContain(g.slotReels, r => r.IsSpinning());
		Assert.Equal(1000, g.GetTotalWinAmount());   // five sevens
	}

	[Fact]
	public void ThreeScattersGiveFreeSpinsWhoseWinsArePaidAtTheEnd()
	{
		g.m_iPaylinesBetCount = 1;
		Strips(8, 1, 8, 2, 8);          // pays 2 and awards ten free spins
		Spin();
		Assert.True(p.RunUntil(() => g.m_bDoingFreeSpins));
		Assert.Equal(10001, g.m_iCredits);
		Assert.Equal(10, g.m_iFreeSpinsRemaining);
		Strips(8, 7, 8, 7, 8);          // the first free spin: the scatter pays 2 and adds ten
		Assert.True(p.RunUntil(() => g.m_iFreeSpinsRemaining == 19));
		Strips(7, 7, 7, 1, 2);          // the last one: three sevens, 50
		g.m_iFreeSpinsRemaining = 1;
		Assert.True(p.RunUntil(() => !g.m_bDoingFreeSpins, 30000));
		Assert.Equal(52, g.m_i64FreeSpinWinAmount);
		Assert.Equal(10001, g.m_iCredits);
		ClickReels();
		Assert.Equal(10001 + 52, g.m_iCredits);
		Assert.Contains("[event] PAYOUT creditsPaid=52", p.Output);
		Assert.Equal(2, p.Output.Count(l => l.Contains("bFreeSpin=True")));
	}
}
