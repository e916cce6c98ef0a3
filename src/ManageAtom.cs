/*
 * Drives a whole atom from one number: every frame, AtomicNumber is copied into the proton,
 * neutron and electron counts and pushed to the nucleus and electron managers found by name in
 * Start.
 */
using UnityEngine;

public class ManageAtom : MonoBehaviour
{
		public int AtomicNumber;

		private GameObject _gNucleus;
		private GameObject _gElectrons;
		private GameObject _gRotationAxis;

		private ManageNucleus _kManageNucleus;
		private ManageElectrons _kManageElectrons;

		/// <summary>
		/// These defaults of 45 last only until the first Update replaces them.
		/// </summary>
		private int _iProtonCount = 45;
		private int _iElectronCount = 45;
		private int _iNeutronCount = 45;
		
		void Start()
		{
				// Objects named AtomCenter and ElectronAxis must exist and carry their manager
				// components, or Update fails with a null reference.
				_gNucleus = GameObject.Find("AtomCenter");
				_gElectrons = GameObject.Find("ElectronAxis");
				
				_kManageNucleus = _gNucleus.GetComponent<ManageNucleus>();
				_kManageElectrons = _gElectrons.GetComponent<ManageElectrons>();
		}

		void Update()
		{
				_iProtonCount = AtomicNumber;
				_iNeutronCount = AtomicNumber;
				_iElectronCount = AtomicNumber;
				
				_kManageNucleus.protonCount = _iProtonCount;
				_kManageNucleus.neutronCount = _iNeutronCount;
				
				_kManageElectrons.ElectronCount = _iElectronCount;
		}
		
		/// <summary>
		/// Values set through these properties are overwritten from AtomicNumber on the next
		/// Update.
		/// </summary>
		public int ProtonCount {
				get {
						return _iProtonCount;
				}
				set{
						_iProtonCount = value;
				}
		}

		public int ElectronCount {
				get {
						return _iElectronCount;
				}
				set{
						_iElectronCount = value;
				}
		}

		public int NeutronCount {
				get {
						return _iNeutronCount;
				}
				set{
						_iNeutronCount = value;
				}
		}
}
