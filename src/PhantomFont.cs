using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Glyphs by character from one atlas: each a UV rect and its size in screen units (its pixel
/// size against the 1024x768 layout).
/// </summary>
public class PhantomFont
{
	internal class Glyph
	{
		public PhantomRect uv;
		public float w, h;
	}

	internal Texture2D texture;
	private float m_fTextureWidth;
	private float m_fTextureHeight;
	private int m_iCellWidth;
	private int m_iCellHeight;
	private Dictionary<char, Glyph> m_Glyphs = new Dictionary<char, Glyph>();

	/// <summary>
	/// An atlas of the given pixel size whose glyphs are added as UV rects.
	/// </summary>
	public PhantomFont(Texture2D t, float textureWidth, float textureHeight)
	{
		texture = t;
		m_fTextureWidth = textureWidth;
		m_fTextureHeight = textureHeight;
	}

	/// <summary>
	/// An atlas laid out in cells of cellW x cellH pixels, row by row; glyphs are added with their
	/// pixel widths in cell order, each drawn from the left of its cell. glyphCount is not needed
	/// for the layout.
	/// </summary>
	public PhantomFont(Texture2D t, int cellW, int cellH, int glyphCount, int textureWidth, int textureHeight) : this(t, textureWidth, textureHeight)
	{
		m_iCellWidth = cellW;
		m_iCellHeight = cellH;
	}

	public void AddCharacter(char c, PhantomRect uv)
	{
		Glyph g = new Glyph();
		g.uv = uv;
		g.w = uv.w * m_fTextureWidth / DrawUtils.REFERENCE_WIDTH;
		g.h = uv.h * m_fTextureHeight / DrawUtils.REFERENCE_HEIGHT;
		m_Glyphs[c] = g;
	}

	public void AddCharacter(char c, int widthPixels)
	{
		int columns = (int)m_fTextureWidth / m_iCellWidth;
		int cell = m_Glyphs.Count;
		AddCharacter(c, new PhantomRect((cell % columns) * m_iCellWidth / m_fTextureWidth, (cell / columns) * m_iCellHeight / m_fTextureHeight,
			widthPixels / m_fTextureWidth, m_iCellHeight / m_fTextureHeight));
	}

	/// <summary>
	/// The glyph for c, or null when the font has none. A font given no characters is a whole font
	/// texture of the digits '0'..'9' in ten equal cells across it.
	/// </summary>
	internal Glyph GetGlyph(char c)
	{
		if (m_Glyphs.Count == 0)
			for (char d = '0'; d <= '9'; d++)
				AddCharacter(d, new PhantomRect((d - '0') / 10f, 0f, 0.1f, 1f));
		Glyph g;
		m_Glyphs.TryGetValue(c, out g);
		return g;
	}
}
