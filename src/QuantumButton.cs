/*
 * A quantum button posts a quantum-click notification. It derives an orbital name from its own
 * object name, sets the cloud threshold by shell digit, and asks Orbitals to show that cloud.
 */
using UnityEngine;

public class QuantumButton : MonoBehaviour 
{ 	
	private Orbitals _kOrbitals;
	
	void Start()
	{ 
		_kOrbitals = GameObject.Find( "OrbitalRef" ).GetComponent<Orbitals>();
	}
	private void OnClick()
	{		
		NotificationCenter.DefaultCenter().PostNotification( this, "AtomSandbox_Quantum_ButtonClicked" );
		Debug.Log("QuantumButton - OnClick");
		// For example, 'd3xyb' becomes 'd3xy'; TrimEnd strips every trailing 'b', not just one.
		string sShellToShow = this.gameObject.name.TrimEnd( new char[] { 'b' } );

		// Digits are tested from 7 down, so the highest shell digit found picks the threshold;
		// names with none of 3 to 7, such as 's1', get 0.01.
		if (sShellToShow.Contains("7"))
			_kOrbitals.threshold = 0.0000001f;
		else if (sShellToShow.Contains("6"))
			_kOrbitals.threshold = 0.0005f;
		else if (sShellToShow.Contains("5"))
			_kOrbitals.threshold = 0.0005f;
		else if (sShellToShow.Contains("4"))
			_kOrbitals.threshold = 0.001f;
		else if (sShellToShow.Contains("3"))
			_kOrbitals.threshold = 0.001f;
		else
			_kOrbitals.threshold = 0.01f;

		_kOrbitals.ShowCloud(	_ParseEnum<Orbitals.ShowShell>(sShellToShow) );		
	}
	
	private T _ParseEnum<T>(string value)
	{
		// The parse ignores case; a name with no matching enum member makes Enum.Parse throw.
		return (T)System.Enum.Parse(typeof(T), value, true);
	}
}
