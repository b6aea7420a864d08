/*
 * Runs the wave loop of the game. Start parks and disables the player, hides the power-up anchor,
 * pause object and joystick, computes a screen scale and spawns generator prefab 0. Update then
 * polls checkLeft about every 0.8 s. When no objects tagged teki or ufo remain, waveClearNow
 * advances waveNum and sets waveClear. The next Update clears generators and enemy bullets and
 * shows a next button, or the congrats prefab at wave 11. nextWave resets the flags and spawns the
 * generator for the new waveNum, and SpawningWave re-enables the player.
 */
using UnityEngine;

[System.Serializable]
public class GameController : MonoBehaviour {
	
	public int startWave;			//１は必須
	
	private GameObject pauseObj;
	private GameObject joystickObj;
	public bool waveClear = false;
	
	public int howmanySpawned;
	public int howmanyLeft;
	public int ufoCount;
	
	public float grandTime = 0;			//ウェーブの開始時から時間計測
	/// <summary>
	/// Collects frame time so that checkLeft runs about every 0.8 s instead of every frame.
	/// </summary>
	private float secTimer;
	
	public bool breakTime;

	public GameObject mePrefab;		//自機プレハブ
	
	public GameObject[] waveGenPrefab;			//ウェーブ発生機プレハブ
	
	public int waveNum;			//ウェーブ番目計測
	
    public static int lastWave;			//最後にさいごにクリアしたのは何ウェーブ目か
	
	private GameObject pow;				//パワーアップ用
	
	public AudioClip[] sfxAudio;			//効果音用
	
	private int pitchNum = 0;
	public float[] soundPitch;
	
	public float changeAspect = 0;			//汎用アスペクト比
	
	public int warp;					//ワープ演出ポイント
	
	public static int continueTimes;			//コンティニューした回数
	
	public static int timeGap;
	
	public GameObject nextButtonPrefab;
	public GameObject pasuseButton;
	public GameObject congratsPrefab;
	public bool buttonSpawned;
	public bool nextButtonSpawned;
	
	private me_collision _me_collision;
	private GameController _GameController;
	private pauseMenu _pauseMenu;
	private GameObject me;
	private float timer;
	private bool already;
	
	public bool paidApp;
	
	public GameObject hitPrefab;
	
	public static int worldX = 20;
	public static int worldZ = 20;
	
	public virtual void  Awake () {
		_pauseMenu = GameObject.FindWithTag("pauser").GetComponent<pauseMenu>();
		_GameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		_me_collision = GameObject.FindWithTag("Player").GetComponent<me_collision>();
		me = GameObject.FindWithTag("Player");
		
		// Zeroes the per-wave counters in Awake, before any Start in the scene reads them.
		howmanySpawned=0;
		howmanyLeft=0;
		grandTime = 0;
		waveNum = 0;

	}
	
	public virtual void  Start () {
		Application.targetFrameRate = 30;
		
		me = GameObject.FindWithTag("Player");
		me.GetComponent<meMoveScript>().enabled = false;
		me.GetComponent<firing>().enabled = false;
		// Keeps the player below the play area with movement and firing off; a SpawningWave call
		// with an index above 0 enables both and puts y back to 0.
		me.transform.position = new Vector3(0,-10,0);
		
		pow = GameObject.FindWithTag("powerupAnchor");
		pow.SetActive(false);
		
		pauseObj = GameObject.FindWithTag("pauser");
		pauseObj.SetActive(false);
		joystickObj = GameObject.FindWithTag("Joystick");
		joystickDeactivate();
		
		// Scales UI against a 1136x640 reference on the limiting side: at 1136x640 the ratio
		// 640/1136 equals baseX, so the scale stays 1; at 1024x768 the ratio 0.75 exceeds baseX,
		// so it becomes 1024/1136, about 0.90.
		changeAspect = Screen.height / 640.0f;
		
		float baseX = 640/1136f;
		float deviceAspectX = Screen.height / (float)Screen.width;
		if(deviceAspectX <= baseX) {
		}
		else{
			changeAspect = Screen.width / 1136f;
		}
		
		breakTime = false;
		
		buttonSpawned = false;
		nextButtonSpawned = false;
		
		// Index 0 spawns the opening generator without enabling the player; waveNum is set
		// afterwards, and checkLeft ignores wave 0.
		SpawningWave(0);		//0は仮
		waveNum = startWave;		//ここで調整
	}
	
	//Joystick消去
	public virtual void  joystickDeactivate() {
		joystickObj.SetActive(false);
	}
	
	/// <summary>
	/// Destroys every object with the tag. Bullets named bullet_leg(Clone) are untagged first, so
	/// later tag searches skip them while they shrink for 1 s. Other tekiTama bullets leave a hit
	/// effect that lasts 3 s.
	/// </summary>
	public virtual void  allTaggedDestroy(string tagName) {
		GameObject[] bullets = GameObject.FindGameObjectsWithTag(tagName);
		
		foreach (var i in bullets)
		{
			if(i.gameObject.tag == "tekiTama") {
				if(i.gameObject.name == "bullet_leg(Clone)") {
					i.gameObject.tag = "Untagged";
					iTween.ScaleTo(i.gameObject, iTween.Hash("x", 0.1f, "y", 0.1f, "z", 0.1f,"time",1f));
					Destroy(i, 1);
				}
				else{
					GameObject hit = (GameObject)Instantiate(hitPrefab, i.transform.position, transform.rotation);
					Destroy(hit,3);
					Destroy(i);
				}
				continue;
			}
				
			Destroy(i);
		}
	}
	
	public virtual void  Update () {
		
		//ポーズ解除するとアクセスする
		if(pauseMenu.pauseFlag) {
			// Returning here also freezes grandTime and secTimer while paused.
			return;
		}
		
		//プレイヤー死んでいる時はジョイスティック解除
		if(_me_collision.deadFlag && GameObject.Find("wave0(Clone)")) {
			joystickDeactivate();
		}
		
		// Stays true for as long as a gen object exists; nextButtonSpawned keeps the next button
		// to a single instance.
		if(waveClear && GameObject.FindWithTag("gen")!=null && !_me_collision.deadFlag) {
			allTaggedDestroy("gen");
			allTaggedDestroy("hancho");
			allTaggedDestroy("tekiTama");
		  if(!nextButtonSpawned && waveNum<11) {
			Vector3 ResPos = new Vector3(0,2,2);
			Instantiate(nextButtonPrefab, ResPos, Quaternion.identity);
			
			iTween.ColorTo(pasuseButton.gameObject, iTween.Hash("a", 0, "time", 0.001f));
			
			nextButtonSpawned = true;
		  }
			if(waveNum==11)	Instantiate(congratsPrefab, new Vector3(0,0,0), Quaternion.identity);
		}
		
		grandTime += Time.deltaTime;
		
		secTimer += Time.deltaTime;
		// Counting stops while the next button is on screen, so a cleared wave is not counted
		// twice.
		if(secTimer > 0.8f && waveNum > 0 &&!GameObject.Find("nextButton(Clone)")) {
			checkLeft();
			secTimer = 0;
		}
	}
	
	public virtual void  waveClearNow() {
		howmanySpawned=0;
		howmanyLeft=0;
		grandTime = 0;
		// waveNum is raised at the clear, so nextWave and the WAVE label already use the coming
		// wave number.
		waveNum++;
		waveClear = true;
		breakTime = true;
	}
	
	public virtual void  checkLeft() {
		int enemiesNum = GameObject.FindGameObjectsWithTag("teki").Length;
		howmanyLeft = enemiesNum;
		
		ufoCount = GameObject.FindGameObjectsWithTag("ufo").Length;
		
		//grandTime == 規定時間を超えている必要がある
		if(grandTime > 1 && howmanyLeft == 0 && ufoCount == 0 && waveNum > 0 && GameObject.FindWithTag("gen")!=null){
			if(waveNum == 11 || _me_collision.deadFlag ) return;
			waveClearNow();
		}
	}
	
	public virtual void  nextWave() {
		
		GameObject.FindWithTag("info").SendMessage("destroyMovieIcon");
		
		allTaggedDestroy("menu");
		allTaggedDestroy("button");
		grandTime = 0;
		waveClear = false;
		buttonSpawned = false;
		nextButtonSpawned = false;
		iTween.ColorTo(pasuseButton.gameObject, iTween.Hash("a", 0.5f, "time", 0.001f));
		_pauseMenu.nextPushed = false;
		//SingleWave用
		if(waveNum >= 1 && waveNum <= 4) SpawningWave(1);
		if(waveNum >= 5 && waveNum <= 7) SpawningWave(2);
		if(waveNum == 8 || waveNum == 9) SpawningWave(3);
		if(waveNum == 10) SpawningWave(4);
	}
	
	public virtual void  SpawningWave (int waveGenNum) {
		
		AudioListener.volume = 1;
		
		if(waveGenNum>0) {
			me.GetComponent<meMoveScript>().enabled = true;
			me.GetComponent<firing>().enabled = true;
			
			Vector3 mePos = me.transform.position;
			mePos.y = 0;
			me.transform.position = mePos;
			
			pow.SetActive(true);

			joystickObj.SetActive(true);
			
			pauseObjActivate();
			
			// Needs sfxAudio to hold at least 14 clips.
			GameObject.FindWithTag("GameController").SendMessage("playSfx",13);
		}
		
		Instantiate(waveGenPrefab[waveGenNum], 
						transform.position, 
						transform.rotation);
		
	}
	
	public virtual void  playSfx(int sfxNum) {
		GetComponent<AudioSource>().PlayOneShot(sfxAudio[sfxNum]);
	}
	
	public virtual void  pauseObjActivate() {
		pauseObj.SetActive(true);
	}
	
	public virtual void  OnApplicationQuit() {
		
		// Resets the static wave counter and saves PlayerPrefs before exit.
		lastWave = 0;
		waveNum = 0;
		
		PlayerPrefs.Save();
	 }
	
	public virtual void  OnDestroy() {
		iTween.Stop();
	}
	
	public virtual void  Main () {
	}
}
