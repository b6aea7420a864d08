/*
 * Moves the object each frame from the on-screen joystick, unless the game is paused, and keeps it
 * inside a fixed box on the ground plane; the joystick is looked up again every frame.
 */
using UnityEngine;

[System.Serializable]
public class moving4vpadFiring : MonoBehaviour {
	private float walkSpeed = 0.3f;
	private Vector3 myVelocity;

	private Joystick joystick;
	private float XposMax = 17;
	private float XposMin = -17;
	private float ZposMax = 2;
	private float ZposMin = -1;
	void Start () {
	
	}

	void Update () {
		if(pauseMenu.pauseFlag) return;

		Joystick joystick = (FindObjectOfType(typeof(Joystick)) as Joystick);

		// Speed is per frame, not per second: a full deflection of x = 1 moves 0.3 units each
		// frame, so the pace follows the frame rate.
		myVelocity = new Vector3(joystick.position.x * walkSpeed, 0 , joystick.position.y * walkSpeed);
		transform.Translate(myVelocity.x, 0, myVelocity.z);

		if(transform.position.x <= XposMin ||
			transform.position.x >= XposMax ||
			transform.position.z <= ZposMin ||
			transform.position.z >= ZposMax){
			// The translation is in local space, but the box is checked and clamped in world x
			// [-17, 17] and z [-1, 2]; y is kept.
			float changeX = Mathf.Clamp(transform.position.x, XposMin, XposMax); 
			float changeZ = Mathf.Clamp(transform.position.z, ZposMin, ZposMax); 
			
			transform.position = new Vector3(changeX, transform.position.y, changeZ) ;
		}
	}
}
