/*
 * Draws and drives one clickable dashboard button from a shared texture atlas. Update reads the
 * mouse each frame, fires buttonEventHandler on a left-button release inside the hit rect, and
 * steps a 20-frame hover animation. Draw re-reads the mouse to pick the disabled, pressed, hover
 * or idle image, then draws the label on top. SetMidPosition derives every screen rect from the
 * centre point. The constructor must set the label rect before calling it, because the label is
 * re-centred from its own width and height.
 */
using UnityEngine;

//Class handling the construction of a button on the Dashboard
public class OBDERELBigDashboardButton
{
	/// <summary>
	/// Receives the ButtonEvent built in Update, carrying eventID 0 and the mouse point at the
	/// moment of release.
	/// </summary>
	public delegate void HandleButtonEvent(ButtonEvent e);
	
	/// <summary>
	/// Starts false, so a new button ignores input and draws in its disabled look until
	/// SetEnabled(true) is called.
	/// </summary>
	protected bool bEnabled;
		
	//Variables relating to the controlling mouse event
	public HandleButtonEvent 	buttonEventHandler;	//User function to handle a button event
	
	//Storing Pointers to persistent values for calculation
	protected PhantomTexture atlasTexture;
	
	/// <summary>
	/// Hit-test rect for hover and clicks, slightly smaller than drawRect, so the image extends a
	/// little past the clickable area.
	/// </summary>
	protected PhantomRect moRect;

	
	protected PhantomRect drawRect;
	protected PhantomRect buttonLabelDrawRect;
	protected PhantomRect animDrawRect;

	
	protected PhantomRect buttonLabelUVRect;
	
	//Container for button draw info supplied on construct
	protected PhantomPoint 		midPoint;			//Center position of the button
	
	/// <summary>
	/// Timestamp of the last animation step; frames advance only after more than 50 units of
	/// PhantomGetTimeMS have passed since it.
	/// </summary>
	protected float lastUpdateTime = 0;
	protected int currentAnimFrame = 0;
	
	protected bool bMousingOverLastFrame = false;
	
	public OBDERELBigDashboardButton(PhantomTexture atlasTexture, PhantomPoint midPos, PhantomRect labelDrawRect, PhantomRect labelUVRect)
	{
		this.atlasTexture = atlasTexture;
		this.buttonLabelUVRect = labelUVRect;
		this.buttonLabelDrawRect = labelDrawRect;
		SetMidPosition(midPos);
	}
	
	/// <summary>
	/// Atlas regions given as pixel positions divided by the 1024 atlas size, which yields 0..1 UV
	/// coordinates.
	/// </summary>
	protected static PhantomRect baseUVRect = new PhantomRect(2.0f/1024.0f, 300.0f/1024.0f, 86.0f/1024.0f, 87.0f/1024.0f);
	protected static PhantomRect disabledUVRect = new PhantomRect(91.0f/1024.0f, 300.0f/1024.0f, 86.0f/1024.0f, 87.0f/1024.0f);
	protected static PhantomRect ocUVRect = new PhantomRect(180.0f/1024.0f, 300.0f/1024.0f, 86.0f/1024.0f, 87.0f/1024.0f);
	
	/// <summary>
	/// Twenty hover frames in two rows of ten; the count must stay in step with the wrap after
	/// frame 19 in Update.
	/// </summary>
	protected static PhantomRect[] animUVRects = 
	{
		new PhantomRect(1.0f/1024.0f, 388.0f/1024.0f, 86.0f/1024.0f, 87.0f/1024.0f),
		new PhantomRect(88.0f/1024.0f, 388.0f/1024.0f, 86.0f/1024.0f, 87.0f/1024.0f),
		new PhantomRect(175.0f/1024.0f, 388.0f/1024.0f, 86.0f/1024.0f, 87.0f/1024.0f),
		new PhantomRect(262.0f/1024.0f, 388.0f/1024.0f, 86.0f/1024.0f, 87.0f/1024.0f),
		new PhantomRect(349.0f/1024.0f, 388.0f/1024.0f, 86.0f/1024.0f, 87.0f/1024.0f),
		new PhantomRect(436.0f/1024.0f, 388.0f/1024.0f, 86.0f/1024.0f, 87.0f/1024.0f),
		new PhantomRect(523.0f/1024.0f, 388.0f/1024.0f, 86.0f/1024.0f, 87.0f/1024.0f),
		new PhantomRect(610.0f/1024.0f, 388.0f/1024.0f, 86.0f/1024.0f, 87.0f/1024.0f),
		new PhantomRect(697.0f/1024.0f, 388.0f/1024.0f, 86.0f/1024.0f, 87.0f/1024.0f),
		new PhantomRect(784.0f/1024.0f, 388.0f/1024.0f, 86.0f/1024.0f, 87.0f/1024.0f),
		new PhantomRect(1.0f/1024.0f, 476.0f/1024.0f, 86.0f/1024.0f, 87.0f/1024.0f),
		new PhantomRect(88.0f/1024.0f, 476.0f/1024.0f, 86.0f/1024.0f, 87.0f/1024.0f),
		new PhantomRect(175.0f/1024.0f, 476.0f/1024.0f, 86.0f/1024.0f, 87.0f/1024.0f),
		new PhantomRect(262.0f/1024.0f, 476.0f/1024.0f, 86.0f/1024.0f, 87.0f/1024.0f),
		new PhantomRect(349.0f/1024.0f, 476.0f/1024.0f, 86.0f/1024.0f, 87.0f/1024.0f),
		new PhantomRect(436.0f/1024.0f, 476.0f/1024.0f, 86.0f/1024.0f, 87.0f/1024.0f),
		new PhantomRect(523.0f/1024.0f, 476.0f/1024.0f, 86.0f/1024.0f, 87.0f/1024.0f),
		new PhantomRect(610.0f/1024.0f, 476.0f/1024.0f, 86.0f/1024.0f, 87.0f/1024.0f),
		new PhantomRect(697.0f/1024.0f, 476.0f/1024.0f, 86.0f/1024.0f, 87.0f/1024.0f),
		new PhantomRect(784.0f/1024.0f, 476.0f/1024.0f, 86.0f/1024.0f, 87.0f/1024.0f)
	};
	
	public void 		Update()	{
		if (!bEnabled) return;
		
		PhantomPoint currentMousePoint = PhantomUtil.GetCurrentMouseCoord();
		bool bMouseIn = PhantomUtil.IsPointInRect(currentMousePoint, moRect);
			
		// A click counts only as a left-button release while the cursor is inside moRect; with no
		// handler set, nothing fires.
		if (UnityEngine.Input.GetMouseButtonUp(0) &&
			 bMouseIn &&   
		    buttonEventHandler != null)
		{
			ButtonEvent evt = new ButtonEvent();
			evt.eventID = 0;
			evt.p = currentMousePoint;
			buttonEventHandler(evt);
		}		
		
		// The first frame of a hover restarts the animation clock and begins at frame 0.
		if (bMouseIn && !bMousingOverLastFrame)
		{
			bMousingOverLastFrame = true;
			lastUpdateTime = PhantomUtil.PhantomGetTimeMS();
			currentAnimFrame = 0;
		}
		else if (bMouseIn && bMousingOverLastFrame)
		{
			if (PhantomUtil.PhantomGetTimeMS() - lastUpdateTime > 50F)
			{
				if(++currentAnimFrame > 19) currentAnimFrame = 0;//must be 20 frames in anim - just a cheap way to force it to use a texture offset on the index
				lastUpdateTime = PhantomUtil.PhantomGetTimeMS();
			}
		}
		else
		{
			// Leaving the rect resets the frame so the next hover starts clean.
			bMousingOverLastFrame = false;
			currentAnimFrame = 0;
		}
		
		
	}
	
	/// <summary>
	/// Chooses the look from the current mouse state: the pressed image while the button is held
	/// inside, base plus the current animation frame while hovering, and plain base otherwise.
	/// </summary>
	public void 		Draw()		{
		if (!bEnabled)
		{
			atlasTexture.Draw(drawRect, disabledUVRect);
			atlasTexture.Draw(buttonLabelDrawRect, buttonLabelUVRect);
			return;
		}
		
		PhantomPoint currentMousePoint = PhantomUtil.GetCurrentMouseCoord();
		bool bMouseIn = PhantomUtil.IsPointInRect(currentMousePoint, moRect);
		if(bMouseIn)
		{		
			if(UnityEngine.Input.GetMouseButton(0))
			{
				atlasTexture.Draw(drawRect, ocUVRect);
			}
			else
			{
				atlasTexture.Draw(drawRect, baseUVRect);
				atlasTexture.Draw(animDrawRect, animUVRects[currentAnimFrame]);
			}
		}
		else
		{
			atlasTexture.Draw(drawRect, baseUVRect);
		}
		
		
		// Drawn last so the label sits over whichever button image was chosen.
		atlasTexture.Draw(buttonLabelDrawRect, buttonLabelUVRect);
	}
	
	public void			SetMidPosition(PhantomPoint midPos)
	{
		midPoint = midPos;

		// Sizes are pixel counts divided by a 1024 by 480 reference, so the rects are in
		// fractional screen units; for example, midPoint (0.5, 0.5) gives moRect x = 0.5 - 0.03125
		// = 0.46875 and width 0.0625.
		moRect = new PhantomRect(midPoint.x - (32.0f/1024.0f), midPoint.y - (27.0f/480.0f), 64.0f/1024.0f, 54.0f/480.0f);
		
		drawRect = new PhantomRect(midPoint.x - (34.4f/1024.0f), midPoint.y - (29.0f/480.0f), 68.8f/1024.0f, 58.0f/480.0f);
		animDrawRect = new PhantomRect(midPoint.x - (34.4f/1024.0f), midPoint.y - (29.0f/480.0f), 68.8f/1024.0f, 58.0f/480.0f);

		// Re-centres the label on midPoint from its current width and height, which drops any
		// earlier SetLabelOffset shift of x and y.
		buttonLabelDrawRect = new PhantomRect(midPoint.x-buttonLabelDrawRect.w/2.0f, midPoint.y-buttonLabelDrawRect.h/2.0f, buttonLabelDrawRect.w, buttonLabelDrawRect.h);
	}
	
	/// <summary>
	/// Adds to every field, so the w and h of offsetRect resize the label as well as moving it;
	/// call this after SetMidPosition, which would otherwise reset the position.
	/// </summary>
	public void			SetLabelOffset(PhantomRect offsetRect)
	{
		buttonLabelDrawRect.x += offsetRect.x;
		buttonLabelDrawRect.y += offsetRect.y;
		buttonLabelDrawRect.w += offsetRect.w;
		buttonLabelDrawRect.h += offsetRect.h;
	}
	
	public void			SetEnabled(bool bEnable)	{ bEnabled = bEnable; }
};
