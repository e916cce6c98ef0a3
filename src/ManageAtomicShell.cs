/*
 * Controls the colored shell drawn around the nucleus. It scales with atomic weight through
 * scaleCurve, turns to match the main camera, and recolors its material when the proton count
 * changes. IsSelected, IsNormal and IsHigh set the rim color and, unless a fade is already
 * running, start an eased half-second fade of the material's _Opacity value, tracked by
 * shellState. The shell stays hidden until the nucleus reports a nonzero proton count, and it also
 * reacts to the LoadSpecialModel notification.
 */
using System.Collections;
using UnityEngine;

public class ManageAtomicShell : MonoBehaviour
{
		public AnimationCurve scaleCurve;
		public float shellSize;
		
		private ManageNucleus myNucleus;
		private int _antomicNumber = 0;
		private Material myMat;
		
		private AnimationCurve fadeCurve;
		private float fadeTime = 0.5f;
		
		private enum ShellState
		{
				transitioning,
				transparent,
				opaque,
				high
		}
		
		private ShellState shellState = ShellState.opaque;
		
		private Color myColor;
		private Color[] clearPixels;
		private Texture2D myTex;
		private bool setup = false;
		
		public void IsSelected () {
				// myMat is set only once Start finds a ManageNucleus on the parent, so calls made
				// before that are ignored.
				if (myMat == null) {
						return;
				}
				
				myMat.SetColor ("_RimColor", myColor);
				
				if (shellState == ShellState.transitioning || shellState == ShellState.transparent) {
						return;
				}
				
				StartCoroutine (FadeToTransparent());
		}
		
		public void IsNormal () {
				if (myMat == null) {
						return;
				}
				myMat.SetColor ("_RimColor", myColor);
				
				if (shellState == ShellState.transitioning || shellState == ShellState.opaque) {
						return;
				}
				
				StartCoroutine (FadeToOpaque());
		}
		
		public void IsHigh() {
				if (myMat == null) {
						return;
				}
				// The rim becomes the complement of the element color in every channel, including
				// alpha: (1, 0.2, 0, 1) gives (0, 0.8, 1, 0).
				myMat.SetColor ("_RimColor", Color.white - myColor);
				
				// Same early-out as IsNormal, so IsHigh starts a fade only from the transparent
				// state.
				if (shellState == ShellState.transitioning || shellState == ShellState.opaque) {
						return;
				}
				
				StartCoroutine (FadeToOpaque());
		}
		
		private void OnDestroy() {
				Destroy (myTex);
				Destroy (myMat);
		}
		
		// Use this for initialization
		void Start () {
				myNucleus = transform.parent.GetComponent <ManageNucleus>();
				if (myNucleus == null) {
						return;
				}
				MeshRenderer mr = GetComponent <MeshRenderer>();
				myMat = mr.material;
				
				fadeCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
				myTex = new Texture2D (256, 256, TextureFormat.ARGB32, false);
				// A 256 by 256 texture cleared to fully transparent white is assigned here, and it
				// is cleared again each time the element changes.
				myMat.SetTexture ("_mainTexture", myTex);
				clearPixels = myTex.GetPixels();

				for (int i = 0; i < clearPixels.Length; i++) {
						clearPixels[i] = new Color(1.0f, 1.0f, 1.0f, 0f);
				}

				myTex.SetPixels (clearPixels);
				myTex.Apply ();

				NotificationCenter.DefaultCenter().AddObserver (this, "LoadSpecialModel");
		}

		private void LoadSpecialModel(Notification n) {
				if (!setup) {
						return;
				}

				string fileName = (string)n.data;
				// Only this file name does anything: if a periodic table is found and is not
				// shown, the periodic-table button notification is posted.
				if (fileName == "AtomicSandboxRoot") {					
						PeriodicTableManager periodicTable = FindObjectOfType(typeof(PeriodicTableManager)) as PeriodicTableManager;
						if(periodicTable != null && !periodicTable.IsShown()){
								NotificationCenter.DefaultCenter().PostNotification(this, "AtomSandbox_PeriodicTable_ButtonClicked");
						}
				}
		}

		// Update is called once per frame
		void Update () {
				if (myNucleus == null) {
						// Retries setup every frame until the parent carries a ManageNucleus.
						Start();
						return;
				}

				if (myNucleus.myElement == null) {
						return;
				}

				if (!setup) {
						// Until the first nonzero proton count the shell stays hidden; after that,
						// setup stays true and this check no longer runs.
						if (myNucleus.protonCount == 0) {
								renderer.enabled = false;
								return;
						}

						renderer.enabled = true;
						setup = true;
				}

				shellSize = scaleCurve.Evaluate ((float)myNucleus.atomicWeight);
				transform.localScale = Vector3.one * shellSize;
				transform.rotation = Camera.mainCamera.transform.rotation;

				// Recoloring happens only when the proton count differs from the one last applied,
				// which starts at 0.
				if (_antomicNumber != myNucleus.protonCount) {
						myColor = myNucleus.myElement.color;
						myMat.SetColor ("_RimColor", myColor);    
						myMat.SetColor ("_DiffuseColor", 0.5f * myColor);
						_antomicNumber = myNucleus.protonCount;
						
						myTex.SetPixels (clearPixels);
						myTex.Apply ();
						myMat.SetTexture ("_mainTexture", myTex);
				}
		}

		private IEnumerator FadeToOpaque() {
				shellState = ShellState.transitioning;

				// Fading back asks the nucleus to fade and remove its atomic bits before the
				// opacity change starts.
				myNucleus.FadeAndRemoveAtomicBits ();

				float passedTime = 0.0f;
				while (passedTime < fadeTime) {
						// Elapsed time is mapped through the ease-in-out curve, so the opacity
						// changes slowly at both ends of the 0.5 second fade.
						float val = fadeCurve.Evaluate (passedTime / fadeTime);
						float opacity = Mathf.Lerp (1.0f, 0.0f, val);
						myMat.SetFloat ("_Opacity", opacity);
						passedTime += Time.deltaTime;
						yield return null;
				}

				shellState = ShellState.opaque;
		}

		private IEnumerator FadeToTransparent() {
				shellState = ShellState.transitioning;

				float passedTime = 0.0f;
				while (passedTime < fadeTime) {
						float val = fadeCurve.Evaluate (passedTime / fadeTime);
						float opacity = Mathf.Lerp (0.0f, 1.0f, val);
						myMat.SetFloat ("_Opacity", opacity);
						passedTime += Time.deltaTime;
						yield return null;
				}

				shellState = ShellState.transparent;
		}
}
