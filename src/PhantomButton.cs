/*
 * Hit-tests the mouse against a rectangle every frame, tracking idle, moused-over and pressed
 * states, playing optional sounds as the state changes and raising a click event. Update must run
 * each frame before Draw, WasClicked or the state getters, because it recomputes all of them. Draw
 * picks the texture UV region that matches the current state.
 */
using UnityEngine;
using System;

/// <summary>
/// Payload for the handler; Update sets eventID to 0 and p to the mouse position at release.
/// </summary>
public class ButtonEvent 
{
	public int					eventID;
	public PhantomPoint			p;
}	

public class PhantomButton 
{
	public	delegate void 		HandleButtonEvent(ButtonEvent e);

	private PhantomTexture	   	m_Drawable;
	/// <summary>
	/// Hit-test area, kept apart from m_buttonDrawRect, which is where the button is drawn.
	/// </summary>
	private PhantomRect		   	m_moRect;
	private PhantomRect		   	m_buttonDrawRect;
	private PhantomRect		   	m_baseUVRect;
	private PhantomRect		   	m_MOUVRect;
	private PhantomRect		   	m_OCUVRect;
	private PhantomRect			m_disabledUVRect;
	
	private bool				m_bIsBeingMousedOver;
	private bool				m_bIsBeingClicked;
	/// <summary>
	/// True only during the Update in which the left button was released inside m_moRect.
	/// </summary>
	private bool				m_bWasClicked;
	
	private bool				bEnabled 			= true;
	private bool				bUseDisabledUVRect	 = false;
	private bool				bUseBaseUVRect		 = false;
	
	private PhantomSample		m_pSampleMouseOver;
	private PhantomSample		m_pSamplePressed;
	private PhantomSample		m_pSampleReleased;
	
	public HandleButtonEvent	buttonEventHandler;

	/// <summary>
	/// Only this constructor sets bUseBaseUVRect, so only buttons built this way draw anything
	/// while idle.
	/// </summary>
	public		PhantomButton(PhantomRect moRect, PhantomRect drawRect, PhantomTexture drawable, 
							    PhantomRect baseDrawableUVRect, PhantomRect moUVRect, 
							    PhantomRect ocUVRect)
	{
		m_moRect				= moRect;
		m_buttonDrawRect		= drawRect;
		m_baseUVRect			= baseDrawableUVRect;
		m_Drawable				= drawable;
		m_MOUVRect				= moUVRect;
		m_OCUVRect				= ocUVRect;
		
		m_bIsBeingMousedOver	= false;
		m_bIsBeingClicked		= false;
		m_bWasClicked			= false;
		bUseBaseUVRect			= true;
	}
		
	/// <summary>
	/// No base UV region, so Draw shows nothing while the button is idle.
	/// </summary>
	public		PhantomButton(PhantomRect moRect, PhantomRect drawRect, PhantomTexture drawable, 
							    PhantomRect moUVRect, PhantomRect ocUVRect)
	{
		m_moRect				= moRect;
		m_buttonDrawRect		= drawRect;
		m_Drawable				= drawable;
		m_MOUVRect				= moUVRect;
		m_OCUVRect				= ocUVRect;
		
		m_bIsBeingMousedOver	= false;
		m_bIsBeingClicked		= false;
		m_bWasClicked			= false;
	}
	
	/// <summary>
	/// Has no texture, so the button acts as a hit area; Draw's over and pressed branches check for
	/// the null drawable.
	/// </summary>
	public		PhantomButton(PhantomRect moRect, PhantomRect drawRect)
	{
		m_moRect				= moRect;
		m_buttonDrawRect		= drawRect;
		m_Drawable				= null;
		
		m_bIsBeingMousedOver	= false;
		m_bIsBeingClicked		= false;
		m_bWasClicked			= false;
		
	}

	public		void AddDisabledUVRect(PhantomRect disabledUVRect)
	{
		bUseDisabledUVRect = true;
		m_disabledUVRect = disabledUVRect;
	}

	public	void Update()
	{
		// Cleared first, so WasClicked reports a click for one frame only.
		m_bWasClicked = false;
		
		// A disabled button drops its hover and press states without playing sounds and cannot be
		// clicked.
		if(!bEnabled)
		{
			m_bIsBeingClicked 		= false;
			m_bIsBeingMousedOver	= false;
			return;
		}
		
		PhantomPoint mouseCoord = PhantomUtil.GetCurrentMouseCoord();
		
		if(PhantomUtil.IsPointInRect(mouseCoord, m_moRect))
		{
			// The click fires on release inside the rectangle, even if the press began outside it.
			if((Input.GetMouseButtonUp(0))&&(PhantomUtil.IsPointInRect(mouseCoord,m_moRect)))
			{
				m_bWasClicked = true;
				
				if(buttonEventHandler != null)
				{
					ButtonEvent be = new ButtonEvent();
					be.eventID = 0;
					be.p = mouseCoord;
					buttonEventHandler(be);
				}
			}

			if(Input.GetMouseButton(0))
			{
				// The pressed sound plays only on the frame the button enters the pressed state.
				if((m_pSamplePressed != null)&&(m_bIsBeingClicked == false))
					m_pSamplePressed.Play();
				
				m_bIsBeingClicked  	  = true;
				m_bIsBeingMousedOver  = false;
			}
			else
			{
				// Releasing inside the rectangle plays the release sound and goes straight back to
				// the moused-over state.
				if((m_pSampleMouseOver != null)&&(m_bIsBeingMousedOver == false))
					m_pSampleMouseOver.Play();
				
				if((m_pSampleReleased != null)&&(m_bIsBeingClicked == true))
					m_pSampleReleased.Play();
					
				m_bIsBeingClicked 		= false;
				m_bIsBeingMousedOver  	= true;
			}
		}
		else
		{
			// Leaving the rectangle while pressed plays the release sound but does not count as a
			// click.
			if((m_pSampleReleased != null)&&(m_bIsBeingClicked == true))
					m_pSampleReleased.Play();
				
			m_bIsBeingClicked 		= false;
			m_bIsBeingMousedOver	= false;
		}
	}
	
	public		void SetEnabled(bool bEnable)
	{
		bEnabled = bEnable;
	}
					
	public		void Draw()
	{
		// Without AddDisabledUVRect, a disabled button uses the idle branch, because Update has
		// already cleared its flags.
		if((bEnabled == false)&&(bUseDisabledUVRect == true))
		{
			m_Drawable.Draw(m_buttonDrawRect, m_disabledUVRect, null);
		}
		else
		{
			if((m_bIsBeingClicked == false)&&(m_bIsBeingMousedOver == false))
			{
				if(bUseBaseUVRect == true)
					m_Drawable.Draw(m_buttonDrawRect, m_baseUVRect, null);
			}
			else if(m_bIsBeingClicked == true)
			{
				if(m_Drawable != null)
					m_Drawable.Draw(m_buttonDrawRect, m_OCUVRect, null);
			}
			else if(m_bIsBeingMousedOver == true)
			{
				if(m_Drawable != null)
					m_Drawable.Draw(m_buttonDrawRect, m_MOUVRect, null);
			}
		}
	}
	
	public		bool	IsBeingMousedOver()
	{
		return m_bIsBeingMousedOver;
	}
	
	public		bool	IsBeingClicked()
	{
		return m_bIsBeingClicked;
	}
	
	public		bool	WasClicked()
	{
		return m_bWasClicked;
	}

	/// <summary>
	/// An empty string skips that sound; each non-empty name creates and loads a new sample,
	/// replacing any earlier one.
	/// </summary>
	public		void	SetEventSounds(String pressed, String released, String mouseOver)
	{
		// Load up the sounds if they exist
		if(pressed.Length > 0)
		{
			m_pSamplePressed = new PhantomSample();
			m_pSamplePressed.LoadSound(pressed);
		}
		
		if(released.Length > 0)
		{
			m_pSampleReleased = new PhantomSample();
			m_pSampleReleased.LoadSound(released);
		}
		
		if(mouseOver.Length > 0)
		{
			m_pSampleMouseOver = new PhantomSample();
			m_pSampleMouseOver.LoadSound(mouseOver);
		}
	}
}
