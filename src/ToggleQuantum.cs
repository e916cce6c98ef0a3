/*
 * When its toggle turns on, enters quantum mode by shrinking the atom to near zero over 0.4 s and
 * locking the periodic table. Start unlocks the quantum buttons. Setting the public _toggleOn flag
 * makes the next Update run the same handler once and flip _bClicked.
 */
using UnityEngine;

public class ToggleQuantum : MonoBehaviour
{
	private Orbitals _kOrbitals;
	private GameObject _gAtom;
	private PeriodicTableManager _kTableManager;
	private QuantumManager _kQuantumManager;
	private ManageNucleus _kNucleusManager;
	
	private bool _bClicked;
	/// <summary>
	/// This is a one-shot trigger: Update clears it before calling the handler, so it fires once
	/// each time it is set.
	/// </summary>
	public bool _toggleOn;
	
	void Start()
	{ 
		_gAtom = GameObject.Find( "Atom" );
		_kOrbitals = GameObject.Find( "OrbitalRef" ).GetComponent<Orbitals>();
		_kTableManager = GameObject.Find( "PeriodicTable" ).GetComponent<PeriodicTableManager>();
		_kQuantumManager = GameObject.Find( "QuantumInfo" ).GetComponent<QuantumManager>();
		_kNucleusManager = GameObject.Find( "AtomCenter" ).GetComponent<ManageNucleus>();
		
		EventDelegate.Add(this.gameObject.GetComponent<UIToggle>().onChange, _OnValueChanged );

		_kQuantumManager.LockButtons( false );
	}

	void Update()
	{
		if ( _toggleOn == true )
		{
			_toggleOn = false;
			_bClicked = !_bClicked;
			// The handler still checks the UIToggle value, so the trigger has no effect while the
			// toggle is off.
			_OnValueChanged();
		}
	}

	private void _OnValueChanged()
	{
		Debug.Log( "TogglePeriodic" );
		if ( this.gameObject.GetComponent<UIToggle>().value == true )
		{
			iTween.ScaleTo( _gAtom, iTween.Hash("scale", new Vector3(0.001f,0.001f,0.001f), "time", 0.4f ) );
			_kTableManager.LockTable( true );
		}
	}
}
