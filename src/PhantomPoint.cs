/// <summary>
/// A point in screen units: 0..1 across and down the screen, origin at the top left.
/// </summary>
public struct PhantomPoint
{
	public float x, y;

	public PhantomPoint(float newX, float newY)
	{
		x = newX;
		y = newY;
	}

	public void Init(float newX, float newY)
	{
		x = newX;
		y = newY;
	}

	/// <summary>
	/// This point turned by angle radians about center. With y pointing down, a positive angle
	/// turns clockwise on screen, the same sense as Atan2 of screen deltas.
	/// </summary>
	public PhantomPoint RotateAroundPoint(PhantomPoint center, float angle)
	{
		float cos = (float)System.Math.Cos(angle);
		float sin = (float)System.Math.Sin(angle);
		float dx = x - center.x;
		float dy = y - center.y;
		return new PhantomPoint(center.x + dx * cos - dy * sin, center.y + dx * sin + dy * cos);
	}
}
