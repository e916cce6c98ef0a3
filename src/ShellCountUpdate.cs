/*
 * Keeps a label showing one shell's electron count and asks QuantumManager to refresh its buttons
 * when that count changes. Start is a coroutine that waits frame by frame until ElectronAxis and
 * QuantumInfo exist, then caches their components.
 */
using UnityEngine;
using System.Collections;

public class ShellCountUpdate : MonoBehaviour 
{
	public int ShellNumber;
	private ManageElectrons _kElectronManager;
	private UILabel _uiShellLabel;
	private int _iCount;
	private QuantumManager _kQuantumManager;
	
	IEnumerator Start()
	{
		while( GameObject.Find( "ElectronAxis" ) == null )
		{
			yield return null;
		}
		
		while ( GameObject.Find( "QuantumInfo" ) == null )
		{
			yield return null;
		}
		
		_kElectronManager = GameObject.Find( "ElectronAxis" ).GetComponent<ManageElectrons>();
		_kQuantumManager = GameObject.Find( "QuantumInfo" ).GetComponent<QuantumManager>();
		_uiShellLabel = this.gameObject.GetComponent<UILabel>();
		// Because the stored count starts at 0, any non-empty shell triggers a label update and a
		// refresh on the first Update after setup.
		_iCount = 0;
	}
	
	/// <summary>
	/// Does nothing until Start finishes its waits and has found the electron manager.
	/// </summary>
	void Update()
	{
		if ( _kElectronManager == null )
			return;

		if ( _kElectronManager.GetShellCount( ShellNumber ) != _iCount )
		{
			_iCount = _kElectronManager.GetShellCount( ShellNumber );
			_uiShellLabel.text = "" + _iCount;
			// RefreshButtons recomputes all seven shells, so a frame in which several shells
			// change refreshes once per changed shell.
			_kQuantumManager.RefreshButtons();
		}
	}
}
