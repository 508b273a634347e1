/// <summary>
/// A win has been paid into the credits.
/// </summary>
public class SlotEventPayout : SlotEvent
{
	public int creditsPaid;

	public SlotEventPayout(int credits) : base(SlotEventTypes.PAYOUT)
	{
		creditsPaid = credits;
	}
}
