/*
 * Checks the dispatcher's listener bookkeeping by counting calls per listener across broadcasts,
 * and each listed slot type's payline shapes for row range, uniqueness and on-screen position.
 */
using System.Collections.Generic;
using Xunit;

// Rules the engine rests on: listener removal by an equal delegate, and the payline tables.
[Collection("Engine")]
public class EngineSupportTests
{
	class Listener
	{
		public int heard;
		public void OnEvent(SlotEvent e) { heard++; }
	}

	[Fact]
	public void ListenerRemovedWithNewDelegateNoLongerHearsButOthersDo()
	{
		Listener a = new Listener(), b = new Listener();
		SlotEventDispatcher.AddSlotEventListener(SlotEventTypes.WINNING_SPIN, new SlotEventDispatcher.EventHandler(a.OnEvent));
		SlotEventDispatcher.AddSlotEventListener(SlotEventTypes.WINNING_SPIN, new SlotEventDispatcher.EventHandler(b.OnEvent));
		// A new delegate with the same target and method compares equal in .NET, so this is
		// expected to remove a's handler even though it is not the instance that was added.
		SlotEventDispatcher.RemoveSlotEventListener(SlotEventTypes.WINNING_SPIN, new SlotEventDispatcher.EventHandler(a.OnEvent));
		SlotEventDispatcher.Broadcast(new SlotEvent(SlotEventTypes.WINNING_SPIN));
		SlotEventDispatcher.RemoveSlotEventListener(SlotEventTypes.WINNING_SPIN, new SlotEventDispatcher.EventHandler(b.OnEvent));
		// With b removed, this broadcast reaches no one, so b stays at 1.
		SlotEventDispatcher.Broadcast(new SlotEvent(SlotEventTypes.WINNING_SPIN));
		Assert.Equal(0, a.heard);
		Assert.Equal(1, b.heard);
	}

	[Theory]
	[InlineData(SlotTypes.OBDEREL_CLASSIC_5X3, 3, 20)]
	[InlineData(SlotTypes.UNITY_5X4, 4, 40)]
	public void PaylinesAreDistinctAndStayOnVisibleRowsInsideTheReels(SlotTypes type, int rows, int lines)
	{
		Assert.Equal(rows, SlotUtilityFunctions.GetSlotRowCount(type));
		PhantomRect clip = SlotUtilityFunctions.GetSlotReelsClipRect(type);
		HashSet<string> seen = new HashSet<string>();
		for (int line = 0; line < lines; line++)
		{
			int[] shape = SlotUtilityFunctions.GetPaylineShape(line, type).paylineIndexes;
			// Arrays compare by reference, so each shape is joined into a key such as "2,2,2,2,2"
			// for the set to spot duplicates.
			Assert.True(seen.Add(string.Join(",", shape)), "line " + line + " repeats another");
			for (int reel = 0; reel < 5; reel++)
			{
				// Row indexes are 1-based: for 3 rows only 1, 2 and 3 pass.
				Assert.InRange(shape[reel], 1, rows);
				PhantomPoint p = SlotUtilityFunctions.GetSymbolMidPosition(reel, shape[reel], type);
				Assert.True(clip.Contains(p), "line " + line + " leaves the reels at reel " + reel);
			}
		}
	}
}
