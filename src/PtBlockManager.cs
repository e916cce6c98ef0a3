/*
 * Controls one 3D block of the periodic table. Start makes per-block material copies, fills the
 * symbol, number and name text from ChemisrtyElements.elementLookup, and sets the block's depth
 * offset. Start reads atomicNumber only once, so it must be set before Start runs. Later, each
 * real change to percent or isEnabled runs HandleEnableState, which starts a SmoothChange
 * coroutine toward a target depth and colour. Blocks with atomicNumber zero or below become
 * label-only placeholders that ignore these changes.
 */
using UnityEngine;
using System.Collections;

public class PtBlockManager : MonoBehaviour {
	
	public Material symbolTextMaterial;
	
	private TextMesh symbolMesh;
	private TextMesh numberMesh;
	private TextMesh nameMesh;

	private Material blockMat;
	private Material faceMat;
	private Material textMat;

	private Transform faceFrame;
	
	//Used for the placeholder blocks that stand for the lanthanide and actinide rows
	private bool skipMe;
	
	PeriodicTableGUI ptGui;
	
	/// <summary>
	/// -1 means the block has no value for the current trend; while enabled it then eases to depth
	/// 0.5 in white.
	/// </summary>
	private float _percent = -1f;
	private bool _isEnabled = true;

	/// <summary>
	/// Extra depth at percent 1, so enabled blocks with a value range from 0.5 to 10.5 deep.
	/// </summary>
	private float maxHeight = 10f;
	
		
	private void Start () {
		ptGui = GetComponent<PeriodicTableGUI> ();
		faceFrame = transform.Find("FaceFrame");
		
		symbolMesh = faceFrame.Find("Symbol").GetComponent<TextMesh>();
		numberMesh = faceFrame.Find("Atomic Number").GetComponent<TextMesh>();
		nameMesh = faceFrame.Find("Name").GetComponent<TextMesh>();
		MeshRenderer mr;
		
		mr = GetComponent<MeshRenderer>();
		// The explicit copy lets this block recolour itself without touching other renderers that
		// use the original material.
		blockMat = new Material(mr.material);
		mr.material = blockMat;
		
		mr = faceFrame.FindChild("Face").GetComponent<MeshRenderer>();
		faceMat = new Material(mr.material);
		mr.material = faceMat;
		
		
		blockMat.color = Color.white;
		faceMat.color = Color.white;
		
		
		// The text is filled only here, so changing atomicNumber after Start leaves it unchanged.
		if (atomicNumber > 0)
		{
			mr = symbolMesh.transform.GetComponent<MeshRenderer>();
			textMat = new Material(mr.material);
			// One black text material is shared by the symbol, number and name of this block.
			textMat.shader = Shader.Find("GUI/3D Text Shader");
			textMat.color = Color.black;
			mr.material = textMat;

			symbolMesh.text = ChemisrtyElements.elementLookup[atomicNumber].elementSymbol;
			
			mr = numberMesh.transform.GetComponent<MeshRenderer>();
			mr.material = textMat;
			numberMesh.text = atomicNumber.ToString();
			
			mr = nameMesh.transform.GetComponent<MeshRenderer>();
			mr.material = textMat;
			nameMesh.text = ChemisrtyElements.elementLookup[atomicNumber].elementName;
		}
		else {		
			symbolMesh.gameObject.active = false;
			numberMesh.gameObject.active = false;
			
			mr = nameMesh.transform.GetComponent<MeshRenderer>();
			textMat = new Material(mr.material);
			textMat.shader = Shader.Find("GUI/3D Text Shader");
			textMat.color = Color.black;
			mr.material = textMat;
			// -1 is labelled 57-70; any other non-positive number is labelled 89-102.
			if (atomicNumber == -1) {
				nameMesh.text = "57-70";
			}
			else {
				nameMesh.text = "89-102";
			}
			
			Vector3 v = nameMesh.transform.localPosition;
			// The name is moved to y 0 because the symbol and number above and below it are
			// hidden.
			v.y = 0;
			nameMesh.transform.localPosition = v;
			// Makes HandleEnableState return early, so placeholders keep their depth and colour.
			skipMe = true;
		}
		
		
		Vector3 locPos = transform.localPosition;
		float locScale = transform.localScale.z;
		
		// z is set to minus half the depth; for example, depth 0.5 gives z -0.25. SmoothChange
		// keeps the same rule while it resizes.
		locPos.z = -0.5f * locScale;
		transform.localPosition = locPos;
	}

	public int atomicNumber { get; set; }
	public float currentVal { get; set; }
	public string currentUnit { get; set; }
	
	public float percent {
		get { return _percent; }
		set {
			// Assigning the same value again does nothing, so repeated per-frame assignments start
			// no new coroutine.
			if(value != _percent) {
				_percent = value;
				HandleEnableState();
			}
		}
	}
	
	public bool isEnabled {
		get { return _isEnabled; }
		set {
			if(value != _isEnabled) {
				_isEnabled = value;
				HandleEnableState();
			}
		}
	}
	
	/// <summary>
	/// Picks a target. Disabled gives depth 0.1 and dark grey. Enabled with no value gives 0.5 and
	/// white. Otherwise depth and colour scale with percent.
	/// </summary>
	private void HandleEnableState() {
		if(skipMe) {			
			return;
		}
		
		if(_isEnabled) {
			if(_percent < 0) {
				StartCoroutine(SmoothChange(0.5f, Color.white));
			}
			else {
				// Example: percent 0.5 gives depth 0.5 + 5 = 5.5 and the colour halfway from blue
				// to red.
				StartCoroutine(SmoothChange(0.5f + (_percent * maxHeight), Color.Lerp(Color.blue, Color.red, _percent)));
			}
		}
		else {
			StartCoroutine(SmoothChange (0.1f, new Color(0.25f, 0.25f, 0.25f, 1.0f)));
		}
	}
	
	private IEnumerator SmoothChange(float finalSize, Color finalColor) {
		// Eases over 0.75 seconds from the current depth and colour, so a change started
		// mid-animation continues from where the block is.
		AnimationCurve crv = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
		float duration = 0.75f;
		float timePassed = 0;
		
		Vector3 localPos = transform.localPosition;
		
		float intialSize = transform.localScale.z;

		Color initialColor = blockMat.color;
		
		while(timePassed < duration) {
			// Yields first, so the first step happens on the next frame with at least one
			// deltaTime of progress.
			yield return null;
			timePassed += Time.deltaTime;
			
			float val = crv.Evaluate(timePassed / duration);
			float currHeight = Mathf.Lerp(intialSize, finalSize, val);
			Color currColor = Color.Lerp(initialColor, finalColor, val);
			
			transform.localScale = new Vector3(1.32f, 1.32f, currHeight);
			
			localPos.z = -0.5f * currHeight;
			transform.localPosition = localPos;
			// The face frame sits half the depth plus 0.01 along transform.forward from the
			// block's position, so it follows the resizing block.
			faceFrame.position = ((0.5f * currHeight) + 0.01f) * transform.forward + transform.position;
			
			blockMat.color = currColor;
			faceMat.color = currColor;
		}
		
		// The loop can end just short of the target, so the final depth, position and colour are
		// written explicitly.
		transform.localScale = new Vector3(1.32f, 1.32f, finalSize);
	
		localPos.z = -0.5f * finalSize;
		transform.localPosition = localPos;
		faceFrame.position = ((0.5f * finalSize) + 0.01f) * transform.forward + transform.position;
		
		blockMat.color = finalColor;
		faceMat.color = finalColor;
	}
}
