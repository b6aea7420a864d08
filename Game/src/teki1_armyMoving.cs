/*
 * Moves an enemy formation in timed steps. Start drops it in from 6 units further along z over 0.9
 * s and takes a first step. Update counts nowSpeed down by deltaTime, and at 0 or below it takes
 * another step and sends "checkLeft" to GameController. Each step plays stompFx at a rising pitch,
 * recomputes the step time from howmanyLeft, and moves the formation sideways, or one unit toward
 * -z after kabeCollided reported a new side.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class teki1_armyMoving
	: MonoBehaviour
{
		private bool colliding;
		public bool moveUpdated;
		public float nowSpeed;
		public float stepSpeed;
		public int rightOrLeft;
		private int lastLR;
		public int zensin;
		private Vector3 movetoXYZ;
		private int pitchedFx;
		private GameController _GameController;
		public AudioClip stompFx;
		private float aPitch = 1f;
		public float armyLR;

		public virtual void Awake()
		{
				_GameController = (GameController)GameObject.FindWithTag("GameController").GetComponent(typeof(GameController));
				iTween.Init(gameObject);
		}

		public virtual void Start()
		{
				rightOrLeft = 1;
				stepSpeed = 1.0f;
				nowSpeed = stepSpeed;
				moveUpdated = false;
				newStep();
				colliding = false;
				pitchedFx = 0;
				Vector3 pos = transform.localPosition;
				pos.z += 6;
				iTween.MoveFrom(gameObject, iTween.Hash(new object[] {
						"z",
						pos.z,
						"time",
						0.9f
				}));
		}

		public virtual void Update()
		{
				if (pauseMenu.pauseFlag) {
						return;
				}
				moveUpdated = false;
				if (nowSpeed <= 0) {
						newStep();
						GameObject.FindWithTag(
								"GameController"
						).SendMessage("checkLeft");
				}
				nowSpeed -= Time.deltaTime;
		}

		public virtual void newStep()
		{ //place before each move.
				// With none left, nowSpeed is not reset, so Update calls this again and sends
				// checkLeft on every unpaused frame.
				if (_GameController.howmanyLeft == 0) {
						return;
				}
				moveUpdated = true; //for zensin@swiching
				//for shaking hi-hat...
				aPitch += 0.2f;
				if (aPitch > 1.6f) {
						aPitch = 1f;
				}
				Hashtable hash = new Hashtable()
				{ {
						"audioclip", 
						stompFx
				}
						, {
						"volume", 
						5f
				}
						, {
						"pitch", 
						aPitch
				}
						 };
				iTween.Stab(gameObject, hash);
				int destroyed = _GameController.howmanySpawned - _GameController.howmanyLeft;
				// The step time is howmanyLeft × 0.06, capped at 1.2, so fewer enemies means
				// faster steps: 30 left gives 1.2 s and 10 left gives 0.6 s. Each move lasts half
				// the step time.
				float speed = Mathf.Clamp(_GameController.howmanyLeft * 0.06f, 0, 1.2f);
				stepSpeed = speed;
				// The base sideways distance grows by 0.005 per destroyed enemy and is capped at
				// 0.4 from 20 destroyed. The move adds destroyed/75 more, so 30 destroyed moving
				// right goes 0.4 + 0.4 = 0.8.
				armyLR = rightOrLeft * Mathf.Clamp(0.3f + (destroyed * 0.005f), 0.3f, 0.4f);
				// zensin above 0 means a wall changed direction since the last step; this step
				// advances 1 unit along -z instead of moving sideways, then clears the flag.
				if (zensin > 0) {
						iTween.MoveBy(gameObject, iTween.Hash(new object[] {
								"time",
								stepSpeed / 2,
								"z",
								-1,
								"easetype",
								iTween.EaseType.easeInOutBack
						}));
						zensin = 0;
				}
				else {
						iTween.MoveBy(gameObject, iTween.Hash(new object[] {
								"time",
								stepSpeed / 2,
								"x",
								armyLR + destroyed / 75f * rightOrLeft
						}));
				}
				nowSpeed = stepSpeed;
		}

		public virtual void kabeCollided(int newKabe)
		{
				// Only a change of direction counts, so repeated reports from the same wall do not
				// queue extra advances.
				if (newKabe != rightOrLeft) {
						rightOrLeft = newKabe;
						zensin++;
				}
		}

		public virtual void waveCleared()
		{
		}

}
