/*
 * Shows or hides one object in response to "LoadSpecialModel" notifications. If a notification's
 * data matches ModelName, the object may first reset the anatomy root, its own transform and the
 * focus camera, and then shows HideShowGO. A notification for any other name hides HideShowGO.
 */
using UnityEngine;

using RenrelorAnatomy;
using RenrelorCommon;
using RenrelorCore.ImportModel;

public class LoadSpecial : MonoBehaviour {

    public string ModelName;
    public GameObject HideShowGO;
    public bool SetupCamera;
    public float CameraDist = 40;

    // Use this for initialization
    void Start()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "LoadSpecialModel");
    }

    void LoadSpecialModel(Notification n)
    {
        // Data that is not a string throws InvalidCastException here.
        string tmp = (string)n.data;
        if (tmp == ModelName)
        {
            if (SetupCamera)
            {
                AnatomyRoot.use.ResetAnatomyRoot();
                transform.position = Vector3.zero;
                transform.rotation = Quaternion.Euler(Vector3.zero);
                transform.localScale = Vector3.one;
                FocusCamera.use.focusPoint = Vector3.zero;
                FocusCamera.use.focusRotation = Quaternion.Euler(new Vector3(12f,180f,0f));
                FocusCamera.use.SetDistance(CameraDist, true);

                // Sets the reset pose to the same point, rotation and distance as the current
                // view, so a camera reset returns to this framing.
                FocusCamera.use.currentResetPosition = Vector3.zero;
                FocusCamera.use.currentResetEuler = new Vector3(12f, 180f, 0f);
                FocusCamera.use.currentResetDistance = CameraDist;
            }
            HideShowGO.SetActive(true);
        }
        else
        {
            HideShowGO.SetActive(false);
        }
    }
}
