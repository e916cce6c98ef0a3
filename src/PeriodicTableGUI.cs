/*
 * Draws an immediate-mode Unity GUI panel near the lower-right corner where the user toggles
 * element groups and trends and sees a gradient bar with a value marker. Awake fetches
 * ManagePeriodicTable from the same GameObject. Every OnGUI pass then reads and writes that
 * component's public flags directly, so this panel keeps no copy of the state. Update recomputes
 * the panel position each frame from the screen size and ySub, which MinimizeMaximize tweens
 * toward 10 or 269. OnGUI draws a small header box, the backing box, the group list, the trend
 * list and the gradient, in that order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PeriodicTableGUI : MonoBehaviour {
	
	public GUISkin stdSkin;
	public GUISkin lowerRightSkin;
	public GUISkin masterSkin;
	
	public Texture2D gradientOn;
	public Texture2D gradientOff;
	public Texture2D indicator;
	
	public AnimationCurve moveOut;
	public AnimationCurve moveIn;
	
	public Vector2 offset;
	public Vector2 size;
	
	private ManagePeriodicTable managePeriodicTable;
	
	private void Awake () {
		// Expects ManagePeriodicTable on the same GameObject, since every drawing method reads and
		// writes its fields.
		managePeriodicTable = GetComponent<ManagePeriodicTable> ();
	}
	// Use this for initialization
	void Start () {
		// Puts the panel's right edge 8 pixels past the screen edge and its top 480 pixels above
		// the bottom. Update runs before the first OnGUI call and replaces this value.
		guiPosition = new Vector2(Screen.width - guiSize.x + 8, Screen.height -(guiSize.y - 10));
	}
	
	// Update is called once per frame
	void Update () {
		// Example: on a 1080-pixel-high screen with ySub 10 and selectedTrendHeight 30, y = 1080 -
		// 480 - 30 = 570. With ySub 269 it becomes 1080 - 221 - 30 = 829, which pushes most of the
		// panel below the screen.
		guiPosition = new Vector2(Screen.width - guiSize.x + 8, Screen.height -(guiSize.y - ySub) - selectedTrendHeight);
	}
	
	/// <summary>
	/// Extra lift subtracted from the panel's y in Update.
	/// </summary>
	float selectedTrendHeight = 30;
	
	Vector2 guiSize = new Vector2(214, 490);
	/// <summary>
	/// Off-screen starting value; Start and Update overwrite it before OnGUI first draws.
	/// </summary>
	Vector2 guiPosition = new Vector2(5000, 5000);
	/// <summary>
	/// Drawn height of both gradient textures, whatever their pixel height.
	/// </summary>
	public float gradientHeight = 467;
	/// <summary>
	/// Downward shift of the panel; a larger value moves it lower.
	/// </summary>
	public float ySub;
	
	/// <summary>
	/// Writes the same value into all eleven group flags; the All and None buttons call it.
	/// </summary>
	void SetAllGroups(bool state) {
		managePeriodicTable.showAlkaliMetal = state;
		managePeriodicTable.showAlkalineMetal = state;
		managePeriodicTable.showLanthanides = state;
		managePeriodicTable.showActinides = state;
		managePeriodicTable.showTransitionMetal = state;
		managePeriodicTable.showOtherMetal = state;
		managePeriodicTable.showMetalloid = state;
		managePeriodicTable.showNonMetal = state;
		managePeriodicTable.showHalogens = state;
		managePeriodicTable.showNobelGas = state;
		managePeriodicTable.showUnknowns = state;
	}
	
	void OnGUI() {
		
		
		Rect guiRect = new Rect(guiPosition.x, guiPosition.y, guiSize.x, guiSize.y);
		
		// A higher depth draws this GUI behind OnGUI scripts that use lower depth values.
		GUI.depth = 10;

		GUI.skin = masterSkin;
		// Header box sits 228 pixels right of the panel and 15 above it, and holds only a 3-pixel
		// space.
		GUILayout.BeginArea(new Rect(guiRect.x + 228, guiRect.y - 15, 170, 30), GUI.skin.GetStyle ("Box"));

		GUILayout.Space(3);
		
		GUILayout.EndArea();

		GUI.skin = lowerRightSkin;
		GUI.Box (guiRect, string.Empty );
		
		// GUI.skin stays set for the rest of this pass, so the lists and the gradient label use
		// stdSkin styles such as InsetBox and Header3.
		GUI.skin = stdSkin;
		DrawGroupButtons(guiRect);	
		
		DrawTrends(guiRect);
		
		// Drawn last so the marker and its label lie over the panel.
		DrawGradient(guiRect);
	}
	
	void DrawGradient(Rect guiRect) {


		// IsTrendSelected chooses the coloured or grey gradient, and the marker appears only with
		// the coloured one.
		if (managePeriodicTable.IsTrendSelected())
		{
			GUI.DrawTexture (new Rect(guiRect.x + 11, guiRect.y + 18, gradientOn.width, gradientHeight), gradientOn );
			
			if (managePeriodicTable.mouserOverBlock != null && managePeriodicTable.mouserOverBlock.percent >= 0)
			{
				// Percent 1 puts the marker at y offset 10 and percent 0 at 243, so higher values
				// sit higher. For example, 0.5 gives 243 - 116.5 = 126.5.
				float yPos = 243 - (managePeriodicTable.mouserOverBlock.percent * 233);
				GUI.DrawTexture (new Rect(guiRect.x - 5, guiRect.y + yPos, indicator.width, indicator.height), indicator);				
				
				string text = managePeriodicTable.mouserOverBlock.currentVal.ToString();
				// The label's width is measured so its right edge lines up with the marker's left
				// edge, 5 pixels left of the panel.
				Vector2 textSize = stdSkin.GetStyle("Header3").CalcSize(new GUIContent(text));
				GUI.Label (new Rect(guiRect.x - textSize.x - 5, guiRect.y + yPos - 2, textSize.x, textSize.y), text, "Header3");
			}
		}	
		else
		{
			GUI.DrawTexture (new Rect(guiRect.x + 11, guiRect.y + 18, gradientOff.width, gradientHeight), gradientOff );	
		}
	}
	
	void DrawGroupButtons(Rect guiRect) {
		// Area is placed relative to the panel, 32 across and 18 down, and is 163 by 243 pixels.
		GUILayout.BeginArea(new Rect(guiRect.x + 32, guiRect.y + 18, 163, 243), string.Empty, "InsetBox" );
		GUIStyle heading = new GUIStyle(GUI.skin.GetStyle("Header3"));
		
		GUILayout.Label ("Element Groups", heading);
		
		// Toggle returns the state after any click, so assigning it back writes the user's change
		// straight into ManagePeriodicTable.
		managePeriodicTable.showAlkaliMetal = GUILayout.Toggle(managePeriodicTable.showAlkaliMetal, "Alkali Metals");
		managePeriodicTable.showAlkalineMetal = GUILayout.Toggle(managePeriodicTable.showAlkalineMetal, "Alkaline Earth Metals");
		managePeriodicTable.showLanthanides = GUILayout.Toggle(managePeriodicTable.showLanthanides, "Lanthanides");
		managePeriodicTable.showActinides = GUILayout.Toggle(managePeriodicTable.showActinides, "Actinides");
		managePeriodicTable.showTransitionMetal = GUILayout.Toggle(managePeriodicTable.showTransitionMetal, "Transition Metals");
		managePeriodicTable.showOtherMetal = GUILayout.Toggle(managePeriodicTable.showOtherMetal, "Post-transition Metals");
		managePeriodicTable.showMetalloid = GUILayout.Toggle(managePeriodicTable.showMetalloid, "Metalloids");
		managePeriodicTable.showNonMetal = GUILayout.Toggle(managePeriodicTable.showNonMetal, "Other Non-Metals");
		managePeriodicTable.showHalogens = GUILayout.Toggle(managePeriodicTable.showHalogens, "Halogens");
		managePeriodicTable.showNobelGas = GUILayout.Toggle(managePeriodicTable.showNobelGas, "Noble Gas");
		managePeriodicTable.showUnknowns = GUILayout.Toggle(managePeriodicTable.showUnknowns, "Unknown Properties");
		// Pushes the All and None buttons to the bottom of the area.
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal ();
		// The toggles above are already drawn in this pass, so a button's effect shows in them on
		// the next GUI pass.
		if (GUILayout.Button ("All")) SetAllGroups (true);
		if (GUILayout.Button("None")) SetAllGroups(false);
		GUILayout.EndHorizontal ();
		
		GUILayout.EndArea();
	}
	
	void DrawTrends(Rect guiRect) {
		
		
		// Top offset 266 is the group area's bottom (18 + 243 = 261) plus a 5-pixel gap.
		GUILayout.BeginArea(new Rect(guiRect.x + 32, guiRect.y + 266, 163, 219), string.Empty, "InsetBox" );
		GUIStyle heading = new GUIStyle(GUI.skin.GetStyle("Header3"));
		GUILayout.Label ("Element Trends", heading);
		
		// The panel itself clears no other trend flag, so several toggles here can be on at once.
		managePeriodicTable.boilingPoint = GUILayout.Toggle(managePeriodicTable.boilingPoint, "Boiling Point");
		managePeriodicTable.meltingPoint = GUILayout.Toggle(managePeriodicTable.meltingPoint, "Melting Point");
		managePeriodicTable.electronAffinity = GUILayout.Toggle(managePeriodicTable.electronAffinity, "Electron Affinity");
		managePeriodicTable.electronegativity = GUILayout.Toggle(managePeriodicTable.electronegativity, "Electronegativity");
		managePeriodicTable.chemicalActivity = GUILayout.Toggle(managePeriodicTable.chemicalActivity, "Chemical Activity");
		managePeriodicTable.ionizationEnergy = GUILayout.Toggle(managePeriodicTable.ionizationEnergy, "Ionization Energy");
		managePeriodicTable.radius = GUILayout.Toggle(managePeriodicTable.radius, "Atomic Radius");
		managePeriodicTable.atomicNumber = GUILayout.Toggle(managePeriodicTable.atomicNumber, "Atomic Number");
		managePeriodicTable.numberOfValence = GUILayout.Toggle(managePeriodicTable.numberOfValence, "Valence Electron");
		managePeriodicTable.size = GUILayout.Toggle(managePeriodicTable.size, "Size");
		managePeriodicTable.atomicWeight = GUILayout.Toggle(managePeriodicTable.atomicWeight, "Atomic Weight");

		GUILayout.FlexibleSpace();	
		
		GUILayout.EndArea();
	}
	
	/// <summary>
	/// Tweens ySub over 0.25 seconds. It moves toward 269 when ySub is at or below 10, and toward
	/// 10 otherwise.
	/// </summary>
	IEnumerator MinimizeMaximize() 
	{
		float duration = 0.25f;
		float currentTime = 0;
		
		float startHeight = ySub;
		float endHeight;
		
		if (ySub <= 10)
		{
			endHeight = 269;
		}
		else
		{
			endHeight = 10;
		}
		
		while (currentTime <= duration)
		{
			// The loop stops once currentTime passes duration, so the last value inside the loop
			// can fall short of 1. The assignment after the loop snaps ySub to the target.
			float currentPercent = currentTime / duration;

			ySub = Mathf.Lerp(startHeight, endHeight, currentPercent);
			
			currentTime += Time.deltaTime;
			yield return null;
		}
		ySub = endHeight;
	}
}
