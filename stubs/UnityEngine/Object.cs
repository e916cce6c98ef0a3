// Stand-in for UnityEngine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour):
// a plain stand-in for the engine, which is not available here. No renderer, no physics solver.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = ReferenceEquals(x, null) || x.destroyed;
			bool yNull = ReferenceEquals(y, null) || y.destroyed;
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !obj.destroyed && !Engine.destroyQueue.Contains(obj))
				Engine.destroyQueue.Add(obj);
		}

		public static Object Instantiate(Object original)
		{
			if (original is GameObject go)
				return Engine.Clone(go);
			if (original is Component c)
			{
				GameObject clone = Engine.Clone(c.gameObject);
				return clone.components[c.gameObject.components.IndexOf(c)];
			}
			return original.MemberwiseClone() as Object;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c) && !c.destroyed)
							return c;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform _transform;
		bool _active = true;

		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";

		internal GameObject(string name, params Type[] componentTypes)
		{
			this.name = name;
			_transform = new Transform();
			_transform._go = this;
			components.Add(_transform);
			Engine.objects.Add(this);
			foreach (Type t in componentTypes)
				AddComponent(t);
		}

		public Transform transform { get { return _transform; } }
		public bool activeSelf { get { return _active; } }
		internal bool activeInHierarchy
		{
			get { return _active && !destroyed && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (value == _active)
				return;
			_active = value;
			if (activeInHierarchy)
				Engine.Activated(this);
		}

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		internal Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }

		internal Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(_transform, found, true);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, List<T> found, bool self) where T : Component
		{
			if (!self && !t.gameObject.activeSelf)
				return;
			foreach (Component c in t.gameObject.components)
				if (c is T tc && !c.destroyed)
					found.Add(tc);
			foreach (Transform child in t.children)
				Collect(child, found, false);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c._go = this;
			components.Add(c);
			if (c is MonoBehaviour mb)
			{
				Engine.behaviours.Add(mb);
				if (Engine.loaded && activeInHierarchy)
					Engine.Awake(mb);
			}
			return c;
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// Any tag text is accepted and an unknown one gives null in this stub, unlike Unity,
			// which throws when the tag is not defined.
			foreach (GameObject go in Engine.objects)
				if (go.tag == tag && go.activeInHierarchy)
					return go;
			return null;
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
			// Every primitive gets a SphereCollider here and no MeshFilter; Unity gives each shape
			// its own collider kind, such as a BoxCollider for a cube, and adds a MeshFilter.
			go.AddComponent<SphereCollider>();
			return go;
		}

		internal void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true); }
	}

	public class Component : Object
	{
		internal GameObject _go;

		public GameObject gameObject { get { return _go; } }
		public Transform transform { get { return _go._transform; } }
		public override string name { get { return _go.name; } set { _go.name = value; } }
		public Renderer renderer { get { return _go.GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return _go.GetComponent<Rigidbody>(); } }
		public ParticleSystem particleSystem { get { return _go.GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() where T : Component { return _go.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return _go.GetComponentsInChildren<T>(); }
		internal void SendMessage(string methodName, object value) { _go.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitingOn;
		internal int resumeFrame;
		internal float resumeTime;
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The type passed in is not stored, so nothing is added because of it; in Unity the
		/// required component is added along with the one that needs it.
		/// </summary>
		public RequireComponent(Type requiredComponent) { }
	}
}
