using UnityEngine;

/// <summary>
/// Birds wave generator: 6 of each bird. noHitTimer counts the seconds since an enemy was last
/// destroyed (ufoDfndr_script dives after 2.9 s).
/// </summary>
[System.Serializable]
public class gen_wave9 : MonoBehaviour {
	
	public GameObject[] tekiPrefab;		//teki_birdUfo, teki_smallBird
	public float noHitTimer;
	
	private int lastLeft;
	private GameController _GameController;
	
	public virtual void  Awake () {
		_GameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
	}
	
	public virtual void  Start () {
		for(int i = 0; i < 6; i++) {
			foreach(GameObject prefab in tekiPrefab) {
				Vector3 pos = new Vector3(Random.Range(-15f, 15f), 0, Random.Range(15f, 20f));
				Instantiate(prefab, pos, transform.rotation);
				_GameController.howmanySpawned++;
			}
		}
	}
	
	public virtual void  Update () {
		if(pauseMenu.pauseFlag) return;
		noHitTimer += Time.deltaTime;
		if(_GameController.howmanyLeft < lastLeft) noHitTimer = 0;
		lastLeft = _GameController.howmanyLeft;
	}
}
