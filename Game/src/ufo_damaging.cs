/*
 * Holds an enemy's hit points and score value, spawns hit effects, and handles its death.
 * ApplyDamage only lowers the count; Update notices zero or less and calls destroying. That spawns
 * an explosion, may send item messages to the Player, adds the score and asks GameController to
 * run checkLeft.
 */
using System;
using UnityEngine;
[Serializable]
public class ufo_damaging : MonoBehaviour
{
	public GameObject explosionEffect;
	public GameObject hitEffect;
	public int damaged;
	float killTimer;
	Vector3 hitXYZ;
	int myScore;
	GameController _GameController;
	gameDatas _gameDatas;
	Vector3 localVel;
	Vector3 oldPos;
	public virtual void Awake()
	{
		_gameDatas = (gameDatas)GameObject.FindWithTag("info").GetComponent(typeof(gameDatas));
		_GameController = (GameController)GameObject.FindWithTag("GameController").GetComponent(typeof(GameController));
	}
	public virtual void Start()
	{
		// The defaults are 1 hit and 100 points. Small birds take 2 hits and give 50 points.
		damaged = 1;
		myScore = 100;
		if (transform.name == "teki_ufoBomber(Clone)")
		{
			damaged = 1;
		}
		if (transform.name == "teki_birdUfo(Clone)")
		{
			myScore = 100;
		}
		if (transform.name == "teki_smallBird(Clone)")
		{
			myScore = 50;
			damaged = 2;
		}
	}
	public virtual void Update()
	{
		if (pauseMenu.pauseFlag)
		{
			return;
		}
		// localVel is this frame's displacement in local axes and is not divided by deltaTime. On
		// the first frame oldPos is zero, so it measures from the origin.
		localVel = transform.InverseTransformDirection(transform.position - oldPos);
		oldPos = transform.position;
		if (damaged <= 0)
		{
			destroying();
		}
	}
	public virtual void ApplyDamage(Vector3 hitXYZ)
	{
		// The sound plays only while hits remain. kamigazeOn reaches any component on this object
		// that has it, and DontRequireReceiver avoids an error when none does.
		damaged--;
		if (damaged > 0)
		{
			GameObject.FindWithTag("GameController").SendMessage("playSfx", 0);
		}
		SendMessage("kamigazeOn", SendMessageOptions.DontRequireReceiver);
		hitXYZ.y += 0.5F;
		hitXYZ.z -= 0.2F;
		var hit = (GameObject)Instantiate(hitEffect, hitXYZ, transform.rotation);
		// Parenting the effect makes it move and get destroyed together with the enemy.
		hit.transform.parent = gameObject.transform;
		iTween.ShakeRotation(gameObject, iTween.Hash("y", 10));
	}
	public virtual void destroying()
	{
		var fire = (GameObject)Instantiate(explosionEffect, transform.position, transform.rotation);
		Destroy(fire.gameObject, 0.8F);
		// Items drop only while grandTime is under 70 and never from bombers. In wave9, Range(0,
		// 4) gives 0–3, so supply 1 drops 1 time in 4; in other waves supply 2 always drops.
		if (_GameController.grandTime < 70)
		{
			if (transform.name != "teki_ufoBomber(Clone)")
			{
				var posRemote = transform.position;
				GameObject.FindWithTag("Player").SendMessage("itemXYZ", posRemote);
				GameObject.FindWithTag("Player").SendMessage("itemVel", localVel);
				if (GameObject.FindWithTag("gen").name == "wave9(Clone)")
				{
					if (UnityEngine.Random.Range(0, 4) == 1)
					{
						GameObject.FindWithTag("Player").SendMessage("itemSupply", 1);
					}
				}
				else
				{
					GameObject.FindWithTag("Player").SendMessage("itemSupply", 2);
				}
			}
		}
		// Destroy takes effect later, so the score and checkLeft lines below still run.
		Destroy(gameObject);
		_gameDatas.nowScore += myScore;
		GameObject.FindWithTag("GameController").SendMessage("checkLeft");
	}
	public virtual void wingDamage(Vector3 hitXYZ)
	{
		// This spawns only an effect, with a different offset from ApplyDamage, and leaves the hit
		// count unchanged.
		hitXYZ.y += 0.3F;
		hitXYZ.z -= 0.5F;
		var hit = (GameObject)Instantiate(hitEffect, hitXYZ, transform.rotation);
		hit.transform.parent = gameObject.transform;
	}
}
