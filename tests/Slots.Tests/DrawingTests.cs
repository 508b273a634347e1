using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Rules the drawing layer rests on: hit tests, frame stepping, sprite action queues, text layout.
[Collection("Engine")]
public class DrawingTests : IDisposable
{
	List<Mesh> drawn = new List<Mesh>();

	public DrawingTests()
	{
		// Clears time, mouse, objects and focus left by other tests.
		Host.Reset();
		Graphics.Drawn = (m, p, mat) => drawn.Add(m);
	}

	public void Dispose() { Graphics.Drawn = null; }

	// Screen-unit left/top of the last draw, and its first U.
	float Left() { return drawn[drawn.Count - 1].vertices[0].x; }
	/// <summary>
	/// Vertex 0 is the top left and y grows upward, so the top is 1 - y.
	/// </summary>
	float Top() { return 1f - drawn[drawn.Count - 1].vertices[0].y; }
	float U() { return drawn[drawn.Count - 1].uv[0].x; }

	[Fact]
	public void ButtonClickIsDecidedByTheMouseInScreenUnits()
	{
		PhantomButton b = new PhantomButton(new PhantomRect(0.5f, 0.25f, 0.1f, 0.1f), new PhantomRect(0.5f, 0.25f, 0.1f, 0.1f));
		bool clicked = false;
		b.buttonEventHandler = e => clicked = true;
		// 512/1024 = 0.5 and 192/768 = 0.25 on the fixed 1024x768 screen.
		Host.SetMouse(512f, 192f, true);
		// The mouse state only counts after AdvanceTime makes it this frame's, so press and
		// release each need a frame.
		Host.AdvanceTime(0.1f);
		b.Update();
		PhantomPoint p = PhantomUtil.GetCurrentMouseCoord();
		Assert.Equal(0.5f, p.x, 4);
		Assert.Equal(0.25f, p.y, 4);
		Host.SetMouse(512f, 192f, false);
		Host.AdvanceTime(0.1f);
		b.Update();
		Assert.True(clicked && b.WasClicked());
		// A release just left of the rect, or on the shared edge of a neighbour, is no click here.
		Host.SetMouse(511f, 192f, true); Host.AdvanceTime(0.1f); b.Update();
		Host.SetMouse(511f, 192f, false); Host.AdvanceTime(0.1f); b.Update();
		Assert.False(b.WasClicked());
		// 0.6 is the far edge of the first rect and the near edge of the second.
		PhantomPoint edge = new PhantomPoint(0.6f, 0.3f);
		Assert.False(new PhantomRect(0.5f, 0.25f, 0.1f, 0.1f).Contains(edge));
		Assert.True(PhantomUtil.IsPointInRect(edge, new PhantomRect(0.6f, 0.25f, 0.1f, 0.1f)));
	}

	AnimatingTileMap Strip(bool loop, int staticTile)
	{
		// Four 10 px tiles with a 2 px gap on a 46x10 sheet, drawn at 10 fps.
		PhantomTileMap map = new PhantomTileMap(new Texture2D(46, 10), 0.1f, 0.1f, 10, 10, 4, 1, 2, 46f, 10f);
		return staticTile < 0 ? new AnimatingTileMap(map, 0, 3, 10f, loop) : new AnimatingTileMap(map, map, staticTile, 1, 3, 10f);
	}

	[Fact]
	public void AnimationsStepAtTheirFpsAndLoopOrHoldTheLastFrame()
	{
		AnimatingTileMap looping = Strip(true, -1), once = Strip(false, -1), symbol = Strip(true, 0);
		symbol.DrawMid(0.5f, 0.5f, null);
		// Before it starts, the symbol shows static tile 0, at U 0.
		Assert.Equal(0f, U(), 4);
		looping.StartAnimating(); once.StartAnimating(); symbol.StartAnimating();
		Host.AdvanceTime(0.25f);
		looping.Update(); looping.DrawMid(0.5f, 0.5f, null);
		// 0.25 s at 10 fps is frame 2, whose tile starts at 24 px of 46.
		Assert.Equal(24f / 46f, U(), 4);
		Host.AdvanceTime(0.2f);
		looping.Update(); once.Update(); symbol.Update();
		looping.DrawMid(0.5f, 0.5f, null);
		// 0.45 s is 4.5 frames; four frames (0 to 3) wrap back to frame 0.
		Assert.Equal(0f, U(), 4);
		once.DrawMid(0.5f, 0.5f, null);
		// Played once, it holds the last frame, at 36 px.
		Assert.Equal(36f / 46f, U(), 4);
		Assert.True(looping.IsAnimating());
		Assert.False(once.IsAnimating());
		// Symbol frames 1..3: 4 frames in wraps to frame 2; stopped, it shows its static tile.
		symbol.DrawMid(0.5f, 0.5f, true, null);
		Assert.Equal(24f / 46f, U(), 4);
		symbol.StopAnimating();
		symbol.DrawMid(0.5f, 0.5f, null);
		Assert.Equal(0f, U(), 4);
	}

	[Fact]
	public void SpriteRunsQueuedActionsInOrderOnTheGameClock()
	{
		PhantomSprite s = new PhantomSprite(new PhantomTexture(null, 0.1f, 0.1f));
		s.SetMidPosition(0.2f, 0.5f);
		float now = PhantomUtil.PhantomGetTimeMS();
		float ms = s.QueueMoveAtSpeed(now + 100f, new PhantomPoint(0.6f, 0.5f), 1f, PhantomSpriteInterpolationCurveTypes.EXPONENTIAL, 2);
		// 0.4 screen units at 1 unit a second take 400 ms.
		Assert.Equal(400f, ms, 2);
		s.QueueVisible(now + 550f, false);
		Host.AdvanceTime(0.05f);
		s.Update(); s.Draw();
		// The move starts at 100 ms, so at 50 ms the left is still 0.2 - 0.05 = 0.15.
		Assert.Equal(0.15f, Left(), 4);
		Host.AdvanceTime(0.25f);
		s.Update(); s.Draw();
		// 200 of 400 ms on the exponent-2 curve is 0.5^2 = 0.25 of the way: mid 0.3, left 0.25.
		Assert.Equal(0.25f, Left(), 4);
		Host.AdvanceTime(0.2f);
		s.Update(); s.Draw();
		// Done at 500 ms: mid 0.6, left 0.55; the hide at 550 ms has not run.
		Assert.Equal(0.55f, Left(), 4);
		Assert.False(s.ActionsComplete());
		Host.AdvanceTime(0.1f);
		s.Update();
		Assert.True(s.ActionsComplete());
		int before = drawn.Count;
		s.Draw();
		// Hidden, the sprite draws nothing.
		Assert.Equal(before, drawn.Count);
	}

	[Fact]
	public void SpriteIsNotCompleteUntilItsStartedAnimationHasPlayedOut()
	{
		PhantomSprite s = new PhantomSprite(Strip(false, -1));
		s.QueueStartAnimation(PhantomUtil.PhantomGetTimeMS() + 100f);
		Host.AdvanceTime(0.3f);
		s.Update();
		Assert.False(s.ActionsComplete());
		Host.AdvanceTime(0.5f);
		s.Update();
		// Started at 100 ms, four frames at 10 fps end by 500 ms, so at 300 ms it is still running
		// and at 800 ms done.
		Assert.True(s.ActionsComplete());
	}

	[Fact]
	public void TextIsLaidOutGlyphByGlyphFromItsAnchor()
	{
		PhantomFont cells = new PhantomFont(new Texture2D(512, 64), 40, 58, 10, 512, 64);
		cells.AddCharacter('1', 31);
		cells.AddCharacter('2', 38);
		PhantomText t = new PhantomText(cells);
		t.SetCenterAligned();
		t.SetMiddleAligned();
		t.SetAnchorPosition(0.5f, 0.5f);
		t.SetText("21x");
		t.Draw();
		// 'x' has no glyph and draws nothing.
		Assert.Equal(2, drawn.Count);
		// The glyphs are 38 + 31 = 69 px wide, centred on 0.5 of a 1024 px screen: 0.5 - 69/2048;
		// the 58 px height gives 29/768 above the middle.
		Assert.Equal(0.5f - 69f / 2048f, drawn[0].vertices[0].x, 4);
		Assert.Equal(0.5f - 29f / 768f, 1f - drawn[0].vertices[0].y, 4);
		Assert.Equal(40f / 512f, drawn[0].uv[0].x, 4);
		// The second glyph starts 38 px (38/1024) after the first.
		Assert.Equal(0.5f - 69f / 2048f + 38f / 1024f, Left(), 4);
		PhantomFont atlas = new PhantomFont(new Texture2D(1024, 1024), 1024f, 1024f);
		atlas.AddCharacter('7', new PhantomRect(0.5f, 0.25f, 24f / 1024f, 20f / 1024f));
		PhantomText left = new PhantomText(atlas);
		left.SetAnchorPosition(new PhantomPoint(0.1f, 0.2f));
		left.SetText("77");
		left.Draw();
		// Left and top aligned from 0.1, 0.2: the second glyph starts one 24 px glyph (24/1024)
		// on.
		Assert.Equal(0.1f + 24f / 1024f, Left(), 4);
		Assert.Equal(0.2f, Top(), 4);
		// The glyph's 20 px height on the 768 px screen.
		Assert.Equal(20f / 768f, drawn[drawn.Count - 1].vertices[0].y - drawn[drawn.Count - 1].vertices[3].y, 4);
	}
}
