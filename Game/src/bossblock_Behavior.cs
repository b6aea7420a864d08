/*
 * Drives one breakable boss block: it fires bullets at random, takes hits through ApplyDamage, and
 * on breaking spawns an effect and may give the player an item or a barrier. katasa holds the hits
 * left, and Update destroys the block once it drops below zero, placing the break effect at the
 * point ApplyDamage recorded. baseExplosion sets a flag that makes Update jitter the block, set
 * off occasional fireworks and destroy it at random, and that flag also stops firing.
 */
using UnityEngine;

[System.Serializable]
public class bossblock_Behavior : MonoBehaviour
{
	public Transform player;
	public GameObject explosionEffect;
	public GameObject explosionEffect2;
	public GameObject hitEffect;
	
	public GameObject smokeEffect;
	public GameObject spawnEffect;
	
	public GameObject fireworkEffect;
	
	int katasa;
	float pyroX;
	float pyroZ;
	
	Vector3 hittenXYZ;
	
	bool bossDied;
	
	public GameObject bulletPrefab;
	
	public int rndMax;
	
	public bool baseExplode;
	
	public bool flag;
	
	public Vector3 pyroXYZ;
	
	private GameObject child;
	private GameController _GameController;
	private gameDatas _gameDatas;
	private me_collision _me_collision;
	
	public virtual void Awake ()
	{
		_me_collision=(me_collision)GameObject.FindWithTag("Player").GetComponent(typeof(me_collision));
		_gameDatas=(gameDatas)GameObject.FindWithTag("info").GetComponent(typeof(gameDatas));
		_GameController = (GameController)GameObject.FindWithTag("GameController").GetComponent(typeof(GameController));
		player = GameObject.FindWithTag ("Player").transform;
		
		// Needs a child object named child, whose renderer ApplyDamage tints.
		child = gameObject.transform.FindChild("child").gameObject;
		
		explosionEffect = Resources.Load ("pyro/CFXM_Hit_A Red") as GameObject;
		explosionEffect2 = Resources.Load ("pyro/CFXM_Hit_A Red2") as GameObject;
		smokeEffect = Resources.Load ("pyro/Fluffy SmokeBlk") as GameObject;
		spawnEffect = Resources.Load ("pyro/CFXM_GroundAura") as GameObject;
		fireworkEffect = Resources.Load ("pyro/Fireworks") as GameObject;
		
		bossDied = false;
		baseExplode = false;
		flag = false;
	}

	public virtual void Start ()
	{
		// Integer Random.Range excludes the maximum, so katasa is 0 or 1: the block breaks on its
		// first or second hit.
		katasa = Random.Range (0, 2);
		
		// One time in three a spawn aura plays at y = 1, parented to the block and removed after 3
		// seconds.
		if(Random.Range(0,3)==1){
			Vector3 effectPos = transform.position;
			effectPos.y = 1;
		GameObject child = (GameObject)Instantiate(spawnEffect, effectPos, transform.rotation);
		child.transform.parent = gameObject.transform;
		Destroy(child, 3);
		}
	}

	public virtual void Update ()
	{
		if (pauseMenu.pauseFlag) return;
		if (_me_collision.gameOverStop) return;
		
		// This local hides the public rndMax field, so the chance to fire is 1 in 1000 per frame
		// whatever the inspector value is.
		int rndMax = 1000;
		int fireRnd=Random.Range (0, rndMax);
		if(fireRnd < 1  && _GameController.grandTime>1f){//grandtime、、3 2 1GO!"待ちだったらプロトタイプ紗
			// Fires only when a 0.5-unit ray toward -z hits nothing, so a block with something
			// directly in front stays silent.
			if (!Physics.Raycast(transform.position, -Vector3.forward, 0.5f) )firing();//正面に敵がいたら
		}
		
		if(katasa<0){
			int itemFlag=0;
			int leng=GameObject.FindGameObjectsWithTag("item").Length;//items supply on board
			// More items on the board widen the range: with no items it is 0 to 24, so item and
			// barrier each come 1 time in 25; with two items the range is 0 to 34.
			int randNum =Random.Range(0,25+leng*5);
			
			if(randNum==0){
				Instantiate(explosionEffect, hittenXYZ, transform.rotation);
				itemFlag=1;
			}
			if(randNum==1){
				Instantiate(explosionEffect2, hittenXYZ, transform.rotation);
				itemFlag=1;//1x barrier on
			}
			if(randNum>=2){
				Instantiate(explosionEffect, hittenXYZ, transform.rotation);
				itemFlag=0;//0x item barrier off
			}
			if(itemFlag==1){
				Vector3 itemXYZ=transform.position;
				// The player gets the block's position first, then either barrierOn (randNum 1) or
				// itemSupply (randNum 0).
				GameObject.FindWithTag("Player").SendMessage("itemXYZ",itemXYZ);
				if(randNum==1){
					GameObject.FindWithTag("Player").SendMessage("barrierOn");//player call
				}else{
					GameObject.FindWithTag("Player").SendMessage("itemSupply",1);
				}
			}
			// Destroy takes effect at the end of the frame, so the baseExplode block below still
			// runs in this frame.
			Destroy(gameObject);
		}
		
		if(baseExplode){
			bossDied = true;
			// Integer Random.Range(-1, 1) returns -1 or 0, so each frame the block jumps by 0 or
			// -1 unit on x and z.
			pyroX = Random.Range(-1, 1);
			pyroZ = Random.Range(-1, 1);
			Vector3 pyroPos = transform.position;
			pyroPos.x +=pyroX ;
			pyroPos.z +=pyroZ ;
			transform.position = pyroPos;
			
			// Per frame, fireworks come 1 time in 500 and the final explosion with Destroy 1 time
			// in 100.
			if(Random.Range(0,500)==1){
			GameObject d =(GameObject)Instantiate(fireworkEffect, transform.position, transform.rotation);
			Destroy(d.gameObject, 3);
			}
			if(Random.Range(0,100)==1){
			Instantiate(explosionEffect2, transform.position, transform.rotation);
			Destroy(gameObject);
			}
		}
	}

	public virtual void ApplyDamage (Vector3 hitXYZ)
	{		
		katasa=katasa-1;
		// Sound 11 plays only for hits that leave katasa at zero or more, not for the breaking
		// hit.
		if (katasa>=0)GameObject.FindWithTag("GameController").SendMessage("playSfx",11);
		hittenXYZ = hitXYZ;
		hittenXYZ.y = hittenXYZ.y+1;
		
		child.GetComponent<Renderer>().material.color = new Color(0.2f, 0.1f, 0);
		makeSmoke ();
	
		//para ani
		RaycastHit hit = new RaycastHit();
		// A block within 1 unit in +z also smokes, through SendMessage; it is skipped if nothing
		// there has makeSmoke.
		if (Physics.Raycast(transform.position,Vector3.forward, out hit,1)){
			hit.transform.gameObject.SendMessage("makeSmoke",SendMessageOptions.DontRequireReceiver);}

		// Every hit adds 10 points, the breaking hit included.
		_gameDatas.nowScore=_gameDatas.nowScore+10;
	
	}
	
	 public virtual void makeSmoke ()
	{	
		Vector3 effectPos = transform.position;
		effectPos.y += 2;
		GameObject child = (GameObject)Instantiate(smokeEffect, effectPos, transform.rotation);
		// Unlike the spawn aura this smoke has no timed Destroy; being parented, it goes away when
		// the block is destroyed.
		child.transform.parent = gameObject.transform;
	}
	
	 public virtual void firing ()
 	{
		if (bossDied == true) return;//撃無し
		
		// timeGap is divided as an integer: below 60 this gives -5, which is clamped to -7; 60 to
		// 119 gives -10; 120 gives -(2+1)*5 = -15.
		int speedo = -(GameController.timeGap/60+1)*5;
		if (speedo > -7) speedo = -7;//有代boss弱らしい
		// Spawn point is jittered by up to 0.2 on x and z so successive bullets do not stack.
		Vector3 bulPos =new Vector3(transform.position.x  + Random.Range(-0.2f, 0.2f), transform.position.y, transform.position.z + Random.Range(-0.2f, 0.2f));	
		GameObject bullet= (GameObject)Instantiate (bulletPrefab, bulPos, Quaternion.identity);				
			bullet.GetComponent<Rigidbody>().velocity =new Vector3(0,0,speedo);
				
			// Destroy the bullet
			Destroy(bullet, 4);
 	}
 	
	public virtual void baseExplosion ()
	{
		baseExplode = true;
	}

	public virtual void cb_iTweenComplete () {
    }

	public virtual void Main ()
	{}
}
