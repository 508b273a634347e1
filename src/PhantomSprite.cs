using System.Collections.Generic;

/// <summary>
/// A drawable (animation, tile map, texture or particle system) at a mid position, with a queue of
/// actions that run at their start times (ms on the game clock) as Update is called.
/// </summary>
public class PhantomSprite
{
	private enum SpriteActionTypes
	{
		START_ANIMATION,
		STOP_ANIMATION,
		MOVE,
		PARABOLA,
		ROTATION,
		FADE,
		VISIBLE,
		PLAY_SOUND
	}

	private class SpriteAction
	{
		public SpriteActionTypes eType;
		public float fStartTime;
		public float fDuration;
		public PhantomPoint from, to;
		public float fPower = 1f;
		public float fSkew;
		public float fFrom, fTo;
		public bool bVisible;
		public PhantomSample sample;
		public bool bStarted;
	}

	private AnimatingTileMap m_pAnimation;
	private PhantomTileMap m_pTileMap;
	private PhantomTexture m_pTexture;
	private PhantomParticleSystem m_pParticleSystem;
	private List<SpriteAction> m_Actions = new List<SpriteAction>();

	private PhantomPoint m_MidPosition;
	private int m_iCurrentTile;
	private float m_fFadeLevel = 1f;
	private float m_fRotation;
	private bool m_bVisible = true;
	private bool m_bHorizontalFlip;

	public PhantomSprite(AnimatingTileMap a)
	{
		m_pAnimation = a;
	}

	public PhantomSprite(PhantomTileMap t)
	{
		m_pTileMap = t;
	}

	public PhantomSprite(PhantomTexture t)
	{
		m_pTexture = t;
	}

	public PhantomSprite(PhantomParticleSystem p)
	{
		m_pParticleSystem = p;
	}

	/// <summary>
	/// Drops queued actions and makes the sprite visible, fully faded in and unrotated; the
	/// position and tile stay.
	/// </summary>
	public void Init()
	{
		m_Actions.Clear();
		m_fFadeLevel = 1f;
		m_fRotation = 0f;
		m_bVisible = true;
	}

	public void SetCurrentTile(int tile)
	{
		m_iCurrentTile = tile;
		if (m_pAnimation != null)
			m_pAnimation.SetCurrentFrame(tile);
	}

	public void SetMidPosition(float x, float y)
	{
		m_MidPosition.Init(x, y);
	}

	public void SetMidPosition(PhantomPoint p)
	{
		m_MidPosition = p;
	}

	public void SetFadeLevel(float level)
	{
		m_fFadeLevel = level;
	}

	public void SetHorizontalFlip(bool bFlip)
	{
		m_bHorizontalFlip = bFlip;
	}

	public void SetVisible(bool bVisible)
	{
		m_bVisible = bVisible;
	}

	private SpriteAction Queue(SpriteActionTypes eType, float startTime, float duration)
	{
		SpriteAction a = new SpriteAction();
		a.eType = eType;
		a.fStartTime = startTime;
		a.fDuration = duration;
		m_Actions.Add(a);
		return a;
	}

	public void QueueStartAnimation(float startTime)
	{
		Queue(SpriteActionTypes.START_ANIMATION, startTime, 0f);
	}

	public void QueueStopAnimation(float startTime)
	{
		Queue(SpriteActionTypes.STOP_ANIMATION, startTime, 0f);
	}

	public void QueueMove(float startTime, PhantomPoint from, PhantomPoint to, float duration)
	{
		SpriteAction a = Queue(SpriteActionTypes.MOVE, startTime, duration);
		a.from = from;
		a.to = to;
	}

	/// <summary>
	/// Moves from the position at queue time to to at speed screen units per second, progress
	/// following the curve (EXPONENTIAL: linear progress to the power given). Returns the
	/// duration in ms.
	/// </summary>
	public float QueueMoveAtSpeed(float startTime, PhantomPoint to, float speed, PhantomSpriteInterpolationCurveTypes curve, int power)
	{
		SpriteAction a = Queue(SpriteActionTypes.MOVE, startTime, Distance(m_MidPosition, to) / speed * 1000f);
		a.from = m_MidPosition;
		a.to = to;
		if (curve == PhantomSpriteInterpolationCurveTypes.EXPONENTIAL)
			a.fPower = power;
		return a.fDuration;
	}

	/// <summary>
	/// Moves from the position at queue time to to along a parabola whose middle is skew screen
	/// units below the straight line (negative: above), at speed screen units per second along
	/// that line. Returns the duration in ms.
	/// </summary>
	public float QueueSkewedParabolaAtSpeed(float startTime, PhantomPoint to, float skew, float speed)
	{
		SpriteAction a = Queue(SpriteActionTypes.PARABOLA, startTime, Distance(m_MidPosition, to) / speed * 1000f);
		a.from = m_MidPosition;
		a.to = to;
		a.fSkew = skew;
		return a.fDuration;
	}

	public void QueueRotation(float startTime, float duration, float fromDegrees, float toDegrees)
	{
		SpriteAction a = Queue(SpriteActionTypes.ROTATION, startTime, duration);
		a.fFrom = fromDegrees;
		a.fTo = toDegrees;
	}

	public void QueueVisible(float startTime, bool bVisible)
	{
		Queue(SpriteActionTypes.VISIBLE, startTime, 0f).bVisible = bVisible;
	}

	/// <summary>
	/// Fades from the level the sprite has when the action starts to level over duration ms.
	/// </summary>
	public void QueueFade(float startTime, float level, float duration)
	{
		Queue(SpriteActionTypes.FADE, startTime, duration).fTo = level;
	}

	public void QueuePlaySound(float startTime, PhantomSample sample)
	{
		Queue(SpriteActionTypes.PLAY_SOUND, startTime, 0f).sample = sample;
	}

	public void ClearActionsQueue()
	{
		m_Actions.Clear();
	}

	/// <summary>
	/// True once every queued action has run and an animation started by one has played out.
	/// </summary>
	public bool ActionsComplete()
	{
		return m_Actions.Count == 0 && (m_pAnimation == null || !m_pAnimation.IsAnimating());
	}

	/// <summary>
	/// Runs, in queue order, every action whose start time has come; an action with a duration is
	/// applied at its progress and leaves the queue when it has finished.
	/// </summary>
	public void Update()
	{
		float now = PhantomUtil.PhantomGetTimeMS();
		for (int i = 0; i < m_Actions.Count; i++)
		{
			SpriteAction a = m_Actions[i];
			if (now < a.fStartTime)
				continue;
			if (!a.bStarted && a.eType == SpriteActionTypes.FADE)
				a.fFrom = m_fFadeLevel;
			a.bStarted = true;
			float f = a.fDuration > 0f ? System.Math.Min(1f, (now - a.fStartTime) / a.fDuration) : 1f;
			Apply(a, f);
			if (f >= 1f)
				m_Actions.RemoveAt(i--);
		}
		if (m_pAnimation != null)
			m_pAnimation.Update();
		if (m_pParticleSystem != null)
			m_pParticleSystem.Update();
	}

	private void Apply(SpriteAction a, float f)
	{
		switch (a.eType)
		{
			case SpriteActionTypes.START_ANIMATION:
				if (m_pAnimation != null)
					m_pAnimation.StartAnimating();
				if (m_pParticleSystem != null)
					m_pParticleSystem.Start();
				break;
			case SpriteActionTypes.STOP_ANIMATION:
				if (m_pAnimation != null)
					m_pAnimation.StopAnimating();
				if (m_pParticleSystem != null)
					m_pParticleSystem.Stop();
				break;
			case SpriteActionTypes.MOVE:
				f = (float)System.Math.Pow(f, a.fPower);
				m_MidPosition.Init(a.from.x + (a.to.x - a.from.x) * f, a.from.y + (a.to.y - a.from.y) * f);
				break;
			case SpriteActionTypes.PARABOLA:
				m_MidPosition.Init(a.from.x + (a.to.x - a.from.x) * f, a.from.y + (a.to.y - a.from.y) * f + 4f * a.fSkew * f * (1f - f));
				break;
			case SpriteActionTypes.ROTATION:
				m_fRotation = a.fFrom + (a.fTo - a.fFrom) * f;
				break;
			case SpriteActionTypes.FADE:
				m_fFadeLevel = a.fFrom + (a.fTo - a.fFrom) * f;
				break;
			case SpriteActionTypes.VISIBLE:
				m_bVisible = a.bVisible;
				break;
			case SpriteActionTypes.PLAY_SOUND:
				a.sample.Play();
				break;
		}
	}

	private static float Distance(PhantomPoint a, PhantomPoint b)
	{
		return (float)System.Math.Sqrt((b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y));
	}

	public void Draw()
	{
		if (!m_bVisible)
			return;
		RenderTransform t = new RenderTransform();
		t.color.a = m_fFadeLevel;
		t.rotation = m_fRotation;
		t.bHorizontalFlip = m_bHorizontalFlip;
		if (m_pAnimation != null)
			m_pAnimation.DrawMid(m_MidPosition, t);
		else if (m_pTileMap != null)
			m_pTileMap.DrawMid(m_iCurrentTile, m_MidPosition, t);
		else if (m_pTexture != null)
			m_pTexture.DrawMid(m_MidPosition, t);
		else
			m_pParticleSystem.Draw(t);
	}
}
