/// <summary>
/// Progress curves for PhantomSprite moves; EXPONENTIAL raises the linear progress to a power.
/// </summary>
public enum PhantomSpriteInterpolationCurveTypes
{
	EXPONENTIAL
}
