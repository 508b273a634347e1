// Stands in for the Unity engine: assets (meshes, materials, textures, skins) only hold values; audio plays in game time.
using System;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name)
		{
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
		public Vector3[] normals = new Vector3[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			triangles = new int[0];
			normals = new Vector3[0];
		}

		public void RecalculateNormals()
		{
			normals = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 a = vertices[triangles[i]], b = vertices[triangles[i + 1]], c = vertices[triangles[i + 2]];
				float ux = b.x - a.x, uy = b.y - a.y, uz = b.z - a.z, vx = c.x - a.x, vy = c.y - a.y, vz = c.z - a.z;
				Vector3 n = new Vector3(uy * vz - uz * vy, uz * vx - ux * vz, ux * vy - uy * vx);
				float l = (float)Math.Sqrt(n.x * n.x + n.y * n.y + n.z * n.z);
				if (l > 0)
					n = new Vector3(n.x / l, n.y / l, n.z / l);
				normals[triangles[i]] = normals[triangles[i + 1]] = normals[triangles[i + 2]] = n;
			}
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
