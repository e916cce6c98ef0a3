// Stand-in for the NGUI user-interface library (buttons, toggles, labels, sprites, tweens, event
// delegates, UICamera's last hit): a plain replacement written from its callers here, since the
// library is not served by any registry. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback callback;

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate d in list)
			if (d.callback == callback)
				return d;
		EventDelegate added = new EventDelegate { callback = callback };
		list.Add(added);
		return added;
	}

	internal static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray())
			d.callback();
	}
}

public class UIWidget : MonoBehaviour
{
	public Color color { get; set; } = Color.white;
}

public class UISprite : UIWidget { }

public class UILabel : UIWidget
{
	public string text { get; set; } = "";
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled { get; set; } = true;

	// UICamera sends OnClick to the object under the pointer.
	void OnClick()
	{
		if (isEnabled && enabled)
			EventDelegate.Execute(onClick);
	}
}

public class UIToggle : MonoBehaviour
{
	// Toggles sharing a group number above 0 act as radio buttons: one of them is on.
	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool _value;

	public bool value
	{
		get { return _value; }
		set
		{
			if (value == _value)
				return;
			_value = value;
			if (value && group != 0)
				foreach (GameObject go in Engine.objects.ToArray())
				{
					UIToggle other = go.GetComponent<UIToggle>();
					if (other != null && other != this && other.group == group)
						other.value = false;
				}
			EventDelegate.Execute(onChange);
		}
	}

	void OnClick()
	{
		if (enabled && !(group != 0 && _value))
			value = !value;
	}
}

public class UICamera : MonoBehaviour
{
	public static RaycastHit lastHit;
}

public class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;
	float factor;
	float startTime = -1f;

	internal virtual void Sample(float factor) { }

	public void ResetToBeginning()
	{
		factor = 0;
		startTime = -1f;
		Sample(0);
	}

	public void PlayForward() { enabled = true; }

	void Update()
	{
		if (startTime < 0)
			startTime = UnityEngine.Time.time + delay;
		if (UnityEngine.Time.time < startTime)
			return;
		factor = duration > 0 ? Mathf.Min(1f, factor + UnityEngine.Time.deltaTime / duration) : 1f;
		Sample(factor);
		if (factor >= 1f)
			enabled = false;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	internal override void Sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	// Fades the object's widget colour alpha, or its renderer's material colour without a widget.
	internal float alpha
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null)
				return w.color.a;
			return renderer != null ? renderer.material.color.a : 1f;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null)
			{
				Color c = w.color;
				c.a = value;
				w.color = c;
			}
			else if (renderer != null)
			{
				Color c = renderer.material.color;
				c.a = value;
				renderer.material.color = c;
			}
		}
	}

	internal override void Sample(float factor) { alpha = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>();
		if (tween == null)
			tween = go.AddComponent<TweenAlpha>();
		tween.from = tween.alpha;
		tween.to = alpha;
		tween.duration = duration;
		tween.ResetToBeginning();
		tween.PlayForward();
		return tween;
	}
}
