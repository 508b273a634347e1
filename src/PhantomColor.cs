/// <summary>
/// RGBA colour held as four floats; Init overwrites all four channels, just as the constructor
/// does.
/// </summary>
public struct PhantomColor
{
	public	float r, g, b, a;
	
	public	PhantomColor(float newR, float newG, float newB, float newA)
	{
		r = newR;
		g = newG;
		b = newB;
		a = newA;
	}
	
	public	void	Init(float newR, float newG, float newB, float newA)
	{
		r = newR;
		g = newG;
		b = newB;
		a = newA;
	}
}
