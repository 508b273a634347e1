/// <summary>
/// An event of the slot engine; the kinds that carry values derive from it.
/// </summary>
public class SlotEvent
{
	public SlotEventTypes eventType;

	public SlotEvent(SlotEventTypes type)
	{
		eventType = type;
	}
}
