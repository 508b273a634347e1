/// <summary>
/// Holds the outcome of one win: its kind, payline, symbol count and credits, one or more winning
/// symbol ids, reel and row positions of interest, a text and a colour. Callers fill it through the
/// constructors and Add methods, read it through the Get methods, and copy it with Clone.
/// </summary>
public class WinningLineInfo
{
	public WinningLineTypes winningLineType;
	public int paylineIndex;
	public int winningSymbolCount;
	public int creditsWon;
	public PhantomArrayList<int> winningSymbolTypes;
	public PhantomArrayList<SlotSymbolPosition> symbolsOfInterest;
	public string text;
	public PhantomColor payboxColor;
	public WinningLineInfo()
	{
		this.winningSymbolTypes = new PhantomArrayList<int>();
		this.symbolsOfInterest = new PhantomArrayList<SlotSymbolPosition>();
		this.winningLineType = WinningLineTypes.NORMAL_PAYLINE;
		// Defaults: payline -1, no symbols or positions, empty text and opaque white.
		this.paylineIndex = -1;
		this.winningSymbolCount = 0;
		this.creditsWon = 0;
		this.text = string.Empty;
		this.payboxColor = new PhantomColor(1f, 1f, 1f, 1f);
	}
	/// <summary>
	/// Both constructors with parameters start the symbol list with symbolType; the six-argument
	/// one uses opaque white for the paybox colour.
	/// </summary>
	public WinningLineInfo(WinningLineTypes lineType, int payline, int wincount, int credits, int symbolType, string descStr, PhantomColor color)
	{
		this.winningSymbolTypes = new PhantomArrayList<int>();
		this.symbolsOfInterest = new PhantomArrayList<SlotSymbolPosition>();
		this.winningLineType = lineType;
		this.paylineIndex = payline;
		this.winningSymbolCount = wincount;
		this.creditsWon = credits;
		this.winningSymbolTypes.Add(symbolType);
		this.text = descStr;
		this.payboxColor = color;
	}
	public WinningLineInfo(WinningLineTypes lineType, int payline, int wincount, int credits, int symbolType, string descStr)
	{
		this.winningSymbolTypes = new PhantomArrayList<int>();
		this.symbolsOfInterest = new PhantomArrayList<SlotSymbolPosition>();
		this.winningLineType = lineType;
		this.paylineIndex = payline;
		this.winningSymbolCount = wincount;
		this.creditsWon = credits;
		this.winningSymbolTypes.Add(symbolType);
		this.text = descStr;
		this.payboxColor = new PhantomColor(1f, 1f, 1f, 1f);
	}
	/// <summary>
	/// Returns the first symbol, or -1 when the list is empty, so -1 cannot serve as a real symbol
	/// id.
	/// </summary>
	public int GetWinningSymbol()
	{
		if (this.winningSymbolTypes.Size() > 0)
		{
			return this.winningSymbolTypes[0];
		}
		return -1;
	}
	/// <summary>
	/// Returns -1 when arrayPos is at or past the end of the list.
	/// </summary>
	public int GetWinningSymbol(int arrayPos)
	{
		if (this.winningSymbolTypes.Size() > arrayPos)
		{
			return this.winningSymbolTypes[arrayPos];
		}
		return -1;
	}
	public void ClearWinningSymbols()
	{
		this.winningSymbolTypes.Clear();
	}
	public void AddWinningSymbol(int symbol)
	{
		this.winningSymbolTypes.Add(symbol);
	}
	/// <summary>
	/// Scans the whole list and is true if the symbol appears at any position.
	/// </summary>
	public bool IsWinningSymbolType(int symbol)
	{
		for (int i = 0; i < this.winningSymbolTypes.Size(); i++)
		{
			if (this.winningSymbolTypes[i] == symbol)
			{
				return true;
			}
		}
		return false;
	}
	public void AddSymbolOfInterest(int reel, int row)
	{
		this.symbolsOfInterest.Add(new SlotSymbolPosition(reel, row));
	}
	public int GetWinningSymbolTypeCount()
	{
		return this.winningSymbolTypes.Size();
	}
	public int GetSymbolsOfInterestCount()
	{
		return this.symbolsOfInterest.Size();
	}
	/// <summary>
	/// For a position at or past the end it falls back to the first entry instead of returning a
	/// marker value.
	/// </summary>
	public SlotSymbolPosition GetSymbolOfInterest(int arrayPos)
	{
		if (arrayPos < this.symbolsOfInterest.Size())
		{
			return this.symbolsOfInterest[arrayPos];
		}
		return this.symbolsOfInterest[0];
	}
	public SlotSymbolPosition GetSymbolOfInterest()
	{
		return this.GetSymbolOfInterest(0);
	}
	/// <summary>
	/// The copy gets its own lists, filled one element at a time, so adding to or clearing the
	/// clone's lists leaves the original's lists unchanged.
	/// </summary>
	public WinningLineInfo Clone()
	{
		WinningLineInfo winningLineInfo = new WinningLineInfo();
		for (int i = 0; i < this.winningSymbolTypes.Size(); i++)
		{
			winningLineInfo.winningSymbolTypes.Add(this.winningSymbolTypes[i]);
		}
		for (int j = 0; j < this.symbolsOfInterest.Size(); j++)
		{
			winningLineInfo.symbolsOfInterest.Add(this.symbolsOfInterest[j]);
		}
		winningLineInfo.winningLineType = this.winningLineType;
		winningLineInfo.paylineIndex = this.paylineIndex;
		winningLineInfo.winningSymbolCount = this.winningSymbolCount;
		winningLineInfo.creditsWon = this.creditsWon;
		winningLineInfo.text = this.text;
		winningLineInfo.payboxColor = this.payboxColor;
		return winningLineInfo;
	}
}
