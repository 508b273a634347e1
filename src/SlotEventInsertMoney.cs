/// <summary>
/// Money put into the machine: whole credits, the cents left over below one credit, and whether
/// it came as a ticket rather than cash.
/// </summary>
public class SlotEventInsertMoney : SlotEvent
{
	public int credits;
	public int cents;
	public bool bTicket;

	public SlotEventInsertMoney(int newCredits, int newCents, bool bFromTicket) : base(SlotEventTypes.INSERT_MONEY)
	{
		credits = newCredits;
		cents = newCents;
		bTicket = bFromTicket;
	}
}
