/*
 * When its NGUI toggle turns on, returns to periodic-table mode. It recenters the nucleus, scales
 * the atom back to full size over 0.4 s with linear easing, locks the quantum buttons and unlocks
 * the table.
 */
using UnityEngine;

public class TogglePeriodic : MonoBehaviour 
{
	private Orbitals _kOrbitals;
	private GameObject _gAtom;
	private PeriodicTableManager _kTableManager;
	private QuantumManager _kQuantumManager;
	private ManageNucleus _kNucleusManager;
	
	void Start()
	{ 
		_gAtom = GameObject.Find( "Atom" );
		_kOrbitals = GameObject.Find( "OrbitalRef" ).GetComponent<Orbitals>();
		_kTableManager = GameObject.Find( "PeriodicTable" ).GetComponent<PeriodicTableManager>();
		_kQuantumManager = GameObject.Find( "QuantumInfo" ).GetComponent<QuantumManager>();
		_kNucleusManager = GameObject.Find( "AtomCenter" ).GetComponent<ManageNucleus>();
		
		// The listener is added in Start, so toggle changes before then are not handled.
		EventDelegate.Add(this.gameObject.GetComponent<UIToggle>().onChange, _OnValueChanged );
	}
	private void _OnValueChanged()
	{
		Debug.Log( "TogglePeriodic" );
		// onChange is handled on every change, but only the switch to on does anything; turning
		// the toggle off leaves the scene as it is.
		if ( this.gameObject.GetComponent<UIToggle>().value == true )
		{
			_kNucleusManager.ForceBitsCenter();
			iTween.ScaleTo( _gAtom, iTween.Hash("scale", new Vector3(1.0f,1.0f,1.0f), "time", 0.4f, "easetype", "linear") );
			_kQuantumManager.LockButtons( true );
			_kTableManager.LockTable( false );
		}
	}
}
