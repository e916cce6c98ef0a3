/*
 * Blinks the object at startup by tweening its alpha to 0 and back to 1 three times, 0.75 s per
 * step.
 */
using UnityEngine;
using System.Collections;

public class FadeInFadeOut : MonoBehaviour
{
	void Start()
	{
		StartCoroutine(Fade());
	}

	IEnumerator Fade()
	{
		// One wait object serves all six pauses; its 0.75 s matches each tween's duration, so each
		// fade finishes before the next begins.
		WaitForSeconds waitTime = new WaitForSeconds(0.75f);

		TweenAlpha.Begin(gameObject, 0.75f, 0.0f);
		yield return waitTime;
		TweenAlpha.Begin(gameObject, 0.75f, 1.0f);
		yield return waitTime;
		
		TweenAlpha.Begin(gameObject, 0.75f, 0.0f);
		yield return waitTime;
		TweenAlpha.Begin(gameObject, 0.75f, 1.0f);
		yield return waitTime;
		
		TweenAlpha.Begin(gameObject, 0.75f, 0.0f);
		yield return waitTime;
		TweenAlpha.Begin(gameObject, 0.75f, 1.0f);
		yield return waitTime;
	}
}
