using UnityEngine;

public class ProtonRepulsion : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Looked up every frame, so the parent must always carry ManageNucleus.
		ManageNucleus nm = transform.parent.GetComponent<ManageNucleus>();


		Vector3 forceSum = nm.CalculatProtonForce(gameObject);
		rigidbody.AddForce(forceSum);
	}
}
