using UnityEngine;

/// <summary>
/// The one path from 0..1 screen units to the engine. The camera's orthographic view spans world
/// (0,0)-(1,1) with y up; every draw of a frame is a mesh a little nearer the camera than the one
/// before, so later draws cover earlier ones. An optional clip rect trims rect draws.
/// </summary>
public static class DrawUtils
{
	// Pixel sizes (glyphs, particles) become screen units against the game's 1024x768 layout.
	internal const float REFERENCE_WIDTH = 1024f;
	internal const float REFERENCE_HEIGHT = 768f;
	private const float Z_STEP = 0.001f;

	private static int s_iZFrame = -1;
	private static float s_fZPos;
	private static bool s_bClipping;
	private static PhantomRect s_ClipRect;

	public static PhantomPoint ConvertScreenSpacePointToWorldSpace(PhantomPoint p)
	{
		return new PhantomPoint(p.x, 1f - p.y);
	}

	/// <summary>
	/// Depths rise through a frame and start again on the next one.
	/// </summary>
	public static float GetNextZPos()
	{
		if (Time.frameCount != s_iZFrame)
		{
			s_iZFrame = Time.frameCount;
			s_fZPos = 0f;
		}
		s_fZPos += Z_STEP;
		return s_fZPos;
	}

	public static void SetClipRect(PhantomRect r)
	{
		s_ClipRect = r;
		s_bClipping = true;
	}

	public static void UnSetClipRect()
	{
		s_bClipping = false;
	}

	/// <summary>
	/// Draws uvRect of tex into drawRect: scaled about its centre by t.globalScale, mirrored, cut
	/// to the clip rect (the UVs cut with it), then turned t.rotation degrees about the centre.
	/// </summary>
	internal static void DrawRect(Texture tex, PhantomRect drawRect, PhantomRect uvRect, RenderTransform t)
	{
		if (t == null)
			t = new RenderTransform();
		PhantomPoint mid = new PhantomPoint(drawRect.x + drawRect.w / 2f, drawRect.y + drawRect.h / 2f);
		drawRect.Init(mid.x - drawRect.w * t.globalScale / 2f, mid.y - drawRect.h * t.globalScale / 2f, drawRect.w * t.globalScale, drawRect.h * t.globalScale);
		if (t.bHorizontalFlip)
			uvRect.Init(uvRect.x + uvRect.w, uvRect.y, -uvRect.w, uvRect.h);
		if (s_bClipping)
		{
			float x0 = Mathf.Max(drawRect.x, s_ClipRect.x);
			float y0 = Mathf.Max(drawRect.y, s_ClipRect.y);
			float x1 = Mathf.Min(drawRect.x + drawRect.w, s_ClipRect.x + s_ClipRect.w);
			float y1 = Mathf.Min(drawRect.y + drawRect.h, s_ClipRect.y + s_ClipRect.h);
			if (x1 <= x0 || y1 <= y0)
				return;
			uvRect.Init(uvRect.x + (x0 - drawRect.x) / drawRect.w * uvRect.w, uvRect.y + (y0 - drawRect.y) / drawRect.h * uvRect.h,
				uvRect.w * (x1 - x0) / drawRect.w, uvRect.h * (y1 - y0) / drawRect.h);
			drawRect.Init(x0, y0, x1 - x0, y1 - y0);
		}
		float angle = t.rotation * Mathf.PI / 180f;
		PhantomPoint[] corners = new PhantomPoint[]{
			new PhantomPoint(drawRect.x, drawRect.y).RotateAroundPoint(mid, angle),
			new PhantomPoint(drawRect.x + drawRect.w, drawRect.y).RotateAroundPoint(mid, angle),
			new PhantomPoint(drawRect.x + drawRect.w, drawRect.y + drawRect.h).RotateAroundPoint(mid, angle),
			new PhantomPoint(drawRect.x, drawRect.y + drawRect.h).RotateAroundPoint(mid, angle)};
		DrawTexturedQuads(tex, corners, 4, uvRect, t.color, t.bAdditive);
	}

	/// <summary>
	/// Draws count/4 quads from pts (corners in the order top-left, top-right, bottom-right,
	/// bottom-left of uv) as one mesh tinted with color.
	/// </summary>
	internal static void DrawTexturedQuads(Texture tex, PhantomPoint[] pts, int count, PhantomRect uv, PhantomColor color, bool bAdditive)
	{
		int quadCount = count / 4;
		Vector3[] vertices = new Vector3[quadCount * 4];
		Vector2[] texcoords = new Vector2[quadCount * 4];
		int[] indices = new int[quadCount * 6];
		for (int i = 0; i < quadCount; i++)
		{
			for (int k = 0; k < 4; k++)
			{
				PhantomPoint p = ConvertScreenSpacePointToWorldSpace(pts[i * 4 + k]);
				vertices[i * 4 + k] = new Vector3(p.x, p.y, 0f);
			}
			// Unity's V runs up from the bottom of the texture.
			texcoords[i * 4] = new Vector2(uv.x, 1f - uv.y);
			texcoords[i * 4 + 1] = new Vector2(uv.x + uv.w, 1f - uv.y);
			texcoords[i * 4 + 2] = new Vector2(uv.x + uv.w, 1f - uv.y - uv.h);
			texcoords[i * 4 + 3] = new Vector2(uv.x, 1f - uv.y - uv.h);
			indices[i * 6] = i * 4;
			indices[i * 6 + 1] = i * 4 + 1;
			indices[i * 6 + 2] = i * 4 + 2;
			indices[i * 6 + 3] = i * 4;
			indices[i * 6 + 4] = i * 4 + 2;
			indices[i * 6 + 5] = i * 4 + 3;
		}
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.uv = texcoords;
		mesh.triangles = indices;
		Material material = new Material();
		material.shader = Shader.Find(bAdditive ? "SimpleAdditive" : "SimpleAlphaBlend");
		material.mainTexture = tex;
		material.color = PhantomUtil.GetUnityColorFromPhantomColor(color);
		Graphics.DrawMesh(mesh, new Vector3(0f, 0f, GetNextZPos()), Quaternion.identity, material, 0);
	}
}
