/*
 * Gives a pickup object a hit count. Awake loads four effect prefabs from Resources and finds the
 * player. Start shows a spawn aura and sets katasa to 0, so the first ApplyDamage drops it below
 * zero. The next unpaused Update then explodes the object and sends the player its position and an
 * itemSupply of 3.
 */
using UnityEngine;

[System.Serializable]
public class bonus_behaivior : MonoBehaviour {
	
    public Transform player;
	
	public GameObject explosionEffect;
	public GameObject hitEffect;
	public GameObject smokeEffect;
	public GameObject spawnEffect;
	
	private int katasa;
	
	public virtual void  Awake () {
		iTween.Init(gameObject);
		player = GameObject.FindWithTag("Player").transform;
		
		explosionEffect = Resources.Load("pyro/CFXM_Explosion") as GameObject;
		hitEffect = Resources.Load("pyro/CFX_ElectricityBall3") as GameObject;
		smokeEffect = Resources.Load("pyro/Fluffy Smoke2") as GameObject;
		spawnEffect = Resources.Load("pyro/CFXM_GroundAura2") as GameObject;
	}
	
	public virtual void  Start () {
		Vector3 resPos = transform.position;
		GameObject effect = (GameObject)Instantiate(spawnEffect, resPos, transform.rotation);
		effect.transform.parent = gameObject.transform;
		
		// katasaApply stores one less than its argument, so 1 gives 0 and the object dies on the
		// first hit.
		katasaApply(1);
		
		GameObject.FindWithTag("GameController").SendMessage("checkLeft");
	}
	
	public virtual void  Update () {
		if(pauseMenu.pauseFlag) {
			return;	
		}
		if(katasa < 0) {
			Instantiate(explosionEffect, transform.position, transform.rotation);
			gameObject.SendMessage ("deadNow", SendMessageOptions.DontRequireReceiver);
			// Destroy takes effect at the end of the frame, so transform.position below is still
			// readable.
			Destroy(gameObject);
			
			GameObject.FindWithTag("Player").SendMessage("checkLeft");
			
			Vector3 itemResPos = transform.position;
			GameObject.FindWithTag("Player").SendMessage("itemXYZ", itemResPos);
			GameObject.FindWithTag("Player").SendMessage("itemSupply", 3);
		}
	}
	
	public virtual void  ApplyDamage (Vector3 hitXYZ ) {
		katasa--;
		
		GameObject hit = (GameObject)Instantiate(hitEffect, transform.position, transform.rotation);
		hit.transform.parent = gameObject.transform;
		
		GameObject smoke = (GameObject)Instantiate(smokeEffect, transform.position, transform.rotation);
		smoke.transform.parent = gameObject.transform;
		
		// Integer Random.Range excludes the upper bound, giving a punch of -30 to 29 degrees on
		// each axis; the hitXYZ argument is not used.
		Vector3 shakeRange = new Vector3(Random.Range(-30,30), Random.Range(-30,30), Random.Range(-30,30));
		iTween.PunchRotation(gameObject, iTween.Hash("x", shakeRange.x, "y", shakeRange.y, "z", shakeRange.z,"time",0.5f));
	}
	
	public virtual void  katasaApply (int myKatasa) {
		this.katasa = myKatasa - 1;
	}
	
	public virtual void  Main () {
	}
}
