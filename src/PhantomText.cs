using System.Collections.Generic;

/// <summary>
/// A string drawn glyph by glyph in a PhantomFont from an anchor point: the anchor is the left
/// (or, centre aligned, the horizontal middle) and the top (or, middle aligned, the vertical
/// middle) of the text. Characters the font lacks are skipped.
/// </summary>
public class PhantomText
{
	private static List<PhantomText> s_AllTexts = new List<PhantomText>();

	private PhantomFont m_pFont;
	private string m_sText = string.Empty;
	private PhantomPoint m_Anchor;
	private bool m_bCenterAligned;
	private bool m_bMiddleAligned;
	private bool m_bLayoutDirty = true;
	private List<PhantomFont.Glyph> m_Glyphs = new List<PhantomFont.Glyph>();
	private List<PhantomRect> m_GlyphRects = new List<PhantomRect>();

	public PhantomText(PhantomFont font)
	{
		m_pFont = font;
		s_AllTexts.Add(this);
	}

	/// <summary>
	/// Lays out every text whose string, anchor or alignment changed.
	/// </summary>
	public static void UpdateAllObjects()
	{
		foreach (PhantomText t in s_AllTexts)
			t.Update();
	}

	public void SetCenterAligned()
	{
		m_bCenterAligned = true;
		m_bLayoutDirty = true;
	}

	public void SetMiddleAligned()
	{
		m_bMiddleAligned = true;
		m_bLayoutDirty = true;
	}

	public void SetAnchorPosition(float x, float y)
	{
		m_Anchor.Init(x, y);
		m_bLayoutDirty = true;
	}

	public void SetAnchorPosition(PhantomPoint p)
	{
		SetAnchorPosition(p.x, p.y);
	}

	public void SetText(string s)
	{
		if (s != m_sText)
		{
			m_sText = s;
			m_bLayoutDirty = true;
		}
	}

	/// <summary>
	/// Works out where each glyph goes, if anything changed since the last layout.
	/// </summary>
	public void Update()
	{
		if (!m_bLayoutDirty)
			return;
		m_bLayoutDirty = false;
		m_Glyphs.Clear();
		m_GlyphRects.Clear();
		float width = 0f;
		float height = 0f;
		foreach (char c in m_sText)
		{
			PhantomFont.Glyph g = m_pFont.GetGlyph(c);
			if (g == null)
				continue;
			m_Glyphs.Add(g);
			width += g.w;
			height = System.Math.Max(height, g.h);
		}
		float x = m_bCenterAligned ? m_Anchor.x - width / 2f : m_Anchor.x;
		float y = m_bMiddleAligned ? m_Anchor.y - height / 2f : m_Anchor.y;
		foreach (PhantomFont.Glyph g in m_Glyphs)
		{
			m_GlyphRects.Add(new PhantomRect(x, y, g.w, g.h));
			x += g.w;
		}
	}

	public void Draw()
	{
		Draw(null);
	}

	public void Draw(RenderTransform t)
	{
		Update();
		for (int i = 0; i < m_Glyphs.Count; i++)
			DrawUtils.DrawRect(m_pFont.texture, m_GlyphRects[i], m_Glyphs[i].uv, t);
	}
}
