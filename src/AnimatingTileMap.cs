/// <summary>
/// A static tile from one tile map and an animation of frames first..last from another, played at
/// fps on the game clock, looping or stopping on the last frame (which then stays shown).
/// </summary>
public class AnimatingTileMap
{
	private PhantomTileMap m_pStaticMap;
	private PhantomTileMap m_pAnimMap;
	private int m_iStaticTile;
	private int m_iFirstFrame;
	private int m_iLastFrame;
	private float m_fFPS;
	private bool m_bLoop;
	private bool m_bAnimating = false;
	private float m_fStartTime;
	private int m_iCurrentFrame;

	public AnimatingTileMap(PhantomTileMap staticMap, PhantomTileMap animMap, int staticTile, int firstFrame, int lastFrame, float fps)
	{
		m_pStaticMap = staticMap;
		m_pAnimMap = animMap;
		m_iStaticTile = staticTile;
		m_iFirstFrame = firstFrame;
		m_iLastFrame = lastFrame;
		m_fFPS = fps;
		m_bLoop = true;
		m_iCurrentFrame = firstFrame;
	}

	public AnimatingTileMap(PhantomTileMap animMap, int firstFrame, int lastFrame, float fps) : this(null, animMap, -1, firstFrame, lastFrame, fps)
	{
	}

	public AnimatingTileMap(PhantomTileMap animMap, int firstFrame, int lastFrame, float fps, bool bLoop) : this(null, animMap, -1, firstFrame, lastFrame, fps)
	{
		m_bLoop = bLoop;
	}

	/// <summary>
	/// The last three values are accepted and not used: every caller passes 0.
	/// </summary>
	public void SetPlaybackInfo(int firstFrame, int lastFrame, float fps, bool bLoop, int unused1, int unused2, int unused3)
	{
		m_iFirstFrame = firstFrame;
		m_iLastFrame = lastFrame;
		m_fFPS = fps;
		m_bLoop = bLoop;
		m_iCurrentFrame = firstFrame;
	}

	/// <summary>
	/// Plays from the first frame; a map with no animation frames does not animate.
	/// </summary>
	public void StartAnimating()
	{
		m_bAnimating = m_pAnimMap != null && m_iLastFrame >= m_iFirstFrame;
		m_fStartTime = PhantomUtil.PhantomGetTimeMS();
		m_iCurrentFrame = m_iFirstFrame;
	}

	public void StopAnimating()
	{
		m_bAnimating = false;
	}

	public bool IsAnimating()
	{
		return m_bAnimating;
	}

	/// <summary>
	/// Shows frame f (a tile number of the animation map); a running animation goes on from it.
	/// </summary>
	public void SetCurrentFrame(int f)
	{
		m_iCurrentFrame = f;
		m_fStartTime = PhantomUtil.PhantomGetTimeMS() - (f - m_iFirstFrame) * 1000f / m_fFPS;
	}

	/// <summary>
	/// Steps the frame to the one due now.
	/// </summary>
	public void Update()
	{
		if (!m_bAnimating)
			return;
		int frameCount = m_iLastFrame - m_iFirstFrame + 1;
		int framesIn = (int)((PhantomUtil.PhantomGetTimeMS() - m_fStartTime) * m_fFPS / 1000f);
		if (m_bLoop)
		{
			m_iCurrentFrame = m_iFirstFrame + framesIn % frameCount;
		}
		else if (framesIn >= frameCount)
		{
			m_iCurrentFrame = m_iLastFrame;
			m_bAnimating = false;
		}
		else
		{
			m_iCurrentFrame = m_iFirstFrame + framesIn;
		}
	}

	/// <summary>
	/// Draws the frame due now while animating, or when there is no static tile; otherwise the
	/// static tile.
	/// </summary>
	public void DrawMid(float x, float y, RenderTransform t)
	{
		Update();
		DrawMid(x, y, m_bAnimating || m_pStaticMap == null, t);
	}

	public void DrawMid(PhantomPoint p, RenderTransform t)
	{
		DrawMid(p.x, p.y, t);
	}

	/// <summary>
	/// bAnimate true draws the animation frame due now (the static tile when the map has no
	/// animation), false the static tile (the current frame when there is no static map).
	/// </summary>
	public void DrawMid(float x, float y, bool bAnimate, RenderTransform t)
	{
		Update();
		PhantomPoint p = new PhantomPoint(x, y);
		bool bUseAnim = m_pStaticMap == null || (bAnimate && m_pAnimMap != null && m_iLastFrame >= m_iFirstFrame);
		if (bUseAnim)
		{
			if (m_pAnimMap != null)
				m_pAnimMap.DrawMid(m_iCurrentFrame, p, t);
		}
		else
		{
			m_pStaticMap.DrawMid(m_iStaticTile, p, t);
		}
	}
}
