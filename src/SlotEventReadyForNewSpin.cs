/// <summary>
/// The machine waits for the next spin with this many credits in it.
/// </summary>
public class SlotEventReadyForNewSpin : SlotEvent
{
	public int creditsIn;

	public SlotEventReadyForNewSpin(int credits) : base(SlotEventTypes.READY_FOR_NEW_SPIN)
	{
		creditsIn = credits;
	}
}
