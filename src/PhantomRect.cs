/// <summary>
/// A rectangle in screen units (top-left corner, width, height) or, as a UV rect, in texture units
/// with the origin at the top left; a negative width or height mirrors the texture.
/// </summary>
public struct PhantomRect
{
	public float x, y, w, h;

	public PhantomRect(float newX, float newY, float newW, float newH)
	{
		x = newX;
		y = newY;
		w = newW;
		h = newH;
	}

	public void Init(float newX, float newY, float newW, float newH)
	{
		x = newX;
		y = newY;
		w = newW;
		h = newH;
	}

	/// <summary>
	/// Left and top edges are inside, right and bottom edges outside, so rects that touch never
	/// both take a click.
	/// </summary>
	public bool Contains(PhantomPoint p)
	{
		return p.x >= x && p.x < x + w && p.y >= y && p.y < y + h;
	}
}
