/*
 * Builds and shows one mesh of payline markers. For each active payline it places a marker quad
 * and a bet-size bar quad, centred on a point taken from a 30-entry or 40-entry table of screen
 * fractions, and pairs each quad with a rect in one texture atlas. CreateSkittles fills the
 * parallel drawRects and uvs lists and then calls RefreshMesh, which turns them into the vertices,
 * UVs and triangles of the mesh on the object built in the constructor. Update hides the object
 * and Draw shows it again at a new depth, so it only appears in frames where Draw runs after
 * Update.
 */
using UnityEngine;
public class OBDERELSkittleRenderer
{
	/// <summary>
	/// Marker centres for the 30-payline layout, indexed by payline number. The first 15 sit at x
	/// 0.20703125 and the rest at x 0.79296875, which is the same split CreateSkittles uses to
	/// choose the left or right offset.
	/// </summary>
	protected PhantomPoint[] obderel30LineSkittleDrawCoords = new PhantomPoint[]
	{
		new PhantomPoint(0.20703125f, 0.40694445f), 
		new PhantomPoint(0.20703125f, 0.30416667f), 
		new PhantomPoint(0.20703125f, 0.5402778f), 
		new PhantomPoint(0.20703125f, 0.24027778f), 
		new PhantomPoint(0.20703125f, 0.57222223f), 
		new PhantomPoint(0.20703125f, 0.34305555f), 
		new PhantomPoint(0.20703125f, 0.47083333f), 
		new PhantomPoint(0.20703125f, 0.20833333f), 
		new PhantomPoint(0.20703125f, 0.6041667f), 
		new PhantomPoint(0.20703125f, 0.17638889f), 
		new PhantomPoint(0.20703125f, 0.63611114f), 
		new PhantomPoint(0.20703125f, 0.375f), 
		new PhantomPoint(0.20703125f, 0.43888888f), 
		new PhantomPoint(0.20703125f, 0.27222222f), 
		new PhantomPoint(0.20703125f, 0.5083333f), 
		new PhantomPoint(0.79296875f, 0.375f), 
		new PhantomPoint(0.79296875f, 0.47083333f), 
		new PhantomPoint(0.79296875f, 0.17638889f), 
		new PhantomPoint(0.79296875f, 0.63611114f), 
		new PhantomPoint(0.79296875f, 0.6041667f), 
		new PhantomPoint(0.79296875f, 0.20833333f), 
		new PhantomPoint(0.79296875f, 0.24027778f), 
		new PhantomPoint(0.79296875f, 0.57222223f), 
		new PhantomPoint(0.79296875f, 0.40694445f), 
		new PhantomPoint(0.79296875f, 0.43888888f), 
		new PhantomPoint(0.79296875f, 0.27222222f), 
		new PhantomPoint(0.79296875f, 0.5402778f), 
		new PhantomPoint(0.79296875f, 0.34305555f), 
		new PhantomPoint(0.79296875f, 0.5083333f), 
		new PhantomPoint(0.79296875f, 0.30416667f)
	};
	/// <summary>
	/// Marker centres for the 40-payline layout, indexed by payline number. Here the two x columns
	/// are mixed through the table, and no side offset is ever added.
	/// </summary>
	protected PhantomPoint[] obderel40LineSkittleDrawCoords = new PhantomPoint[]
	{
		new PhantomPoint(0.20703125f, 0.41944444f), 
		new PhantomPoint(0.20703125f, 0.23472223f), 
		new PhantomPoint(0.20703125f, 0.6041667f), 
		new PhantomPoint(0.20703125f, 0.20833333f), 
		new PhantomPoint(0.20703125f, 0.65694445f), 
		new PhantomPoint(0.79296875f, 0.39305556f), 
		new PhantomPoint(0.79296875f, 0.41944444f), 
		new PhantomPoint(0.79296875f, 0.6041667f), 
		new PhantomPoint(0.79296875f, 0.23472223f), 
		new PhantomPoint(0.20703125f, 0.18194444f), 
		new PhantomPoint(0.79296875f, 0.63055557f), 
		new PhantomPoint(0.79296875f, 0.44583333f), 
		new PhantomPoint(0.79296875f, 0.36666667f), 
		new PhantomPoint(0.79296875f, 0.18194444f), 
		new PhantomPoint(0.20703125f, 0.63055557f), 
		new PhantomPoint(0.20703125f, 0.39305556f), 
		new PhantomPoint(0.20703125f, 0.44583333f), 
		new PhantomPoint(0.20703125f, 0.15555556f), 
		new PhantomPoint(0.79296875f, 0.65694445f), 
		new PhantomPoint(0.20703125f, 0.5777778f), 
		new PhantomPoint(0.79296875f, 0.15555556f), 
		new PhantomPoint(0.79296875f, 0.20833333f), 
		new PhantomPoint(0.79296875f, 0.5777778f), 
		new PhantomPoint(0.79296875f, 0.4722222f), 
		new PhantomPoint(0.20703125f, 0.36666667f), 
		new PhantomPoint(0.20703125f, 0.2611111f), 
		new PhantomPoint(0.20703125f, 0.55138886f), 
		new PhantomPoint(0.20703125f, 0.4722222f), 
		new PhantomPoint(0.20703125f, 0.3402778f), 
		new PhantomPoint(0.20703125f, 0.525f), 
		new PhantomPoint(0.20703125f, 0.2875f), 
		new PhantomPoint(0.79296875f, 0.2611111f), 
		new PhantomPoint(0.79296875f, 0.55138886f), 
		new PhantomPoint(0.79296875f, 0.49861112f), 
		new PhantomPoint(0.20703125f, 0.49861112f), 
		new PhantomPoint(0.79296875f, 0.3402778f), 
		new PhantomPoint(0.20703125f, 0.31388888f), 
		new PhantomPoint(0.79296875f, 0.2875f), 
		new PhantomPoint(0.79296875f, 0.525f), 
		new PhantomPoint(0.79296875f, 0.31388888f)
	};
	/// <summary>
	/// Holds two rects per payline, the marker first and then the bet bar, and each entry matches
	/// the uvs entry at the same index.
	/// </summary>
	private PhantomArrayList<PhantomRect> drawRects = new PhantomArrayList<PhantomRect>();
	private PhantomArrayList<PhantomRect> uvs = new PhantomArrayList<PhantomRect>();
	protected PhantomTexture skittleDrawable;
	protected Mesh skittleMesh;
	protected GameObject skittleGameObject;
	protected SlotTypes m_eSlotType;
	protected int paylines;
	protected int betPerLine;
	/// <summary>
	/// Shifts for 30-line paylines 0 to 14 (L) and 15 and up (R). They are copied into the rects
	/// only when CreateSkittles runs, so changing them has no visible effect until the next
	/// rebuild.
	/// </summary>
	protected PhantomPoint drawRectOffsetL;
	protected PhantomPoint drawRectOffsetR;
	/// <summary>
	/// Exactly 40 selects the 40-line table and sizes; any other value uses the 30-line ones.
	/// </summary>
	protected int totalNumberOfPaylines;
	public OBDERELSkittleRenderer(PhantomTexture skittleDrawable, SlotTypes slotType, int numberOfPaylines)
	{
		this.skittleDrawable = skittleDrawable;
		this.m_eSlotType = slotType;
		this.totalNumberOfPaylines = numberOfPaylines;
		// The material is reached through the renderer, which gives this object its own material
		// instance; OnDestroy destroys that instance.
		Shader shader = Shader.Find("SimpleAlphaBlend");
		this.skittleGameObject = new GameObject("OBDERELPaylineHighlighterObject");
		this.skittleGameObject.AddComponent<MeshFilter>();
		this.skittleGameObject.AddComponent<MeshRenderer>();
		this.skittleGameObject.renderer.material.shader = shader;
		this.skittleGameObject.renderer.material.color = Color.white;
		this.skittleGameObject.renderer.material.mainTexture = this.skittleDrawable.texture;
		this.skittleGameObject.active = true;
		this.skittleMesh = new Mesh();
		this.skittleGameObject.GetComponent<MeshFilter>().mesh = this.skittleMesh;
		this.SetDrawRectOffsetL(0f, 0f);
		this.SetDrawRectOffsetR(0f, 0f);
	}
	/// <summary>
	/// Rebuilds the quads for the first paylines entries of the active table, so paylines must not
	/// exceed 30 or 40. betPerLine indexes betBarWidths and must be 0 to 9.
	/// </summary>
	public void CreateSkittles(int paylines, int betPerLine)
	{
		if (this.paylines == paylines && this.betPerLine == betPerLine)
		{
			return;
		}
		// Width of the bar for each bet level, divided by 1280 for screen size and by 1024 for
		// atlas size.
		int[] betBarWidths = new int[]
		{
			10,
			8,
			10,
			11,
			11,
			10,
			11,
			11,
			11,
			10
		};
		this.drawRects.Clear();
		this.uvs.Clear();
		for (int i = 0; i < paylines; i++)
		{
			float width;
			float height;
			if (this.totalNumberOfPaylines == 40)
			{
				width = 0.028125f;
				height = 0.025f;
			}
			else
			{
				width = 0.03125f;
				height = 0.036111113f;
			}
			PhantomRect drawRect;
			PhantomRect uvRect;
			if (this.totalNumberOfPaylines == 40)
			{
				// Each rect is centred on its table point by subtracting half its size. For
				// 40-line payline 0 this gives x = 0.20703125 - 0.0140625 = 0.19296875.
				drawRect = new PhantomRect(this.obderel40LineSkittleDrawCoords[i].x - width / 2f, this.obderel40LineSkittleDrawCoords[i].y - height / 2f, width, height);
				// The 40-line atlas holds markers in two rows of 20 cells, each 37 units wide out
				// of 1024. Payline 25 maps to cell 5 of the second row, u = 185/1024 ≈ 0.1807.
				if (i < 20)
				{
					uvRect = new PhantomRect(37f * i / 1024f, 0.5f, 0.03515625f, 0.0703125f);
				}
				else
				{
					uvRect = new PhantomRect(37f * (i - 20) / 1024f, 0.57421875f, 0.03515625f, 0.0703125f);
				}
			}
			else
			{
				drawRect = new PhantomRect(this.obderel30LineSkittleDrawCoords[i].x - width / 2f, this.obderel30LineSkittleDrawCoords[i].y - height / 2f, width, height);
				// The 30-line atlas has two rows of 15 cells, each 40 units wide. Left paylines
				// use the row at v 0 and right paylines the row at v 0.1015625; payline 17 gives u
				// = 80/1024 = 0.078125.
				if (i < 15)
				{
					drawRect.x += this.drawRectOffsetL.x;
					drawRect.y += this.drawRectOffsetL.y;
					uvRect = new PhantomRect(40f * i / 1024f, 0f, 0.0390625f, 0.1015625f);
				}
				else
				{
					drawRect.x += this.drawRectOffsetR.x;
					drawRect.y += this.drawRectOffsetR.y;
					uvRect = new PhantomRect(40f * (i - 15) / 1024f, 0.1015625f, 0.0390625f, 0.1015625f);
				}
			}
			this.drawRects.Add(drawRect);
			this.uvs.Add(uvRect);
			// The bar shares the marker's centre and its width depends only on the bet level:
			// betPerLine 3 gives 11/1280 ≈ 0.0086.
			width = betBarWidths[betPerLine] / 1280f;
			height = 0.018055556f;
			if (this.totalNumberOfPaylines == 40)
			{
				drawRect = new PhantomRect(this.obderel40LineSkittleDrawCoords[i].x - width / 2f, this.obderel40LineSkittleDrawCoords[i].y - height / 2f, width, height);
			}
			else
			{
				drawRect = new PhantomRect(this.obderel30LineSkittleDrawCoords[i].x - width / 2f, this.obderel30LineSkittleDrawCoords[i].y - height / 2f, width, height);
				if (i < 15)
				{
					drawRect.x += this.drawRectOffsetL.x;
					drawRect.y += this.drawRectOffsetL.y;
				}
				else
				{
					drawRect.x += this.drawRectOffsetR.x;
					drawRect.y += this.drawRectOffsetR.y;
				}
			}
			// Bar cells start at 601 and step 12 units per level, so betPerLine 3 reads from u =
			// 637/1024 ≈ 0.622.
			uvRect = new PhantomRect((601f + 12f * betPerLine) / 1024f, 0.00390625f, betBarWidths[betPerLine] / 1024f, 0.05078125f);
			this.drawRects.Add(drawRect);
			this.uvs.Add(uvRect);
		}
		this.RefreshMesh();
	}
	public void RefreshMesh()
	{
		PhantomPoint phantomPoint = new PhantomPoint();
		Vector3[] vertices = new Vector3[this.drawRects.Size() * 4];
		Vector2[] texcoords = new Vector2[this.drawRects.Size() * 4];
		int[] indices = new int[this.drawRects.Size() * 6];
		for (int i = 0; i < this.drawRects.Size(); i++)
		{
			// Corners go in the order (x, y+h), (x, y), (x+w, y), (x+w, y+h), and each is passed
			// through ConvertScreenSpacePointToWorldSpace. The UVs below follow the same order so
			// that each corner matches its atlas corner.
			phantomPoint.Init(this.drawRects[i].x, this.drawRects[i].y + this.drawRects[i].h);
			phantomPoint = DrawUtils.ConvertScreenSpacePointToWorldSpace(phantomPoint);
			vertices[i * 4] = new Vector3(phantomPoint.x, phantomPoint.y, 0f);
			phantomPoint.Init(this.drawRects[i].x, this.drawRects[i].y);
			phantomPoint = DrawUtils.ConvertScreenSpacePointToWorldSpace(phantomPoint);
			vertices[i * 4 + 1] = new Vector3(phantomPoint.x, phantomPoint.y, 0f);
			phantomPoint.Init(this.drawRects[i].x + this.drawRects[i].w, this.drawRects[i].y);
			phantomPoint = DrawUtils.ConvertScreenSpacePointToWorldSpace(phantomPoint);
			vertices[i * 4 + 2] = new Vector3(phantomPoint.x, phantomPoint.y, 0f);
			phantomPoint.Init(this.drawRects[i].x + this.drawRects[i].w, this.drawRects[i].y + this.drawRects[i].h);
			phantomPoint = DrawUtils.ConvertScreenSpacePointToWorldSpace(phantomPoint);
			vertices[i * 4 + 3] = new Vector3(phantomPoint.x, phantomPoint.y, 0f);
			// V is stored as 1 minus the rect's y. A rect at y 0 with height h therefore covers v
			// from 1 - h to 1, the top band in Unity's bottom-origin UV space.
			texcoords[i * 4] = new Vector2(this.uvs[i].x, 1f - this.uvs[i].y - this.uvs[i].h);
			texcoords[i * 4 + 1] = new Vector2(this.uvs[i].x, 1f - this.uvs[i].y);
			texcoords[i * 4 + 2] = new Vector2(this.uvs[i].x + this.uvs[i].w, 1f - this.uvs[i].y);
			texcoords[i * 4 + 3] = new Vector2(this.uvs[i].x + this.uvs[i].w, 1f - this.uvs[i].y - this.uvs[i].h);
			// Triangles 0-1-2 and 0-2-3 share the diagonal from corner 0 to corner 2 and together
			// cover the quad.
			indices[i * 6] = i * 4;
			indices[i * 6 + 1] = i * 4 + 1;
			indices[i * 6 + 2] = i * 4 + 2;
			indices[i * 6 + 3] = i * 4;
			indices[i * 6 + 4] = i * 4 + 2;
			indices[i * 6 + 5] = i * 4 + 3;
		}
		// Clear runs before the new arrays are assigned, so the old triangles never point past a
		// shorter new vertex array.
		this.skittleMesh.Clear();
		this.skittleMesh.vertices = vertices;
		this.skittleMesh.uv = texcoords;
		this.skittleMesh.triangles = indices;
		this.skittleMesh.RecalculateNormals();
	}
	public void Update()
	{
		this.skittleGameObject.active = false;
	}
	public void Draw()
	{
		Vector3 position = this.skittleGameObject.transform.position;
		// Each Draw takes a new depth from DrawUtils.GetNextZPos, so the depth follows the order
		// of calls made to that method.
		position.z = DrawUtils.GetNextZPos();
		this.skittleGameObject.transform.position = position;
		this.skittleGameObject.active = true;
	}
	/// <summary>
	/// Destroying a GameObject does not free its mesh or its material instance, so both are
	/// destroyed explicitly; the material is read through the renderer before the object is
	/// destroyed.
	/// </summary>
	public void OnDestroy()
	{
		Object.Destroy(this.skittleMesh);
		Object.Destroy(this.skittleGameObject.renderer.material);
		Object.Destroy(this.skittleGameObject);
	}
	public void SetDrawRectOffsetL(float xOffset, float yOffset)
	{
		this.drawRectOffsetL.Init(xOffset, yOffset);
	}
	public void SetDrawRectOffsetR(float xOffset, float yOffset)
	{
		this.drawRectOffsetR.Init(xOffset, yOffset);
	}
}
