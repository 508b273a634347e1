using UnityEngine;

/// <summary>
/// The game scene's controller: each frame it updates and draws its slot game. The plain
/// controller (the ClassicCase scene) puts the starting credits into the game on Awake; the
/// game's Awake has already run, so the game is listening for the insert.
/// Start and OnDestroy are the hooks subclasses extend; the plain controller needs nothing there.
/// </summary>
public class GameController : MonoBehaviour
{
	public FiveReelSlotGame myGame;

	protected const int STARTING_CREDITS = 10000;

	public virtual void Awake()
	{
		SlotEventDispatcher.Broadcast(new SlotEventInsertMoney(STARTING_CREDITS, 0, false));
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		myGame.UpdateSlot();
		myGame.Draw();
	}

	public virtual void OnDestroy()
	{
	}
}
