/*
 * Draws a small dashboard button from one texture atlas and turns a mouse release over it into a
 * callback. SetMidPosition derives every rect from a centre point. Update handles clicks and
 * counts hover animation frames. Draw picks the disabled, normal or pressed face and then draws
 * the label. Because bEnabled defaults to false, the button stays disabled until SetEnabled(true)
 * is called.
 */
using UnityEngine;
public class OBDERELSmallDashboardButton
{
	public delegate void HandleButtonEvent(ButtonEvent e);
	protected bool bEnabled;
	protected PhantomTexture atlasTexture;
	protected PhantomRect moRect;
	protected PhantomRect drawRect;
	protected PhantomRect buttonLabelDrawRect;
	protected PhantomRect animDrawRect;
	protected PhantomRect buttonLabelUVRect;
	protected PhantomPoint midPoint;
	protected float lastUpdateTime;
	protected int currentAnimFrame;
	protected bool bMousingOverLastFrame;
	/// <summary>
	/// Atlas cells for the face states, all the same size; animUVRects holds 20 frames side by side
	/// in one row.
	/// </summary>
	protected static PhantomRect baseUVRect = new PhantomRect(0.001953125f, 0.5527344f, 0.033203125f, 0.033203125f);
	protected static PhantomRect disabledUVRect = new PhantomRect(0.036132812f, 0.5527344f, 0.033203125f, 0.033203125f);
	protected static PhantomRect ocUVRect = new PhantomRect(0.0703125f, 0.5527344f, 0.033203125f, 0.033203125f);
	protected static PhantomRect[] animUVRects = new PhantomRect[]
	{
		new PhantomRect(0.10546875f, 0.5527344f, 0.033203125f, 0.033203125f), 
		new PhantomRect(0.13964844f, 0.5527344f, 0.033203125f, 0.033203125f), 
		new PhantomRect(0.17382812f, 0.5527344f, 0.033203125f, 0.033203125f), 
		new PhantomRect(0.20800781f, 0.5527344f, 0.033203125f, 0.033203125f), 
		new PhantomRect(0.2421875f, 0.5527344f, 0.033203125f, 0.033203125f), 
		new PhantomRect(0.2763672f, 0.5527344f, 0.033203125f, 0.033203125f), 
		new PhantomRect(0.31054688f, 0.5527344f, 0.033203125f, 0.033203125f), 
		new PhantomRect(0.34472656f, 0.5527344f, 0.033203125f, 0.033203125f), 
		new PhantomRect(0.37890625f, 0.5527344f, 0.033203125f, 0.033203125f), 
		new PhantomRect(0.41308594f, 0.5527344f, 0.033203125f, 0.033203125f), 
		new PhantomRect(0.44726562f, 0.5527344f, 0.033203125f, 0.033203125f), 
		new PhantomRect(0.4814453f, 0.5527344f, 0.033203125f, 0.033203125f), 
		new PhantomRect(0.515625f, 0.5527344f, 0.033203125f, 0.033203125f), 
		new PhantomRect(0.5498047f, 0.5527344f, 0.033203125f, 0.033203125f), 
		new PhantomRect(0.5839844f, 0.5527344f, 0.033203125f, 0.033203125f), 
		new PhantomRect(0.61816406f, 0.5527344f, 0.033203125f, 0.033203125f), 
		new PhantomRect(0.65234375f, 0.5527344f, 0.033203125f, 0.033203125f), 
		new PhantomRect(0.68652344f, 0.5527344f, 0.033203125f, 0.033203125f), 
		new PhantomRect(0.7207031f, 0.5527344f, 0.033203125f, 0.033203125f), 
		new PhantomRect(0.7548828f, 0.5527344f, 0.033203125f, 0.033203125f)
	};
	/// <summary>
	/// Called with eventID 0 and the mouse point on a release over the hit area; while it is null,
	/// clicks are ignored.
	/// </summary>
	public OBDERELSmallDashboardButton.HandleButtonEvent buttonEventHandler;
	/// <summary>
	/// Only the size of labelDrawRect is kept, because SetMidPosition recentres it on midPos.
	/// </summary>
	public OBDERELSmallDashboardButton(PhantomTexture atlasTexture, PhantomPoint midPos, PhantomRect labelDrawRect, PhantomRect labelUVRect)
	{
		this.atlasTexture = atlasTexture;
		this.buttonLabelUVRect = labelUVRect;
		this.buttonLabelDrawRect = labelDrawRect;
		this.SetMidPosition(midPos);
	}
	public void Update()
	{
		// A disabled button fires no events and its hover state keeps its last values.
		if (!this.bEnabled)
		{
			return;
		}
		ButtonEvent buttonEvent = new ButtonEvent();
		PhantomPoint currentMouseCoord = PhantomUtil.GetCurrentMouseCoord();
		bool bMouseIn = PhantomUtil.IsPointInRect(currentMouseCoord, this.moRect);
		// The click fires when button 0 is released inside the hit area, wherever the press began.
		if (Input.GetMouseButtonUp(0) && bMouseIn)
		{
			if (this.buttonEventHandler != null)
			{
				buttonEvent.eventID = 0;
				buttonEvent.p = currentMouseCoord;
				this.buttonEventHandler(buttonEvent);
			}
		}
		// Entering the hit area restarts the frame at 0. Staying inside advances one frame after
		// more than 50 ms, wrapping after 19 so the index stays within the 20 animUVRects. Leaving
		// resets the frame to 0.
		if (bMouseIn && !this.bMousingOverLastFrame)
		{
			this.bMousingOverLastFrame = true;
			this.lastUpdateTime = PhantomUtil.PhantomGetTimeMS();
			this.currentAnimFrame = 0;
		}
		else if (bMouseIn && this.bMousingOverLastFrame)
		{
			if (PhantomUtil.PhantomGetTimeMS() - this.lastUpdateTime > 50f)
			{
				this.currentAnimFrame++;
				if (this.currentAnimFrame > 19)
				{
					this.currentAnimFrame = 0;
				}
				this.lastUpdateTime = PhantomUtil.PhantomGetTimeMS();
			}
		}
		else
		{
			this.bMousingOverLastFrame = false;
			this.currentAnimFrame = 0;
		}
	}
	public void Draw()
	{
		if (!this.bEnabled)
		{
			this.atlasTexture.Draw(this.drawRect, OBDERELSmallDashboardButton.disabledUVRect);
			this.atlasTexture.Draw(this.buttonLabelDrawRect, this.buttonLabelUVRect);
			return;
		}
		PhantomPoint currentMouseCoord = PhantomUtil.GetCurrentMouseCoord();
		bool bMouseIn = PhantomUtil.IsPointInRect(currentMouseCoord, this.moRect);
		// The pressed face shows only while button 0 is held over the hit area; every other
		// enabled case draws the base face.
		if (bMouseIn)
		{
			if (Input.GetMouseButton(0))
			{
				this.atlasTexture.Draw(this.drawRect, OBDERELSmallDashboardButton.ocUVRect);
			}
			else
			{
				this.atlasTexture.Draw(this.drawRect, OBDERELSmallDashboardButton.baseUVRect);
			}
		}
		else
		{
			this.atlasTexture.Draw(this.drawRect, OBDERELSmallDashboardButton.baseUVRect);
		}
		// In both branches the label is drawn after the face.
		this.atlasTexture.Draw(this.buttonLabelDrawRect, this.buttonLabelUVRect);
	}
	public void SetMidPosition(PhantomPoint midPos)
	{
		this.midPoint = midPos;
		// The hit rect is a little smaller than the face. With a centre of (0.5, 0.5) it spans x
		// 0.4875 to 0.5125, while the face spans 0.48671875 to 0.51328125.
		this.moRect = new PhantomRect(this.midPoint.x - 0.0125f, this.midPoint.y - 0.022222223f, 0.025f, 0.044444446f);
		this.drawRect = new PhantomRect(this.midPoint.x - 0.01328125f, this.midPoint.y - 0.023611112f, 0.0265625f, 0.047222223f);
		this.animDrawRect = new PhantomRect(this.midPoint.x - 0.01328125f, this.midPoint.y - 0.023611112f, 0.0265625f, 0.047222223f);
		this.buttonLabelDrawRect = new PhantomRect(this.midPoint.x - this.buttonLabelDrawRect.w / 2f, this.midPoint.y - this.buttonLabelDrawRect.h / 2f, this.buttonLabelDrawRect.w, this.buttonLabelDrawRect.h);
	}
	public void SetEnabled(bool bEnable)
	{
		this.bEnabled = bEnable;
	}
}
