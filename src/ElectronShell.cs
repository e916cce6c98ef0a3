/*
 * Lays out and animates the electrons of one atomic shell as a ring around this object. Start
 * builds nine marker points that trace a closed circle, spawns Capacity named electrons from
 * prefabs by subshell index, and sums how many electrons the inner shells take. Each Update reads
 * the atom's total from the ManageElectrons component on the same object and turns it into this
 * shell's count, using the special-case table or the lower bound. It writes that count into the
 * manager's Shells array, and only on a change calls _AdjustElectrons and fades the orbit sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class ElectronShell: MonoBehaviour {
public GameObject ElectronSPrefab;
    public GameObject ElectronPPrefab;
    public GameObject ElectronDPrefab;
    public GameObject ElectronFPrefab;

    public GameObject OrbitSprite;

    /// <summary>
    /// Number of electrons this shell can show. It sets how many electron objects and names Start
    /// creates and caps the count in Update, and it must not exceed 32.
    /// </summary>
    public int Capacity;
    public float Radius;
    /// <summary>
    /// One-based shell index: it picks the special-case table, the digit in electron names and how
    /// many inner shells feed the lower bound.
    /// </summary>
    public int ShellNumber;

    /// <summary>
    /// World positions of the nine markers, refreshed on every _AdjustElectrons call so the ring
    /// follows the shell if it has moved.
    /// </summary>
    private Vector3[] _kPath;
    private GameObject[] _gOrbitPath;

    private GameObject[] _gElectrons;

    private ManageElectrons ElectronManager;
    /// <summary>
    /// Total electrons held by all inner shells, from the fixed per-shell table in Start; for
    /// ShellNumber 3 it is 2 + 8 = 10.
    /// </summary>
    private int _iLowerBound = 0;
    /// <summary>
    /// Electron count last laid out. Update compares against it to skip work, and _AdjustElectrons
    /// uses it to tell which electrons are newly shown.
    /// </summary>
    private int _iCount = 0;
    /// <summary>
    /// Remembers that the orbit sprite was tipped away for an empty shell, so the restoring tween
    /// runs once instead of on every change.
    /// </summary>
    private bool _bOrbitHidden = false;

    /// <summary>
    /// When Element has less than 110 electrons
    /// this allow us to know how to split it
    /// </summary>
    private Dictionary<int, int> _kSpecialCases;

    private Dictionary<int, string> _kElectronNames;

    // Use this for initialization
    void Start ()
    {
        Vector3 position = gameObject.transform.position;

        // 0.785 radians is about 45 degrees, so x and y are both about 0.707 of Radius and give
        // the diagonal points of an eight-point circle.
        float x = Radius * Mathf.Cos(0.785f);
        float y = Radius * Mathf.Sin(0.785f);

        // Reserve 9 locations for the electrons to be in
        // There will always be a full circle (and this seemed the cleanest way to do it)
        _gOrbitPath = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            _gOrbitPath[i] = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            _gOrbitPath[i].transform.parent = gameObject.transform;
            // Markers are shrunk to a near-invisible size and have their colliders disabled, so
            // they only act as position holders.
            _gOrbitPath[i].transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);

            _gOrbitPath[i].collider.enabled = false;
        }

        _kPath = new Vector3[9];

        // Points run clockwise from the top, and the ninth repeats the first so that a path
        // through them closes the circle.
        _gOrbitPath[0].transform.position = new Vector3(position.x, position.y + Radius, position.z);
        _gOrbitPath[1].transform.position = new Vector3(position.x + x, position.y + y, position.z);
        _gOrbitPath[2].transform.position = new Vector3(position.x + Radius, position.y, position.z);
        _gOrbitPath[3].transform.position = new Vector3(position.x + x, position.y - y, position.z);
        _gOrbitPath[4].transform.position = new Vector3(position.x, position.y - Radius, position.z);
        _gOrbitPath[5].transform.position = new Vector3(position.x - x, position.y - y, position.z);
        _gOrbitPath[6].transform.position = new Vector3(position.x - Radius, position.y, position.z);
        _gOrbitPath[7].transform.position = new Vector3(position.x - x, position.y + y, position.z);
        _gOrbitPath[8].transform.position = new Vector3(position.x, position.y + Radius, position.z);

        _kElectronNames = new Dictionary<int, string>();

        // We need to generate a name for all the electrons
        // So that's what the next part it
        string[] sElectronType = new string[32] {"s", "s", "p", "p", "p", 
                                                 "p", "p", "p", "d", "d", 
                                                 "d", "d", "d", "d", "d", 
                                                 "d", "d", "d", "f", "f", 
                                                 "f", "f", "f", "f", "f", 
                                                 "f", "f", "f", "f", "f", 
                                                 "f", "f"};

        // Paired with sElectronType by index, so index 8 in shell 3 becomes "d3xy". Both arrays
        // have 32 entries, so a Capacity above 32 throws in the loop below.
        string[] sElectronType2 = new string[32] {"", "", "x", "x", "y",
                                                 "y", "z", "z", "xy", "xy",
                                                 "xz", "xz", "yz", "yz", "x2y2",
                                                 "x2y2", "z2", "z2", "x", "x",
                                                 "y", "y", "z", "z", "z_y",
                                                 "z_y", "z_x", "z_x", "x_y", "x_y",
                                                 "xyz", "xyz"};

        for (int i = 0; i < Capacity; i++) 
            _kElectronNames.Add(i, sElectronType[i] + ShellNumber.ToString() + sElectronType2[i]);

        _gElectrons = new GameObject[Capacity];

        // We need to choose a different electron depending on the level it's at
        // At the end of the day however, they are all electrons
        // There is just no need to make a mess in the hierarchy if we can avoid it
        for (int i = 0; i < Capacity; i++)
        {
            GameObject electron;
            // Indexes 0 to 1, 2 to 7, 8 to 17 and 18 onward pick the s, p, d and f prefab, the
            // same letters used in the names.
            if (i < 2)
            {
                electron = (GameObject)Instantiate(ElectronSPrefab);
            }
            else if (i < 8)
            {
                electron = (GameObject)Instantiate(ElectronPPrefab);
            }
            else if (i < 18)
            {
                electron = (GameObject)Instantiate(ElectronDPrefab);
            }
            else
            {
                electron = (GameObject)Instantiate(ElectronFPrefab);
            }

            _gElectrons[i] = electron;
            _gElectrons[i].AddComponent<ShowQuantum>();

            string elementName;
            // The name always exists here, because the name table was filled for every index below
            // Capacity.
            if (_kElectronNames.TryGetValue(i, out elementName))
                electron.name = elementName;

            electron.transform.parent = gameObject.transform;

            // Make it transparent
            iTween.FadeTo(_gElectrons[i], iTween.Hash("alpha", 0f, "time", 0.1f));
        }

        // Update relies on a ManageElectrons component on this same GameObject; without one it
        // fails with a null reference.
        ElectronManager = gameObject.GetComponent<ManageElectrons>();

        // Work out the start of the count for this specific shell
        int[] electrons = new int[7] {2, 8, 18, 32, 32, 18, 8};

        // Sums the capacities of all shells inside this one; because the table has seven entries,
        // ShellNumber can be at most 8.
        for (int i = 0; i < ShellNumber - 1; i++) 
            _iLowerBound += electrons[i];

        // Add some special cases
        _kSpecialCases = new Dictionary<int, int>();

        if (ShellNumber == 3)
        {
            _kSpecialCases.Add(19, 8);
            _kSpecialCases.Add(20, 8);
            _kSpecialCases.Add(21, 9);
            _kSpecialCases.Add(22, 10);
            _kSpecialCases.Add(23, 11);
            _kSpecialCases.Add(24, 13);
            _kSpecialCases.Add(25, 13);
            _kSpecialCases.Add(26, 14);
            _kSpecialCases.Add(27, 15);
            _kSpecialCases.Add(28, 16);
        }

        if (ShellNumber == 4)
        {
            _kSpecialCases.Add(19, 1);
            _kSpecialCases.Add(20, 2);
            _kSpecialCases.Add(21, 2);
            _kSpecialCases.Add(22, 2);
            _kSpecialCases.Add(23, 2);
            _kSpecialCases.Add(24, 1);
            _kSpecialCases.Add(25, 2);
            _kSpecialCases.Add(26, 2);
            _kSpecialCases.Add(27, 2);
            _kSpecialCases.Add(28, 2);
            _kSpecialCases.Add(37, 8);
            _kSpecialCases.Add(38, 8);
            _kSpecialCases.Add(39, 9);
            _kSpecialCases.Add(40, 10);
            _kSpecialCases.Add(41, 12);
            _kSpecialCases.Add(42, 13);
            _kSpecialCases.Add(43, 13);
            _kSpecialCases.Add(44, 15);
            _kSpecialCases.Add(45, 16);
            _kSpecialCases.Add(47, 18);
            _kSpecialCases.Add(48, 18);
            _kSpecialCases.Add(49, 18);
            _kSpecialCases.Add(50, 18);
            _kSpecialCases.Add(51, 18);
            _kSpecialCases.Add(52, 18);
            _kSpecialCases.Add(53, 18);
            _kSpecialCases.Add(54, 18);
            _kSpecialCases.Add(55, 18);
            _kSpecialCases.Add(56, 18);
            _kSpecialCases.Add(57, 18);
            _kSpecialCases.Add(58, 19);
            _kSpecialCases.Add(59, 21);
            _kSpecialCases.Add(60, 22);
            _kSpecialCases.Add(61, 23);
            _kSpecialCases.Add(62, 24);
            _kSpecialCases.Add(63, 25);
            _kSpecialCases.Add(64, 25);
            _kSpecialCases.Add(65, 27);
            _kSpecialCases.Add(66, 28);
            _kSpecialCases.Add(67, 29);
            _kSpecialCases.Add(68, 30);
            _kSpecialCases.Add(69, 31);
            _kSpecialCases.Add(70, 32);
        }

        if (ShellNumber == 5)
        {
            _kSpecialCases.Add(37, 1);
            _kSpecialCases.Add(38, 2);
            _kSpecialCases.Add(39, 2);
            _kSpecialCases.Add(40, 2);
            _kSpecialCases.Add(41, 1);
            _kSpecialCases.Add(42, 1);
            _kSpecialCases.Add(43, 2);
            _kSpecialCases.Add(44, 1);
            _kSpecialCases.Add(45, 1);
            _kSpecialCases.Add(47, 1);
            _kSpecialCases.Add(48, 2);
            _kSpecialCases.Add(49, 3);
            _kSpecialCases.Add(50, 4);
            _kSpecialCases.Add(51, 5);
            _kSpecialCases.Add(52, 6);
            _kSpecialCases.Add(53, 7);
            _kSpecialCases.Add(54, 8);
            _kSpecialCases.Add(55, 8);
            _kSpecialCases.Add(56, 8);
            _kSpecialCases.Add(57, 9);
            _kSpecialCases.Add(58, 9);
            _kSpecialCases.Add(59, 8);
            _kSpecialCases.Add(60, 8);
            _kSpecialCases.Add(61, 8);
            _kSpecialCases.Add(62, 8);
            _kSpecialCases.Add(63, 8);
            _kSpecialCases.Add(64, 9);
            _kSpecialCases.Add(65, 8);
            _kSpecialCases.Add(66, 8);
            _kSpecialCases.Add(67, 8);
            _kSpecialCases.Add(68, 8);
            _kSpecialCases.Add(69, 8);
            _kSpecialCases.Add(70, 8);
            _kSpecialCases.Add(71, 9);
            _kSpecialCases.Add(72, 10);
            _kSpecialCases.Add(73, 11);
            _kSpecialCases.Add(74, 12);
            _kSpecialCases.Add(75, 13);
            _kSpecialCases.Add(76, 14);
            _kSpecialCases.Add(77, 15);
            _kSpecialCases.Add(78, 17);
            _kSpecialCases.Add(79, 18);
            _kSpecialCases.Add(80, 18);
            _kSpecialCases.Add(81, 18);
            _kSpecialCases.Add(82, 18);
            _kSpecialCases.Add(83, 18);
            _kSpecialCases.Add(84, 18);
            _kSpecialCases.Add(85, 18);
            _kSpecialCases.Add(86, 18);
            _kSpecialCases.Add(87, 18);
            _kSpecialCases.Add(88, 18);
            _kSpecialCases.Add(89, 18);
            _kSpecialCases.Add(90, 18);
            _kSpecialCases.Add(91, 20);
            _kSpecialCases.Add(92, 21);
            _kSpecialCases.Add(93, 22);
            _kSpecialCases.Add(94, 24);
            _kSpecialCases.Add(95, 25);
            _kSpecialCases.Add(96, 25);
            _kSpecialCases.Add(97, 27);
            _kSpecialCases.Add(98, 28);
            _kSpecialCases.Add(99, 29);
            _kSpecialCases.Add(100, 30);
            _kSpecialCases.Add(101, 31);
        }

        if (ShellNumber == 6)
        {
            _kSpecialCases.Add(55, 1);
            _kSpecialCases.Add(56, 2);
            _kSpecialCases.Add(57, 2);
            _kSpecialCases.Add(58, 2);
            _kSpecialCases.Add(59, 2);
            _kSpecialCases.Add(60, 2);
            _kSpecialCases.Add(61, 2);
            _kSpecialCases.Add(62, 2);
            _kSpecialCases.Add(63, 2);
            _kSpecialCases.Add(64, 2);
            _kSpecialCases.Add(65, 2);
            _kSpecialCases.Add(66, 2);
            _kSpecialCases.Add(67, 2);
            _kSpecialCases.Add(68, 2);
            _kSpecialCases.Add(69, 2);
            _kSpecialCases.Add(70, 2);
            _kSpecialCases.Add(71, 2);
            _kSpecialCases.Add(72, 2);
            _kSpecialCases.Add(73, 2);
            _kSpecialCases.Add(74, 2);
            _kSpecialCases.Add(75, 2);
            _kSpecialCases.Add(76, 2);
            _kSpecialCases.Add(77, 2);
            _kSpecialCases.Add(78, 1);
            _kSpecialCases.Add(79, 1);
            _kSpecialCases.Add(80, 2);
            _kSpecialCases.Add(81, 3);
            _kSpecialCases.Add(82, 4);
            _kSpecialCases.Add(83, 5);
            _kSpecialCases.Add(84, 6);
            _kSpecialCases.Add(85, 7);
            _kSpecialCases.Add(86, 8);
            _kSpecialCases.Add(87, 8);
            _kSpecialCases.Add(88, 8);
            _kSpecialCases.Add(89, 9);
            _kSpecialCases.Add(90, 10);
            _kSpecialCases.Add(91, 9);
            _kSpecialCases.Add(92, 9);
            _kSpecialCases.Add(93, 9);
            _kSpecialCases.Add(94, 8);
            _kSpecialCases.Add(95, 8);
            _kSpecialCases.Add(96, 9);
            _kSpecialCases.Add(97, 8);
            _kSpecialCases.Add(98, 8);
            _kSpecialCases.Add(99, 8);
            _kSpecialCases.Add(100, 8);
            _kSpecialCases.Add(101, 8);
            _kSpecialCases.Add(102, 8);
            _kSpecialCases.Add(103, 8);
            _kSpecialCases.Add(104, 10);
            _kSpecialCases.Add(105, 11);
            _kSpecialCases.Add(106, 12);
            _kSpecialCases.Add(107, 13);
            _kSpecialCases.Add(108, 14);
            _kSpecialCases.Add(109, 15);
            _kSpecialCases.Add(110, 17);
        }

        if (ShellNumber == 7)
        {
            _kSpecialCases.Add(87, 1);
            _kSpecialCases.Add(88, 2);
            _kSpecialCases.Add(89, 2);
            _kSpecialCases.Add(90, 2);
            _kSpecialCases.Add(91, 2);
            _kSpecialCases.Add(92, 2);
            _kSpecialCases.Add(93, 2);
            _kSpecialCases.Add(94, 2);
            _kSpecialCases.Add(95, 2);
            _kSpecialCases.Add(96, 2);
            _kSpecialCases.Add(97, 2);
            _kSpecialCases.Add(98, 2);
            _kSpecialCases.Add(99, 2);
            _kSpecialCases.Add(100, 2);
            _kSpecialCases.Add(101, 2);
            _kSpecialCases.Add(102, 2);
            _kSpecialCases.Add(103, 3);
            _kSpecialCases.Add(104, 2);
            _kSpecialCases.Add(105, 2);
            _kSpecialCases.Add(106, 2);
            _kSpecialCases.Add(107, 2);
            _kSpecialCases.Add(108, 2);
            _kSpecialCases.Add(109, 2);
            _kSpecialCases.Add(110, 1);
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        int iCount;
        // Example for shell 3 without a special case: 15 electrons in total gives 15 - 10 = 5. A
        // total of 40 would give 30 and is clamped to Capacity, and a total of 7 gives -3 and is
        // clamped to 0.
        if (!_kSpecialCases.TryGetValue(ElectronManager.ElectronCount, out iCount))
        {
            // The electrons are just normal
            iCount = ElectronManager.ElectronCount - _iLowerBound;

            if (iCount > Capacity)
                iCount = Capacity;

            if (iCount <= 0)
                iCount = 0;
        }

        // Written every frame, before the unchanged check, so the manager's per-shell array stays
        // current even when nothing is redrawn.
        ElectronManager.Shells[ShellNumber - 1] = iCount;
        if (_iCount == iCount)
            return;

        _AdjustElectrons(iCount);

        // An empty shell tips its orbit sprite edge-on and fades it out; the flag makes sure the
        // sprite is brought back only after it was hidden.
        if (iCount == 0)
        {
            iTween.RotateTo(OrbitSprite, iTween.Hash("x", 90f, "time", 1.5f, "islocal", true));
            TweenAlpha.Begin(OrbitSprite, 0.2f, 0f);
            _bOrbitHidden = true;
        }
        else if (_bOrbitHidden)
        {
            iTween.RotateTo(OrbitSprite, iTween.Hash("x", 0f, "time", 1.5f, "islocal", true));
            TweenAlpha.Begin(OrbitSprite, 0.6f, 0.1f);
            _bOrbitHidden = false;
        }
    }

    /// <summary>
    /// Reports the count last laid out by _AdjustElectrons, which can differ from the manager's
    /// total for the whole atom.
    /// </summary>
    public int ElectronCount
    {
        get
        {
            return _iCount;
        }       
    }

    /// <summary>
    /// Spreads the first iCount electrons evenly around the ring and sends the rest away faded out.
    /// For an iCount of 4, the proportions 0, 0.25, 0.5 and 0.75 put electrons at the top, right,
    /// bottom and left markers.
    /// </summary>
    private void _AdjustElectrons(int iCount)
    {
        // We are making a new sphere, that will be destroyed later
        // This is just a sphere shapped object to hold the next position of the electron
        // (trust me...this works well when it goes in the orbit!)
        GameObject goSphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        // A throwaway sphere is the marker that iTween.PutOnPath places at each fraction of the
        // ring, and its position is then read as the electron's target.
        goSphere.transform.parent = gameObject.transform;
        goSphere.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);

        for (int i = 0; i < 9; i++)
            _kPath[i] = _gOrbitPath[i].transform.position; 

        for (int i = 0; i < iCount; i++)
        {
            float fGlobalProportion = i / (float)iCount;

            iTween.PutOnPath(goSphere, _kPath, fGlobalProportion);
            // Each shown electron is first pushed up to 20 local units in a random direction, so
            // it visibly travels back into its slot during the 1.5 second move.
            _gElectrons[i].transform.localPosition += 20.0f * Random.insideUnitSphere;

            // The target is read from the helper sphere now as a Vector3 value, so destroying the
            // sphere afterwards does not change where the electron goes.
            iTween.MoveTo(_gElectrons[i], iTween.Hash("position", goSphere.transform.position, "time", 1.5f));

            // Electrons at or above the previous count were hidden, so only those fade in.
            if (i >= _iCount)
                iTween.FadeTo(_gElectrons[i], iTween.Hash("alpha", 1f, "time", 0.8f));
        }

        // Electrons beyond the new count drift to a random nearby point and fade out, which also
        // hides any that were shown before.
        for (int i = iCount; i < Capacity; i++)
        {
            Vector3 position = _gElectrons[i].transform.position + 20.0f * Random.insideUnitSphere;

            iTween.MoveTo(_gElectrons[i], iTween.Hash("position", position, "time", 1.5f));
            iTween.FadeTo(_gElectrons[i], iTween.Hash("alpha", 0f, "time", 0.8f));
        }

        // Unity destroys it at the end of the frame; the tweens already hold copies of the
        // positions read from it.
        Destroy(goSphere);
        // Recorded last so that the fade-in check above compares against the previous count.
        _iCount = iCount;
    }
}
