using System;

/// <summary>
/// Layout tables per slot type, in 0..1 screen units with a top-left origin.
/// OBDEREL_CLASSIC_5X3: the classic case art (1280x720 units): 5 reels of 140x128 between the
/// skittle columns, x 0.2266..0.7734, y 0.1222..0.6556, 20 lines.
/// UNITY_5X4: 1024x768 units: 5 reels of 128x128, x 0.1875..0.8125, y 0.0833..0.75, 40 lines.
/// Rows: 1..rowCount are visible (1 = top); 0 and rowCount+1 are the hidden rows above and below.
/// </summary>
public static class SlotUtilityFunctions
{
	// One number per payline: its digits are the rows of reels 1 to 5.
	private static readonly PaylineShape[] m_Classic20Lines = MakeShapes(new int[]{
		22222, 11111, 33333, 12321, 32123, 23332, 21112, 11233, 33211, 23212,
		21232, 12221, 32223, 12121, 32323, 22122, 22322, 11311, 33133, 13331});

	private static readonly PaylineShape[] m_Unity40Lines = MakeShapes(new int[]{
		22222, 33333, 11111, 44444, 12321, 43234, 23432, 32123, 12121, 43434,
		21212, 34343, 11211, 44344, 22122, 33433, 12221, 43334, 21112, 34443,
		11122, 44433, 22211, 33344, 12344, 43211, 11233, 44322, 23211, 32344,
		21232, 34323, 12232, 43323, 22333, 33222, 11222, 44333, 23333, 32222});

	private static PaylineShape[] MakeShapes(int[] lines)
	{
		PaylineShape[] shapes = new PaylineShape[lines.Length];
		for(int i = 0; i < lines.Length; i++)
		{
			int l = lines[i];
			shapes[i] = new PaylineShape(l / 10000, l / 1000 % 10, l / 100 % 10, l / 10 % 10, l % 10);
		}
		return shapes;
	}

	private static bool IsClassic(SlotTypes t)
	{
		return t == SlotTypes.OBDEREL_CLASSIC_5X3;
	}

	public static int GetSlotRowCount(SlotTypes t)
	{
		return IsClassic(t) ? 3 : 4;
	}

	public static float GetSymbolWidth(SlotTypes t)
	{
		return IsClassic(t) ? (140.0f / 1280.0f) : (128.0f / 1024.0f);
	}

	public static float GetSymbolHeight(SlotTypes t)
	{
		return IsClassic(t) ? (128.0f / 720.0f) : (128.0f / 768.0f);
	}

	private static float GetReelsLeft(SlotTypes t)
	{
		return 0.5f - 2.5f * GetSymbolWidth(t);
	}

	private static float GetReelsTop(SlotTypes t)
	{
		return IsClassic(t) ? (88.0f / 720.0f) : (64.0f / 768.0f);
	}

	public static PhantomPoint GetSymbolMidPosition(int reel, int row, SlotTypes t)
	{
		return new PhantomPoint(GetReelsLeft(t) + (reel + 0.5f) * GetSymbolWidth(t), GetReelsTop(t) + (row - 0.5f) * GetSymbolHeight(t));
	}

	public static PhantomRect GetSlotReelsClipRect(SlotTypes t)
	{
		return new PhantomRect(GetReelsLeft(t), GetReelsTop(t), 5 * GetSymbolWidth(t), GetSlotRowCount(t) * GetSymbolHeight(t));
	}

	public static PaylineShape GetPaylineShape(int payline, SlotTypes t)
	{
		return IsClassic(t) ? m_Classic20Lines[payline] : m_Unity40Lines[payline];
	}

	public static float GetPayboxWidth(SlotTypes t)
	{
		return GetSymbolWidth(t);
	}

	public static float GetPayboxHeight(SlotTypes t)
	{
		return GetSymbolHeight(t);
	}

	public static float GetPaylineThickness(SlotTypes t)
	{
		return IsClassic(t) ? (6.0f / 720.0f) : (6.0f / 768.0f);
	}

	/// <summary>
	/// Vertical shift of a line shown together with others, so lines sharing a row stay apart:
	/// -1.5 to +1.5 line thicknesses in half steps.
	/// </summary>
	public static float GetPaylineOffset(int payline, SlotTypes t)
	{
		return ((payline % 7) - 3) * GetPaylineThickness(t) / 2.0f;
	}

	/// <summary>
	/// Each of the numberOfLines lines gets its own hue, spread evenly around the colour wheel.
	/// </summary>
	public static PhantomColor GetPaylineColor(int payline, SlotTypes t, int numberOfLines)
	{
		float h = (payline % numberOfLines) * 6.0f / numberOfLines;
		float x = 1.0f - Math.Abs(h % 2.0f - 1.0f);
		switch((int)h)
		{
			case 0: return new PhantomColor(1.0f, x, 0.0f, 1.0f);
			case 1: return new PhantomColor(x, 1.0f, 0.0f, 1.0f);
			case 2: return new PhantomColor(0.0f, 1.0f, x, 1.0f);
			case 3: return new PhantomColor(0.0f, x, 1.0f, 1.0f);
			case 4: return new PhantomColor(x, 0.0f, 1.0f, 1.0f);
			default: return new PhantomColor(1.0f, 0.0f, x, 1.0f);
		}
	}

	public static PhantomColor GetBonusPayboxColor(SlotTypes t)
	{
		return new PhantomColor(1.0f, 0.85f, 0.2f, 1.0f);
	}

	// The classic case's buttons under the dashboard. Each button's looks sit in one 128-pixel
	// column of the 1024x1024 atlas: idle at y 0, mouse-over at y 64, pressed at y 128 (60 high).
	// The outs are in the order PhantomButton takes them: hit rect, draw rect, then the UVs.
	private static PhantomRect GetButtonUV(int column, int look)
	{
		return new PhantomRect(column * 128.0f / 1024.0f, look * 64.0f / 1024.0f, 120.0f / 1024.0f, 60.0f / 1024.0f);
	}

	private static void GetButtonRects(float midX, float w, int column, out PhantomRect hitRect, out PhantomRect drawRect, out PhantomRect mouseOverUV, out PhantomRect pressedUV)
	{
		drawRect = new PhantomRect(midX - w / 2.0f, 0.93f - 0.035f, w, 0.07f);
		hitRect = drawRect;
		mouseOverUV = GetButtonUV(column, 1);
		pressedUV = GetButtonUV(column, 2);
	}

	public static void GetOBDERELCollectButtonRects(out PhantomRect hitRect, out PhantomRect drawRect, out PhantomRect mouseOverUV, out PhantomRect pressedUV, SlotTypes t)
	{
		GetButtonRects(0.27f, 0.09f, 0, out hitRect, out drawRect, out mouseOverUV, out pressedUV);
	}

	public static void GetOBDERELLinesPlayedMinusButtonRects(out PhantomRect hitRect, out PhantomRect drawRect, out PhantomRect mouseOverUV, out PhantomRect pressedUV, SlotTypes t)
	{
		GetButtonRects(0.355f, 0.04f, 1, out hitRect, out drawRect, out mouseOverUV, out pressedUV);
	}

	public static void GetOBDERELLinesPlayedPlusButtonRects(out PhantomRect hitRect, out PhantomRect drawRect, out PhantomRect mouseOverUV, out PhantomRect pressedUV, SlotTypes t)
	{
		GetButtonRects(0.46f, 0.04f, 2, out hitRect, out drawRect, out mouseOverUV, out pressedUV);
	}

	public static void GetOBDERELCreditsPerLineMinusButtonRects(out PhantomRect hitRect, out PhantomRect drawRect, out PhantomRect mouseOverUV, out PhantomRect pressedUV, SlotTypes t)
	{
		GetButtonRects(0.55f, 0.04f, 3, out hitRect, out drawRect, out mouseOverUV, out pressedUV);
	}

	public static void GetOBDERELCreditsPerLinePlusButtonRects(out PhantomRect hitRect, out PhantomRect drawRect, out PhantomRect mouseOverUV, out PhantomRect pressedUV, SlotTypes t)
	{
		GetButtonRects(0.655f, 0.04f, 4, out hitRect, out drawRect, out mouseOverUV, out pressedUV);
	}

	public static void GetOBDERELMaxBetPlayBetRepeatBetButtonRects(out PhantomRect hitRect, out PhantomRect drawRect, out PhantomRect baseUV, out PhantomRect mouseOverUV, out PhantomRect pressedUV, SlotTypes t)
	{
		GetButtonRects(0.75f, 0.1f, 5, out hitRect, out drawRect, out mouseOverUV, out pressedUV);
		baseUV = GetButtonUV(5, 0);
	}
}
