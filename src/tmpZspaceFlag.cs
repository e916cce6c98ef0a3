/*
 * Holds a static isZSpace flag that raises OnzSpaceFlagChange when it changes. In Update,
 * releasing keys 1, 2 or 3 sets the application's hardware platform to Desktop, zSpace or VR; this
 * does not touch isZSpace.
 */
using UnityEngine;

public class tmpZspaceFlag : MonoBehaviour {

    public static tmpZspaceFlag use;
    public event System.Action<bool> OnzSpaceFlagChange;

	private bool _isZSpace = false;
    /// <summary>
    /// The event fires only when the new value differs, so setting the same value twice raises it
    /// once.
    /// </summary>
    public bool isZSpace
    {
        get
        {
            return _isZSpace;
        }
        set
        {
            if (value != _isZSpace)
            {
                _isZSpace = value;
                if (OnzSpaceFlagChange != null)
                    OnzSpaceFlagChange(_isZSpace);
            }
        }
    }

    void Awake()
    {
        // Each Awake overwrites use, so with several instances the last one to wake is the one
        // shared.
        use = this;
    }
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Alpha1))
        {
            RenrelorCommon.ApplicationVariables.use.hardwarePlatform = RenrelorCommon.ApplicationVariables.HardwarePlatform.Desktop;
            Debug.Log("Desktop!");
        }
        if (Input.GetKeyUp(KeyCode.Alpha2))
        {
            RenrelorCommon.ApplicationVariables.use.hardwarePlatform = RenrelorCommon.ApplicationVariables.HardwarePlatform.zSpace;
            Debug.Log("zSpace!");
        }
        if (Input.GetKeyUp(KeyCode.Alpha3))
        {
            RenrelorCommon.ApplicationVariables.use.hardwarePlatform = RenrelorCommon.ApplicationVariables.HardwarePlatform.VR;
            Debug.Log("VR!");
        }
    }
}
