/*
 * Runs the in-game pause menu. Update watches for Return or a tap on an object named "PAUSE" and
 * calls pausePushed, which flips Time.timeScale and the static pauseFlag, mutes audio and spawns
 * the plane prefab. On resume it destroys every object tagged "menu". While paused, axis input
 * shows a cursor that moves between RESUME (cursorPos 100) and the joypad toggle (150), and OnGUI
 * draws the buttons and the cursor bracket. hidePad and showPad switch the on-screen joypad
 * visuals and save the choice to PlayerPrefs "showPad", which Start reads back on the next load.
 */
using UnityEngine;

[System.Serializable]
public class pauseMenu
	: MonoBehaviour
{
		/// <summary>
		/// Static, so the other behaviours in this document read pauseMenu.pauseFlag to skip their
		/// Update while paused.
		/// </summary>
		public static bool pauseFlag;
		public GameObject resumePrefab;
		public GameObject homePrefab;
		public GameObject helpPrefab;
		public GameObject planePrefab;
		public GameObject lifeNumPrefab;
		public GameObject itemNumPrefab;
		public bool homePushed;
		public bool settingPushed;
		public bool nextPushed;
		public GameObject me;
		public GameObject joypad1;
		public GameObject joypad2;
		public GameObject joyButton;
		public bool joypadHide;
		private me_collision _me_collision;
		private GameController _GameController;
		private gameDatas _gameDatas;
		/// <summary>
		/// Counts paused frames since the cursor appeared or pause was toggled; cursor input is
		/// only acted on once it exceeds 10.
		/// </summary>
		private int pushButtonReadyTimer;
		private bool cursorDisp;
		/// <summary>
		/// 100 selects the RESUME button and 150 the joypad toggle; OnGUI draws the bracket label
		/// at whichever is set.
		/// </summary>
		private int cursorPos;
		private int cursorX;
		private bool touching;
		private int touchId = -1;
		public Vector3 touchPosition;
		private float inputUp;
		private float inputLR;
		public GUIStyle style;

		public virtual void Awake()
		{
				// Needs objects tagged "info", "GameController" and "Player" in the scene; the
				// cached components are used every frame afterwards.
				_gameDatas = (gameDatas)GameObject.FindWithTag("info").GetComponent(typeof(gameDatas));
				_GameController = (GameController)GameObject.FindWithTag("GameController").GetComponent(typeof(GameController));
				_me_collision = (me_collision)GameObject.FindWithTag("Player").GetComponent(typeof(me_collision));
				homePushed = false;
				nextPushed = false;
				me = GameObject.FindWithTag("Player");
				// A first run defaults to showing the joypad; Start reads this key with the same
				// default.
				if (!PlayerPrefs.HasKey("showPad")) {
						PlayerPrefs.SetInt("showPad", 1);
				}
		}

		public virtual void Start()
		{
				if (PlayerPrefs.GetInt("showPad", 1) != 0) {
						showPad();
				}
				else {
						hidePad();
				}
		}

		public virtual void Update()
		{
				if (_me_collision.deadFlag) {
						return;
				}
				// While a "congrats(Clone)" object exists, no pause or menu input is handled.
				if (GameObject.Find("congrats(Clone)")) {
						return;
				}
				touchCheck();
				if (!pauseFlag && Input.GetKeyDown(KeyCode.Return)) {
						pausePushed();
				}
				if (!pauseFlag) {
						return;
				}
				inputUp = Input.GetAxisRaw("Vertical");
				inputLR = Input.GetAxisRaw("Horizontal");
				// pausePushed resets the timer to 0, so the Return press that paused cannot also
				// activate a menu item in the same frame.
				if (cursorDisp && 10 < pushButtonReadyTimer) {
						// Volume is raised to 1 so the cursor sound can play; the 0.067 s tween
						// uses ignoretimescale because timeScale is 0, and its oncomplete
						// muteComplete4pause sets volume back to 0 while still paused.
						if (0 < inputUp && cursorPos == 150) {
								AudioListener.volume = 1f;
								iTween.ValueTo(gameObject, iTween.Hash(new object[] {
										"from",
										0.0f,
										"to",
										1.0f,
										"time",
										0.067f,
										"onupdate",
										"muteUpdateHandler",
										"oncomplete",
										"muteComplete4pause",
										"ignoretimescale",
										true
								}));
								GameObject.FindWithTag("GameController").SendMessage("playSfx", 15);
								cursorPos = 100;
						}
						if (0 > inputUp && cursorPos == 100) {
								AudioListener.volume = 1f;
								iTween.ValueTo(gameObject, iTween.Hash(new object[] {
										"from",
										0.0f,
										"to",
										1.0f,
										"time",
										0.067f,
										"onupdate",
										"muteUpdateHandler",
										"oncomplete",
										"muteComplete4pause",
										"ignoretimescale",
										true
								}));
								GameObject.FindWithTag("GameController").SendMessage("playSfx", 15);
								cursorPos = 150;
						}
						if (inputLR != 0 && cursorPos == 150) {
								if (0 > inputLR) {
										cursorX = 1;
								}
								if (0 < inputLR) {
										cursorX = -1;
								}
						}
						// Fire1 or Return activates the highlighted item: 100 resumes, 150 toggles
						// the joypad.
						if (Input.GetButtonDown(
								"Fire1"
						) || Input.GetKeyDown(KeyCode.Return)) {
								if (cursorPos == 100) {
										pausePushed();
								}
								if (cursorPos == 150) {
										if (!joypadHide) {
												GameObject.FindWithTag(
														"GameController").SendMessage("playSfx", 15);
												hidePad();
										}
										else {
												GameObject.FindWithTag(
														"GameController").SendMessage("playSfx", 15);
												showPad();
										}
								}
						}
				}
				// The first axis input while paused shows the cursor on RESUME and restarts the
				// ready timer. While a direction is held with the cursor already shown, this
				// return also skips the timer increment below.
				if (inputLR != 0 || inputUp != 0) {
						if (!pauseFlag) {
								return;
						}
						if (cursorDisp) {
								return;
						}
						cursorDisp = true;
						cursorPos = 100;
						pushButtonReadyTimer = 0;
				}
				if (cursorDisp && pauseFlag) {
						pushButtonReadyTimer++;
				}
		}

		public virtual void pausePushed()
		{
				// Both pausing and resuming are ignored once GameController has spawned its next
				// button.
				if (_GameController.nextButtonSpawned) {
						return;
				}
				pushButtonReadyTimer = 0;
				// Switches timeScale between 1 and 0; any other value, such as 0.5, becomes 1.
				Time.timeScale = Time.timeScale == 1.0 ? 0 : 1;
				pauseFlag = !pauseFlag;
				homePushed = false;
				if (pauseFlag) {
						// Only the PlayerPrefs key is written here; gameDatas.highScore is not
						// changed, so OnGUI shows whatever gameDatas holds.
						if (_gameDatas.nowScore > _gameDatas.highScore) {
								PlayerPrefs.SetInt("highScore", _gameDatas.nowScore);
						}
						AudioListener.pause = true;
						AudioListener.volume = 0f;
						Vector3 pos = new Vector3(0f, 3f, 8.88f);
						Instantiate(planePrefab, pos, transform.rotation);
				}
				else {
						AudioListener.pause = false;
						AudioListener.volume = 1f;
						GameObject[] menus = GameObject.FindGameObjectsWithTag("menu");
						foreach (GameObject obj in menus) {
								Destroy(obj);
						}
				}
		}

		/// <summary>
		/// Every rect is centred on the screen and scaled by changeAspect. The bracket labels reuse
		/// their button's rect so they frame it; with changeAspect 1 on an 800x600 screen, RESUME
		/// sits at (250, 160) and is 300x60.
		/// </summary>
		public virtual void OnGUI()
		{
				if (pauseFlag)
				{
						style.fontSize = (int)(70 * _GameController.changeAspect);
						if (GUI.Button(new Rect(Screen.width / 2 - 150 * _GameController.changeAspect, Screen.height / 2 - 140 * _GameController.changeAspect, 300 * _GameController.changeAspect, 60 * _GameController.changeAspect), "RESUME", style))
						{
								pausePushed();
						}
						// Only one of the hide and show buttons is drawn per frame, chosen by
						// joypadHide.
						if (!joypadHide)
						{
								style.fontSize = (int)(55 * _GameController.changeAspect);
								if (GUI.Button(new Rect(Screen.width / 2 - 200 * _GameController.changeAspect, Screen.height / 2 + 80 * _GameController.changeAspect, 400 * _GameController.changeAspect, 60 * _GameController.changeAspect), " HIDE JOYPAD ", style))
								{
										hidePad();
								}
						}
						if (joypadHide)
						{
								style.fontSize = (int)(55 * _GameController.changeAspect);
								if (GUI.Button(new Rect(Screen.width / 2 - 200 * _GameController.changeAspect, Screen.height / 2 + 80 * _GameController.changeAspect, 400 * _GameController.changeAspect, 60 * _GameController.changeAspect), " SHOW JOYPAD ", style))
								{
										showPad();
								}
						}
						if (cursorDisp && cursorPos == 100)
						{
								style.fontSize = (int)(70 * _GameController.changeAspect);
								GUI.Label(new Rect(Screen.width / 2 - 150 * _GameController.changeAspect, Screen.height / 2 - 140 * _GameController.changeAspect, 300 * _GameController.changeAspect, 60 * _GameController.changeAspect), "[       ]", style);
						}
						if (cursorDisp && cursorPos == 150)
						{
								style.fontSize = (int)(55 * _GameController.changeAspect);
								GUI.Label(new Rect(Screen.width / 2 - 200 * _GameController.changeAspect, Screen.height / 2 + 80 * _GameController.changeAspect, 400 * _GameController.changeAspect, 60 * _GameController.changeAspect), "[            ]", style);
						}
						style.fontSize = (int)(30 * _GameController.changeAspect);
						GUI.Label(new Rect(Screen.width / 2 - 50 * _GameController.changeAspect, Screen.height / 2 + 280 * _GameController.changeAspect, 100 * _GameController.changeAspect, 30 * _GameController.changeAspect), "HIGH SCORE: " + _gameDatas.highScore, style);
				}
		}

		/// <summary>
		/// Plays the same unmute/remute tween as a cursor move, then disables the two GUITexture
		/// pads and the joypad button's MeshRenderer and saves 0.
		/// </summary>
		public virtual void hidePad()
		{
				AudioListener.volume = 1f;
				iTween.ValueTo(gameObject, iTween.Hash(new object[] {
						"from",
						0.0f,
						"to",
						1.0f,
						"time",
						0.067f,
						"onupdate",
						"muteUpdateHandler",
						"oncomplete",
						"muteComplete4pause",
						"ignoretimescale",
						true
				}));
				joypad1.gameObject.GetComponent<GUITexture>().enabled = false;
				joypad2.gameObject.GetComponent<GUITexture>().enabled = false;
				joyButton.gameObject.GetComponent<MeshRenderer>().enabled = false;
				joypadHide = true;
				PlayerPrefs.SetInt("showPad", 0);
		}
		/// <summary>
		/// Mirrors hidePad: re-enables the joypad visuals and saves 1.
		/// </summary>
		public virtual void showPad()
		{
				AudioListener.volume = 1f;
				iTween.ValueTo(gameObject, iTween.Hash(new object[] {
						"from",
						0.0f,
						"to",
						1.0f,
						"time",
						0.067f,
						"onupdate",
						"muteUpdateHandler",
						"oncomplete",
						"muteComplete4pause",
						"ignoretimescale",
						true
				}));
				joypad1.gameObject.GetComponent<GUITexture>().enabled = true;
				joypad2.gameObject.GetComponent<GUITexture>().enabled = true;
				joyButton.gameObject.GetComponent<MeshRenderer>().enabled = true;
				joypadHide = false;
				PlayerPrefs.SetInt("showPad", 1);
		}

		/// <summary>
		/// Called by the tween's oncomplete. It only re-mutes if the game is still paused, so a
		/// tween that finishes after resuming leaves volume at 1.
		/// </summary>
		public virtual void muteComplete4pause()
		{
				if (pauseFlag) {
						AudioListener.volume = 0f;
				}
		}

		/// <summary>
		/// Named by the tween's onupdate and called on each step; it does nothing.
		/// </summary>
		public virtual void muteUpdateHandler()
		{
		}

		public virtual void touchCheck()
		{
				int i = 0;
				// i advances in step with the foreach, so GetTouch(i) is the same touch; only the
				// Began phase counts, so a held finger toggles pause once.
				foreach (Touch touch in Input.touches) { // Loop through every touch
					if (Input.GetTouch(i).phase == TouchPhase.Began) {
					
					// Construct a ray from the current touch coordinates
					Ray ray = Camera.main.ScreenPointToRay(touch.position);
					RaycastHit hit = new RaycastHit();
					if (Physics.Raycast(ray, out hit)) {
						GameObject touchedObject = hit.collider.gameObject;
						if (touchedObject.name == "PAUSE") {
							pausePushed();
						}
					}
				}
						i++;
				}
		}

}
