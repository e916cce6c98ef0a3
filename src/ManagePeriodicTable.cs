/*
 * Builds an interactive periodic table in Unity and recolors or hides its blocks on request. Awake
 * loads TableBlock records (atomic number, local position, name) from the XML in dataFile, spawns
 * one PtBlockManager per record, and maps each instance to its record in blockDict. The show*
 * category properties enable or disable blocks through UpdateShownGroups. The trend properties act
 * as a single-choice toggle that goes through UpdateTrends into one Show* method, which scales an
 * element property to a percent on each block. ReadTxtFile and SerializeDataFile turn
 * tab-separated text into the XML layout the loader reads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public class ManagePeriodicTable : MonoBehaviour {

	/// <summary>
	/// Parsed as XML by DesearlizeData in Awake; ReadTxtFile instead reads the same field as
	/// tab-separated text.
	/// </summary>
	public TextAsset dataFile;
	/// <summary>
	/// Cloned once per TableBlock; its atomicNumber, isEnabled, percent, currentVal and currentUnit
	/// are the values this class drives.
	/// </summary>
	public PtBlockManager ptBlockPrefab;
	
	/// <summary>
	/// Records loaded from dataFile and replaced wholesale by DesearlizeData; the Show* methods
	/// scan this list for each trend's minimum and maximum.
	/// </summary>
	List<TableBlock> blocks = new List<TableBlock> ();
	/// <summary>
	/// Maps each spawned block instance to the record it was built from. It is filled only in
	/// Awake, and group and trend updates write only to its keys.
	/// </summary>
	Dictionary<PtBlockManager, TableBlock>  blockDict = new Dictionary<PtBlockManager, TableBlock> ();
	
	/// <summary>
	/// Block under the last UI hit, refreshed by Update only while a trend is selected; with no
	/// trend it keeps whatever value it last had.
	/// </summary>
	public PtBlockManager mouserOverBlock{ get; set; }
	
	//Manage Block Types
	bool _showAlkaliMetal = true;
	/// <summary>
	/// All category flags start true, so no group is filtered out until a setter clears one.
	/// </summary>
	bool _showAlkalineMetal = true;
	bool _showLanthanides = true;
	bool _showActinides = true;
	bool _showTransitionMetal = true;
	bool _showOtherMetal = true;
	bool _showMetalloid = true;
	bool _showNonMetal = true;
	bool _showHalogens = true;
	bool _showNobelGas = true;
	bool _showUnknowns = true;
	
	public bool showAlkaliMetal {
		get { return _showAlkaliMetal; }
		// Assigning the current value is ignored, so UpdateShownGroups runs only on a real change;
		// every category setter below follows this pattern.
		set { if (value != _showAlkaliMetal) {
						_showAlkaliMetal = value;
						UpdateShownGroups();
				}
				}
	}

	public bool showAlkalineMetal {
		get { return _showAlkalineMetal; }
		set { if (value != _showAlkalineMetal) {
				_showAlkalineMetal = value;
				UpdateShownGroups();
		}
		}
	}
		
	public bool showLanthanides {
		get { return _showLanthanides; }
		set { if (value != _showLanthanides) {
				_showLanthanides = value;
				UpdateShownGroups();
		}
		}
	}
	
	public bool showActinides {
		get { return _showActinides; }
		set { if (value != _showActinides) {
				_showActinides = value;
				UpdateShownGroups();
		}
		}
	}
	
	public bool showTransitionMetal {
		get { return _showTransitionMetal; }
		set { if (value != _showTransitionMetal) {
				_showTransitionMetal = value;
				UpdateShownGroups();
		}
		}
	}
		
	public bool showOtherMetal {
		get { return _showOtherMetal; }
		set { if (value != _showOtherMetal) {
				_showOtherMetal = value;
				UpdateShownGroups();
		}
		}
	}

	public bool showMetalloid {
		get { return _showMetalloid; }
		set { if (value != _showMetalloid) {
				_showMetalloid = value;
				UpdateShownGroups();
		}
		}
	}
	
	public bool showNonMetal {
		get { return _showNonMetal; }
		set { if (value != _showNonMetal) {
				_showNonMetal = value;
				UpdateShownGroups();
		}
		}
	}
	
	public bool showHalogens {
		get { return _showHalogens; }
		set { if (value != _showHalogens) {
				_showHalogens = value;
				UpdateShownGroups();
		}
		}
	}
	
	public bool showNobelGas {
		get { return _showNobelGas; }
		set { if (value != _showNobelGas) {
				_showNobelGas = value;
				UpdateShownGroups();
		}
		}
	}
	
	public bool showUnknowns {
		get { return _showUnknowns; }
		set { if (value != _showUnknowns) {
				_showUnknowns = value;
				UpdateShownGroups();
		}
		}
	}
	
	//Manage Trends
	enum ShownTrend {
		/// <summary>
		/// none is the first member and therefore the enum default, which is why showTrend starts
		/// with no trend selected.
		/// </summary>
		none,
		chemicalActivity,
		size,
		numberOfValence,
		atomicNumber,
		radius,
		ionizationEnergy,
		electronNegativity,
		electronAffinity,
		meltingpoint,
		boilingPoint,
		atomicWeight
		}
	
	/// <summary>
	/// Trend currently drawn, or none; UpdateTrends compares each clicked trend with it to choose
	/// between switching and clearing.
	/// </summary>
	ShownTrend showTrend;
	
	/// <summary>
	/// Backing flags for the trend properties. UpdateTrends clears all of them and the chosen Show*
	/// method sets its own back, so at most one is true at a time.
	/// </summary>
	bool _chemicalActivity;
	bool _size;
	bool _numberOfValence;
	bool _atomicNumber;
	bool _atomicWeight;
	bool _radius;
	bool _ionizationEnergy;
	bool _electronegativity;
	bool _electronAffinity;
	bool _meltingPoint;
	bool _boilingPoint;
	
	public bool chemicalActivity {
		get { return _chemicalActivity; }
		// Works as a radio toggle: with boilingPoint active, setting this true clears
		// boilingPoint's flag and draws chemical activity. Setting it false afterwards passes the
		// same trend to UpdateTrends, which clears the display. Setting an already-false flag to
		// false does nothing. The other trend setters behave the same way.
		set { if (value != _chemicalActivity) {
						_chemicalActivity = value;
						UpdateTrends(ShownTrend.chemicalActivity);
				}
				}
	}
	
	public bool size {
		get { return _size; }
		set { if (value != _size) {
				_size = value;
				UpdateTrends(ShownTrend.size);
		}
		}
	}
	
	public bool numberOfValence {
		get { return _numberOfValence; }
		set { if (value != _numberOfValence) {
				_numberOfValence = value;
				UpdateTrends(ShownTrend.numberOfValence);
		}
		}
	}
	
	public bool atomicNumber {
		get { return _atomicNumber; }
		set { if (value != _atomicNumber) {
				_atomicNumber = value;
				UpdateTrends(ShownTrend.atomicNumber);
		}
		}
	}
	
	public bool atomicWeight {
		get { return _atomicWeight; }
		set { if (value != _atomicWeight) {
				_atomicWeight = value;
				UpdateTrends(ShownTrend.atomicWeight);
		}
		}
	}
	
	public bool radius {
		get { return _radius; }
		set { if (value != _radius) {
				_radius = value;
				UpdateTrends(ShownTrend.radius);
		}
		}
	}
	
	public bool ionizationEnergy {
		get { return _ionizationEnergy; }
		set { if (value != _ionizationEnergy) {
				_ionizationEnergy = value;
				UpdateTrends(ShownTrend.ionizationEnergy);
		}
		}
	}
	
	public bool electronegativity {
		get { return _electronegativity; }
		set { if (value != _electronegativity) {
				_electronegativity = value;
				UpdateTrends(ShownTrend.electronNegativity);
		}
		}
	}
	
	public bool electronAffinity {
		get { return _electronAffinity; }
		set { if (value != _electronAffinity) {
				_electronAffinity = value;
				UpdateTrends(ShownTrend.electronAffinity);
		}
		}
	}
	
	public bool meltingPoint {
		get { return _meltingPoint; }
		set { if (value != _meltingPoint) {
				_meltingPoint = value;
				UpdateTrends(ShownTrend.meltingpoint);
		}
		}
	}
	
	public bool boilingPoint {
		get { return _boilingPoint; }
		set { if (value != _boilingPoint) {
				_boilingPoint = value;
				UpdateTrends(ShownTrend.boilingPoint);
		}
		}
	}
	
	/// <summary>
	/// Update uses this to skip hover tracking when no trend is drawn.
	/// </summary>
	public bool IsTrendSelected() {
		if (showTrend == ShownTrend.none) {
			return false;
		}
		return true;
	}
	
	void Update() {
		if (!IsTrendSelected()) {
			return;
		}
		// GetComponent yields null when the hit object has no PtBlockManager, so hovering a
		// non-block also clears mouserOverBlock.
		if (UICamera.lastHit.transform != null) {
			mouserOverBlock = UICamera.lastHit.transform.GetComponent<PtBlockManager> ();
		} else {
			mouserOverBlock = null;
		}
	}

	/// <summary>
	/// Recomputes isEnabled for every spawned block from the eleven category flags, using the
	/// record's atomic number to look up the element's category booleans.
	/// </summary>
	void UpdateShownGroups (){
		foreach(PtBlockManager block in blockDict.Keys){
			TableBlock tableBlock = blockDict[block];
			// A negative atomic number means the record has no element entry, so the block is
			// skipped and its enabled state is left unchanged.
			if(tableBlock.atomicNumber < 0)
				continue;
			// The flags are ORed together: an element flagged in two categories stays enabled
			// while either category is shown. An element flagged in none of them is disabled.
			bool value = false;
			ChemisrtyElements.Element element = ChemisrtyElements.elementLookup [tableBlock.atomicNumber];
			
			if(_showAlkaliMetal && element.isAlkaliMetal)
				value = true;
			if(_showAlkalineMetal && element.isAlkalineMetal)
				value = true;
			if(_showLanthanides && element.isLanthanide)
				value = true;
			if(_showActinides && element.isActinides)
				value = true;
			if(_showTransitionMetal && element.isTransitionMetal)
				value = true;
			if(_showOtherMetal && element.isOtherMetal)
				value = true;
			if(_showMetalloid && element.isMetalloid)
				value = true;
			if(_showNonMetal && element.isNonMetal)
				value = true;
			if(_showHalogens && element.isHalogen)
				value = true;
			if(_showNobelGas && element.isNobelGas)
				value = true;
			if(_showUnknowns && element.isUnknown)
				value = true;	
			block.isEnabled = value;
		}
	}
	
	/// <summary>
	/// Handles a change to any trend property by either clearing the active trend or drawing the
	/// clicked one.
	/// </summary>
	void UpdateTrends (ShownTrend clickedTrend){
		// Every flag is cleared before the comparison. Both the toggle-off path and the switch
		// path then leave the right flags: none, or only the one the Show* method sets.
		_boilingPoint = false;
		_meltingPoint = false;
		_electronAffinity = false;
		_electronegativity = false;
		_chemicalActivity = false;
		_ionizationEnergy = false;
		_radius = false;
		_atomicNumber = false;
		_numberOfValence = false;
		_size = false;
		_atomicWeight = false;

		// Clicking the active trend turns it off. Every key block, including those with negative
		// atomic numbers, gets percent -1, the same value used for missing data.
		if(clickedTrend == showTrend){
			showTrend = ShownTrend.none;
			foreach(PtBlockManager block in blockDict.Keys){
				block.percent = -1f;
			}
			return;
		}
			
		// Each Show* method sets its own flag back to true; none has no case and draws nothing.
		switch(clickedTrend){
			case ShownTrend.boilingPoint :
				ShowBoiling();
				break;
			case ShownTrend.meltingpoint :
				ShowMelting();
				break;
			case ShownTrend.electronAffinity :
				ShowElectronAffinity();
				break;
			case ShownTrend.electronNegativity :
				ShowElectronNegativity();
				break;
			case ShownTrend.chemicalActivity :
				ShowChemicalActivity();
				break;
			case ShownTrend.ionizationEnergy :
				ShowIonizationEnergy();
				break;
			case ShownTrend.radius :
				ShowRadius();
				break;
			case ShownTrend.atomicNumber :
				ShowAtomicNumber();
				break;
			case ShownTrend.numberOfValence :
				ShowValence();
				break;
			case ShownTrend.size :
				ShowSize();
				break;
			case ShownTrend.atomicWeight :
				ShowWeight();
				break;
		}
		// Stored after drawing, so the next change to the same property compares equal and toggles
		// the trend off.
		showTrend = clickedTrend;
	}
	
	/// <summary>
	/// Two passes: first find the range of the element values over all records, then write each
	/// block's position in that range as percent. The other Show* methods repeat this pattern with
	/// a different element field and unit.
	/// </summary>
	void ShowBoiling(){
		_boilingPoint = true;
		// Seeding min and max from the first valid value, not from 0, keeps a range such as
		// 100..500 from being stretched down to 0.
		bool isFirst = true;
		float minValue = 0f;
		float maxValue = 0f;
		foreach(TableBlock block in blocks){
			if(block.atomicNumber < 0)
				continue;
			float val = ChemisrtyElements.elementLookup[block.atomicNumber].boilingPoint;
			// Negative values mark missing data; they are left out of the range and later get
			// percent -1.
			if(val < 0)
				continue;
			if(isFirst) {
				minValue = val;
				maxValue = val;
				isFirst = false;
				continue;
			}
			minValue = Mathf.Min(minValue, val);
			maxValue = Mathf.Max(maxValue, val);
		}
		
		// Second pass over the spawned blocks rather than the records, since the blocks are what
		// display the result.
		foreach(PtBlockManager block in blockDict.Keys){
			TableBlock tableBlock = blockDict[block];
			if(tableBlock.atomicNumber < 0)
				continue;
			float val = ChemisrtyElements.elementLookup[tableBlock.atomicNumber].boilingPoint;
			if(val < 0) {
				block.percent = -1f;
			} else {
				// Linear scaling: with min 20 and max 420, a value of 220 gives (220-20)/400 =
				// 0.5, the minimum gives 0 and the maximum gives 1.
				block.percent = (val - minValue) / (maxValue - minValue);
				block.currentVal = val;
				// currentVal and currentUnit are set only for blocks with data; blocks given -1
				// keep whatever value and unit they had before.
				block.currentUnit = "K";
			}
		}
	}
	
	/// <summary>
	/// Same two-pass scaling as ShowBoiling, over chemicalActivity, with an empty unit.
	/// </summary>
	void ShowChemicalActivity(){
		_chemicalActivity = true;
		bool isFirst = true;
		float minValue = 0f;
		float maxValue = 0f;
		foreach(TableBlock block in blocks){
			if(block.atomicNumber < 0)
				continue;
			float val = ChemisrtyElements.elementLookup[block.atomicNumber].chemicalActivity;
			if(val < 0)
				continue;
			if(isFirst) {
				minValue = val;
				maxValue = val;
				isFirst = false;
				continue;
			}
			minValue = Mathf.Min(minValue, val);
			maxValue = Mathf.Max(maxValue, val);
		}
		
		foreach(PtBlockManager block in blockDict.Keys){
			TableBlock tableBlock = blockDict[block];
			if(tableBlock.atomicNumber < 0)
				continue;
			float val = ChemisrtyElements.elementLookup[tableBlock.atomicNumber].chemicalActivity;
			if(val < 0) {
				block.percent = -1f;
			} else {
				block.percent = (val - minValue) / (maxValue - minValue);
				block.currentVal = val;
				block.currentUnit = "";
			}
		}
	}
	
	/// <summary>
	/// Same two-pass scaling over meltingPoint, in kelvin.
	/// </summary>
	void ShowMelting(){
		_meltingPoint = true;
		bool isFirst = true;
		float minValue = 0f;
		float maxValue = 0f;
		foreach(TableBlock block in blocks){
			if(block.atomicNumber < 0)
				continue;
			float val = ChemisrtyElements.elementLookup[block.atomicNumber].meltingPoint;
			if(val < 0)
				continue;
			if(isFirst) {
				minValue = val;
				maxValue = val;
				isFirst = false;
				continue;
			}
			minValue = Mathf.Min(minValue, val);
			maxValue = Mathf.Max(maxValue, val);
		}
		
		foreach(PtBlockManager block in blockDict.Keys){
			TableBlock tableBlock = blockDict[block];
			if(tableBlock.atomicNumber < 0)
				continue;
			float val = ChemisrtyElements.elementLookup[tableBlock.atomicNumber].meltingPoint;
			if(val < 0) {
				block.percent = -1f;
			} else {
				block.currentVal = val;
				block.percent = (val - minValue) / (maxValue - minValue);
				block.currentUnit = "K";
			}
		}
	}
	
	/// <summary>
	/// Same two-pass scaling over electronAffinity; any element stored with a negative affinity
	/// counts as missing here.
	/// </summary>
	void ShowElectronAffinity(){
		_electronAffinity = true;
		bool isFirst = true;
		float minValue = 0f;
		float maxValue = 0f;
		foreach(TableBlock block in blocks){
			if(block.atomicNumber < 0)
				continue;
			float val = ChemisrtyElements.elementLookup[block.atomicNumber].electronAffinity;
			if(val < 0)
				continue;
			if(isFirst) {
				minValue = val;
				maxValue = val;
				isFirst = false;
				continue;
			}
			minValue = Mathf.Min(minValue, val);
			maxValue = Mathf.Max(maxValue, val);
		}
		
		foreach(PtBlockManager block in blockDict.Keys){
			TableBlock tableBlock = blockDict[block];
			if(tableBlock.atomicNumber < 0)
				continue;
			float val = ChemisrtyElements.elementLookup[tableBlock.atomicNumber].electronAffinity;
			if(val < 0) {
				block.percent = -1f;
			} else {
				block.currentVal = val;
				block.percent = (val - minValue) / (maxValue - minValue);
				block.currentUnit = "kJ/mol";
			}
		}
	}
	
	/// <summary>
	/// Same two-pass scaling over electronegativity, labelled on the Pauling scale.
	/// </summary>
	void ShowElectronNegativity(){
		_electronegativity = true;
		bool isFirst = true;
		float minValue = 0f;
		float maxValue = 0f;
		foreach(TableBlock block in blocks){
			if(block.atomicNumber < 0)
				continue;
			float val = ChemisrtyElements.elementLookup[block.atomicNumber].electronegativity;
			if(val < 0)
				continue;
			if(isFirst) {
				minValue = val;
				maxValue = val;
				isFirst = false;
				continue;
			}
			minValue = Mathf.Min(minValue, val);
			maxValue = Mathf.Max(maxValue, val);
		}
		
		foreach(PtBlockManager block in blockDict.Keys){
			TableBlock tableBlock = blockDict[block];
			if(tableBlock.atomicNumber < 0)
				continue;
			float val = ChemisrtyElements.elementLookup[tableBlock.atomicNumber].electronegativity;
			if(val < 0) {
				block.percent = -1f;
			} else {
				block.currentVal = val;
				block.percent = (val - minValue) / (maxValue - minValue);
				block.currentUnit = "Pauling scale";
			}
		}
	}
	
	/// <summary>
	/// Same two-pass scaling over ionizationEnergy, in kJ/mol.
	/// </summary>
	void ShowIonizationEnergy(){
		_ionizationEnergy = true;
		bool isFirst = true;
		float minValue = 0f;
		float maxValue = 0f;
		foreach(TableBlock block in blocks){
			if(block.atomicNumber < 0)
				continue;
			float val = ChemisrtyElements.elementLookup[block.atomicNumber].ionizationEnergy;
			if(val < 0)
				continue;
			if(isFirst) {
				minValue = val;
				maxValue = val;
				isFirst = false;
				continue;
			}
			minValue = Mathf.Min(minValue, val);
			maxValue = Mathf.Max(maxValue, val);
		}
		
		foreach(PtBlockManager block in blockDict.Keys){
			TableBlock tableBlock = blockDict[block];
			if(tableBlock.atomicNumber < 0)
				continue;
			float val = ChemisrtyElements.elementLookup[tableBlock.atomicNumber].ionizationEnergy;
			if(val < 0) {
				block.percent = -1f;
			} else {
				block.percent = (val - minValue) / (maxValue - minValue);
				block.currentVal = val;
				block.currentUnit = "kJ/mol";
			}
		}
	}
	
	/// <summary>
	/// Same two-pass scaling over radius; the unit is given as a character escape.
	/// </summary>
	void ShowRadius(){
		_radius = true;
		bool isFirst = true;
		float minValue = 0f;
		float maxValue = 0f;
		foreach(TableBlock block in blocks){
			if(block.atomicNumber < 0)
				continue;
			float val = ChemisrtyElements.elementLookup[block.atomicNumber].radius;
			if(val < 0)
				continue;
			if(isFirst) {
				minValue = val;
				maxValue = val;
				isFirst = false;
				continue;
			}
			minValue = Mathf.Min(minValue, val);
			maxValue = Mathf.Max(maxValue, val);
		}
		
		foreach(PtBlockManager block in blockDict.Keys){
			TableBlock tableBlock = blockDict[block];
			if(tableBlock.atomicNumber < 0)
				continue;
			float val = ChemisrtyElements.elementLookup[tableBlock.atomicNumber].radius;
			if(val < 0) {
				block.percent = -1f;
			} else {
				block.percent = (val - minValue) / (maxValue - minValue);
				block.currentVal = val;
				block.currentUnit = "\x00C5";
			}
		}
	}
	
	/// <summary>
	/// Same two-pass scaling over the element's atomic number, converted to float, so heavier
	/// elements sit nearer 1.
	/// </summary>
	void ShowAtomicNumber(){
		_atomicNumber = true;
		bool isFirst = true;
		float minValue = 0f;
		float maxValue = 0f;
		foreach(TableBlock block in blocks){
			if(block.atomicNumber < 0)
				continue;
			float val = ChemisrtyElements.elementLookup[block.atomicNumber].atomicNumber;
			if(val < 0)
				continue;
			if(isFirst) {
				minValue = val;
				maxValue = val;
				isFirst = false;
				continue;
			}
			minValue = Mathf.Min(minValue, val);
			maxValue = Mathf.Max(maxValue, val);
		}
		
		foreach(PtBlockManager block in blockDict.Keys){
			TableBlock tableBlock = blockDict[block];
			if(tableBlock.atomicNumber < 0)
				continue;
			float val = ChemisrtyElements.elementLookup[tableBlock.atomicNumber].atomicNumber;
			if(val < 0) {
				block.percent = -1f;
			} else {
				block.percent = (val - minValue) / (maxValue - minValue);
				block.currentVal = val;
				block.currentUnit = "";
			}
		}
	}
	
	/// <summary>
	/// Same two-pass scaling over numberOfValence, with an empty unit.
	/// </summary>
	void ShowValence(){
		_numberOfValence = true;
		bool isFirst = true;
		float minValue = 0f;
		float maxValue = 0f;
		foreach(TableBlock block in blocks){
			if(block.atomicNumber < 0)
				continue;
			float val = ChemisrtyElements.elementLookup[block.atomicNumber].numberOfValence;
			if(val < 0)
				continue;
			if(isFirst) {
				minValue = val;
				maxValue = val;
				isFirst = false;
				continue;
			}
			minValue = Mathf.Min(minValue, val);
			maxValue = Mathf.Max(maxValue, val);
		}
		
		foreach(PtBlockManager block in blockDict.Keys){
			TableBlock tableBlock = blockDict[block];
			if(tableBlock.atomicNumber < 0)
				continue;
			float val = ChemisrtyElements.elementLookup[tableBlock.atomicNumber].numberOfValence;
			if(val < 0) {
				block.percent = -1f;
			} else {
				block.percent = (val - minValue) / (maxValue - minValue);
				block.currentVal = val;
				block.currentUnit = "";
			}
		}
	}
	
	/// <summary>
	/// Same two-pass scaling over size, with an empty unit.
	/// </summary>
	void ShowSize(){
		_size = true;
		bool isFirst = true;
		float minValue = 0f;
		float maxValue = 0f;
		foreach(TableBlock block in blocks){
			if(block.atomicNumber < 0)
				continue;
			float val = ChemisrtyElements.elementLookup[block.atomicNumber].size;
			if(val < 0)
				continue;
			if(isFirst) {
				minValue = val;
				maxValue = val;
				isFirst = false;
				continue;
			}
			minValue = Mathf.Min(minValue, val);
			maxValue = Mathf.Max(maxValue, val);
		}
		
		foreach(PtBlockManager block in blockDict.Keys){
			TableBlock tableBlock = blockDict[block];
			if(tableBlock.atomicNumber < 0)
				continue;
			float val = ChemisrtyElements.elementLookup[tableBlock.atomicNumber].size;
			if(val < 0) {
				block.percent = -1f;
			} else {
				block.percent = (val - minValue) / (maxValue - minValue);
				block.currentVal = val;
				block.currentUnit = "";
			}
		}
	}
	
	/// <summary>
	/// Same two-pass scaling over atomicWeight, in u.
	/// </summary>
	void ShowWeight(){
		_atomicWeight = true;
		bool isFirst = true;
		float minValue = 0f;
		float maxValue = 0f;
		foreach(TableBlock block in blocks){
			if(block.atomicNumber < 0)
				continue;
			float val = ChemisrtyElements.elementLookup[block.atomicNumber].atomicWeight;
			if(val < 0)
				continue;
			if(isFirst) {
				minValue = val;
				maxValue = val;
				isFirst = false;
				continue;
			}
			minValue = Mathf.Min(minValue, val);
			maxValue = Mathf.Max(maxValue, val);
		}
		
		foreach(PtBlockManager block in blockDict.Keys){
			TableBlock tableBlock = blockDict[block];
			if(tableBlock.atomicNumber < 0)
				continue;
			float val = ChemisrtyElements.elementLookup[tableBlock.atomicNumber].atomicWeight;
			if(val < 0) {
				block.percent = -1f;
			} else {
				block.percent = (val - minValue) / (maxValue - minValue);
				block.currentVal = val;
				block.currentUnit = "u";
			}
		}
	}
		
	/// <summary>
	/// Loading must come first because the spawn loop iterates the list it fills; if
	/// deserialization throws, no blocks are created.
	/// </summary>
	void Awake () {
		DesearlizeData ();
		foreach (TableBlock block in blocks) {
			PtBlockManager ptBlock = (PtBlockManager) Instantiate (ptBlockPrefab);
			// Parenting before setting localPosition makes the stored position relative to this
			// object, so moving the table moves every block.
			ptBlock.transform.parent = transform;
			ptBlock.transform.localPosition = block.position;
			blockDict.Add (ptBlock, block);
			// The block gets its atomic number here; UpdateShownGroups and the Show* methods read
			// it back through blockDict.
			ptBlock.atomicNumber = block.atomicNumber;
			ptBlock.gameObject.name = block.name;
		}
	}

	/// <summary>
	/// Reads dataFile as tab-separated text, one block per line, and writes the result as XML
	/// through SerializeDataFile.
	/// </summary>
	void ReadTxtFile() {
		using (StringReader reader = new StringReader(dataFile.text))
		{
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				// Column 0 holds the atomic number and column 10 holds the position as
				// comma-separated x,y,z. A line with fewer than eleven columns, or any unparsable
				// number, throws and stops the read.
				string[] splits = line.Split(new char[] {'\t'});
				int atomicNumber = int.Parse(splits [0]);
				string[] positionValues = splits[10].Split (new char[]{','});
				Vector3 pos = new Vector3 (float.Parse (positionValues [0]), float.Parse (positionValues [1]), float.Parse (positionValues [2]));
				TableBlock tBlock = new TableBlock ();
				tBlock.atomicNumber = atomicNumber;
				tBlock.position = pos; 
				blocks.Add(tBlock);
				// These preview instances are placed under this transform but are not added to
				// blockDict, so group and trend updates do not reach them.
				PtBlockManager ptBlock = (PtBlockManager) Instantiate (ptBlockPrefab);
				ptBlock.transform.parent = transform;
				ptBlock.transform.localPosition = pos;
			}
		}
		// Runs only after every line has been read, so the XML file holds the full list.
		SerializeDataFile ();
	}
	
	/// <summary>
	/// Writes blocks as indented XML in the List&lt;TableBlock&gt; shape that DesearlizeData reads
	/// back.
	/// </summary>
	void SerializeDataFile (){
		XmlSerializer serializer = new XmlSerializer (typeof(List<TableBlock>));
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.Indent = true;
		// Target lies under Application.dataPath, the project's Assets folder when running in the
		// editor.
		String filePath = Application.dataPath + "/Chemistry/Data/ptBlockData.xml";
		Debug.Log(filePath);
		// StreamWriter overwrites any existing file at this path.
		using (TextWriter writer = new StreamWriter(filePath)) {
			using(XmlWriter xmlWriter = XmlWriter.Create(writer, settings)){
				serializer.Serialize (xmlWriter, blocks);
			}
		}
	}

	/// <summary>
	/// Replaces blocks with the list stored as XML in dataFile.
	/// </summary>
	void DesearlizeData () {
		// Clearing affects only the old list; the assignment below replaces the reference
		// entirely.
		blocks.Clear ();
		XmlSerializer serializer = new XmlSerializer (typeof(List<TableBlock>));
		XmlReaderSettings settings = new XmlReaderSettings();
		// With no resolver, the reader does not fetch external resources referenced by the
		// document.
		settings.XmlResolver = null;
		using (StringReader reader = new StringReader(dataFile.text)){
			using(XmlReader xmlReader = XmlReader.Create(reader, settings)){
				// XmlSerializer throws InvalidOperationException on malformed or mismatched XML,
				// which propagates out of Awake.
				blocks = (List<TableBlock>) serializer.Deserialize (xmlReader);
			}
		}
	}
		
	/// <summary>
	/// XmlSerializer needs this type to be public with a parameterless constructor and public
	/// fields; renaming a field changes the XML element it is read from.
	/// </summary>
	public class TableBlock {
		public int atomicNumber;
		public Vector3 position;
		public string name;
	}
}
