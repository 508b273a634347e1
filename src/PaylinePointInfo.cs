/// <summary>
/// Data holder for one payline point: middle, top and bottom coordinates, adjusted top and bottom
/// coordinates, and a slope with top and bottom intercepts.
/// </summary>
public class PaylinePointInfo 
{
	public PhantomPoint	middleCoord = new PhantomPoint();
	public PhantomPoint	topCoord = new PhantomPoint();
	public PhantomPoint	bottomCoord = new PhantomPoint();
	public PhantomPoint	adjustedTopCoord = new PhantomPoint();
	public PhantomPoint	adjustedBottomCoord = new PhantomPoint();
	public float		slope;
	public float		topIntercept;
	public float		bottomIntercept;
	
	public PaylinePointInfo()
	{

	}
}
