using UnityEngine;

public class OBDERELPaylineRenderer : PaylineRenderer
{
	protected PhantomTexture paylineDrawable;
	protected PhantomTexture obderelInnerPaybox;
	protected PhantomTexture obderelOuterPaybox;
	protected PhantomTileMap paylineAnimationTileMap;
	protected AnimatingTileMap animatingPaylineTileMap;
	protected int currentPayline;
	public SlotTypes slotType;
	public int numberOfLines;
	protected float fLastPaylineChangedTime;
	// Constructor
	public OBDERELPaylineRenderer(
		PhantomTexture paylineDrawable, PhantomTexture obderelInnerPaybox, PhantomTexture obderelOuterPaybox, PhantomTileMap paylineAnimTileMap, SlotTypes slotType, int numberOfLines)
	{
	
		this.paylineDrawable = paylineDrawable;
		this.obderelInnerPaybox = obderelInnerPaybox;
		this.obderelOuterPaybox = obderelOuterPaybox;
		paylineAnimationTileMap = paylineAnimTileMap;
		if (paylineAnimTileMap != null) 
		{
			// The default cycle plays frames 0 to 31 at 24 per second. DrawPayline switches the
			// range per win size.
			animatingPaylineTileMap = new AnimatingTileMap(null, paylineAnimationTileMap, -1, 0, 31, 24.0f);
		}
		this.slotType = slotType;
		this.numberOfLines = numberOfLines;
		currentPayline = -1;	// no payline yet, so the first one drawn, payline 0 too, picks its tier
	}

	#region Customized Methods
	/// <summary>
	/// Builds a rectangle of the given thickness along the segment from startPos to endPos. Points
	/// are offset along the normal, which is the segment angle plus 90 degrees.
	/// </summary>
	public Quad GetQuad(PhantomPoint startPos, PhantomPoint endPos, float thickness)
	{
		Quad q;
		PhantomPoint smallTCoord, smallBCoord, bigTCoord, bigBCoord;
		
		float PI = Mathf.PI;
		
		float halfPI = PI / 2.0f;
		
		float deltaY = endPos.y - startPos.y;
		float deltaX = endPos.x - startPos.x;
		
		float a = 0.0f;
		
		float sinA = 0.0f;

		float cosA = 0.0f;

		float halfThickness = thickness / 2.0f;
			
		if (deltaY != 0)
		{
			a = Mathf.Atan2(deltaY, deltaX);	// vertical offset between two symbols
			
			a += halfPI;
			cosA = Mathf.Cos(a);
			sinA = Mathf.Sin(a);
			q = new Quad(new PhantomPoint(startPos.x - halfThickness * cosA, startPos.y - halfThickness * sinA),
					 	 new PhantomPoint(endPos.x - halfThickness * cosA, endPos.y - halfThickness * sinA),
				    	 new PhantomPoint(endPos.x + halfThickness * cosA, endPos.y + halfThickness * sinA), 
				    		 new PhantomPoint(startPos.x + halfThickness * cosA, startPos.y + halfThickness * sinA));
			return q;
		}
		else
		{
			// For a horizontal segment the normal is plain vertical, so no trigonometry is needed.
			q = new Quad(new PhantomPoint(startPos.x, startPos.y - halfThickness), 
						 new PhantomPoint(endPos.x, endPos.y - halfThickness),
						 new PhantomPoint(endPos.x, endPos.y + halfThickness),
						 new PhantomPoint(startPos.x, startPos.y + halfThickness));
			return q;
		}		
	}

	public PhantomPoint GetLineIntersection(float x1, float y1, float x2, float y2, 
								 			float x3, float y3, float x4, float y4)
	{
		return GetLineIntersection(x1, y1, x2, y2, x3, y3, x4, y4, false);				
	}
	
	// line2 is the paybox, and we want to see if line1 intersects with it
	public PhantomPoint GetLineIntersection(float x1, float y1, float x2, float y2, 
								 float x3, float y3, float x4, float y4, bool constrainToSegment)
	{
		float ya = (y4 - y3) * (x2 - x1) - (x4 - x3) * (y2 - y1);
		float ua;
		float ub;
		if (ya == 0)
			return new PhantomPoint(-1f, -1f);
		else
		{
			ua = ((x4 - x3) * (y1 - y3) - (y4 - y3) * (x1 - x3)) / ya;
			if (constrainToSegment)
			{
				if (ua < 0 || ua > 1)
					return new PhantomPoint(-1f, -1f);
				ub = ((x2 - x1) * (y1 - y3) - (y2 - y1) * (x1 - x3)) / ya;
				if (ub < 0 || ub > 1)
					return new PhantomPoint(-1f, -1f);
			}			
			// ua is the fraction along the first line, so 0 is (x1,y1) and 1 is (x2,y2).
			return new PhantomPoint(x1 + ua * (x2 - x1), y1 + ua * (y2 - y1));

		}
	}	

	
	// Clips one line to its paybox
	//	it finds the intersection point of the quad outline, and then extends the line to it if it is shorter than required				
	public void ClipQuadToPayBox(Quad quad, int payline, int symbolCount)
	{
		if (symbolCount == 0)
			return;
		PaylineShape paylineShape = SlotUtilityFunctions.GetPaylineShape(payline, slotType);
		// Create the paybox around the symbol currently being intersected
		PhantomPoint pbMidPos = SlotUtilityFunctions.GetSymbolMidPosition(symbolCount - 1, paylineShape.GetRowForReel(symbolCount - 1), slotType);
		PhantomRect payoutBox = new PhantomRect( // Convert from world.x|y to paybox coords
			pbMidPos.x - SlotUtilityFunctions.GetPayboxWidth(slotType) / 2f,		// all in world coordinates
			pbMidPos.y - SlotUtilityFunctions.GetPayboxHeight(slotType) / 2f,
			SlotUtilityFunctions.GetPayboxWidth(slotType),
			SlotUtilityFunctions.GetPayboxHeight(slotType));
		
		int tPointIndex; int bPointIndex;
	
		// Determine the left points of the quad we are going to intersect with first -- this way we know which points to 'move'
		if (quad.points[0].x < payoutBox.x)
		{
			tPointIndex = 1; bPointIndex = 2;
		}
		else
		{
			tPointIndex = 0; bPointIndex = 3;
		}
		
		// ORDER OF PAYBOX INTERSECTIONS:
		// left side of paybox
		PhantomPoint normalLeft = GetLineIntersection(quad.points[0].x, quad.points[0].y,
													quad.points[1].x, quad.points[1].y, // theline
													payoutBox.x, payoutBox.y, payoutBox.x, payoutBox.y + payoutBox.h, true);  // paybox line		
		PhantomPoint normalLeft2 = GetLineIntersection(quad.points[3].x, quad.points[3].y,
													quad.points[2].x, quad.points[2].y, // theline
													payoutBox.x, payoutBox.y, payoutBox.x, payoutBox.y + payoutBox.h, true);  // paybox line
		// Callers treat (-1,-1) as no hit, which is why both coordinates are checked.
		if (normalLeft.x != -1 && normalLeft.y != -1)
		{
			// If the line intersects, we need to update that point once we have made sure it does
			quad.points[tPointIndex].x = normalLeft.x;
			quad.points[tPointIndex].y = normalLeft.y;
		}
		if (normalLeft2.x != -1 && normalLeft2.y != -1)
		{
			// If the line intersects, we need to update that point once we have made sure it does
			quad.points[bPointIndex].x = normalLeft2.x;
			quad.points[bPointIndex].y = normalLeft2.y;
		}
		// right side of paybox
		normalLeft = GetLineIntersection(quad.points[0].x, quad.points[0].y,
													quad.points[1].x, quad.points[1].y, // theline
													payoutBox.x + payoutBox.w, payoutBox.y, payoutBox.x + payoutBox.w, payoutBox.y + payoutBox.h, true);  // paybox line
		normalLeft2 = GetLineIntersection(quad.points[3].x, quad.points[3].y,
													quad.points[2].x, quad.points[2].y, // theline
													payoutBox.x + payoutBox.w, payoutBox.y, payoutBox.x + payoutBox.w, payoutBox.y + payoutBox.h, true);  // paybox line
		if (normalLeft.x != -1 && normalLeft.y != -1)
		{
			// If the line intersects, we need to update that point once we have made sure it does
			quad.points[tPointIndex].x = normalLeft.x;
			quad.points[tPointIndex].y = normalLeft.y;
		}
		if (normalLeft2.x != -1 && normalLeft2.y != -1)
		{
			// If the line intersects, we need to update that point once we have made sure it does
			quad.points[bPointIndex].x = normalLeft2.x;
			quad.points[bPointIndex].y = normalLeft2.y;
		}		
		// top side of paybox
		normalLeft = GetLineIntersection(quad.points[0].x, quad.points[0].y,
													quad.points[1].x, quad.points[1].y, // theline
													payoutBox.x, payoutBox.y, payoutBox.x + payoutBox.w, payoutBox.y, true);  // paybox line		
		normalLeft2 = GetLineIntersection(quad.points[3].x, quad.points[3].y,
													quad.points[2].x, quad.points[2].y, // theline
													payoutBox.x, payoutBox.y, payoutBox.x + payoutBox.w, payoutBox.y, true);  // paybox line
		if (normalLeft.x != -1 && normalLeft.y != -1)
		{
			// If the line intersects, we need to update that point once we have made sure it does
			quad.points[tPointIndex].x = normalLeft.x;
			quad.points[tPointIndex].y = normalLeft.y;
		}
		if (normalLeft2.x != -1 && normalLeft2.y != -1)
		{
			// If the line intersects, we need to update that point once we have made sure it does
			quad.points[bPointIndex].x = normalLeft2.x;
			quad.points[bPointIndex].y = normalLeft2.y;
		}	
		// bottom side of paybox
		normalLeft = GetLineIntersection(quad.points[0].x, quad.points[0].y,
													quad.points[1].x, quad.points[1].y, // theline
													payoutBox.x, payoutBox.y + payoutBox.h, payoutBox.x + payoutBox.w, payoutBox.y + payoutBox.h, true);  // paybox line		
		normalLeft2 = GetLineIntersection(quad.points[3].x, quad.points[3].y,
													quad.points[2].x, quad.points[2].y, // theline
													payoutBox.x, payoutBox.y + payoutBox.h, payoutBox.x + payoutBox.w, payoutBox.y + payoutBox.h, true);  // paybox line
		if (normalLeft.x != -1 && normalLeft.y != -1)
		{
			// If the line intersects, we need to update that point once we have made sure it does
			quad.points[tPointIndex].x = normalLeft.x;
			quad.points[tPointIndex].y = normalLeft.y;
		}
		if (normalLeft2.x != -1 && normalLeft2.y != -1)
		{
			// If the line intersects, we need to update that point once we have made sure it does
			quad.points[bPointIndex].x = normalLeft2.x;
			quad.points[bPointIndex].y = normalLeft2.y;
		}		
	}

	/// <summary>
	/// Four-row slots treat paylines below 20 as left side. Other slots use paylines 0 to 8 and 19
	/// to 22.
	/// </summary>
	public bool IsLeftSidePayline(int payline)
	{
		if (SlotUtilityFunctions.GetSlotRowCount(slotType) == 4)
		{
			if (payline < 20)
				return true;
			else
				return false;
		}
		if ((payline >= 0 && payline <= 8) || (payline >= 19 && payline <= 22))
		{
			return true;
		}
		return false;
	}
	#endregion
	
	#region Required Methods
	public override void DrawPaybox(int reel, int row, int winAmount, PhantomColor color)
	{
		RenderTransform rRenderTrans = new RenderTransform();
		rRenderTrans.color = color;

		RenderTransform rAdditiveTrans = new RenderTransform();
		rAdditiveTrans.bAdditive = true;
		
		// The inner box is tinted with the payline color. The outer box is drawn additively,
		// without tint.
		obderelInnerPaybox.DrawMid( SlotUtilityFunctions.GetSymbolMidPosition(reel, row, slotType), rRenderTrans);
		obderelOuterPaybox.DrawMid( SlotUtilityFunctions.GetSymbolMidPosition(reel, row, slotType), rAdditiveTrans);
		
		if (animatingPaylineTileMap != null && animatingPaylineTileMap.IsAnimating())
		{
			animatingPaylineTileMap.Update();
			animatingPaylineTileMap.DrawMid( SlotUtilityFunctions.GetSymbolMidPosition(reel, row, slotType), null);
		}
	}

	public override void DrawPayline(int payline, int symbolCount, int winAmount, bool useOffset)
	{
		int reel;

		// The celebration tier is chosen only when the payline changes, from that call's
		// winAmount. A different amount on the same payline does not switch tiers.
		if (currentPayline != payline)
		{
			currentPayline = payline;
			if (animatingPaylineTileMap != null)
			{
				// Wins of 100 or more use frames 0 to 31, 50 or more frames 32 to 63, and 25 or
				// more frames 64 to 94, each at 24 frames per second and each drawn larger for
				// bigger wins.
				if (winAmount >= 100) 
				{
					paylineAnimationTileMap.SetDrawSize(0.14921875f, 0.24583334f);
					animatingPaylineTileMap.SetPlaybackInfo(0, 31, 24, true, 0, 0, 0);
					animatingPaylineTileMap.StartAnimating();
				}
				else if (winAmount >= 50)
				{
					paylineAnimationTileMap.SetDrawSize(0.13359375f, 0.21805556f);
					animatingPaylineTileMap.SetPlaybackInfo(32, 63, 24, true, 0, 0, 0);
					animatingPaylineTileMap.StartAnimating();
				}
				else if (winAmount >= 25)
				{
					paylineAnimationTileMap.SetDrawSize(0.12578125f, 0.20416667f);
					animatingPaylineTileMap.SetPlaybackInfo(64, 94, 24, true, 0, 0, 0);
					animatingPaylineTileMap.StartAnimating();
				}
				else // <25 win
				{
					animatingPaylineTileMap.StopAnimating();	
				}	
			}
		}
		
		PaylinePointInfo[] paylineCoords = new PaylinePointInfo[5];

		// Centers are computed for all 5 reels whatever symbolCount is, because the line always
		// spans the whole reel set.
		for (reel = 4; reel >= 0; reel--)
		{
			paylineCoords[reel] = new PaylinePointInfo();
			PhantomPoint symbolPos = SlotUtilityFunctions.GetSymbolMidPosition(reel, SlotUtilityFunctions.GetPaylineShape(payline, slotType).GetRowForReel(reel), slotType);
			paylineCoords[reel].middleCoord.x = symbolPos.x;
			paylineCoords[reel].middleCoord.y = symbolPos.y;
		}
		
		float thickness = SlotUtilityFunctions.GetPaylineThickness(slotType) / 2.0f;
		
		float angle = 0.0f;
		for (reel = 0; reel < 5; reel++)
		{
			
			
			// Reel 0 takes its direction from the segment to reel 1. Every other reel uses the
			// segment coming from the previous reel.
			if (reel == 0) // left most, draw regularly
			{
				// Calculat the slope of a line by using the current and next points
				paylineCoords[reel].slope = (paylineCoords[reel+1].middleCoord.y - paylineCoords[reel].middleCoord.y) /
											(paylineCoords[reel+1].middleCoord.x - paylineCoords[reel].middleCoord.x);
				angle = Mathf.Atan2(paylineCoords[reel+1].middleCoord.y - paylineCoords[reel].middleCoord.y, 
									paylineCoords[reel+1].middleCoord.x - paylineCoords[reel].middleCoord.x);				
			}
			else
			{
				paylineCoords[reel].slope = (paylineCoords[reel].middleCoord.y - paylineCoords[reel-1].middleCoord.y) /
											(paylineCoords[reel].middleCoord.x - paylineCoords[reel-1].middleCoord.x);
				angle = Mathf.Atan2(paylineCoords[reel].middleCoord.y - paylineCoords[reel-1].middleCoord.y, 
									paylineCoords[reel].middleCoord.x - paylineCoords[reel-1].middleCoord.x);
			}
			
			// This narrows the line as it tilts, so diagonal segments do not look thicker. At 45
			// degrees the factor is 1 - 0.4375 * 0.707, about 0.69.
			float thicknessMod = thickness * (1.0f - 0.4375f * Mathf.Sin(Mathf.Abs(angle)));
			paylineCoords[reel].topCoord.x = paylineCoords[reel].middleCoord.x;
			paylineCoords[reel].topCoord.y = paylineCoords[reel].middleCoord.y - thicknessMod;
			paylineCoords[reel].bottomCoord.x = paylineCoords[reel].middleCoord.x;
			paylineCoords[reel].bottomCoord.y = paylineCoords[reel].middleCoord.y + thicknessMod;
			
			paylineCoords[reel].topCoord = paylineCoords[reel].topCoord.RotateAroundPoint(paylineCoords[reel].middleCoord, angle);
			paylineCoords[reel].bottomCoord = paylineCoords[reel].bottomCoord.RotateAroundPoint(paylineCoords[reel].middleCoord, angle);			
		}
		for (reel = 0; reel < 5; reel++)
		{
			// These are the y intercepts of the top and bottom offset lines (y = slope * x +
			// intercept), used to find the joins below.
			paylineCoords[reel].topIntercept = paylineCoords[reel].topCoord.y - paylineCoords[reel].slope * paylineCoords[reel].topCoord.x;
			paylineCoords[reel].bottomIntercept = paylineCoords[reel].bottomCoord.y - paylineCoords[reel].slope * paylineCoords[reel].bottomCoord.x;
		}
		for (reel = 0; reel < 5; reel++)
		{
			// The end reels keep their plain offset points. The inner reels are moved to where
			// this segment's offset line meets the next segment's, giving a mitred joint without
			// gaps or overlaps.
			if (reel == 0 || reel == 4)		// full length to infinity
			{
				paylineCoords[reel].adjustedTopCoord.x = paylineCoords[reel].topCoord.x;
				paylineCoords[reel].adjustedTopCoord.y = paylineCoords[reel].topCoord.y;
				paylineCoords[reel].adjustedBottomCoord.x = paylineCoords[reel].bottomCoord.x;
				paylineCoords[reel].adjustedBottomCoord.y = paylineCoords[reel].bottomCoord.y;
			}
			else							// other lines we want to go the middle of the symbol, and in parallel if our slope is the same
			{
				// Near-equal slopes, differing by less than 0.01, would make the intersection
				// divide by almost zero, so the straight offset points are kept instead.
				if (Mathf.Abs(paylineCoords[reel].slope - paylineCoords[reel+1].slope) < 0.01)
				{
					paylineCoords[reel].adjustedTopCoord.x = paylineCoords[reel].topCoord.x;
					paylineCoords[reel].adjustedTopCoord.y = paylineCoords[reel].topCoord.y;
					
					paylineCoords[reel].adjustedBottomCoord.x = paylineCoords[reel].bottomCoord.x;
					paylineCoords[reel].adjustedBottomCoord.y = paylineCoords[reel].bottomCoord.y;
				}
				else
				{
					paylineCoords[reel].adjustedTopCoord.x = (paylineCoords[reel+1].topIntercept - paylineCoords[reel].topIntercept) / 
							(paylineCoords[reel].slope - paylineCoords[reel+1].slope);
					paylineCoords[reel].adjustedTopCoord.y = paylineCoords[reel].slope * paylineCoords[reel].adjustedTopCoord.x + 
															paylineCoords[reel].topIntercept;
				
					paylineCoords[reel].adjustedBottomCoord.x = (paylineCoords[reel+1].bottomIntercept - 
																paylineCoords[reel].bottomIntercept) / (paylineCoords[reel].slope - paylineCoords[reel+1].slope);
					paylineCoords[reel].adjustedBottomCoord.y = paylineCoords[reel].slope * paylineCoords[reel].adjustedBottomCoord.x + 
																paylineCoords[reel].bottomIntercept;
				}
			}
		}
		
		Quad[] paylineQuad = new Quad[4];
		
		for (reel = 0; reel < 4 ; reel++)
		{
			paylineQuad[reel] = new Quad(paylineCoords[reel].adjustedTopCoord, paylineCoords[reel + 1].adjustedTopCoord, 
										 paylineCoords[reel + 1].adjustedBottomCoord, paylineCoords[reel].adjustedBottomCoord);
		}
		
		// Each segment is trimmed to the payboxes of the winning reels at both ends. Segments
		// beyond the win stay full length.
		for (reel = 0; reel < 4; reel++)
		{
			if (symbolCount > reel)
				ClipQuadToPayBox(paylineQuad[reel], payline, reel + 1);
			if (symbolCount > reel + 1)
				ClipQuadToPayBox(paylineQuad[reel], payline, reel + 2);
		}	
		
		PhantomPoint[] paylinePoints = new PhantomPoint[16];
		
		for (reel = 0; reel < 4; reel++)
		{
			paylinePoints[(reel * 4)    ] = paylineQuad[reel].points[0];
			paylinePoints[(reel * 4) + 1] = paylineQuad[reel].points[1];
			paylinePoints[(reel * 4) + 2] = paylineQuad[reel].points[2];
			paylinePoints[(reel * 4) + 3] = paylineQuad[reel].points[3];
		}
		PhantomRect uvRect;
		// controls the color of the paylines
		if (numberOfLines <= 30)
		{
			// Each payline has its own texture column, 3 texels apart on a 128-wide sheet. For
			// example, payline 2 gives 7/128. A zero width samples a single column, and more than
			// 30 lines use the lower band of the texture.
			uvRect = new PhantomRect ( ((1 + payline * 3.0f)/128.0f), .53125f, 0.0f, .203125f);
		}
		else
		{
			uvRect = new PhantomRect ( ((1 + payline * 3.0f)/128.0f), .0f, 0.0f, .203125f);
		}
		paylineDrawable.DrawTexturedQuadsFromArray(new PhantomColor(1f, 1f, 1f, 1f), paylinePoints, 16, uvRect);				
		
		
		// Payboxes are drawn after the line so they sit over its clipped ends.
		for (reel = 0; reel < symbolCount; reel++)
		{
			// Compute the row using the reel as input
			int row = SlotUtilityFunctions.GetPaylineShape(payline, slotType).GetRowForReel(reel);
			DrawPaybox(reel, row, winAmount, SlotUtilityFunctions.GetPaylineColor(payline, slotType, numberOfLines));
		}
	}

	public override void SetLastPaylineChangedTime()
	{
		fLastPaylineChangedTime = PhantomUtil.PhantomGetTimeMS();
	}
	#endregion
}
