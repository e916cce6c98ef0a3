/*
 * Loads a table of chemical elements and indexes it for lookup. On Awake, DesearlizeData turns the
 * XML text of datafile into the static elements list. Awake then rebuilds the static
 * elementLookup, keyed by atomic number, and each element's isotope dictionary, keyed by weight.
 * Both collections are static, so every instance shares them, and each Awake rebuilds them from
 * scratch. SerializeDataFile writes the current list back out as indented XML. ReadDataFile fills
 * the same list from tab-separated lines instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

public class ChemisrtyElements : MonoBehaviour {

    /// <summary>
    /// Awake reads this text as XML. ReadDataFile reads the same asset as tab-separated rows, one
    /// element per line.
    /// </summary>
    public TextAsset datafile;

    public enum DecayType
    {
        alphaDecay,
        betaDecay_gamma,
        alphaDecay_gamma,
        spontaneousFission,
        betaDecay,
        protonEmission,
        electronCapture,
        stable
    }

    public class CommonIsotope
    {
        public int weight;
        public DecayType decayType;
    }

    public class Element
    {
        public string elementName;
        public int elementGroup;
        public int elementPeriod;
        public string elementSymbol;
        public float atomicWeight;
        public bool isAlkaliMetal;
        public bool isAlkalineMetal;
        public bool isLanthanide;
        public bool isActinides;
        public bool isTransitionMetal;
        public bool isOtherMetal;
        public bool isMetalloid;
        public bool isNonMetal;
        public bool isNobelGas;
        public bool isMainGroupElement;
        public bool isInnerTransGroupElement;
        public bool isHalogen;
        public bool isUnknown;
        public float chemicalActivity;
        public float size;
        public int numberOfValence;
        public int numberOfENotInLastShell;
        public float radius;
        public float ionizationEnergy;
        public float electronegativity;
        public float electronAffinity;
        public float meltingPoint;
        public float boilingPoint;
        public int atomicNumber;
        public Color color;
        /// <summary>
        /// Public, so XmlSerializer reads and writes it. The isotope dictionary is built from it
        /// afterwards.
        /// </summary>
        public List<CommonIsotope> isotopes = new List<CommonIsotope>();

        /// <summary>
        /// Copies each isotope into the dictionary, keyed by weight. Two isotopes with the same
        /// weight make Add throw ArgumentException. Calling this twice on one element also throws,
        /// because the earlier entries are never removed.
        /// </summary>
        public void MakeIsotopeLookup()
        {
            foreach (CommonIsotope i in isotopes)
            {
                isotopeLookup.Add(i.weight, i.decayType);
            }
        }

        /// <summary>
        /// Private, so XmlSerializer skips it. It stays empty until MakeIsotopeLookup runs.
        /// </summary>
        private Dictionary<int, DecayType> isotopeLookup = new Dictionary<int, DecayType>();
        /// <summary>
        /// Returns the element's own dictionary rather than a copy, so a caller that edits it
        /// changes the element.
        /// </summary>
        public Dictionary<int, DecayType> GetCommonIsotopes()
        {
            return isotopeLookup;
        }
    }
    /// <summary>
    /// Static and shared by every instance. DesearlizeData and ReadDataFile both empty it before
    /// loading.
    /// </summary>
    public static List<Element> elements = new List<Element>();
    public static Dictionary<int, Element> elementLookup = new Dictionary<int, Element>();

	// Use this for initialization
	void Awake () 
    {
        DesearlizeData();
        // The dictionary is static and outlives any one component, so without this Clear a second
        // Awake would throw on keys that are already present.
        elementLookup.Clear();
        foreach (Element e in elements)
        {
            // If two elements share an atomic number, Add throws and the rest of the loop is
            // skipped.
            elementLookup.Add(e.atomicNumber, e);
            e.MakeIsotopeLookup();
        }
	}

    /// <summary>
    /// Writes the current elements list to a fixed path under Application.dataPath, replacing any
    /// existing file. The inner using disposes the XmlWriter, flushing it, before the StreamWriter
    /// closes.
    /// </summary>
    void SerializeDataFile()
    {
        XmlSerializer s = new XmlSerializer(typeof(List<Element>));

        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true; // ... set the formatting/indenting

        string fileName = Application.dataPath + "/Chemistry/Data/elementData.xml";
        Debug.Log(fileName);
        using (System.IO.TextWriter writer = new System.IO.StreamWriter(fileName))
        {
            using (XmlWriter xWriter = XmlWriter.Create(writer, settings))
            {
                s.Serialize(xWriter, elements);
            }
        }
    }

    /// <summary>
    /// Needs datafile to be assigned, otherwise datafile.text throws. Malformed XML makes
    /// Deserialize throw InvalidOperationException, and the list is left empty.
    /// </summary>
    void DesearlizeData()
    {
        elements.Clear();

        XmlSerializer s = new XmlSerializer(typeof(List<Element>));

        XmlReaderSettings settings = new XmlReaderSettings();
        
        using (System.IO.StringReader writer = new System.IO.StringReader(datafile.text))
        {
            using (XmlReader xReader = XmlReader.Create(writer, settings))
            {
                // Replaces the static reference with a new list, so code that kept the old list
                // reference holds the object that was just cleared.
                elements = (List<Element>)s.Deserialize(xReader);
            }
        }
    }

    /// <summary>
    /// Splits each line on tabs and reads fixed columns: 0 name, 2 group, 3 period, 6 symbol, 7
    /// weight, 8–12 flags, 13–22 numeric properties and 24 atomic number. A line with fewer than 25
    /// columns throws IndexOutOfRangeException. int.Parse and float.Parse use the current culture.
    /// This method does not rebuild elementLookup or the isotope dictionaries.
    /// </summary>
    void ReadDataFile()
    {
        elements.Clear();
        using( System.IO.StringReader rdr = new System.IO.StringReader(datafile.text) )
        {
            string line;
            while ((line = rdr.ReadLine()) != null)
            {
                string[] col = line.Split(new char[] { '\t' });

                Debug.Log(col[0]);

                Element tmp = new Element();
                tmp.elementName = col[0];
                tmp.elementGroup = int.Parse(col[2]);
                tmp.elementPeriod = int.Parse(col[3]);
                tmp.elementSymbol = col[6];
                tmp.atomicWeight = float.Parse(col[7]);
                // Each flag column is true when its integer is above zero, so "2" gives true and
                // "0" or "-1" give false.
                if(int.Parse(col[8])>0)
                    tmp.isAlkaliMetal = true;
                else
                    tmp.isAlkaliMetal = false;
                if (int.Parse(col[9]) >0)
                    tmp.isNobelGas = true;
                else
                    tmp.isNobelGas = false;
                if (int.Parse(col[10])>0)
                    tmp.isMainGroupElement = true;
                else
                    tmp.isMainGroupElement = false;
                if (int.Parse(col[11])>0)
                    tmp.isInnerTransGroupElement = true;
                else
                    tmp.isInnerTransGroupElement = false;
                if (int.Parse(col[12])>0)
                    tmp.isTransitionMetal = true;
                else
                    tmp.isTransitionMetal = false;
                tmp.chemicalActivity = float.Parse(col[13]);
                tmp.size = float.Parse(col[14]);
                tmp.numberOfValence = int.Parse(col[15]);
                tmp.numberOfENotInLastShell = int.Parse(col[16]);
                tmp.radius = float.Parse(col[17]);
                tmp.ionizationEnergy = float.Parse(col[18]);
                tmp.electronegativity = float.Parse(col[19]);
                tmp.electronAffinity = float.Parse(col[20]);
                tmp.meltingPoint = float.Parse(col[21]);
                tmp.boilingPoint = float.Parse(col[22]);
                tmp.atomicNumber = int.Parse(col[24]);
                elements.Add(tmp);
            }
        }
    }
}
