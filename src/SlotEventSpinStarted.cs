/// <summary>
/// The reels started: the bet of this spin, or a free spin that took no bet.
/// </summary>
public class SlotEventSpinStarted : SlotEvent
{
	public int creditsPerLine;
	public int linesPlayed;
	public bool bFreeSpin;

	public SlotEventSpinStarted(int perLine, int lines, bool bFree) : base(SlotEventTypes.SPIN_STARTED)
	{
		creditsPerLine = perLine;
		linesPlayed = lines;
		bFreeSpin = bFree;
	}
}
