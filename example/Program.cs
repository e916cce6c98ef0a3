// The start: does the engine's part. It builds the scene, runs frames at a fixed step and reads the
// user's input from standard input, one command a line, until the input ends.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// The scene is built, with every Awake run, before the first command is read; input ends when
	/// ReadLine returns null, and blank lines and lines starting with # are skipped.
	/// </summary>
	public static void Main()
	{
		// Invariant culture makes numbers parse and print the same on any machine, so 0.5 is never
		// read or shown as 0,5.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scene scene = new Scene();
		Console.WriteLine("Scene loaded. Commands: frames, send, notify, set, key, drag, hover, gui, show.");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
				continue;
			// A command that throws, say from a missing word or a number that does not parse, is
			// reported and the next line still runs.
			try
			{
				Run(scene, line.Trim());
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	public static void Run(Scene scene, string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// rest is every word after the second, joined by single spaces, or null when there are two
		// words or fewer.
		string rest = words.Length > 2 ? string.Join(" ", words.Skip(2)) : null;
		switch (words[0])
		{
			case "frames":
				scene.Frames(int.Parse(words[1]));
				break;
			case "send":
				// The third word names the message; the words after it form the argument, which is
				// null when there are none.
				Send(Find(scene, words[1]), words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
				break;
			case "notify":
				NotificationCenter.DefaultCenter().PostNotification(null, words[1], rest);
				break;
			case "set":
				Set(Find(scene, words[1]), words[2], string.Join(" ", words.Skip(3)));
				break;
			case "key":
				// "key 2" becomes Alpha2; the key counts as released only during the frame run
				// here, since each frame ends by clearing input.
				string key = words[1].StartsWith("Alpha") ? words[1] : "Alpha" + words[1];
				Input.keysUp.Add((KeyCode)Enum.Parse(typeof(KeyCode), key));
				scene.Frames(1);
				break;
			case "drag":
				// The press and both axis values are seen only in the first frame; the release
				// follows alone in the second.
				Input.mouseDown = true;
				Input.axes["Mouse X"] = float.Parse(words[1], CultureInfo.InvariantCulture);
				Input.axes["Mouse Y"] = float.Parse(words[2], CultureInfo.InvariantCulture);
				scene.Frames(1);
				Input.mouseUp = true;
				scene.Frames(1);
				break;
			case "hover":
				UICamera.lastHit = new RaycastHit { transform = words[1] == "-" ? null : Find(scene, words[1]).transform };
				break;
			case "gui":
				// The label is cut from the raw line rather than the split words, so its inner
				// spacing survives.
				GUI.clicks.Add(line.Substring(4).Trim());
				scene.Frames(1);
				break;
			case "show":
				// Any other name is rejoined from all later words, so "show Main Camera" works.
				if (words[1] == "gui")
					foreach (string drawn in GUI.lastPass)
						Console.WriteLine(drawn);
				else
					Show(Find(scene, string.Join(" ", words.Skip(1))));
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
	}

	static GameObject Find(Scene scene, string name)
	{
		GameObject go = scene.Get(name);
		if (go == null)
			throw new ArgumentException("no object named " + name);
		return go;
	}

	// What NGUI's click or the host's selection does: SendMessage, with the argument turned into
	// the type the receiving method takes.
	static void Send(GameObject go, string message, string arg)
	{
		object value = arg;
		if (arg != null)
		{
			// The first component method of that name taking one parameter sets the argument's
			// type, so an int parameter turns "3" into 3, and every receiver gets that value. With
			// no such method the string is sent as it is.
			MethodInfo target = go.components.OfType<MonoBehaviour>().Select(c => Engine.FindMethod(c.GetType(), message))
				.FirstOrDefault(m => m != null && m.GetParameters().Length == 1);
			if (target != null)
				value = Convert(arg, target.GetParameters()[0].ParameterType);
		}
		if (!Engine.Send(go, message, value, arg != null))
			Console.WriteLine("no receiver for " + message + " on " + go.name + (go.activeInHierarchy ? "" : " (inactive)"));
	}

	static void Set(GameObject go, string member, string value)
	{
		// member has the form Component.name, as in Rigidbody.isKinematic; without a dot Substring
		// throws.
		int dot = member.IndexOf('.');
		Component c = go.components.FirstOrDefault(x => x.GetType().Name == member.Substring(0, dot));
		if (c == null)
			throw new ArgumentException("no component " + member.Substring(0, dot) + " on " + go.name);
		string name = member.Substring(dot + 1);
		FieldInfo f = c.GetType().GetField(name);
		PropertyInfo p = c.GetType().GetProperty(name);
		if (f != null)
			f.SetValue(c, Convert(value, f.FieldType));
		else if (p != null && p.CanWrite)
			p.SetValue(c, Convert(value, p.PropertyType));
		else
			throw new ArgumentException("no public member " + name + " on " + c.GetType().Name);
	}

	/// <summary>
	/// Enum names match ignoring case. Vectors are comma-separated floats, so "1,2,3" gives
	/// Vector3(1,2,3) and a Vector2 uses the first two. Any other type except object goes through
	/// ChangeType.
	/// </summary>
	static object Convert(string value, Type type)
	{
		if (type.IsEnum)
			return Enum.Parse(type, value, true);
		if (type == typeof(Vector3) || type == typeof(Vector2))
		{
			float[] v = value.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
			return type == typeof(Vector2) ? (object)new Vector2(v[0], v[1]) : new Vector3(v[0], v[1], v[2]);
		}
		if (type == typeof(object))
			return value;
		return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	// The object's active state and transform, then each component's public fields and properties.
	static void Show(GameObject go)
	{
		Transform t = go.transform;
		// "(parent inactive)" appears only when the object itself is active but an ancestor is
		// not.
		Console.WriteLine(go.name + (go.activeSelf ? " active" : " inactive") + (go.activeInHierarchy || !go.activeSelf ? "" : " (parent inactive)")
			+ " parent=" + (t.parent == null ? "-" : t.parent.name) + " children=" + t.children.Count + " tag=" + go.tag + " layer=" + go.layer);
		Console.WriteLine("  Transform position=" + t.position + " localPosition=" + t.localPosition + " localScale=" + t.localScale + " eulerAngles=" + t.eulerAngles);
		foreach (Component c in go.components.Where(c => !(c is Transform)))
		{
			Console.Write("  " + c.GetType().Name);
			// sharedMaterial is read because reading material would give the renderer its own
			// copy.
			if (c is Renderer r)
				Console.Write(" enabled=" + r.enabled + " material=" + Describe(r.sharedMaterial));
			// The walk stops at the engine base classes, so only members declared by the concrete
			// type and the classes between it and those bases print, each once thanks to
			// DeclaredOnly.
			for (Type type = c.GetType(); type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour) && type != typeof(Renderer); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					Console.Write(" " + f.Name + "=" + Describe(f.GetValue(c)));
				foreach (PropertyInfo p in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					if (p.CanRead && p.GetIndexParameters().Length == 0)
					{
						object v;
						// A getter that throws prints its exception type instead of ending the
						// command.
						try { v = p.GetValue(c); }
						catch (TargetInvocationException e) { v = "(" + e.InnerException.GetType().Name + ")"; }
						Console.Write(" " + p.Name + "=" + Describe(v));
					}
			}
			if (c is Behaviour b)
				Console.Write(" enabled=" + b.enabled);
			Console.WriteLine();
		}
	}

	static string Describe(object v)
	{
		// o == null uses UnityEngine.Object's equality operator, which in Unity also treats
		// destroyed objects as null.
		if (v == null || (v is UnityEngine.Object o && o == null))
			return "null";
		if (v is Material m)
			return "{" + string.Join(", ", new[] { "_Color", "_RimColor", "_DiffuseColor" }.Select(k => k + " " + m.GetColor(k))) + ", _Opacity " + m.GetFloat("_Opacity") + ", shader " + (m.shader == null ? "-" : m.shader.name) + "}";
		if (v is UnityEngine.Object obj)
			return obj.name;
		if (v is string s)
			return "\"" + s + "\"";
		// Dictionaries are tested first since every IDictionary is also an ICollection.
		if (v is IDictionary d)
			return "[" + d.Count + " entries]";
		if (v is ICollection list)
			return "[" + list.Count + " items]";
		return System.Convert.ToString(v, CultureInfo.InvariantCulture);
	}
}
