using UnityEngine;

/// <summary>
/// Army wave generator: 4 rows of 6 enemies as its own children. Row r is enemy type r+1.
/// </summary>
[System.Serializable]
public class gen_wave1 : MonoBehaviour {
	
	public GameObject[] tekiPrefab;		//種類1～4
	
	// Type and row of the enemy being created; the enemy reads them in its Awake.
	public int tekiSyurui;
	public int tekiRank;
	
	private GameController _GameController;
	
	public virtual void  Awake () {
		_GameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
	}
	
	public virtual void  Start () {
		// Columns 3 apart from x -7.5 to 7.5, rows 2 apart from z 10 (type 1) to 16 (type 4).
		for(int row = 0; row < 4; row++) {
			for(int col = 0; col < 6; col++) {
				tekiSyurui = row + 1;
				tekiRank = row;
				Vector3 pos = transform.position + new Vector3(-7.5f + col * 3, 0, 10 + row * 2);
				GameObject teki = (GameObject)Instantiate(tekiPrefab[row], pos, transform.rotation);
				teki.transform.parent = transform;
				_GameController.howmanySpawned++;
				teki.SendMessage("katasaApply", tekiSyurui);
				teki.SendMessage("scoreApply", 10 * tekiSyurui);
			}
		}
		GameObject.FindWithTag("GameController").SendMessage("checkLeft");
	}
}
