/*
 * Turns and moves the camera from two on-screen joysticks each frame: the right pad changes the
 * stored yaw and pitch, and the left pad moves the camera along its current facing.
 */
using UnityEngine;
using System;

[Serializable]
public class MoveCamera : MonoBehaviour
{

	public float lookSpeed = 15f;
	public float moveSpeed = 15f;

	public float rotationX;
	public float rotationY;

	public EasyMobileJoystick leftTouchPad;
	public EasyMobileJoystick rightTouchPad;

	void Update()
	{
		rotationX += rightTouchPad.position.x * lookSpeed;
		rotationY += rightTouchPad.position.y * lookSpeed;
		// Pitch is kept within -90 to 90 degrees so the camera cannot tip past straight up or
		// down.
		rotationY = Mathf.Clamp(rotationY, -90, 90);

		transform.localRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
		transform.localRotation *= Quaternion.AngleAxis(rotationY, Vector3.left);

		transform.position += transform.forward * moveSpeed * leftTouchPad.position.y;
		transform.position += transform.right * moveSpeed * leftTouchPad.position.x;
	}
}
