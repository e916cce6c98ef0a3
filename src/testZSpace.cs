using UnityEngine;

/// <summary>
/// Each frame it places center at the world point for the viewport position offset, but only while
/// stereoscopic mode is on.
/// </summary>
public class testZSpace : MonoBehaviour {

	public Vector2 offset;
	public Transform display_TopRight;
	public Transform display_TopLeft;
	public Transform display_BottomRight;
	public Transform display_BottomLeft;
	public Transform center;

	// Update is called once per frame
	void Update ()
	{
		if( !RenrelorCommon.VRController.use.enableStereoscopic )
			return;

		ZSCore core = RenrelorCommon.VRController.use.zCore;
				
		Vector2 displaySize = core.GetDisplaySize();
		Vector2 screenSize = 0.5f * displaySize;
		
		center.position = ViewportToGlobal(offset);
	}
	
	// Converts local coordinates in the Viewport coordinate-space 
	// into a Global position of the camera in Unity.  
	private Vector3 ViewportToGlobal( Vector2 normalizedViewportPos )
	{
		ZSCore core = RenrelorCommon.VRController.use.zCore;
		
		float vs = core.GetViewerScale();
		
		int width;
		int height;
		core.GetViewportSize( out height, out width );
		
		float aspect = (float)width/(float)height;

		Vector3 convertedSpacePos = Vector3.zero;
		// Multiple by scale is the same thing as dividing unscaled, but accounts
		// for cases where vs == 0.  It also removes the need for a temporary.
		convertedSpacePos.x = normalizedViewportPos.x * vs;
		// Y is scaled by the aspect ratio and both axes are multiplied by the viewer scale; with
		// aspect 1.5, vs 2 and y 0.4 the result is 1.2.
		convertedSpacePos.y = aspect * normalizedViewportPos.y * vs;
		
		// Get Transform to camera-space.
		// Also, we need to change to left-handed.
		Matrix4x4 viewportTransform = core.GetCoordinateSpaceTransform( 
				ZSCore.CoordinateSpace.Viewport, ZSCore.CoordinateSpace.Camera );
		// The zSpace transform is right-handed and must match Unity's left-handed axes before
		// MultiplyPoint.
		Matrix4x4 viewportTransformLH = ZSCore.ConvertFromRightToLeft( viewportTransform );
		
		// Now transform into camera-space.
		Vector3 cameraPos = viewportTransformLH.MultiplyPoint( convertedSpacePos );
		
		// Transform by the focus camera so we can get the position in Global space.
		Transform cameraTransform = RenrelorCommon.FocusCamera.use.focusCamera.transform;
		// The result is local to the focus camera, so that camera's transform lifts it into world
		// space.
		Vector3 globalPos = cameraTransform.TransformPoint( cameraPos );
		
		return globalPos;
	}
	
	// Converts local coordinates in the Display coordinate-space
	// into a Global position of the camera in Unity. 
	// Note that the position is not normalized.  Meaning that
	// these 2D positions use the full-range of the monitor used to draw
	// on in zSpace (this should be identical to the Unity Editor's game view.  
	private Vector3 DisplayToGlobal( Vector2 displayPos )
	{		
		ZSCore core = RenrelorCommon.VRController.use.zCore;
		
		// The point ends up relative to the camera's parent locator rather than to the camera
		// itself.
		Transform camLocator = RenrelorCommon.FocusCamera.use.focusCamera.transform.parent;

		Matrix4x4 displayTransform = core.GetCoordinateSpaceTransform( 
				ZSCore.CoordinateSpace.Display, ZSCore.CoordinateSpace.Camera );

		Vector3 tmp = (Vector3)(displayTransform * (Vector4)new Vector3(displayPos.x, displayPos.y, 0));
		// Z is negated to move from right-handed to Unity's left-handed axes.
		tmp.z *= -1.0f;
		
		Vector3 globalPos = camLocator.TransformPoint( tmp );

		return globalPos;
	}
}
