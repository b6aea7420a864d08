/*
 * Runs the boss-cleared screen: it resets wave and continue state, moves a stored upgrade key
 * forward, shows timed messages and returns to the menu on input. One timer paces everything:
 * messages at 1, 2 and 3 seconds, a congrats message to the player after 3, a MAIN MENU button
 * after 8, and confirm input counted only from 8.5. Any direction, fire or Return after 8 seconds
 * shows a bracket cursor, and a later fire or Return then reloads the current scene. Calling
 * alreadyMaxUpgraded hides the upgrade line.
 */
using UnityEngine;

[System.Serializable]
public class congratsScript : MonoBehaviour {
	private me_collision _me_collision;
	private GameController _GameController;
	private gameDatas _gameDatas;
	private float timer;
	private bool congratFlag;
	private bool maxUpgraded;
	private bool goMenu;
	
	private meMoveScript _meMoveScript;
	
	public AudioClip[] sndFx;
	
	private bool cursorDisp;

	public GUIStyle style;
	public GUIStyle style2;

	public virtual void Awake ()
	{
		_meMoveScript=(meMoveScript)GameObject.FindWithTag("Player").GetComponent(typeof(meMoveScript));
		
		_gameDatas = (gameDatas)GameObject.FindWithTag("info").GetComponent(typeof(gameDatas));
		_GameController = (GameController)GameObject.FindWithTag("GameController").GetComponent(typeof(GameController));
		_me_collision=(me_collision)GameObject.FindWithTag("Player").GetComponent(typeof(me_collision));

		timer=0;
		//congrats呼ぶ時にだけBlaster_Upgraded!
	}

	public virtual void Start ()
	{
		// Static values persist across scene reloads, so they are cleared here and again before
		// reloading.
		GameController.continueTimes = 0;//continue不可
		GameController.lastWave=0;//前夜作成
		_GameController.waveNum=0;
		// The upgrade key advances 0 to 5621 to 8337, one step per clear. The order matters: if
		// the 0 check ran first, a first clear would pass through both steps in one call and land
		// on 8337.
		if (!PlayerPrefs.HasKey("upgrade")) PlayerPrefs.SetInt("upgrade", 0);//隠しキー
		if (PlayerPrefs.GetInt("upgrade") == 5621) PlayerPrefs.SetInt("upgrade", 8337);
		if (PlayerPrefs.GetInt("upgrade") == 0) PlayerPrefs.SetInt("upgrade", 5621);
		
		PlayerPrefs.SetInt ("warp", 0);
	}
	
	public virtual void Update () {
		timer += Time.deltaTime;
		float keyV=Input.GetAxisRaw("Vertical");
		float keyH=Input.GetAxisRaw("Horizontal");
		if(keyH!=0 || keyV!=0 ||  Input.GetButtonDown("Fire1") || Input.GetKeyDown(KeyCode.Return)){
			// Input before 8 seconds shows no cursor.
			if(timer>=8) cursorDisp=true;
		}
		
		// Runs every frame while the score is higher; only PlayerPrefs is written, and the
		// highScore field that OnGUI shows is left as it was.
		if (_gameDatas.nowScore > _gameDatas.highScore) PlayerPrefs.SetInt("highScore",_gameDatas.nowScore);
		
		// congratFlag makes the player's congrats message and the congrating flag one-shot.
		if(timer>3 && congratFlag==false) {
			GameObject.FindWithTag("Player").SendMessage("congrats");
			congratFlag=true;
			_meMoveScript.congrating=true;
		}
		// Confirming needs both timer at 8.5 or more and the cursor already shown, so the first
		// press after 8 seconds only shows the cursor.
		if (Input.GetButton("Fire1")|| Input.GetKeyDown(KeyCode.Return)) {
			if(timer<8.5f)return;
				if (cursorDisp) goMenu =true;
		}
		
		if(goMenu){
			GameController.continueTimes=0;//continue不可
			GameController.lastWave=0;//前夜作成
			_GameController.waveNum=0;
			// Reloads the scene that is already loaded rather than a separate menu scene.
			Application.LoadLevel(Application.loadedLevel);
		}
		
	}
	
	
	public virtual void alreadyMaxUpgraded () {
		
		maxUpgraded = true;
	}
	
	public virtual void OnGUI(){

		// changeAspect scales every font size and rectangle so the layout follows the screen size.
		style.fontSize = (int)(30 * _GameController.changeAspect);
		style2.fontSize = (int)(40 * _GameController.changeAspect);
		GUI.Label (new Rect (Screen.width / 2 - 50 * _GameController.changeAspect, Screen.height / 2 +280 * _GameController.changeAspect, 100 * _GameController.changeAspect, 30 * _GameController.changeAspect), "HIGH SCORE: " + _gameDatas.highScore , style);
			
		if (timer > 1f) {
			style2.normal.textColor = Color.yellow;
			GUI.Label (new Rect (Screen.width / 2 - 100 * _GameController.changeAspect, Screen.height / 2 -200 * _GameController.changeAspect, 200 * _GameController.changeAspect, 30 * _GameController.changeAspect), "CONGRATULATIONS!" , style2);
		}
		if (timer > 2f) {
			style2.normal.textColor = Color.green;
			GUI.Label (new Rect (Screen.width / 2 - 50 * _GameController.changeAspect, Screen.height / 2 - 120 * _GameController.changeAspect, 100 * _GameController.changeAspect, 30 * _GameController.changeAspect), "YOU CLEAR BOSS STAGE!" , style2);
		}
		if (timer > 3f && maxUpgraded == false) {
			style2.normal.textColor = Color.cyan;
			GUI.Label (new Rect (Screen.width / 2 - 50 * _GameController.changeAspect, Screen.height / 2 - 0 * _GameController.changeAspect, 100 * _GameController.changeAspect, 30 * _GameController.changeAspect), "BLASTER UPGRADED!!" , style2);
		}
		
		if(timer >8 ){
			style.fontSize = (int)(50 * _GameController.changeAspect);
			// A click sets the same goMenu flag as a keyboard confirm; the reload happens in the
			// next Update.
			if (GUI.Button (new Rect (Screen.width / 2 - 200 * _GameController.changeAspect, Screen.height / 2 + 150 * _GameController.changeAspect, 400 * _GameController.changeAspect, 50 * _GameController.changeAspect), "MAIN MENU" , style)) {
				goMenu=true;
			}		
		}
		
				
		if(cursorDisp){
			style.fontSize = (int)(70 * _GameController.changeAspect);
			// The cursor is drawn over the MAIN MENU button's rectangle.
			GUI.Label (new Rect (Screen.width / 2 - 200 * _GameController.changeAspect, Screen.height / 2 + 150 * _GameController.changeAspect, 400 * _GameController.changeAspect, 50 * _GameController.changeAspect), "[         ]" , style);		
		}
	}

	public virtual void Main ()
	{}

}
