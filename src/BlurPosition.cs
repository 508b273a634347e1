/// <summary>
/// Records a point and whether to draw there. Only the full constructor sets draw true, along with
/// a transform and a tile range. The default constructor places coord at (-1000,-1000).
/// </summary>
public class BlurPosition
{
	public PhantomPoint coord;
	public bool draw;
	public RenderTransform trans;
	public int tile;
	public int startTile;
	public int endTile;
	
	public BlurPosition (PhantomPoint newCoord, RenderTransform newTrans, int newTile, int newStartTile, int newEndTile)
	{
		coord = newCoord;
		trans = newTrans;
		draw = true;
		tile = newTile;
		startTile = newStartTile;
		endTile = newEndTile;
	}
	
	public BlurPosition (PhantomPoint newCoord)
	{
		coord = newCoord;
		draw = false;
	}	
	
	public BlurPosition ()
	{
		coord = new PhantomPoint(-1000,-1000);
		draw = false;
	}
}
