/// <summary>
/// Payline drawing hooks with empty virtual bodies, so nothing is drawn unless a subclass overrides
/// them.
/// </summary>
public class PaylineRenderer 
{
	public	PaylineRenderer()
	{

	}
	
	public virtual void	DrawPaybox(int reel, int row, int winAmount, PhantomColor color)
	{
	}
	
	public virtual void	DrawPayline(int payline, int symbolCount, int winAmount, bool useOffset)
	{
	}
	
	public virtual void	SetLastPaylineChangedTime()
	{
	}
}
