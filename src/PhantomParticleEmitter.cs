/*
 * Start stamps the clock and clears old particles, Update drops dead particles and then emits
 * whole particles for the time elapsed inside the emission window, and Draw works out each
 * particle's look from its age alone. A particle stores only its birth values, so nothing is
 * stepped per frame and a late frame cannot throw its path off. Stop only halts emission, because
 * culling in Update still runs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Emits particles at emissionRate per second (at most emitterQuota alive) from a point (type 0),
/// a circle (1) or a rect (2) centred on emitterLocation, screen units; each moves under its
/// velocity and acceleration (per second), scales, turns, fades and changes colour over its
/// life (ms) and then dies. Particles are drawn from the texture of the prefab's renderer.
/// </summary>
public class PhantomParticleEmitter
{
	private class Particle
	{
		public float fBirthTime, fLife;
		public float x, y, xVel, yVel, xAccel, yAccel;
		public float fStartScale, fEndScale, fStartRotation, fRotateRate, fStartFade, fEndFade;
		public PhantomColor startColor, endColor;
		public int iFrame;
	}

	public GameObject particlePrefab;
	public string emitterName;
	public float particleWidthPixels, particleHeightPixels;
	public float emitterStartTime, emitterStartTimeOffset, emissionDuration, emissionRate;
	public PhantomPoint emitterLocation;
	public bool bEmitterActive;
	public float emitterQuota, lastEmissionTime;
	public int emitterType;
	public float emitterCircleRadius, emitterRectWidth, emitterRectHeight, emitterTolerance;
	public bool bAdditive, bReverse;
	public float particleLifetimeMin, particleLifetimeMax;
	public float xVelMin, xVelMax, xAccelMin, xAccelMax, yVelMin, yVelMax, yAccelMin, yAccelMax;
	public float startScaleMin, startScaleMax, endScaleMin, endScaleMax;
	public float startRotationMin, startRotationMax, rotateRateMin, rotateRateMax;
	public bool bMatchRotationToDirection;
	public float startFadeMin, startFadeMax, endFadeMin, endFadeMax;
	public PhantomColor startColorMin, startColorMax, endColorMin, endColorMax;
	public bool bAllParticlesUseSameColor, bWavy;
	public float amplitude, period;
	public bool bUseAngleSpread;
	public float velMin, velMax, angleDegrees, spreadDegrees, localAccelMin, localAccelMax, emitterRotateRate;
	public bool bUsesTilemap;
	public PhantomRect tilemapFrameSize;
	public int tilemapFrameCount;

	/// <summary>
	/// Set by Start and cleared by Stop; Update also needs bEmitterActive before it emits.
	/// </summary>
	private bool m_bRunning;
	private List<Particle> m_Particles = new List<Particle>();

	/// <summary>
	/// Starts emitting emitterStartTimeOffset ms from now, with no particles left from before.
	/// </summary>
	internal void Start()
	{
		emitterStartTime = PhantomUtil.PhantomGetTimeMS() + emitterStartTimeOffset;
		lastEmissionTime = emitterStartTime;
		m_Particles.Clear();
		m_bRunning = true;
	}

	/// <summary>
	/// No more particles are emitted; those alive play out their lives.
	/// </summary>
	internal void Stop()
	{
		m_bRunning = false;
	}

	internal void Update()
	{
		float now = PhantomUtil.PhantomGetTimeMS();
		// Culling comes before the emission gate, so particles still age out after Stop or once
		// the window has closed.
		m_Particles.RemoveAll(p => now - p.fBirthTime >= p.fLife);
		// Emission runs only for now in [emitterStartTime, emitterStartTime + emissionDuration),
		// in ms.
		if (!m_bRunning || !bEmitterActive || now < emitterStartTime || now >= emitterStartTime + emissionDuration)
			return;
		// At 30 per second with 50 ms since the last emission, this gives 1.5, which truncates to
		// 1. A rate of 0 gives 0, so nothing is emitted.
		int count = (int)((now - lastEmissionTime) * emissionRate / 1000f);
		if (count <= 0)
			return;
		// The clock moves by exactly count intervals (33.3 ms in the example above), not to now,
		// so the 16.7 ms left over carries into the next frame and the average rate holds.
		// Particles the quota turns away are not made up later.
		lastEmissionTime += count * 1000f / emissionRate;
		for (int i = 0; i < count && m_Particles.Count < emitterQuota; i++)
			m_Particles.Add(Emit(now));
	}

	private static float R(float min, float max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	private static PhantomColor Mix(PhantomColor a, PhantomColor b, float f)
	{
		return new PhantomColor(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
	}

	private Particle Emit(float now)
	{
		Particle p = new Particle();
		p.fBirthTime = now;
		p.fLife = R(particleLifetimeMin, particleLifetimeMax);
		p.x = emitterLocation.x;
		p.y = emitterLocation.y;
		if (emitterType == 1)
		{
			float a = R(0f, 2f * Mathf.PI);
			// Taking the square root of a uniform draw spreads points evenly over the disc's area
			// instead of bunching them at the centre.
			float r = emitterCircleRadius * (float)System.Math.Sqrt(R(0f, 1f));
			p.x += r * Mathf.Cos(a);
			p.y += r * Mathf.Sin(a);
		}
		else if (emitterType == 2)
		{
			p.x += R(-emitterRectWidth / 2f, emitterRectWidth / 2f);
			p.y += R(-emitterRectHeight / 2f, emitterRectHeight / 2f);
		}
		if (bUseAngleSpread)
		{
			// The result is in radians. With y pointing down, 90 degrees heads down the screen,
			// and a spread of 20 gives 80 to 100 degrees.
			float a = (angleDegrees + R(-spreadDegrees / 2f, spreadDegrees / 2f)) * Mathf.PI / 180f;
			float v = R(velMin, velMax);
			p.xVel = v * Mathf.Cos(a);
			p.yVel = v * Mathf.Sin(a);
		}
		else
		{
			p.xVel = R(xVelMin, xVelMax);
			p.yVel = R(yVelMin, yVelMax);
		}
		p.xAccel = R(xAccelMin, xAccelMax);
		p.yAccel = R(yAccelMin, yAccelMax);
		p.fStartScale = R(startScaleMin, startScaleMax);
		p.fEndScale = R(endScaleMin, endScaleMax);
		p.fStartRotation = R(startRotationMin, startRotationMax);
		p.fRotateRate = R(rotateRateMin, rotateRateMax);
		p.fStartFade = R(startFadeMin, startFadeMax);
		p.fEndFade = R(endFadeMin, endFadeMax);
		// One shade sets both the start and end colour, so they come from the same point in their
		// ranges. Same-colour mode uses 0, so every particle takes the Min colours.
		float shade = bAllParticlesUseSameColor ? 0f : R(0f, 1f);
		p.startColor = Mix(startColorMin, startColorMax, shade);
		p.endColor = Mix(endColorMin, endColorMax, shade);
		// The integer Range excludes its maximum, so the frame is 0 to tilemapFrameCount - 1.
		p.iFrame = bUsesTilemap ? UnityEngine.Random.Range(0, tilemapFrameCount) : 0;
		return p;
	}

	/// <summary>
	/// Draws each live particle where it is now, its fade times the sprite's.
	/// </summary>
	internal void Draw(RenderTransform spriteTransform)
	{
		Texture tex = null;
		if (particlePrefab != null && particlePrefab.renderer != null)
			tex = particlePrefab.renderer.material.mainTexture;
		float now = PhantomUtil.PhantomGetTimeMS();
		foreach (Particle p in m_Particles)
		{
			float age = now - p.fBirthTime;
			// f is the fraction of life used, from 0 to just under 1, and it drives scale, colour
			// and fade.
			float f = age / p.fLife;
			float s = age / 1000f;
			// s is the age in seconds, and the position is start + v·s + ½·a·s².
			float x = p.x + p.xVel * s + 0.5f * p.xAccel * s * s;
			float y = p.y + p.yVel * s + 0.5f * p.yAccel * s * s;
			if (bWavy && period > 0f)
				x += amplitude * Mathf.Sin(2f * Mathf.PI * age / period);
			float scale = p.fStartScale + (p.fEndScale - p.fStartScale) * f;
			float w = particleWidthPixels / DrawUtils.REFERENCE_WIDTH * scale;
			float h = particleHeightPixels / DrawUtils.REFERENCE_HEIGHT * scale;
			RenderTransform t = new RenderTransform();
			t.bAdditive = bAdditive;
			t.color = Mix(p.startColor, p.endColor, f);
			t.color.a *= (p.fStartFade + (p.fEndFade - p.fStartFade) * f) * spriteTransform.color.a;
			// The particle faces along its current velocity, v + a·s, converted to degrees.
			if (bMatchRotationToDirection)
				t.rotation = Mathf.Atan2(p.yVel + p.yAccel * s, p.xVel + p.xAccel * s) * 180f / Mathf.PI;
			else
				t.rotation = p.fStartRotation + p.fRotateRate * s;
			// Tile frames sit side by side, one frame width apart, starting at tilemapFrameSize.x.
			PhantomRect uv = bUsesTilemap ? new PhantomRect(tilemapFrameSize.x + p.iFrame * tilemapFrameSize.w, tilemapFrameSize.y, tilemapFrameSize.w, tilemapFrameSize.h) : new PhantomRect(0f, 0f, 1f, 1f);
			DrawUtils.DrawRect(tex, new PhantomRect(x - w / 2f, y - h / 2f, w, h), uv, t);
		}
	}
}
