/*
 * Draws a WAVE label with the next wave number in the middle of the screen while
 * GameController.waveClear is set. Its font and rectangle are scaled by changeAspect: at 1.5 the
 * font is 60 and the label 600 wide.
 */
using UnityEngine;

[System.Serializable]
public class GuiInfo : MonoBehaviour {
	
	//ウエーブ開始時、リザルト時だけ表示する
	public GUIStyle style;
	public float infoTimer = 0;
	
	private GameController _GameController;
	
    public virtual void  Awake () {
		_GameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
	}
	
	public virtual void  OnGUI () {
		if(infoTimer > 0){
			infoTimer -= Time.deltaTime;
		}
		
		style.fontSize = (int)(40 * _GameController.changeAspect);
		
		if(_GameController.waveClear) GUI.Label(new Rect( Screen.width/2 - 200 * _GameController.changeAspect, Screen.height/2 - 20 * _GameController.changeAspect, 400 * _GameController.changeAspect,40 * _GameController.changeAspect), "WAVE" + _GameController.waveNum, style);
		
		// Once infoTimer exceeds 3 it is set back to 5 on every call, so the test message stays
		// up.
		if(infoTimer > 3) {
			GUI.Label(new Rect( Screen.width/2 - 0 * _GameController.changeAspect, Screen.height - 0 * _GameController.changeAspect, 400 * _GameController.changeAspect,40 * _GameController.changeAspect), "Message test!");
			infoTimer = 5;
		}
	}
	
	public virtual void  Main () {
	}
}
