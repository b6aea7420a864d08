using UnityEngine;

/// <summary>
/// Formation wave generator: a leader and 3 rows of 9 members as the leader's children.
/// </summary>
[System.Serializable]
public class gen_wave2 : MonoBehaviour {
	
	public GameObject hanchoPrefab;
	public GameObject tekiPrefab;
	
	public static int tekiSyurui;		//wave5=1, wave6=2, wave7=4
	public Vector2 spawnXY;				//作成中のメンバーの列と行
	public int kamikazeNum;				//突撃中の数
	
	private GameController _GameController;
	
	public virtual void  Awake () {
		_GameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
	}
	
	public virtual void  Start () {
		tekiSyurui = 1;
		if(_GameController.waveNum == 6) tekiSyurui = 2;
		if(_GameController.waveNum == 7) tekiSyurui = 4;
		
		// teki2_hanchoMoving sways the leader between x -17 and -3.
		GameObject hancho = (GameObject)Instantiate(hanchoPrefab, transform.position + new Vector3(-10, 0, 14), transform.rotation);
		hancho.transform.parent = transform;
		
		// teki2_moving keeps each member at leader + spawnXY * 2.
		for(int row = 0; row < 3; row++) {
			for(int col = 0; col < 9; col++) {
				spawnXY = new Vector2(col, row);
				Vector3 pos = hancho.transform.position + new Vector3(col * 2, -0.1f, row * 2);
				GameObject teki = (GameObject)Instantiate(tekiPrefab, pos, transform.rotation);
				teki.transform.parent = hancho.transform;
				_GameController.howmanySpawned++;
				teki.SendMessage("katasaApply", tekiSyurui);
				teki.SendMessage("scoreApply", 10 * tekiSyurui);
			}
		}
	}
}
