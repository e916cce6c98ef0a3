/*
 * Holds seven per-shell electron counts, read through a one-based shell index.
 */
using UnityEngine;

public class ManageElectrons : MonoBehaviour {

	public int ElectronCount;

	public int [] Shells;


	
	void Start () {

		Shells = new int[7];
	
	}

	public int GetShellCount (int i)
	{
		return Shells[i-1];
	}

}
