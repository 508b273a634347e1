// Stands in for the Unity engine: assets (meshes, materials, textures, skins) only hold values; audio plays in game time.
using System;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Any name gives a shader here; Unity gives null for an unknown one.
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			triangles = new int[0];
		}

		// Nothing is lit here, so there are no normals to keep.
		public void RecalculateNormals()
		{
		}
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public int frequency;

		public AudioClip(string name, float length, int frequency = 44100)
		{
			this.name = name;
			this.length = length;
			this.frequency = frequency;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public float pan;
		bool running, paused;
		float pos, start, m_pitch = 1;

		float Raw { get { return running ? pos + (Time.time - start) * m_pitch : pos; } }
		float Length { get { return clip == null ? 0 : clip.length; } }

		public bool isPlaying { get { return running && (loop || Raw < Length); } }

		public float time
		{
			get
			{
				float t = Raw;
				if (loop && Length > 0)
					return t % Length;
				return t < Length ? t : 0;
			}
			set { pos = value; start = Time.time; }
		}

		public float pitch
		{
			get { return m_pitch; }
			set { pos = Raw; start = Time.time; m_pitch = value; }
		}

		public void Play()
		{
			if (clip == null)
				return;
			if (!paused)
				pos = 0;
			running = true;
			paused = false;
			start = Time.time;
		}

		public void Pause()
		{
			pos = time;
			running = false;
			paused = true;
		}

		public void Stop()
		{
			running = paused = false;
			pos = 0;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			// Never destroyed here; Unity removes this object once the clip ends.
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource s = go.AddComponent<AudioSource>();
			s.clip = clip;
			s.Play();
		}
	}

	public class GUIStyle
	{
		public string name;
	}

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles = new GUIStyle[0];
	}
}
