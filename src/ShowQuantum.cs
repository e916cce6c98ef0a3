/*
 * On click, sets the cloud threshold from the shell digit in the object's name and locks the
 * periodic table. It then shrinks the atom to near zero over 0.4 s and shows the cloud named by
 * the object.
 */
using UnityEngine;

public class ShowQuantum : MonoBehaviour
{
	private Orbitals _kOrbitals;
	private GameObject _gShell;
	private PeriodicTableManager _kTableManager;
	
	void Start()
	{
		_kOrbitals = GameObject.Find( "OrbitalRef" ).GetComponent<Orbitals>();
		// Sets the particle size at startup; every ShowQuantum object writes the same value.
		_kOrbitals.particleSize = 0.05f;
		_kTableManager = GameObject.Find( "PeriodicTable" ).GetComponent<PeriodicTableManager>();

		
	}

	
	private void OnClick()
	{
		// Uses the same digit table as QuantumButton: the first match from 7 down wins, and the
		// default is 0.01.
		if (this.gameObject.name.Contains("7"))
			_kOrbitals.threshold = 0.0000001f;
		else if (this.gameObject.name.Contains("6"))
			_kOrbitals.threshold = 0.0005f;
		else if (this.gameObject.name.Contains("5"))
			_kOrbitals.threshold = 0.0005f;
		else if (this.gameObject.name.Contains("4"))
			_kOrbitals.threshold = 0.001f;
		else if (this.gameObject.name.Contains("3"))
			_kOrbitals.threshold = 0.001f;
		else
			_kOrbitals.threshold = 0.01f;

        _kTableManager.LockTable(true);
        iTween.ScaleTo(GameObject.Find("Atom"), iTween.Hash("scale", new Vector3(0.001f, 0.001f, 0.001f), "time", 0.4f));
        // The object name is parsed as it stands, with no trimming, so it must already match a
        // ShowShell member, ignoring case.
        _kOrbitals.ShowCloud(_ParseEnum<Orbitals.ShowShell>(this.gameObject.name));		

	}

	private T _ParseEnum<T>(string value)
	{
		return (T)System.Enum.Parse(typeof(T), value, true);
	}
}
