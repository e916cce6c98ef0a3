/*
 * While the left mouse button is held, orbits the camera and the CameraLight object around the
 * world origin, at four degrees per unit of mouse axis input.
 */
using UnityEngine;

public class RotateCamera : MonoBehaviour
{
	private bool mouseLeftClickjudge;

	void Update()
	{	
		if(Input.GetMouseButtonDown(0))
		{ 
			mouseLeftClickjudge=true;
		} 
		if (Input.GetMouseButtonUp (0)) {
			mouseLeftClickjudge = false;
		}
		if(mouseLeftClickjudge==true) 
		{		
				transform.RotateAround(new Vector3 (0, 0, 0), transform.up, Input.GetAxis ("Mouse X") * 4);
				// The light turns about the camera's up and right axes rather than its own, so it
				// moves in step with the camera.
				_gCameraLight.transform.RotateAround (new Vector3 (0, 0, 0), transform.up, Input.GetAxis ("Mouse X") * 4);

			transform.RotateAround(new Vector3 (0, 0, 0), transform.right, Input.GetAxis ("Mouse Y") * -4);
			_gCameraLight.transform.RotateAround(new Vector3 (0, 0, 0), transform.right, Input.GetAxis ("Mouse Y") * -4);
		}
	}

	private GameObject _gCameraLight;

	void Start()
	{
		_gCameraLight = GameObject.Find( "CameraLight" );
	}
}
