/*
 * Slides the icon along +z until something is within 1 unit ahead. The move uses the step chosen
 * on the previous frame, so the icon can move one more 0.1 step after an obstacle comes into
 * range.
 */
using UnityEngine;

[System.Serializable]
public class powerIcon_behavior
	: MonoBehaviour
{
		private bool collided;
		private float addZ;

		public virtual void Start()
		{
				collided = false;
				addZ = 0.1f;
		}

		public virtual void Update()
		{
				if (pauseMenu.pauseFlag) {
						return;
				}
				RaycastHit hit;
				Vector3 position = transform.position;
				position.z += addZ;
				transform.position = position;
				if (Physics.Raycast(transform.position, Vector3.forward, out hit, 1)) { // if the wall is too near, do not move around.
						addZ = 0;
				}
				else {
						addZ = 0.1f;
				}
		}

}
