// Stand-in for the engine's player loop: the loaded scene's Awakes, then each frame Start, Update,
// coroutines, OnPreCull, OnGUI and the deferred Destroy; messages sent by name; Instantiate.
// A plain stand-in for the engine, which is not available here. Time, Input, Screen, Application,
// Debug and Resources live here too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<string> errors = new List<string>();
		internal static bool loaded;
		internal static int frameCount;

		// Forgets the previous scene and every piece of engine state kept in statics.
		internal static void Reset()
		{
			objects.Clear();
			behaviours.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			errors.Clear();
			loaded = false;
			frameCount = 0;
			Time.deltaTime = 0;
			Time.time = 0;
			Input.Clear();
			GUI.Reset();
			NotificationCenter.defaultCenter = null;
			UICamera.lastHit = new RaycastHit();
		}

		// What is built before this call is the loaded scene: its Awakes run in build order.
		internal static void LoadScene()
		{
			loaded = true;
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy)
					Awake(mb);
		}

		internal static void Awake(MonoBehaviour mb)
		{
			mb.awoken = true;
			Invoke(mb, "Awake");
		}

		internal static void Activated(GameObject go)
		{
			if (!loaded)
				return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed)
					Awake(mb);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf)
					Activated(child.gameObject);
		}

		static bool Runs(MonoBehaviour mb)
		{
			return mb.awoken && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		internal static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			frameCount++;
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (Runs(mb) && !mb.started)
				{
					mb.started = true;
					Invoke(mb, "Start");
				}
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (Runs(mb) && mb.started)
					Invoke(mb, "Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && Ready(c))
					Step(c);
			coroutines.RemoveAll(c => c.done);
			foreach (GameObject go in objects.ToArray())
			{
				Camera cam = go.GetComponent<Camera>();
				if (cam != null && cam.enabled && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour mb && Runs(mb) && mb.started)
							Invoke(mb, "OnPreCull");
			}
			GUI.BeginPass();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (Runs(mb) && mb.started)
					Invoke(mb, "OnGUI");
			GUI.EndPass();
			while (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue)
					DestroyNow(o);
			}
			Input.Clear();
		}

		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
					{
						found = m;
						break;
					}
			methodCache[key] = found;
			return found;
		}

		// Calls a message method by name, private ones included; an IEnumerator result runs as a
		// coroutine. An exception is logged and the frame goes on, as in the engine.
		internal static bool Invoke(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null)
				return false;
			try
			{
				object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { arg } : null);
				if (result is IEnumerator routine)
					StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				LogException(mb.GetType().Name + "." + name, e.InnerException);
			}
			return true;
		}

		internal static void LogException(string where, Exception e)
		{
			string text = e.GetType().Name + " in " + where + ": " + e.Message;
			errors.Add(text);
			Console.WriteLine(text);
		}

		// Messages are not delivered to inactive objects, as in the engine.
		internal static bool Send(GameObject go, string name, object arg, bool hasArg)
		{
			if (go == null || !go.activeInHierarchy)
				return false;
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed)
					received |= Invoke(mb, name, arg);
			return received;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.routine = routine;
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static bool Ready(Coroutine c)
		{
			if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
			{
				c.done = true;
				return false;
			}
			if (c.waitingOn is Coroutine inner)
				return inner.done;
			return frameCount >= c.resumeFrame && Time.time + 0.0001f >= c.resumeTime;
		}

		// Runs the routine to its next yield.
		static void Step(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(c.owner.GetType().Name + " coroutine", e);
				more = false;
			}
			if (!more)
			{
				c.done = true;
				return;
			}
			object current = c.routine.Current;
			c.waitingOn = current;
			c.resumeFrame = frameCount + 1;
			c.resumeTime = current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> made = new List<Component>();
			GameObject clone = CloneTree(original, null, map, made);
			foreach (Component c in made)
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(c, Remap(f.GetValue(c), map));
			clone.SetActive(true);
			if (loaded)
				Activated(clone);
			return clone;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map, List<Component> made)
		{
			GameObject go = new GameObject(original.name);
			go.layer = original.layer;
			go.tag = original.tag;
			go.SetActive(original.activeSelf);
			map[original] = go;
			map[original.transform] = go.transform;
			go.transform._parent = parent;
			if (parent != null)
				parent.children.Add(go.transform);
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localRotation = original.transform.localRotation;
			go.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy._go = go;
				// The engine copies a script's serialized (public) fields and an engine
				// component's whole state; private script state starts fresh.
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				{
					bool engineType = t.Assembly == typeof(Engine).Assembly;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if ((f.IsPublic || engineType) && t != typeof(MonoBehaviour))
							f.SetValue(copy, f.GetValue(c));
				}
				// A clone's renderer starts on the original's material as a shared one.
				if (copy is Renderer renderer)
					renderer.instanced = false;
				go.components.Add(copy);
				if (copy is MonoBehaviour mb)
					behaviours.Add(mb);
				map[c] = copy;
				made.Add(copy);
			}
			foreach (Transform child in original.transform.children)
				CloneTree(child.gameObject, go.transform, map, made);
			return go;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object mapped;
			if (value is Object o && map.TryGetValue(o, out mapped))
				return mapped;
			if (value is Array array && !array.GetType().GetElementType().IsValueType)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed)
				return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray())
					DestroyNow(c);
				if (go.transform._parent != null)
					go.transform._parent.children.Remove(go.transform);
				go.transform.destroyed = true;
				objects.Remove(go);
			}
			else if (o is Transform)
				return;
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.awoken)
						Invoke(mb, "OnDestroy");
					behaviours.Remove(mb);
				}
				c.gameObject.components.Remove(c);
			}
			o.destroyed = true;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Here time is an internal field, so scripts cannot read Time.time, which Unity exposes
		/// publicly.
		/// </summary>
		internal static float time;
	}

	/// <summary>
	/// Only the three digit keys exist, with Unity's values; other key names fail to parse here.
	/// </summary>
	public enum KeyCode
	{
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51
	}

	// Set by the start for one frame.
	public static class Input
	{
		internal static bool mouseDown, mouseHeld, mouseUp;
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

		internal static void Clear()
		{
			mouseDown = mouseUp = false;
			axes.Clear();
			keysUp.Clear();
		}

		public static float GetAxis(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		/// <summary>
		/// Only button 0 is ever reported here; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1024 by 768 here; Unity reports the actual screen or window size.
		/// </summary>
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;
	}

	public static class Application
	{
		public static string dataPath { get; internal set; } = ".";
	}

	public static class Debug
	{
		/// <summary>
		/// Writes to standard output; Unity sends the message to its console and log.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Resources
	{
		// Reads a PNG under Application.dataPath/Resources; rows are turned so that row 0 is the
		// bottom, as the engine keeps them.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(Application.dataPath, "Resources", path + ".png");
			// Only Texture2D loads here, from a PNG on disk, and any other type gives null; Unity
			// loads any asset type from the project's Resources folders.
			if (systemTypeInstance != typeof(Texture2D) || !File.Exists(file))
				return null;
			StbImageSharp.ImageResult image;
			using (FileStream stream = File.OpenRead(file))
				image = StbImageSharp.ImageResult.FromStream(stream, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			Texture2D tex = new Texture2D(image.Width, image.Height, TextureFormat.ARGB32, false);
			tex.name = path;
			for (int y = 0; y < image.Height; y++)
				for (int x = 0; x < image.Width; x++)
				{
					int i = ((image.Height - 1 - y) * image.Width + x) * 4;
					tex.SetPixel(x, y, new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f));
				}
			return tex;
		}
	}
}
