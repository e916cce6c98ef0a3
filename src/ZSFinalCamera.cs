using UnityEngine;

/// <summary>
/// Final camera component.
/// 
/// Simply submits commands to the ZSpace renderer.  
/// </summary>
[AddComponentMenu("zSpace/ZSFinalCamera")]
[RequireComponent(typeof(Camera))]
public class ZSFinalCamera : MonoBehaviour
{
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
	/// Updates the camera features ever frame.
	/// </summary>
	private void Update()
	{
		// With no ZSCore found at Start, the camera keeps its own pose and projection.
		if( _core != null )
		{
			// Get position/rotation from core
			ZSCore.Eye eye = ZSCore.Eye.Center;
			// The view matrix maps world to eye, so its inverse is the eye's pose; it is converted
			// to Unity's left-handed axes before its columns are read.
			Matrix4x4 mat = ZSCore.ConvertFromRightToLeft( _core.GetViewMatrix( eye ).inverse );

			// Column 3 holds the translation, while columns 2 and 1 give the forward and up axes
			// for LookRotation.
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
		/* Render stereo ghosting correction */
	    GL.IssuePluginEvent( 10002 );
	    GL.IssuePluginEvent( 10003 );
	
	    /**
	     * This call restores OpenGL state tracking to defaults. If this is
	     * not called, Unity may make invalid assumptions as to GL state post-submission.
	     */
	    GL.InvalidateState();

		/* Prevent actual Unity-side render to occur */
		gameObject.camera.enabled = false;
	}
}
