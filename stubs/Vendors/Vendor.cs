// Stand-ins for the vendor framework the scripts run inside (anatomy root, focus camera, VR
// controller, application variables, paths and the licence-key controller): plain stand-ins for
// the host program, which is not available here. Each one's `use` is set when it is created.
using UnityEngine;

namespace RenrelorAnatomy
{
	public class AnatomyRoot : MonoBehaviour
	{
		public static AnatomyRoot use;

		public AnatomyRoot() { use = this; }

		public void ResetAnatomyRoot()
		{
			transform.position = Vector3.zero;
			transform.rotation = Quaternion.Euler(Vector3.zero);
		}
	}
}

namespace RenrelorCommon
{
	public class FocusCamera : MonoBehaviour
	{
		public static FocusCamera use;
		public Camera focusCamera;
		public Vector3 focusPoint;
		public Quaternion focusRotation;
		public Vector3 currentResetPosition;
		public Vector3 currentResetEuler;
		public float currentResetDistance;

		public float distance { get; private set; }

		public FocusCamera() { use = this; }

		public void SetDistance(float distance, bool instant) { this.distance = distance; }
	}

	public class VRController : MonoBehaviour
	{
		public static VRController use;
		public bool enableStereoscopic;
		public ZSCore zCore;

		public VRController() { use = this; }
	}

	public class ApplicationVariables : MonoBehaviour
	{
		public enum HardwarePlatform { Desktop, zSpace, VR }

		public static ApplicationVariables use;
		public HardwarePlatform hardwarePlatform;

		public ApplicationVariables() { use = this; }
	}
}

namespace CyberCommon
{
	public class PathManager : MonoBehaviour
	{
		public static PathManager use;
		public string commonApplicationData;

		public PathManager() { use = this; }
	}

	// Stands for a licence server, so it always refuses: no stored key is ever valid here.
	public class LocalKeyController : MonoBehaviour
	{
		public static LocalKeyController use;

		public LocalKeyController() { use = this; }

		public void CheckForStoredKeys() { }

		public bool HasValidHardwareKey() { return false; }
	}
}

namespace RenrelorCore.ImportModel
{
	// Holds the namespace that LoadSpecial.cs imports; an empty namespace is not kept in an assembly.
	internal class ModelImport { }
}
