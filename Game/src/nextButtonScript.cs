/*
 * Runs the between-waves screen. It draws the high score and, after two seconds, a NEXT button.
 * Advancing sends nextWave to the GameController-tagged object, but only when that controller's
 * nextButtonSpawned is set. One second in, it builds a map of ten waves as child objects, marking
 * cleared waves, the one just finished and any checkpoint reached, and it records the latest
 * checkpoint in PlayerPrefs. Nothing runs once the player's deadFlag is set.
 */
using UnityEngine;

[System.Serializable]
public class nextButtonScript : MonoBehaviour {
	private bool optionPushed;
	/// <summary>
	/// Seconds since Awake. It gates the map at 1 s and the NEXT inputs at 2 s.
	/// </summary>
	private float timer;
	public GameObject[] waves;
	public GameObject checkPoint;
	public GameObject checkedPoint;
	public GameObject checkFlag;
	public GameObject checkP_bar;
	public AudioClip[] sndFx;
	
	private bool mapShown;

	private me_collision _me_collision;
	private GameController _GameController;
	private gameDatas _gameDatas;
	private float inputUp;
	private float inputLR;
	
	/// <summary>
	/// Time since the cursor appeared; Fire1 is ignored until it reaches 0.5 s.
	/// </summary>
	private float pushButtonReadyTimer;
	private bool cursorDisp;
	public GUIStyle style;
	public GUIStyle style2;

	void Awake () {
		// Objects tagged info, GameController and Player must carry these components when this
		// object wakes, or the lookups fail.
		_gameDatas = GameObject.FindWithTag("info").GetComponent<gameDatas>();
		_GameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		_me_collision = GameObject.FindWithTag("Player").GetComponent<me_collision>();
		timer = 0;
	}

	void Update () {
		if(_me_collision.deadFlag) return;
		timer += Time.deltaTime;
		inputUp = Input.GetAxisRaw("Vertical");
		inputLR = Input.GetAxisRaw("Horizontal");
		
		// The cursor appears on the first non-zero axis reading after 2 s and then stays; its
		// ready timer starts from zero.
		if((inputLR!=0 || inputUp!=0) && timer>=2.0f && !cursorDisp){
			cursorDisp = true;
			pushButtonReadyTimer=0;
		}
		if(cursorDisp)	pushButtonReadyTimer+=Time.deltaTime;
		if(Input.GetButtonDown("Fire1")){
			// This return ends the whole frame, so a rejected Fire1 press also delays the map and
			// high-score steps below by one frame.
			if(!cursorDisp || pushButtonReadyTimer<0.5f) return;
			if(_GameController.nextButtonSpawned)	GameObject.FindWithTag("GameController").SendMessage("nextWave");
		}
		
		// mapShown ensures the map is built only once.
		if(timer>1 && !mapShown)	showWaveMap();
		
		// Return advances after 2 seconds, with or without the cursor.
		if(Input.GetKeyDown(KeyCode.Return) && timer>2.0f){
		if(_GameController.nextButtonSpawned)	GameObject.FindWithTag("GameController").SendMessage("nextWave");
		}


		// Saves the current score to PlayerPrefs on each frame where it exceeds
		// gameDatas.highScore; the field itself is not changed here.
		if(_gameDatas.nowScore > _gameDatas.highScore)	PlayerPrefs.SetInt("highScore", _gameDatas.nowScore);
		if(_me_collision.deadFlag) Destroy(this.gameObject);
	}

	void OnGUI(){
		if(_me_collision.deadFlag) return;
		// Sizes scale by changeAspect: at 1.5 the high-score font is 45 and its label is 150 wide,
		// placed at half width minus 75. The style is shared with the NEXT button, which sets it
		// to 70, so it is reset on each call.
		style.fontSize = (int)(30*_GameController.changeAspect);
		style2.fontSize = (int)(40*_GameController.changeAspect);
		
		GUI.Label(new Rect((Screen.width/2-50*_GameController.changeAspect), (Screen.height/2+280*_GameController.changeAspect), (100*_GameController.changeAspect), (30*_GameController.changeAspect)), "HIGH SCORE: "+_gameDatas.highScore, style);
		
		if(timer>2.0f){
			style.fontSize = (int)(70*_GameController.changeAspect);
		if(GUI.Button(new Rect((Screen.width/2-110*_GameController.changeAspect), (Screen.height/2-20*_GameController.changeAspect), (220*_GameController.changeAspect), (50*_GameController.changeAspect)), "NEXT", style)){
			if(_GameController.nextButtonSpawned)	GameObject.FindWithTag("GameController").SendMessage("nextWave");
		}
		// The bracket label uses the button's rectangle, so it frames the button while the cursor
		// is shown.
		if(cursorDisp)	GUI.Label(new Rect((Screen.width/2-110*_GameController.changeAspect), (Screen.height/2-20*_GameController.changeAspect), (220*_GameController.changeAspect), (50*_GameController.changeAspect)), "[     ]", style);
		}

	}
	
	void putCheckedPointL(Vector3 setXYZ){
		GameObject checkedPointL = (GameObject)Instantiate(checkedPoint, setXYZ, Quaternion.identity);
		checkedPointL.transform.parent = this.gameObject.transform;
	}
	
	/// <summary>
	/// Wave icon i sits at x = -16.55 + 3.6·i, y 2, z 14, so checkpoint indices 4, 7 and 9 fall at
	/// offsets 14.4, 25.2 and 32.4. waveNum - 1 is the current index and waveNum - 2 the one just
	/// finished.
	/// </summary>
	void showWaveMap(){
		mapShown = true;
		
		Vector3 setXYZ = new Vector3(-16.55f, 2, 14);
		Vector3 setTmp = setXYZ;
		setTmp.y-= 2;

		// For waveNum 6 or 7, marks checkpoint index 4 at y 0, with a flag 1.5 further in z.
		if(_GameController.waveNum-1 > 4 && _GameController.waveNum-1 < 7){
			setTmp.x = setXYZ.x + 14.4f;
			putCheckedPointL(setTmp);
			
			setTmp.z = setTmp.z+1.5f;
			GameObject checkFlag2 = (GameObject)Instantiate(checkFlag, setTmp, Quaternion.identity);
			checkFlag2.transform.parent = this.gameObject.transform;
		}
		// Only for waveNum 9: marks checkpoints 4 and 7. The flag lands over 7 because setTmp.x
		// was last set to that offset.
		if(_GameController.waveNum-1 > 7 && _GameController.waveNum-1 < 9){
			setTmp.x = setXYZ.x + 14.4f;
			putCheckedPointL(setTmp);
			setTmp.x = setXYZ.x + 25.2f;
			putCheckedPointL(setTmp);
			
			setTmp.z = setTmp.z+1.5f;
			GameObject checkFlag3 = (GameObject)Instantiate(checkFlag, setTmp, Quaternion.identity);
			checkFlag3.transform.parent = this.gameObject.transform;

		}
		
		
		// waves needs at least ten entries.
		for(int i = 0;i<10;i++){
			
			Vector3 setTmp3 = setXYZ;
			setTmp3.x = setXYZ.x+i*3.6f;

			GameObject newWave = (GameObject)Instantiate(waves[i], setTmp3, Quaternion.identity);
			newWave.transform.parent = this.gameObject.transform;	
			// Example with waveNum 6: indices 0 to 4 count as cleared. Bars at 1 to 4 grow from
			// zero depth over 2.5 s, and index 4 gets a checked point one unit below its icon.
			if(i<=_GameController.waveNum-2){
				if( i > 0){
					GameObject checkP_bar2 = (GameObject)Instantiate(checkP_bar, setTmp3, Quaternion.Euler(0,0,0));
					checkP_bar2.transform.parent = this.gameObject.transform;	
					iTween.ScaleFrom(checkP_bar2.gameObject, iTween.Hash("z", 0f, "time", 2.5f));
				}
				if(i==4 || i==7 || i==9){
					Vector3 setTmp2 = setTmp3;
					setTmp2.y-=1;
					GameObject checkedPoint2 = (GameObject)Instantiate(checkedPoint, setTmp2, Quaternion.identity);
					checkedPoint2.transform.parent = this.gameObject.transform;	
				}
			}
			
			// The wave just finished gets a bar turned 180° about y that grows from 0.1 in x, plus
			// the first sound clip.
			if(i==_GameController.waveNum-2){
				GameObject checkP_bar3 = (GameObject)Instantiate(checkP_bar, setTmp3, Quaternion.Euler(0, 180, 0));
				checkP_bar3.transform.parent = this.gameObject.transform;	
				iTween.ScaleFrom(checkP_bar3.gameObject, iTween.Hash("x", 0.1f, "delay", 0.5f, "time", 2.5f));

				iTween.Stab(this.gameObject, iTween.Hash("audioclip", sndFx[0], "volume", 0.7f, "pitch", 0.9f, "delay", 0.2f));
			}
			
			// At a checkpoint index, the stored warp value is mapped back to the index it was
			// written for and overwritten only when i is past it. A checked point and flag then
			// grow in, and the second clip plays, so sndFx needs two clips.
			if(i==_GameController.waveNum-1){
				if(i==4 || i==7 || i==9){
					if(!PlayerPrefs.HasKey("warp"))	PlayerPrefs.SetInt("warp", 0);
					int warpGet = PlayerPrefs.GetInt("warp");
					int warpGet2 = 0;
					if(warpGet == 1456)	warpGet2 = 4;
					if(warpGet == 2738)	warpGet2 = 7;
					if(warpGet == 4967)	warpGet2 = 9;
					int warpNo = 0;
					if(i==4)	warpNo = 1456;
					if(i==7)	warpNo = 2738;
					if(i==9)	warpNo = 4967;
					if(i>warpGet2)	PlayerPrefs.SetInt("warp", warpNo);


					Vector3 setTmp4 = setTmp3;
					setTmp4.y-=1;

					GameObject checkedPoint3 = (GameObject)Instantiate(checkedPoint, setTmp4, Quaternion.identity);
					checkedPoint3.transform.parent = this.gameObject.transform;	
					iTween.ScaleFrom(checkedPoint3.gameObject, iTween.Hash("x", 0.1f, "y", 0.1f, "z", 0.1f, "time", 2.5f, "delay", 0.5f));
					
					Vector3 setTmp5 = setTmp4;
					setTmp5.z+=1.5f;
					GameObject checkFlag4 = (GameObject)Instantiate(checkFlag, setTmp5, Quaternion.identity);
					checkFlag4.transform.parent = this.gameObject.transform;	
					iTween.ScaleFrom(checkFlag4.gameObject, iTween.Hash("z", 0f, "time", 2.5f, "delay", 0.5f));

					//効果音
					iTween.Stab(this.gameObject, iTween.Hash("audioclip", sndFx[1], "volume", 0.3f, "pitch", 1.2f, "delay", 0.8f));
				}
			}
			
		}
	}
}
