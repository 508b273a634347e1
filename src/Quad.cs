/// <summary>
/// Four corners in screen units, in drawing order (top start, top end, bottom end, bottom start
/// for a line segment). The array is shared, so clipping its points changes the quad.
/// </summary>
public class Quad
{
	public PhantomPoint[] points = new PhantomPoint[4];

	public Quad(PhantomPoint p0, PhantomPoint p1, PhantomPoint p2, PhantomPoint p3)
	{
		points[0] = p0;
		points[1] = p1;
		points[2] = p2;
		points[3] = p3;
	}
}
