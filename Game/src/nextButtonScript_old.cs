/*
 * Shows a timed event message, a fixed NEXT label and the high score. It also saves a higher score
 * to PlayerPrefs and destroys its object once the player dies.
 */
using UnityEngine;

[System.Serializable]
public class nextButtonScript_old : MonoBehaviour {
	public float specialMsgTimer;
	public string specialMsg;
	private bool optionPushed;

	private me_collision _me_collision;
	private GameController _GameController;
	private gameDatas _gameDatas;

	public GUIStyle style;

	void Awake () {
		_gameDatas = GameObject.FindWithTag("info").GetComponent<gameDatas>();
		_GameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		_me_collision = GameObject.FindWithTag("Player").GetComponent<me_collision>();
	}

	void Update () {
		// The countdown runs only while a message is set, and the message is cleared once the
		// countdown drops below zero.
		if(!string.IsNullOrEmpty(specialMsg)){
			specialMsgTimer-= Time.deltaTime;
			if(specialMsgTimer<0)	specialMsg=string.Empty;
		}

		// Runs every frame while the score leads; gameDatas.highScore is not updated here.
		if(_gameDatas.nowScore > _gameDatas.highScore)	PlayerPrefs.SetInt("highScore", _gameDatas.nowScore);
		if(_me_collision.deadFlag) Destroy(this.gameObject);
	}

	void OnGUI(){
		//イベントメッセージ
		style.fontSize = (int)(30*_GameController.changeAspect);
		
		if(specialMsgTimer>0)	GUI.Label(new Rect((Screen.width/2-100*_GameController.changeAspect), (Screen.height/2+100*_GameController.changeAspect), (200*_GameController.changeAspect), (30*_GameController.changeAspect)), specialMsg, style);
			
		// NEXT here is a plain label, not a button, placed 310 scaled pixels right of centre.
		GUI.Label(new Rect((Screen.width/2+310*_GameController.changeAspect), (Screen.height/2-30*_GameController.changeAspect), (200*_GameController.changeAspect), (30*_GameController.changeAspect)), "NEXT", style);

		style.fontSize = (int)(30*_GameController.changeAspect);
		GUI.Label(new Rect((Screen.width/2-50*_GameController.changeAspect), (Screen.height/2+280*_GameController.changeAspect), (100*_GameController.changeAspect), (30*_GameController.changeAspect)), "HIGH SCORE: "+_gameDatas.highScore, style);
	}

}
