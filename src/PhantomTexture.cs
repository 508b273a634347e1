/*
 * Draws one Unity texture into screen-unit rects through DrawUtils. Every Draw and DrawMid
 * overload ends in the four-argument Draw, with the whole texture as UV rect and no transform
 * unless one is given. DrawMid builds a rect of the stored size centred on the point, and the quad
 * methods hand a point array to DrawUtils.DrawTexturedQuads.
 */
using UnityEngine;

/// <summary>
/// A texture drawn into screen-unit rects; DrawMid centres it with the size given at construction
/// (the whole screen when none is given).
/// </summary>
public class PhantomTexture
{
	private static readonly PhantomRect WHOLE_TEXTURE = new PhantomRect(0f, 0f, 1f, 1f);

	public Texture2D texture;
	private float m_fWidth;
	private float m_fHeight;

	public PhantomTexture(Texture2D t) : this(t, 1f, 1f)
	{
	}

	public PhantomTexture(Texture2D t, float w, float h)
	{
		texture = t;
		m_fWidth = w;
		m_fHeight = h;
	}

	public void Draw(PhantomRect drawRect)
	{
		Draw(drawRect, WHOLE_TEXTURE, null);
	}

	public void Draw(PhantomRect drawRect, RenderTransform t)
	{
		Draw(drawRect, WHOLE_TEXTURE, t);
	}

	public void Draw(PhantomRect drawRect, PhantomRect uvRect)
	{
		Draw(drawRect, uvRect, null);
	}

	public void Draw(PhantomRect drawRect, PhantomRect uvRect, RenderTransform t)
	{
		DrawUtils.DrawRect(texture, drawRect, uvRect, t);
	}

	public void DrawMid(float x, float y)
	{
		DrawMid(x, y, null);
	}

	public void DrawMid(PhantomPoint p, RenderTransform t)
	{
		DrawMid(p.x, p.y, t);
	}

	public void DrawMid(float x, float y, RenderTransform t)
	{
		// Example: with the default size of 1 by 1, DrawMid(0.5, 0.5) draws into the rect (0, 0,
		// 1, 1), which is the whole screen.
		Draw(new PhantomRect(x - m_fWidth / 2f, y - m_fHeight / 2f, m_fWidth, m_fHeight), WHOLE_TEXTURE, t);
	}

	public void DrawTexturedQuadsFromArray(PhantomColor c, PhantomPoint[] pts, int count)
	{
		DrawTexturedQuadsFromArray(c, pts, count, WHOLE_TEXTURE);
	}

	public void DrawTexturedQuadsFromArray(PhantomColor c, PhantomPoint[] pts, int count, PhantomRect uvRect)
	{
		DrawUtils.DrawTexturedQuads(texture, pts, count, uvRect, c, false);
	}
}
