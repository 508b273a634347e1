/// Paylines generate winning paylines. When one of those lines is highlighted, it draws a border around those tiles. A "line
/// takes this form: (special case using the payline and symbol count: if the payline is -1, then it is the scatter highlighter),
/// which is how the highlighter knows the symbol count of the highlight: each of the tiles that are outlined are meant to be 
/// treated like a single symbol.
using UnityEngine;

/// <summary>
/// Builds one Unity mesh of textured quads that outlines the winning symbols. CreateHighlight and
/// CreateScatterHighlight clear the shared quads and uvs lists, fill them symbol by symbol through
/// CreateQuadsForSymbol, and then call RefreshMesh to upload them. Draw pulses the colour and shows
/// the object each frame, while Update hides it again.
/// </summary>
public class OBDERELPaylineHighlighter
{
	/// <summary>
	/// Left and right constants share the values 0 to 3. Each symbol's type comes from the row
	/// difference to its neighbour reel: 0 gives MIDDLE_OPEN, +1 gives TOP_OPEN, -1 gives
	/// BOTTOM_OPEN, and a gap of 2 or more, or no neighbour at all, gives SIDE_CLOSED.
	/// </summary>
	private const int LEFT_SIDE_CLOSED = 0;
	private const int LEFT_TOP_OPEN = 1;
	private const int LEFT_MIDDLE_OPEN = 2;
	private const int LEFT_BOTTOM_OPEN = 3;
	private const int RIGHT_SIDE_CLOSED = 0;
	private const int RIGHT_TOP_OPEN = 1;
	private const int RIGHT_MIDDLE_OPEN = 2;
	private const int RIGHT_BOTTOM_OPEN = 3;

	protected PhantomTexture paylineHighlighterDrawable;	// Texture the paylines are drawn from
	protected Mesh paylineHighlightMesh;					// Mesh outlining the currently highlighted symbol.
	protected GameObject paylineHighlightGameObject;		// Gameobject with a transform that stores the position of the mesh,
															// as well as handling drawing it.
	protected SlotTypes m_eSlotType;						// Type of slot used for this class
	/// <summary>
	/// Starts at the int default of 0, and -1 marks a scatter highlight. Because winningSymbolCount
	/// also starts at 0, a first CreateHighlight(0, 0) returns before building anything.
	/// </summary>
	protected int currentPayline;							// Used to determine if we need to create a new highlight or
															// incrementally change the color if it is the same.
	protected int winningSymbolCount;
	protected float colorPulseFactor;						// Color modifier that makes it pulse in an animated way.
	/// <summary>
	/// quads and uvs are parallel lists: uvs[i] is the texture rect for quads[i], so every PushBack
	/// to one must be paired with a PushBack to the other.
	/// </summary>
	private PhantomArrayList<Quad> quads = new PhantomArrayList<Quad>();						// Array of quads to be drawn
	private PhantomArrayList<PhantomRect> uvs = new PhantomArrayList<PhantomRect>();			// Array of uv coordinates of the textures drawn on
																								// each quad in the quads array
	protected int[] currentScatterSymbols = { -1, -1, -1, -1, -1 }; // Current Scatter symbols if we are currently showing a scatter highlight
	/// <summary>
	/// Milliseconds from PhantomGetTimeMS, compared against in Draw to step the pulse.
	/// </summary>
	protected float lastColorPulseUpdateTime;

	protected int numberOfPaylines;
	// Constructor
	public OBDERELPaylineHighlighter(PhantomTexture highlighterDrawable, SlotTypes slotType, int numberOfPaylines)
	{
		paylineHighlighterDrawable = highlighterDrawable;
		m_eSlotType = slotType;

		// Use a texture multiplied with alpha blending to allow the mesh color to operate on the drawable texture
		Shader highlighterShader = Shader.Find("SimpleAlphaBlend");
		// The object, renderer material and mesh are created once here and reused by every
		// highlight; OnDestroy releases all three.
		paylineHighlightGameObject = new GameObject("OBDERELPaylineHighlighterObject");
		paylineHighlightGameObject.AddComponent<MeshFilter>();
		paylineHighlightGameObject.AddComponent<MeshRenderer>();
		paylineHighlightGameObject.renderer.material.shader = highlighterShader;

		// All of the colors are handled mesh-side, including the blending due to the complex paylines.
		paylineHighlightGameObject.renderer.material.color = Color.white;
		paylineHighlightGameObject.renderer.material.mainTexture = paylineHighlighterDrawable.texture;
		paylineHighlightGameObject.active = true;
		paylineHighlightMesh = new Mesh();
		paylineHighlightGameObject.GetComponent<MeshFilter>().mesh = paylineHighlightMesh;
		this.numberOfPaylines = numberOfPaylines;
	}
	
	/// <summary>
	/// Rebuilds the outline for the first symbolCount reels of the payline, taking each symbol's
	/// row from the payline shape.
	/// </summary>
	public void CreateHighlight(int payline, int symbolCount)
	{
		// Nothing to do if we are trying to render the same one
		if (currentPayline == payline && winningSymbolCount == symbolCount)
			return;
						
		// A new highlight restarts the pulse at full brightness.
		colorPulseFactor = 1.0f;
		lastColorPulseUpdateTime = PhantomUtil.PhantomGetTimeMS();

		currentPayline = payline;
		winningSymbolCount = symbolCount;

		int leftCornerType = 0; int rightCornerType = 0;
		int sideRowOffset = 0;

		// Both lists are emptied together so quads and uvs stay index-aligned; a symbolCount of 0
		// leaves them empty and RefreshMesh then uploads an empty mesh.
		quads.Clear();
		uvs.Clear();
		PaylineShape paylineShape = SlotUtilityFunctions.GetPaylineShape(payline, m_eSlotType);
		for (int i = 0; i < symbolCount; i++)
		{
			if (i == 0)
			{
				leftCornerType = OBDERELPaylineHighlighter.LEFT_SIDE_CLOSED;
			}
			else
			{
				// Example: rows 1 then 2 give 2 - 1 = 1, so LEFT_TOP_OPEN; rows 0 then 2 give 2,
				// so the left side stays closed.
				sideRowOffset = paylineShape.GetRowForReel(i) - paylineShape.GetRowForReel(i - 1);
				if (sideRowOffset <= -2 || sideRowOffset >= 2)
					leftCornerType = OBDERELPaylineHighlighter.LEFT_SIDE_CLOSED;
				else if (sideRowOffset == 1)
					leftCornerType = OBDERELPaylineHighlighter.LEFT_TOP_OPEN;
				else if (sideRowOffset == -1)
					leftCornerType = OBDERELPaylineHighlighter.LEFT_BOTTOM_OPEN;
				else if (sideRowOffset == 0)
					leftCornerType = OBDERELPaylineHighlighter.LEFT_MIDDLE_OPEN;
			}

			// The last highlighted symbol always closes its right side, even if the payline
			// continues to further reels.
			if ( i == symbolCount - 1)
			{
				rightCornerType = OBDERELPaylineHighlighter.RIGHT_SIDE_CLOSED;
			}
			else
			{
				// Measured as this row minus the next one, the reverse of the left-side sign. Rows
				// 2 then 1 give 1, so RIGHT_TOP_OPEN, while the next symbol sees -1 and gets
				// LEFT_BOTTOM_OPEN.
				sideRowOffset = paylineShape.GetRowForReel(i) - paylineShape.GetRowForReel(i + 1);
				if (sideRowOffset <= -2 || sideRowOffset >= 2)
					rightCornerType = OBDERELPaylineHighlighter.RIGHT_SIDE_CLOSED;
				else if (sideRowOffset == 1)
					rightCornerType = OBDERELPaylineHighlighter.RIGHT_TOP_OPEN;
				else if (sideRowOffset == -1)
					rightCornerType = OBDERELPaylineHighlighter.RIGHT_BOTTOM_OPEN;
				else if (sideRowOffset == 0)
					rightCornerType = OBDERELPaylineHighlighter.RIGHT_MIDDLE_OPEN;
			}
			CreateQuadsForSymbol(i, paylineShape.GetRowForReel(i), leftCornerType, rightCornerType);
		}
		RefreshMesh();
	}
	
	/// <summary>
	/// reelPositions needs at least five entries, holding a row per reel or -1 for none.
	/// </summary>
	public void CreateScatterHighlight(int[] reelPositions)
	{		
		// The rebuild is skipped only when a scatter is already shown and all five positions match
		// the stored ones.
		if ( currentPayline == -1)
		{
			bool newScatter = false;
			for (int i = 0; i < 5; i++)
			{
				if (reelPositions[i] != currentScatterSymbols[i])
				{
					newScatter = true;
					break;
				}
			}
			
			if (newScatter == false)
				return;
		}
		
		colorPulseFactor = 1.0f;
		lastColorPulseUpdateTime = PhantomUtil.PhantomGetTimeMS();
		
		// Setting -1 here makes the next CreateHighlight call rebuild for any payline other than
		// -1.
		currentPayline = -1;
		winningSymbolCount = -1;

		int leftCornerType = 0; int rightCornerType = 0;
		int sideRowOffset = 0;
		
		quads.Clear();
		uvs.Clear();
		
		for(int i = 0; i < 5; i++) 
		{
			// The position is stored before the -1 skip so gap reels are remembered for the next
			// comparison.
			currentScatterSymbols[i] = reelPositions[i];
			
			if (reelPositions[i] == -1)
				continue;
			
			if (i == 0)
			{
				leftCornerType = OBDERELPaylineHighlighter.LEFT_SIDE_CLOSED;
			}
			else
			{
				// A neighbour with no symbol is forced to offset 2, which closes that side like
				// the first or last reel.
				if (reelPositions[i-1] == -1)  	// ignore, closed
					sideRowOffset = 2; 
				else
					sideRowOffset = reelPositions[i] - reelPositions[i-1];
				if (sideRowOffset <= -2 || sideRowOffset >= 2)
					leftCornerType = OBDERELPaylineHighlighter.LEFT_SIDE_CLOSED;
				else if (sideRowOffset == 1)
					leftCornerType = OBDERELPaylineHighlighter.LEFT_TOP_OPEN;
				else if (sideRowOffset == -1)
					leftCornerType = OBDERELPaylineHighlighter.LEFT_BOTTOM_OPEN;
				else if (sideRowOffset == 0)
					leftCornerType = OBDERELPaylineHighlighter.LEFT_MIDDLE_OPEN;
			}
			
			if ( i == 4)
			{
				rightCornerType = OBDERELPaylineHighlighter.RIGHT_SIDE_CLOSED;
			}
			else
			{
				if (reelPositions[i+1] == -1) 	// ignore, closed
					sideRowOffset = 2; 
				else
					sideRowOffset = reelPositions[i] - reelPositions[i+1];
				if (sideRowOffset <= -2 || sideRowOffset >= 2)
					rightCornerType = OBDERELPaylineHighlighter.RIGHT_SIDE_CLOSED;
				else if (sideRowOffset == 1)
					rightCornerType = OBDERELPaylineHighlighter.RIGHT_TOP_OPEN;
				else if (sideRowOffset == -1)
					rightCornerType = OBDERELPaylineHighlighter.RIGHT_BOTTOM_OPEN;
				else if (sideRowOffset == 0)
					rightCornerType = OBDERELPaylineHighlighter.RIGHT_MIDDLE_OPEN;
			}
			
			CreateQuadsForSymbol(i, reelPositions[i], leftCornerType, rightCornerType);
		}
		RefreshMesh();
	}
	
	/// <summary>
	/// Appends the border pieces for one symbol to quads and uvs: corner quads, vertical sides, and
	/// top and bottom bars. A negative width or height in a uv rect mirrors the texture region, so
	/// one corner image serves all four corners.
	/// </summary>
	public void CreateQuadsForSymbol(int reel, int row, int leftType, int rightType)
	{
		PhantomPoint symbolPosition = SlotUtilityFunctions.GetSymbolMidPosition(reel, row, m_eSlotType);
		PhantomPoint topLeftCorner = symbolPosition;
		// y grows downward here, so top corners subtract and bottom corners add; each corner sits
		// a small fixed pad beyond half the symbol size.
		topLeftCorner.x -= ((SlotUtilityFunctions.GetSymbolWidth(m_eSlotType) / 2.0f) + 0.00234375f);
		topLeftCorner.y -= ((SlotUtilityFunctions.GetSymbolHeight(m_eSlotType) / 2.0f) + 0.004166667f);
						
		PhantomPoint topRightCorner = symbolPosition;
		topRightCorner.x += ((SlotUtilityFunctions.GetSymbolWidth(m_eSlotType) / 2.0f) + 0.00234375f); 
		topRightCorner.y -= ((SlotUtilityFunctions.GetSymbolHeight(m_eSlotType) / 2.0f) + 0.004166667f);
		
		PhantomPoint bottomLeftCorner = symbolPosition;
		bottomLeftCorner.x -= ((SlotUtilityFunctions.GetSymbolWidth(m_eSlotType) / 2.0f) + 0.00234375f);
		bottomLeftCorner.y += ((SlotUtilityFunctions.GetSymbolHeight(m_eSlotType) / 2.0f)  + 0.004166667f);

		PhantomPoint bottomRightCorner = symbolPosition;
		bottomRightCorner.x += ((SlotUtilityFunctions.GetSymbolWidth(m_eSlotType) / 2.0f) + 0.00234375f);
		bottomRightCorner.y += ((SlotUtilityFunctions.GetSymbolHeight(m_eSlotType) / 2.0f)  + 0.004166667f);

		// cornerSize is the width of the vertical sides and corner pieces; borderHeight is the
		// thickness of the top and bottom bars and the corner height.
		float cornerSize = 0.0140625f;
		float borderHeight = 0.025f;

		Quad q;
		if (leftType == LEFT_SIDE_CLOSED || leftType == LEFT_BOTTOM_OPEN)
		{
			quads.PushBack(CreateCornerQuad(topLeftCorner, cornerSize, borderHeight));
			uvs.PushBack(new PhantomRect(0f, 0f, 1f, 1f));
		}

		// The left side is dropped only when the neighbour is in the same row, so side-by-side
		// symbols merge into one outline. It spans between the two corner pieces, from
		// borderHeight/2 below the top corner to borderHeight/2 above the bottom corner.
		if (leftType != LEFT_MIDDLE_OPEN)
		{
			float topCornerCenterYCoord = topLeftCorner.y + (borderHeight/2.0f);
			float bottomCornerCenterYCoord = bottomLeftCorner.y - (borderHeight/2.0f);
			
			q = new Quad(new PhantomPoint(topLeftCorner.x - (cornerSize/2.0f),topCornerCenterYCoord),
							  new PhantomPoint(topLeftCorner.x + (cornerSize/2.0f), topCornerCenterYCoord),
							  new PhantomPoint(topLeftCorner.x + (cornerSize/2.0f), bottomCornerCenterYCoord),
			 				  new PhantomPoint(topLeftCorner.x - (cornerSize/2.0f), bottomCornerCenterYCoord));
			quads.PushBack(q);
			uvs.PushBack( new PhantomRect(0f, 1f, 1f, 0f));
		}

		if (leftType == LEFT_TOP_OPEN || leftType == LEFT_SIDE_CLOSED)
		{
			quads.PushBack(CreateCornerQuad(bottomLeftCorner, cornerSize, borderHeight));
			uvs.PushBack(new PhantomRect(0f, 1f, 1f, -1f));
		}


		// These shift the top bar's ends. On RIGHT_MIDDLE_OPEN the extra 0.0140625 equals
		// cornerSize, so the right end moves from topRight.x - cornerSize/2 to topRight.x +
		// cornerSize/2 and covers the spot where the omitted right side would be.
		float modifyLength = 0f;
		float modifyOppCorner = 0f;
		if (leftType == LEFT_TOP_OPEN)
		{
			modifyLength =  -0.00390625f;
		}
		else if (leftType == LEFT_MIDDLE_OPEN)
		{
			modifyLength = 0.0f;
		}
		else
		{
			modifyLength = 0.0f;
		}
		
		if (rightType == RIGHT_TOP_OPEN)
		{
			modifyOppCorner = 0.00390625f;
		}
		else if (rightType == RIGHT_MIDDLE_OPEN)
		{
			modifyOppCorner = 0.0140625f;
		}
		else
		{
			modifyOppCorner = 0.0f;
		}
		
		float leftXPoint = topLeftCorner.x + (cornerSize/2.0f) + modifyLength;
		float rightXPoint = topRightCorner.x - (cornerSize/2.0f) + modifyOppCorner;
		q = new Quad(new PhantomPoint(leftXPoint, topLeftCorner.y - (borderHeight/2.0f)),
					 new PhantomPoint(rightXPoint, topLeftCorner.y - (borderHeight/2.0f)),
					 new PhantomPoint(rightXPoint, topLeftCorner.y + (borderHeight/2.0f)),
					 new PhantomPoint(leftXPoint, topLeftCorner.y + (borderHeight/2.0f)));
		 quads.PushBack(q);
		 uvs.PushBack(new PhantomRect(1f, 0f, 0f, 1f));





		// Same end adjustment for the bottom bar, with BOTTOM_OPEN taking the place of TOP_OPEN.
		if (leftType == LEFT_BOTTOM_OPEN)
		{
			modifyLength = -0.00390625f;
		}
		else if (leftType == LEFT_MIDDLE_OPEN)
		{
			modifyLength = 0.0f;
		}
		else
		{
			modifyLength = 0.0f;
		}
		
		if (rightType == RIGHT_BOTTOM_OPEN)
		{
			modifyOppCorner = 0.00390625f;
		}
		else if (rightType == RIGHT_MIDDLE_OPEN)
		{
			modifyOppCorner = 0.0140625f;
		}
		else
		{
			modifyOppCorner = 0.0f;
		}
		
		leftXPoint = bottomLeftCorner.x + (cornerSize/2.0f) + modifyLength;
		rightXPoint = bottomRightCorner.x - (cornerSize/2.0f) + modifyOppCorner;
		q = new Quad(new PhantomPoint(leftXPoint, bottomLeftCorner.y - (borderHeight/2.0f)),
					 new PhantomPoint(rightXPoint, bottomLeftCorner.y - (borderHeight/2.0f)),
					 new PhantomPoint(rightXPoint, bottomLeftCorner.y + (borderHeight/2.0f)),
					 new PhantomPoint(leftXPoint, bottomLeftCorner.y + (borderHeight/2.0f)));
		 quads.PushBack(q);
		 uvs.PushBack( new PhantomRect(1f, 1f, 0f, -1f));

		
		// The right-hand pieces mirror the left ones, with -1 widths flipping the texture
		// horizontally.
		if (rightType == RIGHT_SIDE_CLOSED || rightType == RIGHT_BOTTOM_OPEN)
		{
			quads.PushBack(CreateCornerQuad(topRightCorner, cornerSize, borderHeight));
			uvs.PushBack(new PhantomRect(1f, 0f, -1f, 1f));
		}

		if (rightType != RIGHT_MIDDLE_OPEN)
		{
			float topCornerCenterYCoord = topRightCorner.y + (borderHeight/2.0f);
			float bottomCornerCenterYCoord = bottomRightCorner.y - (borderHeight/2.0f);
			q = new Quad(new PhantomPoint(topRightCorner.x - (cornerSize/2.0f),topCornerCenterYCoord),
							  new PhantomPoint(topRightCorner.x + (cornerSize/2.0f), topCornerCenterYCoord),
							  new PhantomPoint(topRightCorner.x + (cornerSize/2.0f), bottomCornerCenterYCoord),
			 				  new PhantomPoint(topRightCorner.x - (cornerSize/2.0f), bottomCornerCenterYCoord));
			quads.PushBack(q);
			uvs.PushBack( new PhantomRect(1f, 1f, -1f, 0f));
		}

		if (rightType == RIGHT_TOP_OPEN || rightType == RIGHT_SIDE_CLOSED)
		{		
			quads.PushBack(CreateCornerQuad(bottomRightCorner, cornerSize, borderHeight));
			uvs.PushBack(new PhantomRect(1f, 1f, -1f, -1f));
		}
	}

	/// <summary>
	/// Turns every quad into four vertices and two triangles. Quad 2, for example, uses vertices 8
	/// to 11 and index slots 12 to 17, holding 8,9,10 and 8,10,11.
	/// </summary>
	public void RefreshMesh()
	{
		// Setup mesh arrays
		Vector3[] vertices = new Vector3[ quads.Size()*4 ];
		Vector2[] texcoords = new Vector2[ quads.Size()*4 ];
		int[] indices = new int[ quads.Size()*6 ];
	
		PhantomPoint p;
		for(int i = 0; i < quads.Size(); i++) 
		{		
			// Vertices are taken in the order points 3, 0, 1, 2 and converted from screen to world
			// space with z 0; depth is set on the transform in Draw.
			p = quads[i].points[3];
			p = DrawUtils.ConvertScreenSpacePointToWorldSpace(p);
			vertices[ i * 4 ] = new Vector3(p.x, p.y, 0f);
			
			p = quads[i].points[0];
			p = DrawUtils.ConvertScreenSpacePointToWorldSpace(p);
			vertices[ i * 4 + 1] = new Vector3(p.x, p.y, 0f);
			
			p = quads[i].points[1];
			p = DrawUtils.ConvertScreenSpacePointToWorldSpace(p);
			vertices[ i * 4 + 2] = new Vector3(p.x, p.y, 0f);

			p = quads[i].points[2];
			p = DrawUtils.ConvertScreenSpacePointToWorldSpace(p);
			vertices[ i * 4 + 3] = new Vector3(p.x, p.y, 0f);
			
			// Invert the y-values so the highlighted uvs are mapped properly
			texcoords[ i * 4] = new Vector2(uvs[i].x, 1.0f - uvs[i].y - uvs[i].h);
			// Example: rect (0,1,1,-1) yields v values 1,0,0,1, the reverse of the 0,1,1,0
			// produced by (0,0,1,1), which is how the bottom corners are flipped.
			texcoords[ i * 4 + 1] = new Vector2(uvs[i].x, 1.0f - uvs[i].y);
			texcoords[ i * 4 + 2] = new Vector2(uvs[i].x + uvs[i].w, 1.0f - uvs[i].y);
			texcoords[ i * 4 + 3] = new Vector2(uvs[i].x + uvs[i].w, 1.0f - uvs[i].y - uvs[i].h);
			
			indices[ i * 6] = i * 4;
			indices[ i * 6 + 1] = i * 4 + 1;
			indices[ i * 6 + 2] = i * 4 + 2;
			indices[ i * 6 + 3] = i * 4;
			indices[ i * 6 + 4] = i * 4 + 2;
			indices[ i * 6 + 5] = i * 4 + 3;
		}
		// Clearing first keeps Unity from checking the new vertex array against the old triangle
		// indices when the quad count shrinks.
		paylineHighlightMesh.Clear();
		paylineHighlightMesh.vertices = vertices;    
 		paylineHighlightMesh.uv = texcoords;
		paylineHighlightMesh.triangles = indices;
		paylineHighlightMesh.RecalculateNormals();	
	}
	
	// For convenience -- creates a quad that is in the corner of a symbol
	public Quad CreateCornerQuad(PhantomPoint p, float width, float height)
	{
		// Centred on p, with points ordered top-left, top-right, bottom-right, bottom-left in the
		// y-down space.
		Quad q = new Quad(new PhantomPoint(p.x - (width/2.0f), p.y - (height/2.0f)),
						  new PhantomPoint(p.x + (width/2.0f), p.y - (height/2.0f)),
						  new PhantomPoint(p.x + (width/2.0f), p.y + (height/2.0f)),
						  new PhantomPoint(p.x - (width/2.0f), p.y + (height/2.0f)));
		return q;
	}

	#region Required Methods

	/// <summary>
	/// Hides the highlight each update; it reappears only if Draw runs afterwards.
	/// </summary>
	public void Update()
	{
		paylineHighlightGameObject.active = false;
	}
	
	public void Draw()
	{
		// Only update color if the specified about of time has passed
		float currTime = PhantomUtil.PhantomGetTimeMS();
		// After each gap of over 50 ms the factor drops by 0.15, giving 1.0, 0.85 and so on down
		// to 0.1; the next step reaches -0.05 and resets to 1.0.
		if ( (currTime - lastColorPulseUpdateTime) > 50)
		{
			colorPulseFactor -= 0.15f;
			if (colorPulseFactor < 0.0f)
				colorPulseFactor = 1.0f;
			lastColorPulseUpdateTime = PhantomUtil.PhantomGetTimeMS();
		}
		
		// Assign the z-position of the new highlighter so it's drawn on top
		Vector3 v = paylineHighlightGameObject.transform.position;
		// A fresh z from DrawUtils on every Draw.
		v.z = DrawUtils.GetNextZPos();
		paylineHighlightGameObject.transform.position = v;
		
		// Scatter highlights have no payline, so they use the first payline's color
		PhantomColor pc; 
		if (currentPayline != -1)
			pc = SlotUtilityFunctions.GetPaylineColor(currentPayline, m_eSlotType, numberOfPaylines);
		else
			pc = SlotUtilityFunctions.GetPaylineColor(0, m_eSlotType, numberOfPaylines);

		// Adds up to half brightness to each channel at the pulse peak; a channel of 0.4 becomes
		// 0.75 when the factor is 0.7.
		pc.r += 0.5f * colorPulseFactor;
		pc.g += 0.5f * colorPulseFactor;
		pc.b += 0.5f * colorPulseFactor;
		
		paylineHighlightGameObject.transform.renderer.material.color = PhantomUtil.GetUnityColorFromPhantomColor(pc);
		paylineHighlightGameObject.active = true;
	}

	public void OnDestroy()
	{
		// The mesh and the renderer's material were created in code, so they are destroyed
		// separately. The material is read through the renderer before the object itself is
		// destroyed.
		Object.Destroy(paylineHighlightMesh);
		Object.Destroy(paylineHighlightGameObject.renderer.material);
		Object.Destroy(paylineHighlightGameObject);
	}
	#endregion
}
