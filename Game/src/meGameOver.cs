/*
 * Runs the game-over screen: Start fades the audio and a plane overlay, Update turns axis, Enter
 * and Fire1 input into cursor moves and choices, and OnGUI draws the labels and clickable buttons.
 * Both Update and OnGUI can set goMenu or goContinue, but only Update acts on them, either
 * reloading the level or paying coins and respawning the player. Continuing costs
 * GameController.continueTimes coins and is offered only while that count is at most 2. Once the
 * opening volume fade ends, doGameOverStop freezes time, so later cursor sounds briefly unmute
 * audio with tweens that ignore timescale.
 */
using UnityEngine;

[System.Serializable]
public class meGameOver : MonoBehaviour {
	
	float inputUp;
	float inputLR;

	
	bool goMenu;
	bool goContinue;
	
	/// <summary>
	/// Advances with scaled time, so it stops once doGameOverStop sets timeScale to 0; its 1, 2.9
	/// and 3 second checks are crossed during the 3-second opening fade.
	/// </summary>
	float timer;
	
	GameController _GameController;
	me_collision _me_collision;
	gameDatas _gameDatas;
	adsManager _adsManager;
	
	GameObject planer;
	public GameObject planePrefab;
	
	GameObject me;
	
	bool dispContinueOk;
	bool dispDelayedMenu;
	
	bool pushButtonReady;
	/// <summary>
	/// Counts unscaled time because timeScale may already be 0; Fire1/Enter are ignored until it
	/// passes 1.
	/// </summary>
	float pushButtonReadyTimer;
	
	public GameObject coinPrefab;
	bool alreadyDispCoin;
	/// <summary>
	/// Coin cost of continuing and number of coin icons shown, copied from continueTimes in Start.
	/// </summary>
	int dispCoins;
	
	int bigZeroDoing;
	
	float audioVol;
	bool realJoypad;
	/// <summary>
	/// 100 selects CONTINUE, or MAIN MENU when continuing isn't offered; 150 selects the delayed
	/// MAIN MENU.
	/// </summary>
	int cursorPos = 100;
	bool cursorDisp;
	/// <summary>
	/// 0 means the left-hand buttons; 100 means the movie icon is selected.
	/// </summary>
	int cursorX;

	public int offsetY;
	
	public GUIStyle style;
	public GUIStyle style2;

	void Awake () {
		_me_collision = GameObject.FindWithTag("Player").GetComponent<me_collision>();
		_GameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		_gameDatas = GameObject.FindWithTag("info").GetComponent<gameDatas>();
		_adsManager = GameObject.FindWithTag("info").GetComponent<adsManager>();
	}

	void Start () {

		// Continue is offered on the first three game-overs (continueTimes 0, 1, 2).
		if(GameController.continueTimes <= 2) dispContinueOk = true; else dispContinueOk = false;
		realJoypad = false;
		
				
		
		Vector3 generatePos = new Vector3(0, 6, 8.88f);
		
		planer = (GameObject)Instantiate(planePrefab, generatePos, transform.rotation);
		planer.transform.parent= gameObject.transform;
		

		// Fades master volume from 1 to 0.2 over 3 seconds through UpdateHandler, then
		// cb_iTweenComplete decides when to freeze the game.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.2f, "time", 3, "onupdate", "UpdateHandler", "oncomplete", "cb_iTweenComplete"));
		iTween.ColorTo(planer.gameObject, iTween.Hash("a", 0, "time", 0.05f));
		// The plane's alpha is set to 0 first, then rises to 0.3 after the 0.05-second snap.
		iTween.ColorTo(planer.gameObject, iTween.Hash("a", 0.3f, "time", 3, "delay", 0.05f));
		
		dispCoins = GameController.continueTimes;
		
	}
	
	void Update () {

		
		if(_adsManager.moviePlaying) return;
		
		timer += Time.deltaTime;
		
		if(!_GameController.paidApp){
			if(!GameObject.Find("movie(Clone)")){
				if(timer > 1){
					_gameDatas.SendMessage("code2coin");
					
					// Coins left after paying: 1 coin with a cost of 2 gives -1, which triggers
					// the movie icon; the Find check above stops a second icon once one exists.
					var ccs = _gameDatas.nowCoin - GameController.continueTimes;
							
					if(GameController.continueTimes <= 2 && ccs < 0) GameObject.FindWithTag("info").SendMessage("spawnMovieIcon");
					

					
				}
			}
		}
		
		
		if(!_GameController.paidApp){
			if(timer > 1){
				if(!alreadyDispCoin){
					if(dispCoins <= 3){
						if(dispContinueOk){
								
							for(var ptt = 0; ptt < dispCoins; ptt++){
								
								// Icons step left by 1.5 units: x is 5.43, 3.93 and 2.43 for the
								// first three.
								Vector3 outputGamePos = new Vector3(5.43f-ptt*1.5f, 7, 5.57f);
								var go = (GameObject)Instantiate(coinPrefab, outputGamePos, transform.rotation);
								go.transform.localScale= new Vector3(0.1f, 0.1f, 0.09f);
							
								go.transform.parent= gameObject.transform;
							}
							
							// Latches so the icons are spawned once rather than every frame.
							alreadyDispCoin=true;	
						}
							
					}
				}
			}
		
		}
		
		
		inputUp = Input.GetAxisRaw ("Vertical");
		inputLR = Input.GetAxisRaw ("Horizontal");
		
		

		// Any axis input switches to joypad mode, shows the cursor and starts the one-second
		// button delay.
		if(inputLR != 0 || inputUp != 0) {
			realJoypad = true;
			cursorDisp = true;
			
			pushButtonReady = true;
			
		}
		
		if(pushButtonReady) pushButtonReadyTimer += Time.unscaledDeltaTime;
		
		// CONTINUE
		if(realJoypad && inputUp > 0){
			if(dispContinueOk){
				if(cursorPos == 150){
					// Unmutes for the sound effect; the 0.067-second tween ignores timescale and
					// muteComplete silences audio again.
					AudioListener.volume = 1;
					iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1f, "time", 0.067f, "onupdate", "muteUpdateHandler", "oncomplete", "muteComplete", "ignoretimescale", true));
		
					GameObject.FindWithTag("GameController").SendMessage("playSfx", 15);
					cursorPos = 100;
		
					inputUp = 0;
				}
			}
		}
		
		// MENU
		if(realJoypad && inputUp < 0){
			if(dispContinueOk){
				if(dispDelayedMenu){
					if(cursorPos == 100){
						AudioListener.volume = 1;
						iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1f, "time", 0.067f, "onupdate", "muteUpdateHandler", "oncomplete", "muteComplete", "ignoretimescale", true));
		
						GameObject.FindWithTag("GameController").SendMessage("playSfx", 15);
						cursorPos = 150;
		
						inputUp = 0;
					}
				}
			}
		}
		
		// MENU
		if(realJoypad){
			// With no continue offered, the cursor stays at 100, which OnGUI draws on the single
			// MAIN MENU button.
			if(!dispContinueOk){				
					cursorPos = 100;

					inputUp = 0;			
			}
		}



		

		
		// CONTINUE(MOVIE)
		if(realJoypad && inputLR > 0){
			if(GameObject.Find("movie(Clone)")){
				if(cursorX == 0){
					AudioListener.volume = 1;
					iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1f, "time", 0.067f, "onupdate", "muteUpdateHandler", "oncomplete", "muteComplete", "ignoretimescale", true));
		
					GameObject.FindWithTag("GameController").SendMessage("playSfx", 15);
					cursorX = 100;
		
				}
			}
		}
		
		// MENU
		if(realJoypad && inputLR < 0){
			if(GameObject.Find("movie(Clone)")){
				if(cursorX == 100){
					AudioListener.volume = 1;
					iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1f, "time", 0.067f, "onupdate", "muteUpdateHandler", "oncomplete", "muteComplete", "ignoretimescale", true));
		
					GameObject.FindWithTag("GameController").SendMessage("playSfx", 15);
					cursorX = 0;
		
				}
			}
		}
		
		// Keeps the cursor off the movie icon once the icon is gone.
		if(!GameObject.Find("movie(Clone)")) cursorX = 0;
		
		if(dispContinueOk && timer > 2.9f){
			dispDelayedMenu = true;
		}

		
		if(Input.GetKeyDown(KeyCode.Return)) {
			realJoypad = true;
		}
			

		if(Input.GetButtonDown ("Fire1") || Input.GetKeyDown(KeyCode.Return)) {
			
			// Enter alone turns on joypad mode but cannot pass this check, since
			// pushButtonReadyTimer only grows after axis input.
			if(!realJoypad || pushButtonReadyTimer < 1){
				return;
			}
			
			// cursorDisp is set only when OnGUI has drawn the matching brackets, so a choice
			// counts only after its cursor was visible.
			if(cursorX == 0 && cursorPos == 100 && cursorDisp && dispContinueOk){

				// Too few coins: blinks the credit and coin displays, plays sound 5 and leaves
				// goContinue unset.
				if(_gameDatas.nowCoin < dispCoins){
					_gameDatas.SendMessage("blinkCredit");
					_gameDatas.SendMessage("blinkCoin");
					
					AudioListener.volume = 1;
					iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1f, "time", 0.067f, "onupdate", "muteUpdateHandler", "oncomplete", "muteComplete", "ignoretimescale", true));
		
					GameObject.FindWithTag("GameController").SendMessage("playSfx", 5);
					return;
				}
				
				
				goContinue = true;
			}
			
			if(cursorX == 0 && cursorPos == 150 && cursorDisp && dispContinueOk){
				goMenu = true;
			}
			
			if(cursorX == 0 && cursorDisp && !dispContinueOk && timer > 3){
				goMenu = true;
			}
			
			// Marks the movie icon's movie as started before requesting the rewarded ad.
			if(cursorX == 100 && cursorDisp){
				var cMS = GameObject.Find("movie(Clone)").GetComponent<movieScript>();
				cMS.alreadyMovieStarted = true;
				
				
				_adsManager.ShowRewardedAd();
			}
		}
		
		
		
		// Returns to the menu by restoring time and audio, clearing the death flags, resetting
		// continue and wave counters and reloading the current level.
		if(goMenu){
			Time.timeScale = 1;
			AudioListener.volume = 1;
			
			_me_collision.deadFlag = false;
			_me_collision.gameOverStop = false;
			
			Destroy(GameObject.Find("meGameOver(Clone)"));
			GameController.continueTimes = 0;
			GameController.lastWave = 0;
			_GameController.waveNum = 0;
			
			Application.LoadLevel(Application.loadedLevel);
		}
		
		if(goContinue){
			Time.timeScale = 1;
			AudioListener.volume = 1;
			
			// Deducts the continue cost before coin2code and meRespawn are sent, then removes the
			// game-over screen.
			_gameDatas.nowCoin = _gameDatas.nowCoin - dispCoins;
			_gameDatas.SendMessage("coin2code");
			
			_me_collision.deadFlag = false;
			_me_collision.gameOverStop = false;
			_gameDatas.SendMessage("meRespawn");
			
			
			Destroy(GameObject.Find("meGameOver(Clone)"));
		}
		
	}
	
	public void UpdateHandler(float value) {
		AudioListener.volume = value;
	}
	
	/// <summary>
	/// Without a continue option, the game keeps running 8 more seconds before freezing; otherwise
	/// it freezes at once.
	/// </summary>
	public void cb_iTweenComplete() {
			if(!dispContinueOk) Invoke("doGameOverStop", 8); else doGameOverStop();
	}	
	
	public void muteComplete() {
		AudioListener.volume = 0;
	}
	
	/// <summary>
	/// Called by the short unmute tweens as their onupdate target; it does nothing.
	/// </summary>
	public void muteUpdateHandler() {
		
	}
	
	public void doGameOverStop() {
		Time.timeScale = 0;
		AudioListener.volume = 0;
		_me_collision.gameOverStop = true;
	}

	/// <summary>
	/// Draws only while the player is dead and no ad is playing; every size and offset is
	/// multiplied by changeAspect, so at 1.0 "GAME OVER" is a 300x30 box starting 150 px left and
	/// above the centre.
	/// </summary>
	void OnGUI() {
		if(_adsManager.moviePlaying) return;
		if(!_me_collision.deadFlag) return;
		if(dispContinueOk) offsetY = 20;
				
		if(timer > 1){
			
			style2.fontSize = (int)(65*_GameController.changeAspect);
			
			style2.normal.textColor = new Color(1.0f, 0.5f, 0.0f);
			
			GUI.Label(new Rect(Screen.width/2-(150)*_GameController.changeAspect, Screen.height/2-(150)*_GameController.changeAspect, 300*_GameController.changeAspect, 30*_GameController.changeAspect), "GAME OVER", style2);
		}
		
		// No-continue layout: one MAIN MENU button appears after 3 seconds, bracketed when the
		// cursor is at 100.
		if(!dispContinueOk){
			if(timer < 3) return;
			
			style.fontSize = (int)(60*_GameController.changeAspect);
			if(GUI.Button(new Rect(Screen.width/2-(200)*_GameController.changeAspect, Screen.height/2+(40+15)*_GameController.changeAspect, 400*_GameController.changeAspect, 60*_GameController.changeAspect), "MAIN MENU", style) )
			{
				goMenu = true;
			}
			if(realJoypad){
				if(cursorPos == 100 && cursorX == 0){
					style.fontSize = (int)(60*_GameController.changeAspect);
					GUI.Label(new Rect(Screen.width/2-(125)*_GameController.changeAspect, Screen.height/2+(40+15)*_GameController.changeAspect, 250*_GameController.changeAspect, 60*_GameController.changeAspect), "[         ]", style);
					cursorDisp = true;
				}
			}
		}
		
		

		if(dispContinueOk){
			if(timer > 1){
				style.fontSize = (int)(60*_GameController.changeAspect);
				if(GUI.Button(new Rect(Screen.width/2-(240)*_GameController.changeAspect, Screen.height/2+(30)*_GameController.changeAspect, 480*_GameController.changeAspect, 60*_GameController.changeAspect), "CONTINUE", style)){

					// Mouse clicks on CONTINUE repeat the same coin check as the Fire1 path.
					if(_gameDatas.nowCoin < dispCoins){
						_gameDatas.SendMessage("blinkCredit");
						_gameDatas.SendMessage("blinkCoin");
						
						AudioListener.volume = 1;
						iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1f, "time", 0.067f, "onupdate", "muteUpdateHandler", "oncomplete", "muteComplete", "ignoretimescale", true));
		
						GameObject.FindWithTag("GameController").SendMessage("playSfx", 5);
						
						return;
					}
					
					goContinue = true;
				}
			if(realJoypad){
				if(cursorPos == 100 && cursorX == 0){
					style.fontSize = (int)(60*_GameController.changeAspect);
					GUI.Label(new Rect(Screen.width/2-(125)*_GameController.changeAspect, Screen.height/2+(30)*_GameController.changeAspect, 250*_GameController.changeAspect, 60*_GameController.changeAspect), "[        ]", style);
					cursorDisp = true;
				}
			}

				// The MAIN MENU button sits 200 px below centre and appears only after timer
				// passes 2.9.
				if(dispDelayedMenu){
					style.fontSize = (int)(50*_GameController.changeAspect);
					if(GUI.Button(new Rect(Screen.width/2-(200)*_GameController.changeAspect, Screen.height/2+(200)*_GameController.changeAspect, 400*_GameController.changeAspect, 60*_GameController.changeAspect), "MAIN MENU", style) ){
						goMenu = true;
					}
					if(realJoypad){
						if(cursorPos == 150 && cursorX == 0){
							GUI.Label(new Rect(Screen.width/2-(125)*_GameController.changeAspect, Screen.height/2+(200)*_GameController.changeAspect, 250*_GameController.changeAspect, 60*_GameController.changeAspect), "[         ]", style);
							
							cursorDisp = true;
						}
					}
				}
				
			}
		}

		
		
		style.fontSize = (int)(70*_GameController.changeAspect);
		

		// Brackets around the movie icon when it is selected.
		if(realJoypad){
			if(cursorX == 100){
				GUI.Label(new Rect(Screen.width/2+(340)*_GameController.changeAspect, Screen.height/2+(30)*_GameController.changeAspect, 250*_GameController.changeAspect, 60*_GameController.changeAspect), "[  ]", style);
				cursorDisp = true;
			}
		}
		
		
			if(bigZeroDoing > 0){
				
				style2.fontSize = (int)(30*_GameController.changeAspect);
				style2.normal.textColor = Color.yellow;
			
				GUI.Label(new Rect(Screen.width/2-(150)*_GameController.changeAspect, Screen.height/2-(20)*_GameController.changeAspect, 300*_GameController.changeAspect, 60*_GameController.changeAspect), "No coins!", style2);
			}
		
		

		
	}
	
	
}
