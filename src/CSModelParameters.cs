/*
 * Holds per-model switches and a list of tool names, set in the Inspector.
 */
using UnityEngine;

public class CSModelParameters : MonoBehaviour {

    public bool isReferenceObject;
    public bool disableDissectTools;
    public bool disableLabelTools;
    public bool disableSave;
    public bool disablePresenter;
    public string[] forceToolsOn;
}
