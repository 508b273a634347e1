/// <summary>
/// One queued bonus round or free-spin award, with the line that shows its trigger and the
/// tasks that run inside it. Defaults: the trigger is shown with its line for 2000 ms, and the
/// line and scatter payouts of the spin are added as usual.
/// </summary>
public class BonusInformation
{
	public BonusRoundTasks eTaskType;
	public int iUniqueID;
	public float fTimeToShowTriggered = 2000.0f;
	public bool bNeedsToShowPaylineInfo = true;
	public bool bHideHUDItems;
	public bool m_bUsePayoutTaskQueue;
	public int iFreeSpinCount;
	public bool bAddPaylinePayoutsEvent = true;
	public bool bAddScatterPayoutsEvent = true;
	public WinningLineInfo line;
	public PhantomArrayList<BonusInformation> m_TaskQueue;

	public BonusInformation()
	{
		line = new WinningLineInfo();
		m_TaskQueue = new PhantomArrayList<BonusInformation>();
	}
}
