/*
 * When clicked, a periodic-table cell posts a table-click notification, sets the shared atom's
 * atomic number, and fills four shared info labels from the element lookup.
 */
using UnityEngine;

/// <summary>
/// A single periodic table cell. AtomicNumber is set per button and must be a key of
/// ChemisrtyElements.elementLookup.
/// </summary>
public class PeriodicTableButton : MonoBehaviour 
{
	public int AtomicNumber;
	private GameObject _gAtom;
	private ManageAtom _kManageAtom;

	private UILabel _uiAtomicWeight;
	private UILabel _uiAtomicSymbol;
	private UILabel _uiAtomicName;
	private UILabel _uiAtomicNumber;

	void Start()
	{
		// Every cell looks up the same named scene objects, so every cell writes to one shared set
		// of labels and one atom.
		_gAtom = GameObject.Find( "Atom" );
		_uiAtomicWeight = GameObject.Find( "AtomicWeight" ).GetComponent<UILabel>();
		_uiAtomicSymbol = GameObject.Find ( "AtomicSymbol" ).GetComponent<UILabel>();
		_uiAtomicName = GameObject.Find ( "AtomicName" ).GetComponent<UILabel>();
		_uiAtomicNumber = GameObject.Find( "AtomicNumber" ).GetComponent<UILabel>();
		
		_kManageAtom = _gAtom.GetComponent<ManageAtom>();
	}
	private void OnClick()
	{
		// PeriodicTableManager observes this name and, if the atom is hidden, makes it visible
		// again after 0.5 s.
		NotificationCenter.DefaultCenter().PostNotification( this, "AtomSandbox_PeriodicTable_ButtonClicked" );

		_kManageAtom.AtomicNumber = AtomicNumber;
		ChemisrtyElements.Element e = ChemisrtyElements.elementLookup[AtomicNumber];
		// The weight and number are turned into text by concatenating them with an empty string.
		_uiAtomicWeight.text = "" + e.atomicWeight;
		_uiAtomicNumber.text = "" + AtomicNumber;
		_uiAtomicName.text = e.elementName;
		_uiAtomicSymbol.text = e.elementSymbol;
	}
}
