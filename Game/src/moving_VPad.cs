/*
 * Drags the object with the first touch. When a touch begins, the finger and object positions are
 * stored. While the finger rests, the object is placed at the stored position shifted by the
 * finger's offset.
 */
using UnityEngine;

[System.Serializable]
public class moving_VPad : MonoBehaviour {
	private Vector3 screenPoint;

	private Vector2 touchDelta_pos;
	private Vector2 touched_pos;
	private Vector2 swiped_Pos;
	private Vector2 staying_Pos;
	private Vector2 moveaddXY;
	private Vector3 touchingXYZ;
	private Vector3 meXYZ;

	void Start () {
	
	}

	void Update () {
		if(pauseMenu.pauseFlag) return;

		if(Input.touchCount > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Began){
				Debug.Log("began");
				touched_pos = new Vector2(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y);
				meXYZ = this.transform.position;
				moveaddXY = Vector2.zero;
			}
			if(Input.GetTouch(0).phase == TouchPhase.Stationary){
				staying_Pos = new Vector2(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y);
				if(!staying_Pos.Equals(touched_pos.x)){
					// The offset is the start pixel minus the current pixel, divided by 100, and
					// it is subtracted below, so the object follows the finger. A finger 200 px to
					// the right gives -2 here and +2 in world x. Only the Stationary phase updates
					// it.
					moveaddXY.x = (touched_pos.x - staying_Pos.x)/100;
					moveaddXY.y = (touched_pos.y - staying_Pos.y)/100;
				}
			}
		// Runs whenever a touch exists. y is forced to 0, and moveaddXY starts at zero with each
		// touch.
		transform.position = new Vector3(meXYZ.x - moveaddXY.x, 0, meXYZ.z - moveaddXY.y);
		}
	}
}
