/*
 * Drives an NGUI version of the periodic table controls. Public click handlers flip flags on the
 * scene's ManagePeriodicTable and then repaint the check sprites. Update moves a value indicator
 * and shows or hides the coloured gradient. Start polls each frame until it finds a
 * ManagePeriodicTable, registers for the LoadSpecialModel notification, then after one second
 * plays each slide tween once. Check sprites change only inside UpdateGUI, so flags changed by
 * other code are not shown until one of these handlers runs.
 */
using UnityEngine;
using System.Collections;

public class PeriodicTableNGUI : MonoBehaviour {
	
	/// <summary>
	/// One check sprite per group flag; UpdateGUI paints each white when its flag is on and clear
	/// when it is off.
	/// </summary>
	public UISprite AlkaliMetalsCheck;
	public UISprite AlkalineEarthMetalsCheck;
	public UISprite LanthanidesCheck;
	public UISprite ActinidesCheck;
	public UISprite TransitionMetalsCheck;
	public UISprite PostTransitionMetalsCheck;
	public UISprite MetalloidsCheck;
	public UISprite OtherNonMetaloidsCheck;
	public UISprite HalogensCheck;
	public UISprite NobleGasCheck;
	public UISprite UnknownPropertiesCheck;
	
	/// <summary>
	/// Check sprites for the trend flags, painted the same way.
	/// </summary>
	public UISprite BoilingPointCheck;
	public UISprite MeltingPointCheck;
	public UISprite ElectronAffinityCheck;
	public UISprite ElectronegativityCheck;
	public UISprite ChemicalActivityCheck;
	public UISprite IonizationEnergyCheck;
	public UISprite AtomicRadiusCheck;
	public UISprite AtomicNumberCheck;
	public UISprite ValenceElectronCheck;
	public UISprite SizeCheck;
	public UISprite AtomicWeightCheck;
	
	/// <summary>
	/// Active only while ManagePeriodicTable reports a trend selected.
	/// </summary>
	public UISprite GradientOn;
	/// <summary>
	/// Moved up and down beside the gradient for the block under the mouse; IndicatorValue shows
	/// that block's value and unit.
	/// </summary>
	public UISprite Indicator;
	public UILabel IndicatorValue;
	
	/// <summary>
	/// Slide tweens for the two panels. The InOut handlers rewrite their endpoints before each
	/// play.
	/// </summary>
	public TweenPosition TweenGroups;
	public TweenPosition TweenTrends;
	
	/// <summary>
	/// Found by type anywhere in the scene, not on this GameObject. It stays null until the polling
	/// loop in Start succeeds.
	/// </summary>
	ManagePeriodicTable managePeriodicTable;
	
	IEnumerator Start() {
		// Polls once per frame, so this works even when ManagePeriodicTable appears after this
		// object starts. Polling continues for as long as none exists.
		while(managePeriodicTable == null) {
			managePeriodicTable = FindObjectOfType(typeof(ManagePeriodicTable)) as ManagePeriodicTable;
			yield return null;
		}
		
		// Registers this object under the name LoadSpecialModel, which matches the handler at the
		// end of the class.
		NotificationCenter.DefaultCenter().AddObserver(this, "LoadSpecialModel");
		
		// After a one-second pause each panel slides once from its false in/out state, so both
		// flags are true afterwards.
		yield return new WaitForSeconds(1f);
		ClickOnTrendsInOut();
		ClickOnGroupsInOut();
	}
	
	void Update() {
		
		// Nothing is shown during the frames that Start is still searching for managePeriodicTable.
		if(managePeriodicTable == null) {
			return;
		}
		
		// A percent below zero marks a block that has no value for the current trend, so the
		// indicator is hidden for it.
		if(managePeriodicTable.mouserOverBlock != null && managePeriodicTable.mouserOverBlock.percent >= 0) {
			Indicator.gameObject.SetActive(true);
			// Maps percent 0..1 to local y -250..254; for example, 0.5 gives 2.
			float yPos = -250.0f + (managePeriodicTable.mouserOverBlock.percent * 504.0f);
			Vector3 v = Indicator.transform.localPosition;
			Indicator.transform.localPosition = new Vector3(v.x, yPos, v.z);
			
			// Rebuilt every frame while a block with a value is under the mouse; value and unit
			// are joined by one space.
			IndicatorValue.text = managePeriodicTable.mouserOverBlock.currentVal.ToString() + " " + managePeriodicTable.mouserOverBlock.currentUnit;
		}
		else {
			Indicator.gameObject.SetActive(false);
		}
		
		// SetActive is called only when the state differs, so the gradient is not toggled every
		// frame.
		if(managePeriodicTable.IsTrendSelected() && !GradientOn.gameObject.activeSelf) {
			GradientOn.gameObject.SetActive(true);
		}
		else if(!managePeriodicTable.IsTrendSelected() && GradientOn.gameObject.activeSelf) {
			GradientOn.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// The in or out state belongs to this panel, so it starts over each time the scene loads.
	/// </summary>
	bool groupsIn = false;
	/// <summary>
	/// True after an odd number of ClickOnTrendsInOut calls and false after an even number.
	/// </summary>
	bool trendsIn = false;
	
	/// <summary>
	/// Repaints every check sprite from ManagePeriodicTable. Colouring a check clear hides it but
	/// leaves its object active. Each handler below calls this after changing flags.
	/// </summary>
	void UpdateGUI() {
		AlkaliMetalsCheck.color             = managePeriodicTable.showAlkaliMetal ? Color.white : Color.clear;
		AlkalineEarthMetalsCheck.color      = managePeriodicTable.showAlkalineMetal ? Color.white : Color.clear;
		LanthanidesCheck.color              = managePeriodicTable.showLanthanides ? Color.white : Color.clear;
		ActinidesCheck.color                = managePeriodicTable.showActinides ? Color.white : Color.clear;
		TransitionMetalsCheck.color         = managePeriodicTable.showTransitionMetal ? Color.white : Color.clear;
		PostTransitionMetalsCheck.color     = managePeriodicTable.showOtherMetal ? Color.white : Color.clear;
		MetalloidsCheck.color               = managePeriodicTable.showMetalloid ? Color.white : Color.clear;
		OtherNonMetaloidsCheck.color        = managePeriodicTable.showNonMetal ? Color.white : Color.clear;
		HalogensCheck.color                 = managePeriodicTable.showHalogens ? Color.white : Color.clear;
		NobleGasCheck.color                 = managePeriodicTable.showNobelGas ? Color.white : Color.clear;
		UnknownPropertiesCheck.color        = managePeriodicTable.showUnknowns ? Color.white : Color.clear;
		
		BoilingPointCheck.color			= managePeriodicTable.boilingPoint ? Color.white : Color.clear;
		MeltingPointCheck.color			= managePeriodicTable.meltingPoint ? Color.white : Color.clear;
		ElectronAffinityCheck.color		= managePeriodicTable.electronAffinity ? Color.white : Color.clear;
		ElectronegativityCheck.color		= managePeriodicTable.electronegativity ? Color.white : Color.clear;
		ChemicalActivityCheck.color		= managePeriodicTable.chemicalActivity ? Color.white : Color.clear;
		IonizationEnergyCheck.color		= managePeriodicTable.ionizationEnergy ? Color.white : Color.clear;
		AtomicRadiusCheck.color			= managePeriodicTable.radius ? Color.white : Color.clear;
		AtomicWeightCheck.color			= managePeriodicTable.atomicWeight ? Color.white : Color.clear;
		AtomicNumberCheck.color			= managePeriodicTable.atomicNumber ? Color.white : Color.clear;
		ValenceElectronCheck.color		= managePeriodicTable.numberOfValence ? Color.white : Color.clear;
		SizeCheck.color				= managePeriodicTable.size ? Color.white : Color.clear;
	}
	
	/// <summary>
	/// Each single-flag handler inverts one flag and then repaints, so two clicks return to the
	/// starting state.
	/// </summary>
	public void ClickOnAlkaliMetals() {
		managePeriodicTable.showAlkaliMetal = !managePeriodicTable.showAlkaliMetal;
		UpdateGUI();
	}
	
	public void ClickOnAlkalineEarthMetals() {
		managePeriodicTable.showAlkalineMetal = !managePeriodicTable.showAlkalineMetal;
		UpdateGUI();
	}
	
	public void ClickOnLanthanides() {
		managePeriodicTable.showLanthanides = !managePeriodicTable.showLanthanides;
		UpdateGUI();
	}
	
	public void ClickOnActinides() {
		managePeriodicTable.showActinides = !managePeriodicTable.showActinides;
		UpdateGUI();
	}
	
	public void ClickOnTransitionMetals() {
		managePeriodicTable.showTransitionMetal = !managePeriodicTable.showTransitionMetal;
		UpdateGUI();
	}
	
	public void ClickOnPostTransitionMetals() {
		// The post-transition button maps to showOtherMetal.
		managePeriodicTable.showOtherMetal = !managePeriodicTable.showOtherMetal;
		UpdateGUI();
	}
	
	public void ClickOnMetalloids() {
		managePeriodicTable.showMetalloid = !managePeriodicTable.showMetalloid;
		UpdateGUI();
	}
	
	public void ClickOnOtherNonMetals() {
		// Other Non-Metals maps to showNonMetal.
		managePeriodicTable.showNonMetal = !managePeriodicTable.showNonMetal;
		UpdateGUI();
	}
	
	public void ClickOnHalogens() {
		managePeriodicTable.showHalogens = !managePeriodicTable.showHalogens;
		UpdateGUI();
	}
	
	public void ClickOnNobleGas() {
		managePeriodicTable.showNobelGas = !managePeriodicTable.showNobelGas;
		UpdateGUI();
	}
	
	public void ClickOnUnknownProperties() {
		managePeriodicTable.showUnknowns = !managePeriodicTable.showUnknowns;
		UpdateGUI();
	}
	
	public void ClickOnBoilingPointCheck() {
		managePeriodicTable.boilingPoint = !managePeriodicTable.boilingPoint;
		UpdateGUI();
	}
	
	public void ClickOnMeltingPointCheck() {
		managePeriodicTable.meltingPoint = !managePeriodicTable.meltingPoint;
		UpdateGUI();
	}
	
	public void ClickOnElectronAffinityCheck() {
		managePeriodicTable.electronAffinity = !managePeriodicTable.electronAffinity;
		UpdateGUI();
	}
	
	public void ClickOnElectronegativityCheck() {
		managePeriodicTable.electronegativity = !managePeriodicTable.electronegativity;
		UpdateGUI();
	}
	
	public void ClickOnChemicalActivityCheck() {
		managePeriodicTable.chemicalActivity = !managePeriodicTable.chemicalActivity;
		UpdateGUI();
	}
	
	public void ClickOnIonizationEnergyCheck() {
		managePeriodicTable.ionizationEnergy = !managePeriodicTable.ionizationEnergy;
		UpdateGUI();
	}
	
	public void ClickOnAtomicRadiusCheck() {
		// Atomic Radius maps to radius.
		managePeriodicTable.radius = !managePeriodicTable.radius;
		UpdateGUI();
	}
	
	public void ClickOnAtomicNumberCheck() {
		managePeriodicTable.atomicNumber = !managePeriodicTable.atomicNumber;
		UpdateGUI();
	}
	
	public void ClickOnValenceElectronCheck() {
		// Valence Electron maps to numberOfValence.
		managePeriodicTable.numberOfValence = !managePeriodicTable.numberOfValence;
		UpdateGUI();
	}
	
	public void ClickOnSizeCheck() {
		managePeriodicTable.size = !managePeriodicTable.size;
		UpdateGUI();
	}
	
	public void ClickOnAtomicWeightCheck() {
		managePeriodicTable.atomicWeight = !managePeriodicTable.atomicWeight;
		UpdateGUI();
	}
	
	/// <summary>
	/// Sets all eleven group flags true and repaints once.
	/// </summary>
	public void ClickOnAllGroups() {
		managePeriodicTable.showAlkaliMetal = true;
		managePeriodicTable.showActinides = true;
		managePeriodicTable.showAlkalineMetal = true;
		managePeriodicTable.showHalogens = true;
		managePeriodicTable.showLanthanides = true;
		managePeriodicTable.showMetalloid = true;
		managePeriodicTable.showNobelGas = true;
		managePeriodicTable.showNonMetal = true;
		managePeriodicTable.showOtherMetal = true;
		managePeriodicTable.showTransitionMetal= true;
		managePeriodicTable.showUnknowns = true;
		UpdateGUI ();
	}
	
	/// <summary>
	/// Sets all eleven group flags false and repaints once.
	/// </summary>
	public void ClickOnNoGroups() {
		managePeriodicTable.showAlkaliMetal = false;
		managePeriodicTable.showActinides = false;
		managePeriodicTable.showAlkalineMetal = false;
		managePeriodicTable.showHalogens = false;
		managePeriodicTable.showLanthanides = false;
		managePeriodicTable.showMetalloid = false;
		managePeriodicTable.showNobelGas = false;
		managePeriodicTable.showNonMetal = false;
		managePeriodicTable.showOtherMetal = false;
		managePeriodicTable.showTransitionMetal = false;
		managePeriodicTable.showUnknowns = false;
		UpdateGUI ();
	}
	
	/// <summary>
	/// Clears all eleven trend flags and leaves the group flags as they are.
	/// </summary>
	public void ClickOnResetTrends() {
		managePeriodicTable.boilingPoint = false;
		managePeriodicTable.meltingPoint = false;
		managePeriodicTable.electronAffinity = false;
		managePeriodicTable.electronegativity = false;
		managePeriodicTable.chemicalActivity = false;
		managePeriodicTable.ionizationEnergy = false;
		managePeriodicTable.radius = false;
		managePeriodicTable.atomicNumber = false;
		managePeriodicTable.atomicWeight = false;
		managePeriodicTable.numberOfValence = false;
		managePeriodicTable.size = false;
		UpdateGUI();
	}
	
	/// <summary>
	/// The x endpoints swap depending on groupsIn, so each call slides the panel the opposite way
	/// from the last, with y fixed at 257. The first call, with groupsIn false, goes from x 115 to
	/// -109.
	/// </summary>
	public void ClickOnGroupsInOut() {
		if(groupsIn) {
			TweenGroups.from = new Vector3(-109, 257, 0);
			TweenGroups.to = new Vector3(115, 257, 0);
		}
		else {
			TweenGroups.to = new Vector3(-109, 257, 0);
			TweenGroups.from = new Vector3(115, 257, 0);
		}
		// ResetToBeginning returns the tween to its new start before PlayForward, so it replays
		// even after a finished play. Setting delay to 0 drops any start delay on the component.
		TweenGroups.ResetToBeginning();
		TweenGroups.delay = 0;
		TweenGroups.PlayForward();
		// Flipped after the tween starts, so the flag selects the direction of the next call.
		groupsIn = !groupsIn;
	}
	
	public void ClickOnTrendsInOut() {
		Debug.Log ("play trends");
		// Mirrors the group logic with x between 90 and -115. The first call, with trendsIn false,
		// slides from -115 to 90.
		if(trendsIn) {
			TweenTrends.from = new Vector3(90, 257, 0);
			TweenTrends.to = new Vector3(-115, 257, 0);
		}
		else {
			TweenTrends.to = new Vector3(90, 257, 0);
			TweenTrends.from = new Vector3(-115, 257, 0);
		}
		TweenTrends.ResetToBeginning();
		TweenTrends.delay = 0;
		TweenTrends.PlayForward();
		trendsIn = !trendsIn;
	}
	
	/// <summary>
	/// n.data is cast directly to string, so the payload must be a string or null. Null simply
	/// fails the comparison below.
	/// </summary>
	private void LoadSpecialModel(Notification n) {
		string data = (string)n.data;
		if(data == "PeriodicTable") {
			// Only the PeriodicTable payload acts: trends are cleared first, then all groups are
			// shown, and each call repaints the checks.
			ClickOnResetTrends();
			ClickOnAllGroups();
		}	
	}
}
