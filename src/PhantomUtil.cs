using UnityEngine;

/// <summary>
/// The game clock, the mouse in screen units, and hit tests.
/// </summary>
public static class PhantomUtil
{
	/// <summary>
	/// The engine's game time in milliseconds.
	/// </summary>
	public static float PhantomGetTimeMS()
	{
		return Time.time * 1000f;
	}

	/// <summary>
	/// The engine's mouse (pixels, origin at the bottom left) as 0..1 screen units from the top left.
	/// </summary>
	public static PhantomPoint GetCurrentMouseCoord()
	{
		Vector3 mouse = Input.mousePosition;
		return new PhantomPoint(mouse.x / Screen.width, 1f - mouse.y / Screen.height);
	}

	public static bool IsPointInRect(PhantomPoint p, PhantomRect r)
	{
		return r.Contains(p);
	}

	public static Color GetUnityColorFromPhantomColor(PhantomColor c)
	{
		return new Color(c.r, c.g, c.b, c.a);
	}
}
