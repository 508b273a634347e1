using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tiles of one pixel size cut from one or more sheets, numbered row by row and sheet after sheet.
/// Tiles sit gap pixels apart, the first at the sheet's top-left corner. Each is drawn centred,
/// at the draw size in screen units.
/// </summary>
public class PhantomTileMap
{
	private class Sheet
	{
		public PhantomTexture texture;
		public int columns, rows;
		public float texWidth, texHeight;
	}

	private List<Sheet> m_Sheets = new List<Sheet>();
	private float m_fDrawWidth, m_fDrawHeight;
	private int m_iTileWidth, m_iTileHeight, m_iGap;

	public PhantomTileMap(PhantomTexture t, float drawW, float drawH, int tileW, int tileH, int columns, int rows, int gap, float texW, float texH)
	{
		m_fDrawWidth = drawW;
		m_fDrawHeight = drawH;
		m_iTileWidth = tileW;
		m_iTileHeight = tileH;
		m_iGap = gap;
		AddTexture(t, columns, rows, texW, texH);
	}

	public PhantomTileMap(Texture2D t, float drawW, float drawH, int tileW, int tileH, int columns, int rows, int gap, float texW, float texH)
		: this(new PhantomTexture(t), drawW, drawH, tileW, tileH, columns, rows, gap, texW, texH)
	{
	}

	/// <summary>
	/// Appends a sheet's tiles after the ones already there.
	/// </summary>
	public void AddTexture(PhantomTexture t, int columns, int rows, float texW, float texH)
	{
		Sheet s = new Sheet();
		s.texture = t;
		s.columns = columns;
		s.rows = rows;
		s.texWidth = texW;
		s.texHeight = texH;
		m_Sheets.Add(s);
	}

	public void SetDrawSize(float w, float h)
	{
		m_fDrawWidth = w;
		m_fDrawHeight = h;
	}

	/// <summary>
	/// Draws tile number tile centred on p; a number past the last tile draws nothing.
	/// </summary>
	public void DrawMid(int tile, PhantomPoint p, RenderTransform t)
	{
		if (tile < 0)
			return;
		foreach (Sheet s in m_Sheets)
		{
			if (tile < s.columns * s.rows)
			{
				float px = (tile % s.columns) * (m_iTileWidth + m_iGap);
				float py = (tile / s.columns) * (m_iTileHeight + m_iGap);
				PhantomRect uv = new PhantomRect(px / s.texWidth, py / s.texHeight, m_iTileWidth / s.texWidth, m_iTileHeight / s.texHeight);
				s.texture.Draw(new PhantomRect(p.x - m_fDrawWidth / 2f, p.y - m_fDrawHeight / 2f, m_fDrawWidth, m_fDrawHeight), uv, t);
				return;
			}
			tile -= s.columns * s.rows;
		}
	}
}
