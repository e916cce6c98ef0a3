/*
 * Keeps a nucleus's child proton and neutron objects matched to its public counts. Each Update
 * pins the nucleus at its Awake position, then spawns or removes particles until the lists match
 * the counts. Spawned particles hang on spring joints to this rigidbody and fade in, and removed
 * ones release their spring and fade out. The Lose and Add methods change counts and lists
 * together, so the next Update sees no mismatch.
 */
using UnityEngine;
using System.Collections.Generic;

public class ManageNucleus : MonoBehaviour {

	public GameObject protonPrefab;
	public GameObject neutronPrefab;
	public GameObject electronPrefab;
	public ManageAtomicShell nucleusShell;
	PeriodicTableManager PTManager;

	// These are the key values for an atom:
	public int protonCount = 0;
	public int neutronCount = 0;
	public int electronCount = 0;

	/// <summary>
	/// Null for zero protons; otherwise the element is looked up with the proton count as key.
	/// </summary>
	public ChemisrtyElements.Element myElement
	{get{
			if(protonCount ==0){
				return(null);
			}
			return ChemisrtyElements.elementLookup[protonCount];
		}}
	public int atomicWeight
	{get{
			return(protonCount + neutronCount);
		}}
	//Ionization = proton - electron count
	public int ionization
	{get{
			// For example, 8 protons and 10 electrons give -2.
			return(protonCount - electronCount);
		}}

	/// <summary>
	/// Live particle objects, compared against the counts every frame.
	/// </summary>
	List<GameObject> _protons = new List<GameObject>();
	List<GameObject> _neutrons = new List<GameObject>();

	public AnimationCurve protonForce;

	SphereCollider _sphereCollider;
	Vector3 _startingPosition;

	void Awake (){
		_sphereCollider = GetComponent<SphereCollider>();
		_startingPosition = gameObject.transform.localPosition;
		PTManager = FindObjectOfType(typeof(PeriodicTableManager)) as PeriodicTableManager;
	}
	// Update is called once per frame
	void Update () {
		// Restores the Awake position every frame so the nucleus stays fixed however its rigidbody
		// is pushed.
		gameObject.transform.localPosition =  _startingPosition;
		ManageNeutronCount();
		ManageProtonCount();
	}

	/// <summary>
	/// Adds at most one neutron per frame, so raising the count by five fills in over five frames,
	/// while the loop removes any excess at once.
	/// </summary>
	void ManageNeutronCount ()
	{
		if(neutronCount > _neutrons.Count){
			GameObject newNeutron = (GameObject) Instantiate(neutronPrefab);
			// Hidden particles still spawn and take part in physics; only their renderer is turned
			// off.
			if(!PTManager.IsShown()){
				newNeutron.GetComponent<MeshRenderer>().enabled = false;
			}
			newNeutron.transform.position = transform.position;
			SpringJoint sj = newNeutron.GetComponent<SpringJoint>();

			sj.connectedBody = rigidbody;
			_neutrons.Add(newNeutron);

			newNeutron.transform.parent = transform; 

			// The offset is a random point within 0.4 shell sizes, so a shellSize of 2 gives up to
			// 0.8 local units.
			newNeutron.transform.localPosition += .4f * nucleusShell.shellSize * Random.insideUnitSphere;   

			FadeAtomicBit fab = newNeutron.GetComponent<FadeAtomicBit>();
			StartCoroutine(fab.FadeIn(.5f));

		}else if(neutronCount < _neutrons.Count){
			while(_neutrons.Count > neutronCount){
				// Each pass removes one random neutron, so the loop ends. Its SpringController
				// destroys the object about a second later.
				GameObject okToDelete = _neutrons[Random.Range(0,_neutrons.Count)];
				_neutrons.Remove(okToDelete);

				SpringController sc = okToDelete.GetComponent<SpringController>();
				sc.ReleaseSpring();

				FadeAtomicBit fab = okToDelete.GetComponent<FadeAtomicBit>();
				StartCoroutine(fab.FadeOut(.5f));
			}
			
		}
	}

	/// <summary>
	/// Mirrors ManageNeutronCount: one new proton per frame, full removal on shrink.
	/// </summary>
	void ManageProtonCount ()
	{
		if(protonCount > _protons.Count){
			GameObject newProton = (GameObject) Instantiate(protonPrefab);
			if(!PTManager.IsShown()){
				newProton.GetComponent<MeshRenderer>().enabled = false;
			}
			newProton.transform.position = transform.position;
			SpringJoint sj = newProton.GetComponent<SpringJoint>();
			sj.connectedBody = rigidbody;

			newProton.transform.parent = transform;
			_protons.Add(newProton);

			newProton.transform.localPosition += .4f * nucleusShell.shellSize * Random.insideUnitSphere;

			FadeAtomicBit fab = newProton.GetComponent<FadeAtomicBit>();
			StartCoroutine(fab.FadeIn(.5f));

		}else if(protonCount < _protons.Count){
			while(_protons.Count > protonCount){
				GameObject okToDelete = _protons[Random.Range(0,_protons.Count)];
				_protons.Remove(okToDelete);

				SpringController sc = okToDelete.GetComponent<SpringController>();
				sc.ReleaseSpring();

				FadeAtomicBit fab = okToDelete.GetComponent<FadeAtomicBit>();
				StartCoroutine(fab.FadeOut(.5f));
			}		
		}
	}

	public void ForceBitsCenter ()
	{
		foreach(GameObject c in _neutrons){
			c.transform.localPosition = new Vector3(0,0,0);
		}
		foreach(GameObject p in _protons){
			p.transform.localPosition = new Vector3(0,0,0);
		}
	}

	/// <summary>
	/// Kinematic particles stop responding to springs and forces while they fade. The lists are
	/// emptied at once.
	/// </summary>
	public	void FadeAndRemoveAtomicBits (){
		foreach(GameObject n in _neutrons){
			n.rigidbody.isKinematic = true;
			FadeAtomicBit fab = n.GetComponent<FadeAtomicBit>();
			StartCoroutine(fab.FadeAndDelete(.5f));
		}
		foreach(GameObject p in _protons){
			p.rigidbody.isKinematic = true;
			FadeAtomicBit fab = p.GetComponent<FadeAtomicBit>();
			StartCoroutine(fab.FadeAndDelete(.5f));
		}
		_protons.Clear();
		_neutrons.Clear ();
	}

	/// <summary>
	/// Sums over every other proton a force along the line from it to rootProton, sized by
	/// protonForce at their distance. Two protons 1 unit apart with a curve value of 3 give 3 units
	/// pointing away from the other.
	/// </summary>
	public Vector3 CalculatProtonForce (GameObject rootProton){
		Vector3 forceSum = Vector3.zero;
		foreach(GameObject p in _protons){
			if(p == rootProton){
				continue;
			}
			Vector3 delta = rootProton.transform.position - p.transform.position;
			float displacementMagnitude = delta.magnitude;
			float force = protonForce.Evaluate(displacementMagnitude);
			Vector3 pairForce = force * delta.normalized;
			forceSum += pairForce;
		}
		return forceSum;
	}

	/// <summary>
	/// Lowers protonCount with the list so Update spawns no replacement. Returns null when empty,
	/// and leaves the object parented and jointed.
	/// </summary>
	public GameObject LoseRandomProton(){
		if(_protons.Count < 1){
			return null;
		}
		GameObject p = _protons[Random.Range(0,_protons.Count)];
		_protons.Remove(p);
		protonCount--;
		return p;
	}

	public GameObject LoseRandomNuetron(){
		if(_neutrons.Count < 1){
			return null;
		}
		GameObject n = _neutrons[Random.Range(0,_neutrons.Count)];
		_neutrons.Remove(n);
		neutronCount--;
		return n;
	}
	public GameObject GetRandomProton(){
		if(_protons.Count < 1){
			return null;
		}
		GameObject p = _protons[Random.Range(0,_protons.Count)];
		return p;
	}

	public GameObject GetRandomNuetron(){
		if(_neutrons.Count < 1){
			return null;
		}
		GameObject n = _neutrons[Random.Range(0,_neutrons.Count)];
		return n;
	}

	/// <summary>
	/// No lower bound applies, so losing 3 from 2 electrons leaves -1.
	/// </summary>
	public void LoseElectrons(int numberToLose)
	{
		electronCount -= numberToLose;
	}

	/// <summary>
	/// The proton is briefly centred while its joint connects, then returned to its old world
	/// position. The count rises with the list, so Update spawns nothing.
	/// </summary>
	public void AddProton (GameObject proton){
		Vector3 oldPos = proton.transform.position;
		proton.transform.parent = transform;
		proton.transform.localPosition = Vector3.zero;
		SpringJoint sj = proton.GetComponent<SpringJoint>();
		sj.connectedBody = rigidbody;
		proton.transform.position = oldPos;

		_protons.Add(proton);
		protonCount++;
	}
	public void AddNeutron (GameObject neutron){
		Vector3 oldPos = neutron.transform.position;
		neutron.transform.parent = transform;
		neutron.transform.localPosition = Vector3.zero;
		SpringJoint sj = neutron.GetComponent<SpringJoint>();
		sj.connectedBody = rigidbody;
		neutron.transform.position = oldPos;

		_neutrons.Add(neutron);
		neutronCount++;
	}

}
