using UnityEngine;

/// <summary>
/// Draws a winning line as six quads through seven points (left edge, the five reel centers, right
/// edge), then the payboxes over it. All times are milliseconds from PhantomGetTimeMS.
/// </summary>
public class OBDERELClassicPaylineRenderer : PaylineRenderer
{
	protected PhantomTexture paylineDrawable;
	protected PhantomTexture payboxDrawable;
	
	protected AnimatingTileMap specialPayboxAnim;
	protected PhantomTileMap rightToLeftPayboxTileMap;
	public SlotTypes slotType;
	
	protected float fLastPaylineChangedTime = 0;
	protected float fGoDarkUntilTime = 0;
	protected float fLastDarkTime = 0;
	
	protected bool bUseSpecialPayboxAnim = false;
	protected bool bUseRightToLeftLines = false;
	
	public OBDERELClassicPaylineRenderer (PhantomTexture paylineDrawable, PhantomTexture payboxDrawable, AnimatingTileMap specialPayboxAnim, bool bUseSpecialPayboxAnim, PhantomTileMap rightToLeftPayboxTileMap, bool bUseRightToLeftLines, SlotTypes slotType)
	{
		this.paylineDrawable = paylineDrawable;
		this.payboxDrawable = payboxDrawable;
		this.specialPayboxAnim = specialPayboxAnim;
		this.bUseSpecialPayboxAnim = bUseSpecialPayboxAnim;
		this.rightToLeftPayboxTileMap = rightToLeftPayboxTileMap;
		this.bUseRightToLeftLines = bUseRightToLeftLines;
		this.slotType = slotType;
	}
	
	//Get the rotated quad around the center of the line
	public Quad GetQuad (PhantomPoint startPos, PhantomPoint endPos, float thickness)
	{
		Quad returnQuad;
		float pi = Mathf.PI;
		float halfPi = pi / 2.0f;
		
		float y = endPos.y - startPos.y;
		float x = endPos.x - startPos.x;
		
		float angle = 0;
		float cos = 0;
		float sin = 0;
		float offset = thickness/2.0f;
		
		if (y!=0.0F)
		{
			// A quarter turn added to the line's direction gives the normal, so the long sides sit
			// half the thickness to either side of the center line.
			angle = Mathf.Atan2(y,x);
			angle = angle + halfPi;
			cos = Mathf.Cos(angle);
			sin = Mathf.Sin(angle);
			
			returnQuad = new Quad(new PhantomPoint(startPos.x-offset*cos, startPos.y-offset*sin), new PhantomPoint(endPos.x-offset*cos, endPos.y-offset*sin), new PhantomPoint(endPos.x+offset*cos, endPos.y+offset*sin), new PhantomPoint(startPos.x+offset*cos, startPos.y+offset*sin));
			
			return returnQuad;
		}
		
		// Horizontal and zero-length lines skip the trigonometry. The vertex order is start-low,
		// end-low, end-high, start-high, as above. Example: (0,0) to (1,0) with thickness 0.02
		// gives (0,-0.01), (1,-0.01), (1,0.01), (0,0.01).
		returnQuad = new Quad(new PhantomPoint(startPos.x, startPos.y-offset), new PhantomPoint(endPos.x, endPos.y-offset), new PhantomPoint(endPos.x, endPos.y+offset), new PhantomPoint(startPos.x, startPos.y+offset));

		return returnQuad;
	}
	
	public PhantomPoint GetLineIntersection (float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
	{
		return GetLineIntersection(x1, y1, x2, y2, x3, y3, x4, y4, false);
	}
	
	public PhantomPoint GetLineIntersection (float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4, bool constrainToSegment)
	{
		// d is the cross product of the two direction vectors. Zero means parallel, collinear or
		// zero-length, which is reported as (-1, -1).
		float d = (y4-y3)*(x2-x1) - (x4-x3)*(y2-y1);
		if (d==0)
		{
			//Lines parallel or something..
			return new PhantomPoint(-1.0f, -1.0f);
		}
		
		// ua is the position along the first segment: 0 at (x1, y1) and 1 at (x2, y2). Example:
		// (0,0)-(2,0) against (1,-1)-(1,1) gives d 4, ua 0.5 and the point (1, 0).
		float ua = ((x4-x3)*(y1-y3) - (y4-y3)*(x1-x3)) / d;

		// Both parameters must lie in 0..1, so only a crossing within both segments counts.
		if (constrainToSegment)
		{
			if (ua <0 || ua >1)
			{
				return new PhantomPoint(-1.0f, -1.0f);
			}
			
			float ub = ((x2-x1)*(y1-y3) - (y2-y1)*(x1-x3)) / d;
		
			if (ub <0 || ub >1)
			{
				return new PhantomPoint(-1.0f, -1.0f);
			}
		}
	
		return new PhantomPoint(x1+ua*(x2-x1), y1+ua*(y2-y1));
	}
	
	//slipQuadToPayBox lets you pass in a quad, and it will clip it against a rect representing
	//the paybox position.  This is useful for reels mode animation, so that the line appears to
	//come out from the side of the first reel or go back behind the last reel.
	public void ClipQuadToPayBox (Quad quad, int payline, int symbolCount)
	{
		// symbolCount is a 1-based reel index here. Zero names no box and leaves the quad
		// untouched. Otherwise the quad's points are edited in place.
		if (symbolCount == 0)
		{
			return;
		}
		
		PaylineShape shape = SlotUtilityFunctions.GetPaylineShape(payline, slotType);
		
		PhantomPoint symbolMidPosition = SlotUtilityFunctions.GetSymbolMidPosition(symbolCount-1, shape.GetRowForReel(symbolCount-1), slotType);

		PhantomRect payboxRect = new PhantomRect (symbolMidPosition.x-SlotUtilityFunctions.GetPayboxWidth(slotType)/2.0f, symbolMidPosition.y-SlotUtilityFunctions.GetPayboxHeight(slotType)/2.0f, SlotUtilityFunctions.GetPayboxWidth(slotType), SlotUtilityFunctions.GetPayboxHeight(slotType));

		//which point should be used for intersects
		int topVertex;
		int bottomVertex;
			
		// A quad that starts left of the box is entering it, so its end vertices 1 and 2 move.
		// Otherwise it is leaving the box, and vertices 0 and 3 move.
		if (quad.points[0].x < payboxRect.x)
		{
			topVertex = 1;
			bottomVertex = 2;
		}
		else
		{
			topVertex = 0;
			bottomVertex = 3;
		}
			
		// Edges 0-1 and 3-2 are the quad's long sides, in the vertex order that GetQuad and
		// DrawPayline both use. A miss returns (-1, -1) and leaves the vertex alone.
		PhantomPoint intersect = GetLineIntersection (quad.points[0].x, quad.points[0].y, quad.points[1].x, quad.points[1].y, payboxRect.x, payboxRect.y, payboxRect.x, payboxRect.y+payboxRect.h, true);
		PhantomPoint otherIntersect = GetLineIntersection (quad.points[3].x, quad.points[3].y, quad.points[2].x, quad.points[2].y, payboxRect.x, payboxRect.y, payboxRect.x, payboxRect.y+payboxRect.h, true);
		if (intersect.x != -1 && intersect.y != -1)
		{
			quad.points[topVertex].x = (float)intersect.x;
			quad.points[topVertex].y = (float)intersect.y;
		}
		if (otherIntersect.x != -1 && otherIntersect.y != -1)
		{
			quad.points[bottomVertex].x = (float)otherIntersect.x;
			quad.points[bottomVertex].y = (float)otherIntersect.y;
		}
		
		//do the same for the right side of the paybox
		intersect = GetLineIntersection (quad.points[0].x, quad.points[0].y, quad.points[1].x, quad.points[1].y, payboxRect.x+payboxRect.w, payboxRect.y, payboxRect.x+payboxRect.w, payboxRect.y+payboxRect.h, true);
		otherIntersect = GetLineIntersection (quad.points[3].x, quad.points[3].y, quad.points[2].x, quad.points[2].y, payboxRect.x+payboxRect.w, payboxRect.y, payboxRect.x+payboxRect.w, payboxRect.y+payboxRect.h, true);
		if (intersect.x != -1 && intersect.y != -1)
		{
			quad.points[topVertex].x = (float)intersect.x;
			quad.points[topVertex].y = (float)intersect.y;
		}
		if (otherIntersect.x != -1 && otherIntersect.y != -1)
		{
			quad.points[bottomVertex].x = (float)otherIntersect.x;
			quad.points[bottomVertex].y = (float)otherIntersect.y;
		}
		
		intersect = GetLineIntersection (quad.points[0].x, quad.points[0].y, quad.points[1].x, quad.points[1].y, payboxRect.x, payboxRect.y, payboxRect.x+payboxRect.w, payboxRect.y, true);
		otherIntersect = GetLineIntersection (quad.points[3].x, quad.points[3].y, quad.points[2].x, quad.points[2].y, payboxRect.x, payboxRect.y, payboxRect.x+payboxRect.w, payboxRect.y, true);
		if (intersect.x != -1 && intersect.y != -1)
		{
			quad.points[topVertex].x = (float)intersect.x;
			quad.points[topVertex].y = (float)intersect.y;
		}
		if (otherIntersect.x != -1 && otherIntersect.y != -1)
		{
			quad.points[bottomVertex].x = (float)otherIntersect.x;
			quad.points[bottomVertex].y = (float)otherIntersect.y;
		}
		
		intersect = GetLineIntersection (quad.points[0].x, quad.points[0].y, quad.points[1].x, quad.points[1].y, payboxRect.x, payboxRect.y+payboxRect.h, payboxRect.x+payboxRect.w, payboxRect.y+payboxRect.h, true);
		otherIntersect = GetLineIntersection (quad.points[3].x, quad.points[3].y, quad.points[2].x, quad.points[2].y, payboxRect.x, payboxRect.y+payboxRect.h, payboxRect.x+payboxRect.w, payboxRect.y+payboxRect.h, true);
		if (intersect.x != -1 && intersect.y != -1)
		{
			quad.points[topVertex].x = (float)intersect.x;
			quad.points[topVertex].y = (float)intersect.y;
		}
		if (otherIntersect.x != -1 && otherIntersect.y != -1)
		{
			quad.points[bottomVertex].x = (float)otherIntersect.x;
			quad.points[bottomVertex].y = (float)otherIntersect.y;
		}
	}
	
	public bool IsLeftSidePayline(int payline)
	{
		// On four-row slots, lines below 20 are left side. Otherwise the index within each group
		// of 20 decides: 0 to 8 and 19 qualify. Example: 27 gives 7 and is left side.
		if (SlotUtilityFunctions.GetSlotRowCount(slotType) == 4)
		{
			if(payline < 20)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			if (payline%20 >= 0 && payline%20 <= 8)
			{
				return true;
			}
			
			if (payline%20 >= 19 && payline%20 <= 22)
			{
				return true;
			}
		}
		return false;
	}
	
	///	<summary>
	///	Render a paybox in the specified slot
	///	</summary>
	///	<param name="reel"> The reel position of the paybox </param>
	///	<param name="row"> The row position of the paybox </param>
	///	<param name="winAmount"> The winAmount to display in the paybox </param>
	///	<param name="color"> The color of the paybox </param>
	///	<returns>
	///	<c>void</c>
	///	</returns>	
	public override void DrawPaybox(int reel, int row, int winAmount, PhantomColor color)
	{
		// The special animation is updated on every call and ignores the color and the pulse.
		if (bUseSpecialPayboxAnim)
		{			
			specialPayboxAnim.Update();
			specialPayboxAnim.DrawMid(SlotUtilityFunctions.GetSymbolMidPosition (reel, row, slotType), null);
		}
		else
		{
			float brightnessScale = 1.0f;
			float hardware_time = PhantomUtil.PhantomGetTimeMS();
	
			// A copy, so dimming never changes the caller's color.
			PhantomColor renderColor = new PhantomColor(color.r, color.g, color.b, color.a);
			
			// Once 620 ms have passed since the last dark spell ended, the next 180 ms draw at
			// half brightness, an 800 ms cycle. Alpha is left unchanged.
			if (hardware_time > fLastDarkTime + 620f)
			{
				fGoDarkUntilTime = hardware_time + 180f;
				fLastDarkTime = fGoDarkUntilTime;
			}
			if (hardware_time < fGoDarkUntilTime)
			{
				brightnessScale = 0.5f;
			}
			
			renderColor.r *= brightnessScale;
			renderColor.g *= brightnessScale;
			renderColor.b *= brightnessScale;
				
			
			float payboxWidth = SlotUtilityFunctions.GetPayboxWidth(slotType);
			float payboxHeight = SlotUtilityFunctions.GetPayboxHeight(slotType);
			
			RenderTransform RT = new RenderTransform();
			RT.color = renderColor;
			PhantomRect payboxSrcRect = new PhantomRect(0, 0, payboxWidth, payboxHeight);
			PhantomPoint symbolMidPosition = SlotUtilityFunctions.GetSymbolMidPosition (reel, row, slotType);			
			payboxSrcRect.x = symbolMidPosition.x - payboxWidth/2.0f;
			payboxSrcRect.y = symbolMidPosition.y - payboxHeight/2.0f;
				
			payboxDrawable.Draw(payboxSrcRect, RT);			
		}
				
	}

	///	<summary>
	///	Render a payline in the specified slot
	///	</summary>
	///	<param name="payline"> The payline to render </param>
	///	<param name="symbolCount"> The length of the payline in symbols </param>
	///	<param name="winAmount"> The winAmount to display on the left and right pay side symbols </param>
	///	<returns>
	///	<c>void</c>
	///	</returns>
	public override void DrawPayline(int payline, int symbolCount, int winAmount, bool useOffset)
	{
		int j = 0;

		float payboxWidth = SlotUtilityFunctions.GetPayboxWidth(slotType);
		float payboxHeight = SlotUtilityFunctions.GetPayboxHeight(slotType);

		
		//We'll have 7 points on the line, the left edge, first reel, second reel, third reel, fourth reel, fifth reel, and right edge
		PaylinePointInfo [] paylinePointArray = new PaylinePointInfo[7];
				
		float hardware_time = PhantomUtil.PhantomGetTimeMS();
		float brightnessScale = 1.0f;

		// Same pulse as DrawPaybox through the shared fields, so lines and boxes dim together.
		if (hardware_time > fLastDarkTime + 620f)
		{
			fGoDarkUntilTime = hardware_time + 180f;
			fLastDarkTime = fGoDarkUntilTime;
		}
		if (hardware_time < fGoDarkUntilTime)
		{
			brightnessScale = 0.5f;
		}

		
		PhantomColor paylineColor = SlotUtilityFunctions.GetPaylineColor (payline, slotType, 20);
		
		//If the paylines are offset for multiple payline wins, we don't want to darken those
		if (!useOffset)
		{
			paylineColor.r *= brightnessScale;
			paylineColor.g *= brightnessScale;
			paylineColor.b *= brightnessScale;
		}
		
		//set up the line to extend to the edge of the paybox at the right side
		for(j = 6; j >= 0; j--)
		{
			paylinePointArray[j] = new PaylinePointInfo();

			if (j==0)
			{
				PhantomPoint symbolMidPosition = SlotUtilityFunctions.GetSymbolMidPosition (0, SlotUtilityFunctions.GetPaylineShape(payline, slotType).GetRowForReel(j), slotType);
					
				paylinePointArray[j].middleCoord.x = symbolMidPosition.x - payboxWidth/2.0f;
				paylinePointArray[j].middleCoord.y = symbolMidPosition.y;
				
				//The left side paylines (1-9), may draw slightly shifted on 768 resolution.  This is a fudge to shift them so they look OK.
				//They should look fine on any other slot without this fudge.
				if (IsLeftSidePayline(payline))
				{
					paylinePointArray[j].middleCoord.x -= 0.00625f;
				}
				else
				{
					paylinePointArray[j].middleCoord.x -= 0.0025f;
				}
				
			}
			else if (j==6)
			{
				PhantomPoint symbolMidPosition = SlotUtilityFunctions.GetSymbolMidPosition (4, SlotUtilityFunctions.GetPaylineShape(payline, slotType).GetRowForReel(4), slotType);
						
				paylinePointArray[j].middleCoord.x = symbolMidPosition.x + payboxWidth/2.0f;
				paylinePointArray[j].middleCoord.y = symbolMidPosition.y;
				
				//This is the same fudge as above.
				if (!IsLeftSidePayline(payline))
				{
					paylinePointArray[j].middleCoord.x += 0.00625f;
				}
				else
				{
					paylinePointArray[j].middleCoord.x += 0.0025f;
				}
			}
			else
			{
				// Points 1 to 5 sit on the symbol centers of reels 0 to 4.
				PhantomPoint symbolMidPosition = SlotUtilityFunctions.GetSymbolMidPosition (j-1, SlotUtilityFunctions.GetPaylineShape(payline, slotType).GetRowForReel(j-1), slotType);
						
				paylinePointArray[j].middleCoord.x = symbolMidPosition.x;
				paylinePointArray[j].middleCoord.y = symbolMidPosition.y;
					
			}
			//If we're using multiple payline display, we offset the paylines so they don't overlap
			if (useOffset)
			{
				//y-offset
				paylinePointArray[j].middleCoord.y += SlotUtilityFunctions.GetPaylineOffset(payline, slotType);
			}
		}
	
		// The top and bottom coords are to render the line at appropriate thickness
		float halfPaylineThickness = SlotUtilityFunctions.GetPaylineThickness(slotType)/2.0f;

		for (j = 0; j < 7; j++)
		{
			paylinePointArray[j].topCoord.x = paylinePointArray[j].middleCoord.x;
			paylinePointArray[j].topCoord.y = paylinePointArray[j].middleCoord.y - halfPaylineThickness;

			paylinePointArray[j].bottomCoord.x = paylinePointArray[j].middleCoord.x;
			paylinePointArray[j].bottomCoord.y = paylinePointArray[j].middleCoord.y + halfPaylineThickness;

			// Each point stores the slope of the segment ending at it. Point 0 has no incoming
			// segment and gets 0. Consecutive points must differ in x.
			if (j == 0)
			{
				paylinePointArray[j].slope = 0;
			}
			else
			{
				paylinePointArray[j].slope = (paylinePointArray[j].middleCoord.y - paylinePointArray[j-1].middleCoord.y) / (paylinePointArray[j].middleCoord.x - paylinePointArray[j-1].middleCoord.x);
			}

			//Get the angle of the slope between line to set the points at the suitable angle
			float angle = Mathf.Atan (paylinePointArray[j].slope);

			// Rotating the thickness offsets by the incoming angle keeps top and bottom on lines
			// parallel to the segment. The intercepts b = y - m*x define those edge lines for the
			// joint step.
			paylinePointArray[j].topCoord = paylinePointArray[j].topCoord.RotateAroundPoint (paylinePointArray[j].middleCoord, angle);
			paylinePointArray[j].bottomCoord = paylinePointArray[j].bottomCoord.RotateAroundPoint (paylinePointArray[j].middleCoord, angle);

			paylinePointArray[j].topIntercept = paylinePointArray[j].topCoord.y - paylinePointArray[j].slope*paylinePointArray[j].topCoord.x;
			paylinePointArray[j].bottomIntercept = paylinePointArray[j].bottomCoord.y - paylinePointArray[j].slope*paylinePointArray[j].bottomCoord.x;
		}

		// Now trim the parts of the line segments that will not be drawn,
		// because they are behind another, higher order line segment
		for (j = 0; j < 7; j++)
		{
			// The end points have no following segment. This branch must come first because the
			// next test reads element j+1.
			if (j == 0 || j == 6)
			{
				paylinePointArray[j].adjustedTopCoord.x = paylinePointArray[j].topCoord.x;
				paylinePointArray[j].adjustedTopCoord.y = paylinePointArray[j].topCoord.y;
				paylinePointArray[j].adjustedBottomCoord.x = paylinePointArray[j].bottomCoord.x;
				paylinePointArray[j].adjustedBottomCoord.y = paylinePointArray[j].bottomCoord.y;
			}
			else if (Mathf.Abs(paylinePointArray[j].slope - paylinePointArray[j+1].slope) < 0.01)
			{
				paylinePointArray[j].adjustedTopCoord.x = paylinePointArray[j].topCoord.x;
				paylinePointArray[j].adjustedTopCoord.y = paylinePointArray[j].topCoord.y;
				paylinePointArray[j].adjustedBottomCoord.x = paylinePointArray[j].bottomCoord.x;
				paylinePointArray[j].adjustedBottomCoord.y = paylinePointArray[j].bottomCoord.y;
			}
			else
			{

				//the intersect calculation for midpoints gives us the general myidpoint for the top/bottom
				//lines of the joint...
				paylinePointArray[j].adjustedTopCoord.x = (paylinePointArray[j+1].topIntercept - paylinePointArray[j].topIntercept) / (paylinePointArray[j].slope - paylinePointArray[j+1].slope);
				paylinePointArray[j].adjustedTopCoord.y = paylinePointArray[j].slope * (paylinePointArray[j].adjustedTopCoord.x) + paylinePointArray[j].topIntercept;

				paylinePointArray[j].adjustedBottomCoord.x = (paylinePointArray[j+1].bottomIntercept - paylinePointArray[j].bottomIntercept) / (paylinePointArray[j].slope - paylinePointArray[j+1].slope);
				paylinePointArray[j].adjustedBottomCoord.y = paylinePointArray[j].slope * (paylinePointArray[j].adjustedBottomCoord.x) + paylinePointArray[j].bottomIntercept;

			}
		}

		Quad [] quads = new Quad[6];
		//now we're at the point where we can set up the quad polygon, which we can't do til we're done with the paylines
		for (j = 0; j < 6; j++)
		{
			// The order top j, top j+1, bottom j+1, bottom j matches GetQuad, which
			// ClipQuadToPayBox relies on to find the long sides.
			quads[j] = new Quad(paylinePointArray[j+0].adjustedTopCoord, paylinePointArray[j+1].adjustedTopCoord, paylinePointArray[j+1].adjustedBottomCoord, paylinePointArray[j+0].adjustedBottomCoord);
		}

		//also do a clip to make sure the line goes back behind the paybox
		if (payline >= 20)
		{
			for (j = 0; j < 6; j++)
			{
				if (j == 0 && symbolCount == 5)
				{					
					ClipQuadToPayBox (quads[j], payline, 1);
				}
				else if (j == 5 && symbolCount > 0)
				{
					ClipQuadToPayBox (quads[j], payline, 5);
				}
				else
				{
					if (symbolCount > 5 - j)
					{
						ClipQuadToPayBox (quads[j], payline, j);
					}
					if (symbolCount >= 5 - j)
					{
						ClipQuadToPayBox (quads[j], payline, j+1);
					}
				}
			}
		}
		else
		{
			// Quad 0 enters box 1 whenever anything wins. Quad 5 leaves box 5 only on a
			// five-symbol win. A middle quad is cut at each end whose reel is a winner. Example:
			// symbolCount 3 clips quad 3 at box 3 only and leaves quad 4 whole.
			for (j = 0; j < 6; j++)
			{
				if (j == 0 && symbolCount > 0)
				{	
					ClipQuadToPayBox (quads[j], payline, 1);
				}
				else if (j == 5 && symbolCount == 5)
				{
					ClipQuadToPayBox (quads[j], payline, 5);
				}
				else
				{
					if (symbolCount >= j)
					{
						ClipQuadToPayBox (quads[j], payline, j);
					}
					if (symbolCount > j)
					{
						ClipQuadToPayBox (quads[j], payline, j+1);
					}
				}
			}
		}
		
		PhantomPoint [] pointArr = new PhantomPoint[24];	//6 quads, 4 verts per quad
		
		for(j = 0; j < 6; j++)
		{
			pointArr[j*4 + 0] = quads[j].points[0];
			pointArr[j*4 + 1] = quads[j].points[1];
			pointArr[j*4 + 2] = quads[j].points[2];
			pointArr[j*4 + 3] = quads[j].points[3];
		}
		paylineDrawable.DrawTexturedQuadsFromArray(paylineColor, pointArr, 24);
		
		//Draw the paybox at the intersection point
		RenderTransform RT = new RenderTransform();

		PhantomRect payboxSrcRect = new PhantomRect(0, 0, payboxWidth, payboxHeight);
		
		for(j = 0; j < symbolCount; j++)
		{
			RT.color = paylineColor;
			
			if (bUseRightToLeftLines && payline >= 20)
			{
				PhantomPoint symbolMidPosition = SlotUtilityFunctions.GetSymbolMidPosition (4-j, SlotUtilityFunctions.GetPaylineShape(payline, slotType).GetRowForReel(4-j), slotType);
						
				// Right-to-left boxes play a tile map from reel 4 leftward, with seven frames per
				// payline advancing every 125 ms since the last payline change. Example: payline
				// 22 at 400 ms gives frame 2*7 + 3 = 17.
				float timeSince = PhantomUtil.PhantomGetTimeMS() - fLastPaylineChangedTime;
				int framesElapsed = (int)(timeSince/125);
				
				int frame = ((payline%20)*7) + framesElapsed%7;
				
				rightToLeftPayboxTileMap.DrawMid (frame, symbolMidPosition, null);
			}
			else
			{
				PhantomPoint symbolMidPosition = SlotUtilityFunctions.GetSymbolMidPosition (j, SlotUtilityFunctions.GetPaylineShape(payline, slotType).GetRowForReel(j), slotType);
				
				payboxSrcRect.x = symbolMidPosition.x - payboxWidth/2.0f;
				payboxSrcRect.y = symbolMidPosition.y - payboxHeight/2.0f;
							
				payboxDrawable.Draw(payboxSrcRect, RT);
			}
		}
	}
	
	public override void SetLastPaylineChangedTime()
	{
		// Restarts the pulse bright, so the next dark spell begins 620 ms from now. Also restarts
		// the right-to-left frame count.
		fLastPaylineChangedTime = PhantomUtil.PhantomGetTimeMS();
		fGoDarkUntilTime = 0;
		fLastDarkTime = fLastPaylineChangedTime;
		
		if (bUseSpecialPayboxAnim)
		{
			specialPayboxAnim.StopAnimating();
			specialPayboxAnim.StartAnimating();
		}
	}
}
