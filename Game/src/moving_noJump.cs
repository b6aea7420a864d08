/*
 * Drives a CharacterController along x from the joystick on every physics step, with a constant
 * downward pull.
 */
using UnityEngine;

[System.Serializable]
public class moving_noJump : MonoBehaviour {
	public float walkSpeed= 3;
	public float myGravity = 20;
	private Vector3 myVelocity;

	void Start () {
	
	}

	void FixedUpdate () {
		CharacterController controller = GetComponent<CharacterController>();

		Joystick joystick = (FindObjectOfType(typeof(Joystick)) as Joystick);
		
		myVelocity = new Vector3(joystick.position.x, 0, 0);
		myVelocity *= walkSpeed;
		// Caps x speed at 1 backward and 5 forward: with walkSpeed 3, full left gives -3, clamped
		// to -1.
		myVelocity.x = Mathf.Clamp(myVelocity.x, -1f, 5f);

		// myVelocity is rebuilt each step, so gravity never builds up.
		myVelocity.y -= myGravity * Time.deltaTime;
	
		controller.Move(myVelocity * Time.deltaTime);
	}
}
