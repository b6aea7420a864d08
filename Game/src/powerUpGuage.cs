/*
 * Stacks collected power-up icons in front of whatever anchor or icon lies within 23 units ahead.
 */
using UnityEngine;

[System.Serializable]
public class powerUpGuage
	: MonoBehaviour
{
		public GameObject[] powericonPrefab;

		public virtual void Update()
		{
				if (pauseMenu.pauseFlag) {
				}
		}

		public virtual void whenGet(int itemNum)
		{
				RaycastHit hit;
				Vector3 pos = new Vector3();
				// If nothing is hit, no icon is made. If the hit has neither tag, pos stays at the
				// origin, so the icon appears at (0, 0, -1.5). itemNum indexes powericonPrefab
				// directly.
				if (Physics.Raycast(transform.position, Vector3.forward, out hit, 23)) {
						if (hit.transform.gameObject.tag == "powerupAnchor" || hit.transform.gameObject.tag == "powerupIcon") {
								pos = hit.transform.position;
						}
						pos.z -= 1.5f;
						GameObject newIcon = (GameObject) Instantiate(powericonPrefab[itemNum], pos, transform.rotation);
						newIcon.transform.parent = gameObject.transform;
				}
		}

}
