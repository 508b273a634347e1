// Stands in for the Unity engine: objects, components, game objects and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static void Destroy(Object o)
		{
			if (o == null)
				return;
			// Takes effect at once here; Unity destroys the object after the current frame's
			// update.
			o.destroyed = true;
			if (o is GameObject go)
			{
				Host.Objects.Remove(go);
				foreach (Component c in go.components)
					c.destroyed = true;
			}
		}

		public static implicit operator bool(Object o)
		{
			return o is not null && !o.destroyed;
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Camera camera { get { return gameObject.GetComponent<Camera>(); } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			Host.coroutines.Add(c);
			c.Step();
			return c;
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitFor;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		// One step, unless it still waits on a download or a nested coroutine.
		internal void Step()
		{
			if (done || (waitFor is WWW w && !w.isDone) || (waitFor is Coroutine c && !c.done))
				return;
			try
			{
				done = !routine.MoveNext();
				waitFor = done ? null : routine.Current;
			}
			catch (Exception e)
			{
				done = true;
				Debug.Log("Exception in coroutine: " + e);
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool active = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.Objects.Add(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public static GameObject Find(string name)
		{
			return Host.Objects.Find(o => o.active && o.name == name);
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			return c;
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
	}

	public class Camera : Behaviour { }

	public class Renderer : Component
	{
		Material m_material;
		public Material material
		{
			get { return m_material ??= new Material(); }
			set { m_material = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}
}
