/// <summary>
/// A set of particle emitters started, stopped, stepped and drawn together (by a PhantomSprite).
/// </summary>
public class PhantomParticleSystem
{
	public PhantomArrayList<PhantomParticleEmitter> emitters = new PhantomArrayList<PhantomParticleEmitter>();

	public void CreateEmitter()
	{
		emitters.Add(new PhantomParticleEmitter());
	}

	internal void Start()
	{
		for (int i = 0; i < emitters.Size(); i++)
			emitters[i].Start();
	}

	internal void Stop()
	{
		for (int i = 0; i < emitters.Size(); i++)
			emitters[i].Stop();
	}

	internal void Update()
	{
		for (int i = 0; i < emitters.Size(); i++)
			emitters[i].Update();
	}

	internal void Draw(RenderTransform t)
	{
		for (int i = 0; i < emitters.Size(); i++)
			emitters[i].Draw(t);
	}
}
