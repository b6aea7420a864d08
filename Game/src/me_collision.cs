using UnityEngine;

/// <summary>
/// The player's hits, pickups, death and item drops.
/// </summary>
[System.Serializable]
public class me_collision : MonoBehaviour {
	
	public bool deadFlag;
	public bool gameOverStop;		//meGameOverが時間停止したらtrue
	
	public GameObject[] itemPrefab;		//item_rapid, item_triple, prize100, prize200, prize300, item
	public GameObject explosionPrefab;
	public GameObject gameOverPrefab;
	
	private int upGradeRank;
	private Vector3 itemPos;			//次に出すアイテムの位置
	private Vector3 itemVelocity;		//次に出すアイテムの速度
	private bool barrier;
	private int deadTimes;				//このシーンで死んだ回数
	
	private gameDatas _gameDatas;
	private GameController _GameController;
	private firing _firing;
	
	public virtual void  Awake () {
		_gameDatas = GameObject.FindWithTag("info").GetComponent<gameDatas>();
		_GameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		_firing = GetComponent<firing>();
	}
	
	public virtual void  Start () {
		// The stored code steps 0 -> 5621 -> 8337 with each boss clear (congratsScript).
		int upgradeCode = PlayerPrefs.GetInt("upgrade");
		upGradeRank = 0;
		if(upgradeCode == 5621) upGradeRank = 1;
		if(upgradeCode == 8337) upGradeRank = 2;
		_firing.setShotSpawn(upGradeRank);
	}
	
	public virtual void  OnTriggerEnter (Collider other) {
		if(deadFlag) return;
		GameObject hitObj = other.gameObject;
		
		if(hitObj.tag == "item") {
			Destroy(hitObj);
			_gameDatas.SendMessage("itemGot");
			if(hitObj.name == "item_rapid(Clone)" || hitObj.name == "item_triple(Clone)") _firing.powerItemSupplyed(hitObj.name);
			if(hitObj.name.StartsWith("prize")) _gameDatas.SendMessage("prizeGot", hitObj.name);
			return;
		}
		
		// No hits for 3 s after a continue (gameDatas.activateCollision clears the flag).
		if(_gameDatas.ondeadNoCollision) return;
		if(hitObj.tag != "tekiTama" && hitObj.tag != "teki" && hitObj.tag != "ufo") return;
		if(hitObj.tag == "tekiTama") Destroy(hitObj);
		
		// The barrier absorbs one hit.
		if(barrier) {
			barrier = false;
			return;
		}
		_gameDatas.SendMessage("tamaHit");
	}
	
	public virtual void  deadHit () {
		deadFlag = true;
		_gameDatas.ondeadNoCollision = true;
		
		GameObject fx = (GameObject)Instantiate(explosionPrefab, transform.position, transform.rotation);
		Destroy(fx, 2);
		
		// Every death after the first one raises the continue price: 0, 1, 2 coins, then none.
		deadTimes++;
		if(deadTimes > 1) GameController.continueTimes++;
		
		Instantiate(gameOverPrefab, Vector3.zero, Quaternion.identity);
	}
	
	// Senders give the position first, then (maybe) the velocity, then itemSupply or spawnItem.
	public virtual void  itemXYZ (Vector3 pos) {
		itemPos = pos;
		itemVelocity = Vector3.zero;
	}
	
	public virtual void  itemVel (Vector3 vel) {
		itemVelocity = vel;
	}
	
	public virtual void  itemSupply (int itemCount) {
		for(int i = 0; i < itemCount; i++) spawnItem(Random.Range(0, itemPrefab.Length));
	}
	
	public virtual void  spawnItem (int itemNum) {
		GameObject item = (GameObject)Instantiate(itemPrefab[itemNum], itemPos, Quaternion.identity);
		Rigidbody body = item.GetComponent<Rigidbody>();
		if(body) body.velocity = itemVelocity;
	}
	
	public virtual void  barrierOn () {
		barrier = true;
	}
	
	public virtual void  checkLeft () {
		_GameController.checkLeft();
	}
	
	public virtual void  congrats () {
		if(upGradeRank == 2) GameObject.Find("congrats(Clone)").SendMessage("alreadyMaxUpgraded");
	}
}
