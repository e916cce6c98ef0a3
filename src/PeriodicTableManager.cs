/*
 * Shows or hides the atom's mesh renderers and NGUI sprites in response to quantum-click and
 * table-click notifications. It also toggles an overlay that locks the periodic table.
 * _bCurrentlyShow records the requested state. Each handler acts only when the state would change:
 * it flips the flag at once, then applies the change after 0.5 s.
 */
using UnityEngine;
using System.Collections;

public class PeriodicTableManager : MonoBehaviour 
{
	private GameObject _gOverlay;
	private GameObject _gButtons;
	private GameObject _gAtom; 
	/// <summary>
	/// Starts true to match the visible atom; IsShown reports this requested state, which can be up
	/// to 0.5 s ahead of the renderers.
	/// </summary>
	private bool _bCurrentlyShow = true;
	
	public bool IsShown()
	{
		return _bCurrentlyShow;
	}
	
	void Start()
	{
		_gButtons = GameObject.Find( "PeriodicButtons" );
		_gOverlay = GameObject.Find( "TableOverlay" ); 
		_gAtom = GameObject.Find( "Atom" );
		_gOverlay.SetActive( false );
		// The handler methods below carry exactly these notification names; renaming either side
		// breaks the link.
		NotificationCenter.DefaultCenter().AddObserver( this, "AtomSandbox_Quantum_ButtonClicked" );
		NotificationCenter.DefaultCenter().AddObserver( this, "AtomSandbox_PeriodicTable_ButtonClicked" );
	}
	
	private void AtomSandbox_Quantum_ButtonClicked(Notification n)
	{
		if (!_bCurrentlyShow)
			return;
		
		StartCoroutine( DoHide() );
	}
	
	IEnumerator DoHide()
	{
		// The flag changes before the delay, so a table click within 0.5 s still brings the atom
		// back.
		_bCurrentlyShow = false;
		yield return new WaitForSeconds( 0.5f );
		
		// Components are gathered after the wait, so any children added during the delay are
		// included.
		MeshRenderer[] MRs = _gAtom.GetComponentsInChildren<MeshRenderer>();
		UISprite[] UISs = _gAtom.GetComponentsInChildren<UISprite>();
		
		foreach( MeshRenderer mr in MRs )
		{
			mr.enabled = false;			
		}
		foreach( UISprite uis in UISs )
		{
			uis.enabled = false;			
		}
	}
	
	private void AtomSandbox_PeriodicTable_ButtonClicked(Notification n)
	{
		if( _bCurrentlyShow )
			return;
		
		StartCoroutine(DoShow());
	}
	
	IEnumerator DoShow()
	{
		_bCurrentlyShow = true;
		yield return new WaitForSeconds(0.5f);
		
		MeshRenderer[] MRs = _gAtom.GetComponentsInChildren<MeshRenderer>();
		UISprite[] UISs = _gAtom.GetComponentsInChildren<UISprite>();
		
		foreach( MeshRenderer mr in MRs )
		{
			mr.enabled = true;			
		}
		foreach( UISprite uis in UISs )
		{
			uis.enabled = true;			
		}
	}
	
	public void LockTable( bool bLock )
	{
		// Passing true shows the overlay and false hides it; Start leaves it hidden.
		_gOverlay.SetActive( bLock );
	}
}
