/*
 * Fades one object's own material between its original color at full alpha and the same color at
 * zero alpha, using coroutines that step the color every frame. The isHidden flag starts true and
 * makes a fade toward the current state return at once, so FadeOut does nothing until FadeIn or
 * ShowInstantly has run. The shader switches to the transparent variant before fading out and back
 * to the opaque one only when fading in ends.
 */
using System.Collections;
using UnityEngine;

public class FadeAtomicBit : MonoBehaviour {
	private Color opaqueColor;
	private Color fadedColor;
	private bool isHidden = true;
	private Material myMat;

	private void Awake() {
		myMat = renderer.material;
		opaqueColor = fadedColor = myMat.GetColor ("_Color");
		opaqueColor.a = 1.0f;
		fadedColor.a = 0.0f;
	}

	/// <summary>
	/// renderer.material gave this object its own material copy, so it is destroyed here along with
	/// the object.
	/// </summary>
	private void OnDestroy() {
		Destroy (myMat);
	}

	public IEnumerator FadeAndDelete(float fadeTime) {
		yield return StartCoroutine (FadeOut (fadeTime));
		Destroy (gameObject);
	}

	public IEnumerator FadeOut(float fadeTime) {
		if (isHidden) {
			yield break;
		}

		float deltaTime = 0.0f;
		myMat.shader = Shader.Find ("Transparent/Specular");
		while(deltaTime < fadeTime){
			Color c = Color.Lerp(opaqueColor, fadedColor, deltaTime / fadeTime);
			myMat.SetColor("_Color", c);
			yield return null;
			deltaTime += Time.deltaTime;
		}
		isHidden = true;
		myMat.color = fadedColor;
	}

	public IEnumerator FadeIn(float fadeTime) {
		if (!isHidden) {
			yield break;
		}

		float deltaTime = 0.0f;
		while(deltaTime < fadeTime){
			Color c = Color.Lerp(fadedColor, opaqueColor, deltaTime / fadeTime);
			myMat.SetColor("_Color", c);
			yield return null;
			deltaTime += Time.deltaTime;
		}
		myMat.shader = Shader.Find ("Specular");
		isHidden = false;
		myMat.color = opaqueColor;
	}

	public void ShowInstantly() {
		myMat.SetColor ("_Color", opaqueColor);
		myMat.shader = Shader.Find ("Specular");
		isHidden = false;
	}

	public void HideInstantly() {
		isHidden = true;
		myMat.shader = Shader.Find ("Transparent/Specular");
		myMat.color = fadedColor;
	}
}
