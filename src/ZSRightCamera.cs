using UnityEngine;

/// <summary>
/// Right and camera component.
/// 
/// Simply submits commands to the ZSpace renderer.  
/// </summary>
[AddComponentMenu("zSpace/ZSRightCamera")]
[RequireComponent(typeof(Camera))]
public class ZSRightCamera : MonoBehaviour
{
	/// <summary>
	/// Looked up once in Start, so a ZSCore created later is not picked up.
	/// </summary>
	private ZSCore _core;

	/// <summary>
	/// Start this instance.
	/// 
	/// get a reference to the zSpace core.
	/// </summary>
	private void Start() 
    {
		_core = Object.FindObjectOfType( typeof( ZSCore ) ) as ZSCore;
    }
	
	/// <summary>
	/// Per-Frame updating of the camera.
	/// </summary>
	private void Update()
	{
		if( _core != null )
		{
			// Determine the eye to used based on the preferences.
			ZSCore.Eye eye = ZSCore.Eye.Right;
			// When the eyes are swapped, this camera takes the left eye's view and projection, so
			// the pair still shows one eye each.
			if ( _core.AreEyesSwapped() )
				eye = ZSCore.Eye.Left;
			
			// Get position/rotation from core
			Matrix4x4 mat = ZSCore.ConvertFromRightToLeft( _core.GetViewMatrix( eye ).inverse );

			this.transform.localPosition = mat.GetColumn( 3 );
            this.transform.localRotation = Quaternion.LookRotation( mat.GetColumn( 2 ), mat.GetColumn( 1 ) );
			
			// Get projection matrix from core
			gameObject.camera.projectionMatrix = _core.GetProjectionMatrix( eye );
		}
	}
	
	/// <summary>
	/// Raises the pre cull event.
	/// </summary>
	private void OnPreCull()
	{
		// Render the right eye.
		GL.IssuePluginEvent( 10001 );
	}
}
