/*
 * Stretches the bar along z to firing.powTime × 0.2 on each unpaused frame, so powTime 10 gives
 * scale 2, and destroys the bar once powTime drops to 0.15 or less.
 */
using UnityEngine;

[System.Serializable]
public class powerBar_script
	: MonoBehaviour
{
		private firing _firing;

		public virtual void Start()
		{
				_firing = (firing)GameObject.FindWithTag("Player").GetComponent(typeof(firing));
		}

		public virtual void Update()
		{
				if (pauseMenu.pauseFlag) {
						return;
				}
				float z = _firing.powTime * 0.2f;
				Vector3 scale = transform.localScale;
				scale.z = z;
				transform.localScale = scale;
				if (_firing.powTime <= 0.15f) {
						Destroy(gameObject);
				}
		}

}
