/*
 * Hides its own object at start and then shows it when the QuantumEnable button is clicked, or
 * hides it when PeriodicEnable is clicked.
 */
using UnityEngine;

public class OrbitalNucleus : MonoBehaviour
{
	private UIButton _uiQuantumButton;
	private UIButton _uiPeriodicButton;

	void Start()
	{
		_uiQuantumButton = GameObject.Find( "QuantumEnable" ).GetComponent<UIButton>();
		EventDelegate.Add( _uiQuantumButton.onClick, _Activate );
		_uiPeriodicButton = GameObject.Find ( "PeriodicEnable" ).GetComponent<UIButton>();
		EventDelegate.Add( _uiPeriodicButton.onClick, _Deactivate );
		// The listeners are added before the object is deactivated, so they stay registered while
		// it is hidden.
		this.gameObject.SetActive(false);
	}

	private void _Activate()
	{
		this.gameObject.SetActive(true);
	}
	private void _Deactivate()
	{
		this.gameObject.SetActive(false);
	}
}
