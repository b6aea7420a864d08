/*
 * The item rises 2 units along world z over 0.7 s when spawned. After 0.3 s it follows the
 * player's current position every frame with a 0.5 s MoveUpdate. The timer uses deltaTime, so it
 * stops while timeScale is 0.
 */
using UnityEngine;

[System.Serializable]
public class powerUpItemScript
	: MonoBehaviour
{
		private Transform player;
		private float timer;
		private bool firstTime = true;
		private me_collision _me_collision;

		public virtual void Awake()
		{
				_me_collision = (me_collision)GameObject.FindWithTag("Player").GetComponent(typeof(me_collision));
				player = GameObject.FindWithTag("Player").transform;
				iTween.MoveBy(gameObject, iTween.Hash(new object[] {
						"z",
						2f,
						"time",
						0.7f,
						"space",
						Space.World
				}));
		}

		public virtual void Update()
		{
				timer += Time.deltaTime;
				if (timer < 0.3f) {
						return;
				}
				// While the player is dead, a new 1.5-unit move toward -z is started on every
				// frame, alongside the chase.
				if (_me_collision.deadFlag) {
						iTween.MoveBy(gameObject, iTween.Hash(new object[] {
								"z",
								-1.5f,
								"time",
								1f,
								"easetype",
								iTween.EaseType.linear
						}));
				}
				iTween.MoveUpdate(gameObject, iTween.Hash(new object[] {
						"position",
						player.position,
						"time",
						0.5f
				}));
		}

}
