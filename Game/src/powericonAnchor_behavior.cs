/*
 * Gives the player a power-up when none is active. A "power_rapid" icon found within 1 unit behind
 * sets gunNum 2 and shotSpeed 0.3, and "power_triple" sets gunNum 3 and shotSpeed 0.6; both set
 * powTime to 10.
 */
using UnityEngine;

[System.Serializable]
public class powericonAnchor_behavior
	: MonoBehaviour
{
		public GameObject[] powerbarPrefab;
		public Transform me;
		private firing _firing;

		public virtual void Awake()
		{
				_firing = (firing)GameObject.FindWithTag("Player").GetComponent(typeof(firing));
		}

		public virtual void Update()
		{
				if (pauseMenu.pauseFlag) {
						return;
				}
				RaycastHit hit;
				Transform playerTransform = null;
				if (_firing.powTime <= 0) { // has no power now
						if (Physics.Raycast(transform.position, Vector3.back, out hit, 1)) {
								if (hit.transform.gameObject.name == "power_rapid(Clone)") {
										_firing.powTime = 10;
										_firing.shotSpeed = 0.3f;
										_firing.gunNum = 2;
								}
								if (hit.transform.gameObject.name == "power_triple(Clone)") {
										_firing.powTime = 10;
										_firing.shotSpeed = 0.6f;
										_firing.gunNum = 3;
								}
								// The bar spawn and destroy below run for any hit object. The
								// prefab index is gunNum - 2, so gunNum 2 picks element 0 and
								// gunNum 3 picks element 1. The bar sits 1 unit behind the player
								// and is parented to it.
								if (GameObject.FindWithTag("Player").transform) {
										playerTransform = GameObject.FindWithTag("Player").transform;
								}
								Vector3 pos = playerTransform.transform.position;
								pos.z -= 1;
								GameObject bar = (GameObject) Instantiate(powerbarPrefab[_firing.gunNum - 2], pos, Quaternion.Euler(0, -90, 0));
								bar.transform.parent = playerTransform.gameObject.transform;
								Destroy(hit.transform.gameObject);
						}
				}
		}

}
