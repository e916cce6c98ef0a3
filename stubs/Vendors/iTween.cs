// Stand-in for the iTween tweening library: a plain replacement written from its callers here,
// since the library is not served by any registry. Each tween is a component on its target that
// takes the target to the value in the hash over "time" seconds, frame by frame.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Kind { Fade, Move, Rotate, Scale }

	Kind kind;
	Vector3 fromVector, toVector;
	float fromAlpha, toAlpha;
	float time, elapsed;
	bool linear, local;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	// A new tween of a kind replaces the one of that kind already running on the target.
	static iTween Launch(GameObject target, Hashtable args, Kind kind)
	{
		foreach (Component running in target.components)
			if (running is iTween old && old.kind == kind)
				Destroy(old);
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		tween.linear = (args["easetype"] as string) == "linear";
		tween.local = args["islocal"] is bool b && b;
		return tween;
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.Fade);
		tween.fromAlpha = target.renderer != null ? target.renderer.material.color.a : 1f;
		tween.toAlpha = System.Convert.ToSingle(args["alpha"]);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.Move);
		tween.fromVector = target.transform.position;
		tween.toVector = (Vector3)args["position"];
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.Rotate);
		tween.fromVector = tween.local ? target.transform.localEulerAngles : target.transform.eulerAngles;
		tween.toVector = tween.fromVector;
		if (args.ContainsKey("x")) tween.toVector.x = System.Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) tween.toVector.y = System.Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) tween.toVector.z = System.Convert.ToSingle(args["z"]);
		// Each angle turns the short way round.
		tween.toVector = tween.fromVector + new Vector3(Mathf.DeltaAngle(tween.fromVector.x, tween.toVector.x), Mathf.DeltaAngle(tween.fromVector.y, tween.toVector.y), Mathf.DeltaAngle(tween.fromVector.z, tween.toVector.z));
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.Scale);
		tween.fromVector = target.transform.localScale;
		tween.toVector = (Vector3)args["scale"];
	}

	// Places the target at once at that fraction of the way along the path's points.
	public static void PutOnPath(GameObject target, Vector3[] path, float percent)
	{
		float scaled = Mathf.Clamp01(percent) * (path.Length - 1);
		int i = System.Math.Min((int)scaled, path.Length - 2);
		target.transform.position = Vector3.Lerp(path[i], path[i + 1], scaled - i);
	}

	void Update()
	{
		elapsed += UnityEngine.Time.deltaTime;
		float t = time > 0 ? Mathf.Clamp01(elapsed / time) : 1f;
		// The default ease is easeOutExpo; it lands exactly on the target at the end.
		float eased = linear || t >= 1f ? t : 1f - Mathf.Pow(2f, -10f * t);
		switch (kind)
		{
			case Kind.Fade:
				if (renderer != null)
				{
					Color c = renderer.material.color;
					c.a = Mathf.Lerp(fromAlpha, toAlpha, eased);
					renderer.material.color = c;
				}
				break;
			case Kind.Move:
				transform.position = Vector3.Lerp(fromVector, toVector, eased);
				break;
			case Kind.Rotate:
				Vector3 angles = Vector3.Lerp(fromVector, toVector, eased);
				if (local)
					transform.localEulerAngles = angles;
				else
					transform.eulerAngles = angles;
				break;
			case Kind.Scale:
				transform.localScale = Vector3.Lerp(fromVector, toVector, eased);
				break;
		}
		if (t >= 1f)
			Destroy(this);
	}
}
