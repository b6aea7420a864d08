/*
 * Controls the player's shots: each frame it picks a gun mode from any active power bar, reads
 * keyboard and touch fire input, applies bullet caps and fire intervals, then spawns one or more
 * bullets. setShotSpawn has to run before a shot so that shotSpawn, and shotSpawn2 for upgrades 2
 * and 3, exist, and the upGradeRank it sets picks prefabs, caps and intervals. gunNum 1 fires
 * single shots, 2 rapid hold-to-fire shots and 3 a spread. powerItemSupplyed plays a pickup sound
 * and tells the power gauge which item was taken.
 */
using UnityEngine;

[System.Serializable]
public class firing : MonoBehaviour
{	
	public GameObject shotSpawn;
	public GameObject shotSpawn2;
	public GameObject[] bulletPrefab;
	float sinceShot;
	
	public	float shotSpeed;
	public	float powTime;
	public int gunNum;
	
	bool thisWillFire;
	bool okFire;
	bool doFire;
	bool fireButton;
	bool firstFire;
	float holdTime;
	
	public	AudioClip gotSnd;
	
	private me_collision _me_collision;
	private GameController _GameController;
	
	public GameObject fireButtonBody;
	
	int upGradeRank;

	public virtual void Awake ()
	{
		_GameController = (GameController)GameObject.FindWithTag("GameController").GetComponent(typeof(GameController));
		_me_collision = (me_collision)GameObject.FindWithTag("Player").GetComponent(typeof(me_collision));
	}

	public virtual void Start ()
	{	
		sinceShot =0;
		shotSpeed=0.6f;
		powTime=0;
		gunNum=1;
		firstFire=true;
		holdTime=0;
	}
	
	public virtual void setShotSpawn (int upGradeNum)
	{
		shotSpawn = GameObject.Find ("myShotSpawn");
		// Only ranks 2 and 3 fire from a second spawn point, so only they look it up.
		if(upGradeNum==2 || upGradeNum==3)shotSpawn2= GameObject.Find ("myShotSpawn2");
		
		upGradeRank=0;
		// Negative upgrade numbers leave the rank at 0.
		if(upGradeNum>0)upGradeRank=upGradeNum;
	}
	
	public virtual void Update(){
		if (pauseMenu.pauseFlag) return;
		
		//oikomi
		if (powTime>0 && GameObject.FindWithTag ("button")==null) {//okごまかし chance30↑
			// While dead, the power timer pauses and no input is read.
			if (_me_collision.deadFlag)return;
			powTime-=Time.deltaTime;
			GameObject powerbar =GameObject.FindWithTag ("powerbar");
			if(powerbar){
				if(powerbar.name=="POWERBAR1(Clone)"){ shotSpeed=0.3f; gunNum=2;}
				if(powerbar.name=="POWERBAR2(Clone)"){ shotSpeed=0.6f; gunNum=3;}//okおぇ確認 chance10
			}
		}else{
			if (_me_collision.deadFlag)return;
			shotSpeed=0.6f; gunNum=1;	//probe-の時
			if(upGradeRank == 1)shotSpeed=0.45f;
		}
	
		sinceShot +=Time.deltaTime;

		//droid operation on v-rot=============================
	int i=0;
	// fireButton latches true when a touch begins on a collider named fireButton and clears when
	// any touch ends or is cancelled.
	foreach(Touch touch in Input.touches) {
		if(Input.GetTouch(i).phase == TouchPhase.Began) {
			Ray ray = Camera.main.ScreenPointToRay(touch.position);
			RaycastHit hit = new RaycastHit();
			
			if (Physics.Raycast(ray, out hit)) {//ok fire
				GameObject t_object = hit.collider.gameObject;
				if(t_object.name == "fireButton")fireButton=true;
			}
		}
		
		if(touch.phase ==TouchPhase.Ended || touch.phase ==TouchPhase.Canceled)fireButton = false;
		i++;
	}
		
		bool judgeFire=false;
		// firstFire is true only on the first frame fireButton is held, so a touch fires once per
		// press in guns 1 and 3.
		if(fireButton && firstFire)judgeFire=true;
		
		if(judgeFire){
			okFire = true;
		}
		
		if(Input.GetButtonDown("Fire1"))okFire=true;
		if(!fireButton)firstFire=true;//ok
		else firstFire=false;
		
		// In gun 2, holding the key or the touch keeps okFire set, which gives automatic fire.
		if(gunNum==2)if(Input.GetButton("Fire1")||fireButton)okFire=true;
	
		if(gunNum == 1 && okFire){
			// The cap counts every object tagged bullet: 3 at rank 0, 4, 5 and 9 at ranks 1, 2 and
			// 3.
			int tamaNum=GameObject.FindGameObjectsWithTag("bullet").Length;
			int maxBullets =3;
			if(upGradeRank==3)maxBullets=9;
			if(upGradeRank==2)maxBullets=5;
			if(upGradeRank==1)maxBullets=4;
			if(tamaNum >=maxBullets)okFire=false;//ピロピロ弾制限 chance10↑
}

	// Examples: rank 0 gun 1 gives 0.3 s at speed 14; rank 1 gun 2 gives 0.25 / 2 = 0.125 s at 17;
	// gun 3 gives 0.45 s, which ranks 1 and 3 override to 0.25.
	float fireInterval=0.3f;//oikomi
	int tamaSpeed=14;
	if(gunNum==3)fireInterval=0.45f;
	if(upGradeRank == 1 || upGradeRank ==3){
		fireInterval=0.25f;tamaSpeed=17;
		}//打段増
	if(gunNum==2){
		fireInterval=fireInterval/2;tamaSpeed=17;
		}
	
		// okFire stays set across frames until a shot spawns, so a press during the cooldown fires
		// as soon as the interval has passed.
		if (okFire && sinceShot >=fireInterval && holdTime < 0.3f ) doFire=true;
		
		if (!_me_collision.deadFlag && doFire && !GameObject.FindWithTag ("button")){	
		sinceShot=0;
		
		// Before grandTime reaches 0.5 the shot is skipped, but okFire and doFire stay set, so it
		// fires on the first frame after that.
		if (_GameController.grandTime < 0.5f)return;
		//fireButton
		iTween.ColorTo (fireButtonBody.gameObject, iTween.Hash ("a", 0.25f, "time", 0.1f));
		iTween.ColorTo (fireButtonBody.gameObject, iTween.Hash ("a", 0.133f, "time", 0.1f, "delay", 0.1f));
		
		
		if(gunNum==1){
			if(upGradeRank==0){
			// Prefab index by mode: in gun 1 ranks 0 to 3 use 1, 4, 5 and 6; gun 2 uses 2 and gun
			// 3 uses 3.
			GameObject bullet= (GameObject)Instantiate (bulletPrefab[1], shotSpawn.transform.position, Quaternion.identity);				
			bullet.GetComponent<Rigidbody>().velocity =new Vector3(0,0,tamaSpeed);
			}
			if(upGradeRank==1){
			GameObject bullet= (GameObject)Instantiate (bulletPrefab[4], shotSpawn.transform.position, Quaternion.identity);				
			bullet.GetComponent<Rigidbody>().velocity =new Vector3(0,0,tamaSpeed);
			}
			if(upGradeRank ==2){
			GameObject bullet= (GameObject)Instantiate (bulletPrefab[5], shotSpawn.transform.position, Quaternion.identity);				
			bullet.GetComponent<Rigidbody>().velocity =new Vector3(0,0,tamaSpeed);
			GameObject bullet2= (GameObject)Instantiate (bulletPrefab[5], shotSpawn2.transform.position, Quaternion.identity);				
			bullet2.GetComponent<Rigidbody>().velocity =new Vector3(0,0,tamaSpeed);
			// Twin shots play sound 16 through playWZap after 0.1 s.
			Invoke("playWZap",0.1f);
			}
			if(upGradeRank ==3){
			GameObject bullet= (GameObject)Instantiate (bulletPrefab[6], shotSpawn.transform.position, Quaternion.identity);				
			bullet.GetComponent<Rigidbody>().velocity =new Vector3(0,0,tamaSpeed);
			GameObject bullet2= (GameObject)Instantiate (bulletPrefab[6], shotSpawn2.transform.position, Quaternion.identity);				
			bullet2.GetComponent<Rigidbody>().velocity =new Vector3(0,0,tamaSpeed);
			Invoke("playWZap",0.1f);
			}
		}
		
		if(gunNum==2){
			GameObject bullet= (GameObject)Instantiate (bulletPrefab[2], shotSpawn.transform.position, Quaternion.identity);				
			bullet.GetComponent<Rigidbody>().velocity =new Vector3(0,0,tamaSpeed);
			if(upGradeRank ==2 || upGradeRank ==3){
			GameObject bullet2= (GameObject)Instantiate (bulletPrefab[2], shotSpawn2.transform.position, Quaternion.identity);				
			bullet2.GetComponent<Rigidbody>().velocity =new Vector3(0,0,tamaSpeed);
			}
			}
			
		if(gunNum==3){
			GameObject bullet= (GameObject)Instantiate (bulletPrefab[3], shotSpawn.transform.position, Quaternion.identity);				
			// The spread uses fixed speeds instead of tamaSpeed: straight at 14 and diagonals at x
			// ±1, z 12.
			bullet.GetComponent<Rigidbody>().velocity =new Vector3(0,0,14);
			GameObject bullet2= (GameObject)Instantiate (bulletPrefab[3], shotSpawn.transform.position, Quaternion.identity);				
			bullet2.GetComponent<Rigidbody>().velocity =new Vector3(-1,0,12);
			
			// Bullet counts: ranks 0 and 1 fire three; rank 2 drops the right diagonal and adds
			// two from shotSpawn2 for four; rank 3 fires five.
			if(upGradeRank!=2){
			GameObject bullet3= (GameObject)Instantiate (bulletPrefab[3], shotSpawn.transform.position, Quaternion.identity);				
			bullet3.GetComponent<Rigidbody>().velocity =new Vector3(1,0,12);
			}
			if(upGradeRank==2 || upGradeRank ==3){
			GameObject bullet4= (GameObject)Instantiate (bulletPrefab[3], shotSpawn2.transform.position, Quaternion.identity);				
			bullet4.GetComponent<Rigidbody>().velocity =new Vector3(0,0,14);
			GameObject bullet5= (GameObject)Instantiate (bulletPrefab[3], shotSpawn2.transform.position, Quaternion.identity);				
			bullet5.GetComponent<Rigidbody>().velocity =new Vector3(1,0,12);
			}
			}

			// Both flags are cleared only after a shot, which ends the pending request.
			okFire=false;
			doFire=false;
		}
	}

	public virtual void powerItemSupplyed (string itemName)
	{
		GetComponent<AudioSource>().PlayOneShot(gotSnd);
		
		// The item's clone name picks the gauge index, rapid 0 and triple 1; any other name only
		// plays the sound.
		if(itemName == "item_rapid(Clone)"){
			int powGetted= 0;
			GameObject.Find("powerUpGuage").SendMessage("whenGet",powGetted);
		}
		if(itemName == "item_triple(Clone)"){
			int powGetted= 1;
			GameObject.Find("powerUpGuage").SendMessage("whenGet",powGetted);
		}
	}
	
	public virtual void playWZap()
	{
		GameObject.FindWithTag("GameController").SendMessage("playSfx",16);
	}

	public virtual void Main ()
	{}

}
