/*
 * Checks at startup for a stored hardware license key. If one is valid, the checker removes itself
 * and a second checker object found by name. Otherwise OnGUI draws, every GUI pass, a full-screen
 * texture with a centered activation message. The data path is set before the key calls are made.
 */
using UnityEngine;

public class LocalLicenseChecker : MonoBehaviour
{
	bool showMessage = true;
	
	void Start()
	{
		CyberCommon.PathManager.use.commonApplicationData = "C:/ProgramData/QuareRa";
		CyberCommon.LocalKeyController.use.CheckForStoredKeys();
		bool hasValidKey = CyberCommon.LocalKeyController.use.HasValidHardwareKey();
        Debug.Log("Has valid key: " + hasValidKey);
		if( hasValidKey )
		{
			// Destroy takes effect at the end of the frame, so clearing the flag keeps OnGUI from
			// drawing in between.
			showMessage = false;
			Destroy(this.gameObject);
			GameObject licenseCheckerDuplicate = GameObject.Find("_ApplicationRoot_LicenseChecker");
			Destroy(licenseCheckerDuplicate);

		}
	}
	
	void OnGUI()
	{
		if( !showMessage )
			return;
		
		GUI.depth = 0;
		float width = 620;
		float height = 60;
		int fontSize = 20;
		GUIStyle style = new GUIStyle();
		style.fontSize = fontSize;
		style.normal.textColor = Color.white;
		// Needs a GUITexture component on this same object; its texture fills the screen behind
		// the message.
		GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), this.GetComponent<GUITexture>().texture);
		string text = "                                      License not found.\n" +
						"Activate by running QuareRa 3D and enter in a valid license key.\n" +
			            "                              Then run this program again.";
		// Centers a 620x60 box: on a 1920x1080 screen it sits at (650, 510).
		Rect messageRect = new Rect((Screen.width-width)/2, (Screen.height-height)/2, width, height);
		GUI.Label(messageRect, text, style);
	}
		
}
