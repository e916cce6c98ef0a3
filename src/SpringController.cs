/*
 * On release, destroys the spring joint, pushes the body in a random direction, then destroys the
 * object after a second.
 */
using UnityEngine;
using System.Collections;

public class SpringController : MonoBehaviour {
	SpringJoint sj;

	public void ReleaseSpring(){
		StartCoroutine(WaitAndDestroy());
	}

	IEnumerator WaitAndDestroy(){
		Destroy (sj);
		// Destroy finishes at frame end, so this waits before pushing.
		while(sj != null){
			yield return null;
		}
		rigidbody.AddForce(5000f * Random.insideUnitSphere);
		yield return new WaitForSeconds(1.0f);
		Destroy(gameObject);
	}
	// Use this for initialization
	void Start () {
		sj = GetComponent<SpringJoint>();

	}
}
