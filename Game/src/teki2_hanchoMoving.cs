/*
 * Moves the squad leader sideways, bouncing between x = -3 and x = -17 at one unit per second once
 * GameController.grandTime reaches 1, and it stops while paused. On Start it slides in from 6
 * units further along z over 0.9 s. teki2_moving, on its child enemies, sends it the falling-sound
 * messages: start once per dive, update every diving frame, and stop after the return.
 */
using UnityEngine;
[System.Serializable]
public class teki2_hanchoMoving : MonoBehaviour
{
	private bool colliding;
	private int rightOrLeft;
	private int lastLR;
	private Vector3 movetoXYZ;
	private GameController _GameController;
	private float fallingPitch;
	public virtual void Awake()
	{
		_GameController = (GameController)GameObject.FindWithTag("GameController").GetComponent(typeof(GameController));
		iTween.Init(gameObject);
	}
	public virtual void Start()
	{
		rightOrLeft = 1;
		colliding = false;
		Vector3 firstZ = transform.localPosition;
		firstZ.z = firstZ.z + 6;
		iTween.MoveFrom(gameObject, iTween.Hash("z", firstZ.z, "time", 0.9f));
	}
	public virtual void Update()
	{
		if (pauseMenu.pauseFlag)
		return;
		if (_GameController.grandTime < 1)
		return;
		// The direction flips only after a bound is passed, so the leader can overshoot by one
		// frame's step before it turns back.
		if (transform.position.x > -3)
		rightOrLeft = -1;
		if (transform.position.x < -17)
		rightOrLeft = 1;
		Vector3 pos = transform.position;
		pos.x = transform.position.x + Time.deltaTime * rightOrLeft;
		transform.position = pos;
	}
	public virtual void waveCleared()
	{
	}
	public virtual void startFallingFx()
	{
		GetComponent<AudioSource>().Play();
		fallingPitch = 3;
		GetComponent<AudioSource>().pitch = fallingPitch;
	}
	public virtual void updateFallingFx()
	{
		// The pitch drops by a fixed 0.008 per call, not per second, so going from 3 down to the
		// floor of 1 takes 250 calls.
		fallingPitch -= 0.008f;
		if (fallingPitch < 1)
		fallingPitch = 1;
		GetComponent<AudioSource>().pitch = fallingPitch;
	}
	public virtual void stopFallingFx()
	{
		GetComponent<AudioSource>().Stop();
	}
}
