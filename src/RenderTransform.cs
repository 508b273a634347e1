/// <summary>
/// How one draw is tinted and placed: colour (opaque white unless changed), additive blending,
/// scale about the draw's centre, and the rotation (degrees, clockwise) and mirror a sprite adds.
/// </summary>
public class RenderTransform
{
	public PhantomColor color = new PhantomColor(1f, 1f, 1f, 1f);
	public bool bAdditive = false;
	public float globalScale = 1f;
	internal float rotation = 0f;
	internal bool bHorizontalFlip = false;
}
