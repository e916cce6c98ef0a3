/*
 * Loads element data from an XML text asset into the static elements list when the component
 * wakes. It then builds the static elementLookup keyed by atomic number and has each element index
 * its own isotopes by weight. Both collections are static, so every instance shares them, and a
 * later Awake replaces the list and rebuilds the lookup from scratch. ReadDataFile is a
 * tab-separated loader that fills the same list but builds neither lookup.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;

public class ChemistryElements : MonoBehaviour
{
    public enum DecayType{
        alphaDecay,
        betaDecay_gamma,
        alphaDecay_gamma,
        spontaneousFission,
        betaDecay,
        protonEmission,
        electronCapture,
        stable
    }

    public class Element{
		public string elementName;				//name by yellow bar
		public int    elementGroup;				//group number under bottom-yellow
		public int    elementPeriod;			//period number for the left-yellow
		public string elementSymbol;			//chemical
		public float  atomicWeight;				//weight number under Chemical symbol

		//color sorting
		public bool	  isAlkaliMetal;			//## MAIN GROUP-1
		public bool	  isAlkalineMetal;			//## MAIN GROUP-2
		public bool	  isLanthanide;				//lanthanoid("4f")
		public bool	  isActinides;				//actinoid
		public bool   isTransitionMetal;
		public bool	  isOtherMetal;
		public bool   isMetalloid;
		public bool   isNonMetal;
		public bool   isNobelGas;			    //## MAIN GROUP-18
		public bool	  isMainGroupElement;		//beside NobleGas and alkali metal etc
		public bool   isInnerTransGroupElement;	//lanthanoide and actinoid
		public bool   isHalogen;				//## MAIN GROUP-17
		public bool   isUnknown;
		
		public float  chemicalActivity;			//#3 
		public float  size;						//##5
		public int    numberOfValence;			//number of electrons being valence, for outter shells #6
		public int    numberOfENotInLastShell;	//number of electrons not in last shell #7
		public float  radius;					//radius of the atom #8
		public float  ionizationEnergy;         //ionization energy #9
		public float  electronegativity;        //likely to receiver electrons (to complete valence shell)#10
		public float  electronAffinity;			//electron affinity #11
		public float  meltingPoint;				//#12
		public float  boilingPoint;				//#13
		public int    atomicNumber;				// this number

		public Color color;

		public List<CommonIsotope> isotopes = new List<CommonIsotope>();
		/// <summary>
		/// XmlSerializer skips private fields, so this is empty after loading until
		/// MakeIsotopeLookup fills it from the public isotopes list.
		/// </summary>
		private Dictionary<int, DecayType> isotopeLookup = new Dictionary<int, DecayType>();

		/// <summary>
		/// Dictionary.Add throws if two isotopes share a weight, and it also throws if this runs
		/// twice on the same element, because the dictionary is never cleared.
		/// </summary>
		public void MakeIsotopeLookup(){
			foreach(CommonIsotope isotope in isotopes){
				isotopeLookup.Add(isotope.weight, isotope.decayType);			
			}
		}

		public Dictionary<int, DecayType> GetCommonIsotopes(){
			return isotopeLookup;
		}
	}

	public class CommonIsotope{
		public int weight;
		public DecayType decayType;
	}

	//All elements
	public static List<Element> elements = new List<Element>();
	public static Dictionary<int, Element> elementLookup = new Dictionary<int, Element>();
	public TextAsset datafile; 
	

	private void Awake() {

		DesearlizeData();

		// Cleared before refilling because the dictionary is static and outlives this component;
		// Add throws if two elements share an atomic number.
		elementLookup.Clear();
		foreach(Element element in elements){
			elementLookup.Add(element.atomicNumber, element);
			element.MakeIsotopeLookup();
		}

    }

	
	private void DesearlizeData(){
		//remove old stuff
		elements.Clear();
		
		//REMEMBER TO INCLUDE: using System.Xml.Serialization
		XmlSerializer deserializer = new XmlSerializer(typeof(List<Element>));
		XmlReaderSettings settings = new XmlReaderSettings();

		//remember to include: system.IO
		using (StringReader textReader = new StringReader(datafile.text)) {

			using (XmlReader xmlReader = XmlReader.Create(textReader, settings)){
				// Assigns a new list object rather than filling the one cleared above, so any code
				// still holding the old list reference sees the old contents.
				elements = (List<Element>)deserializer.Deserialize(xmlReader);
			}
		}

	}

	/// <summary>
	/// Expects one element per tab-separated line with at least 25 columns, and skips columns 1, 4,
	/// 5 and 23. A short line throws an index error, and a non-numeric value in a numeric column,
	/// such as a header row, makes Parse throw.
	/// </summary>
	private void ReadDataFile() {
		elements.Clear();
	
		using (StringReader reader = new StringReader(datafile.text)) {
			string line;
			while ((line = reader.ReadLine ()) != null) {
				string[] parts = line.Split (new[] { '\t' });
				
				Debug.Log(parts[0]);
				Element element = new Element();
				element.elementName = parts[0];
				element.elementGroup = int.Parse(parts[2]);
				element.elementPeriod = int.Parse(parts[3]);
				element.elementSymbol = parts[6];
				element.atomicWeight =  float.Parse(parts[7]);
				
				// Flag columns hold integers: any value above zero sets the flag, so both 0 and
				// negative numbers read as false.
				if (int.Parse(parts[8]) > 0){
					element.isAlkaliMetal = true;
				}
				else{
					element.isAlkaliMetal = false;
				}
				
				if (int.Parse(parts[9]) > 0){
					element.isNobelGas = true;
				}
				else{
					element.isNobelGas = false;
				}

				if (int.Parse(parts[10]) > 0){
					element.isMainGroupElement = true;
				}
				else{
					element.isMainGroupElement = false;
				}

				if (int.Parse(parts[11]) > 0){
					element.isInnerTransGroupElement = true;
				}
				else{
					element.isInnerTransGroupElement = false;
				}

				if (int.Parse(parts[12]) > 0){
					element.isTransitionMetal = true;
				}
				else{
					element.isTransitionMetal = false;
				}

				// float.Parse uses the current culture, so the decimal separator in the file must
				// match it.
				element.chemicalActivity = float.Parse(parts[13]);
				element.size = float.Parse(parts[14]);
				element.numberOfValence = int.Parse(parts[15]);
				element.numberOfENotInLastShell = int.Parse(parts[16]);
				element.radius = float.Parse(parts[17]);
				element.ionizationEnergy = float.Parse(parts[18]);
				element.electronegativity = float.Parse(parts[19]);
				element.electronAffinity  = float.Parse(parts[20]);
				element.meltingPoint = float.Parse(parts[21]);
				element.boilingPoint = float.Parse(parts[22]);
				element.atomicNumber = int.Parse(parts[24]);				
				elements.Add (element);
			}
		}
	}
}
