using System.Collections.Generic;

/// <summary>
/// Listeners per event type. A listener is removed by any delegate equal to the one added
/// (same method, same target), so a freshly created delegate removes it.
/// </summary>
public static class SlotEventDispatcher
{
	public delegate void EventHandler(SlotEvent e);

	private static Dictionary<SlotEventTypes, EventHandler> m_Listeners = new Dictionary<SlotEventTypes, EventHandler>();

	public static void AddSlotEventListener(SlotEventTypes type, EventHandler handler)
	{
		EventHandler current;
		m_Listeners.TryGetValue(type, out current);
		m_Listeners[type] = current + handler;
	}

	public static void RemoveSlotEventListener(SlotEventTypes type, EventHandler handler)
	{
		EventHandler current;
		if(m_Listeners.TryGetValue(type, out current))
		{
			m_Listeners[type] = current - handler;
		}
	}

	public static void Broadcast(SlotEvent e)
	{
		EventHandler handlers;
		if(m_Listeners.TryGetValue(e.eventType, out handlers) && handlers != null)
		{
			handlers(e);
		}
	}
}
