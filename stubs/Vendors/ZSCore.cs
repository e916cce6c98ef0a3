// Stand-in for the zSpace SDK's ZSCore, a stereo display and head-tracking device: a plain
// stand-in (no device here). The display, viewer and head pose are plain fields; the matrices are
// worked out from them.
using UnityEngine;

public class ZSCore : MonoBehaviour
{
	public enum Eye { Left, Right, Center }
	public enum CoordinateSpace { Tracker, Display, Viewport, Camera }

	public Vector2 displaySize = new Vector2(0.521f, 0.293f);
	public float viewerScale = 1f;
	public int viewportWidth = 1920;
	public int viewportHeight = 1080;
	public float eyeSeparation = 0.06f;
	public Vector3 headPosition = new Vector3(0f, 0.345f, 0.41f);
	public Vector3 headEuler;
	public bool eyesSwapped;

	public bool AreEyesSwapped() { return eyesSwapped; }
	public Vector2 GetDisplaySize() { return displaySize; }
	public float GetViewerScale() { return viewerScale; }

	public void GetViewportSize(out int height, out int width)
	{
		height = viewportHeight;
		width = viewportWidth;
	}

	// Each eye sits half the separation to the side of the head, in the head's frame.
	public Matrix4x4 GetViewMatrix(Eye eye)
	{
		Quaternion head = Quaternion.Euler(headEuler);
		float side = eye == Eye.Left ? -0.5f : eye == Eye.Right ? 0.5f : 0f;
		Vector3 eyePosition = headPosition + head * new Vector3(side * eyeSeparation, 0f, 0f);
		return Matrix4x4.TRS(eyePosition, head, Vector3.one).inverse;
	}

	public Matrix4x4 GetProjectionMatrix(Eye eye)
	{
		return Matrix4x4.Perspective(60f, (float)viewportWidth / viewportHeight, 0.1f, 1000f);
	}

	// Display and viewport share the tracker's frame; the camera frame is the centre eye's.
	public Matrix4x4 GetCoordinateSpaceTransform(CoordinateSpace from, CoordinateSpace to)
	{
		Matrix4x4 toCamera = GetViewMatrix(Eye.Center);
		if (from == to || (from != CoordinateSpace.Camera && to != CoordinateSpace.Camera))
			return Matrix4x4.identity;
		return to == CoordinateSpace.Camera ? toCamera : toCamera.inverse;
	}

	// Right-handed to left-handed: z is negated on both sides.
	public static Matrix4x4 ConvertFromRightToLeft(Matrix4x4 rightHandedMatrix)
	{
		Matrix4x4 m = rightHandedMatrix;
		for (int i = 0; i < 4; i++)
		{
			m[2, i] = -m[2, i];
			m[i, 2] = -m[i, 2];
		}
		return m;
	}
}
