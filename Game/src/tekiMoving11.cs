/*
 * Moves an enemy in timed iTween steps. It takes turn + 1 sideways steps of oneStep, then one step
 * of -1 along z with a sound effect, then picks a new direction and step count. Each tween lasts
 * defTimer - 0.05 s, so it ends before Update triggers the next step.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class tekiMoving11 : MonoBehaviour
{
	public Transform player;
	private bool colliding;
	private float timer;
	private float defTimer;
	private int turn;
	private int rightOrLeft;
	private int lastLR;
	private float oneStep;
	private GameController _GameController;
	public virtual void Awake()
	{
		_GameController = (GameController)GameObject.FindWithTag("GameController").GetComponent(typeof(GameController));
		iTween.Init(gameObject);
	}
	public virtual void Start()
	{
		colliding = false;
		player = GameObject.FindWithTag("Player").transform;
		newDir();
		everyStep();
		iTween.RotateTo(gameObject, iTween.Hash("time", 1f, "y", 20, "easetype", iTween.EaseType.easeInElastic, "looptype", iTween.LoopType.loop));
	}
	public virtual void Update()
	{
		if (pauseMenu.pauseFlag)
		return;
		// Update only counts down. everyStep resets timer to defTimer.
		if (timer <= 0)
		everyStep();
		timer -= Time.deltaTime;
	}
	public virtual void everyStep()
	{
		Hashtable moveTo11 = iTween.Hash("time", defTimer - 0.05f, "space", Space.World, "easetype", iTween.EaseType.easeInOutBack);
		if (turn < 0)
		{
			GameObject.FindWithTag("GameController").SendMessage("playSfx", 1);
			// Because turn is decremented after the check, turn = 2 gives three sideways steps
			// before this downward step.
			moveTo11.Add("z", -1);
			iTween.MoveBy(gameObject, moveTo11);
			iTween.RotateUpdate(gameObject, iTween.Hash("time", defTimer - 0.05f));
			newDir();
		}
		else
		{
			moveTo11.Add("x", rightOrLeft * oneStep);
			iTween.MoveBy(gameObject, moveTo11);
			iTween.ScaleUpdate(gameObject, iTween.Hash("time", defTimer - 0.05f));
		}
		turn--;
		timer = defTimer;
	}
	public virtual void newDir()
	{
		// The step interval shrinks as fewer enemies remain. With 20 left the reduction is 0.3, so
		// a base of 0.8 to 1 s becomes 0.5 to 0.7 s. The reduction is 0 with 30 or more left, and
		// at most 0.6.
		float defTimekasan = Mathf.Clamp((30 - _GameController.howmanyLeft) * 0.03f, 0, 0.6f);
		timer = UnityEngine.Random.Range(0.8f, 1);
		defTimer = timer - defTimekasan;
		rightOrLeft = UnityEngine.Random.Range(0, 2) * 2 - 1;
		turn = UnityEngine.Random.Range(2, 5);
		// Once behind the player's z, the next step is one quick 0.2 s sideways move followed by a
		// step down.
		if (transform.position.z < player.position.z)
		{
			turn = 0;
			timer = 0.2f;
			defTimer = timer;
		}
		oneStep = UnityEngine.Random.Range(0.5f, 1.5f);
	}
	public virtual void OnTriggerEnter(Collider collision)
	{
		// A wall sends it toward x = 0 for 3 or 4 more sideways steps.
		if (collision.gameObject.tag == "kabe")
		if (transform.position.x < 0)
		{
			rightOrLeft = 1;
			turn = UnityEngine.Random.Range(3, 5);
		}
		if (collision.gameObject.tag == "kabe")
		if (transform.position.x > 0)
		{
			rightOrLeft = -1;
			turn = UnityEngine.Random.Range(3, 5);
		}
		if (collision.gameObject.tag == "ushiro")
		{
			Vector3 pos = transform.position;
			pos.z = 19;
			transform.position = pos;
		}
	}
}
