/*
 * While the first touch moves, its delta, capped at 9 pixels per axis, shifts the object's
 * projected screen point. That point is mapped back to world space and clamped to x [-17, 17], z
 * [-2, 1] and y = 0.
 */
using UnityEngine;

[System.Serializable]
public class moving_deltaTouch_old : MonoBehaviour {
	private Vector3 screenPoint;

	private Vector2 touchDelta_pos;
	private Vector2 touch_pos;
	private Vector2 swipeDelta;
	private Vector3 touchedXYZ;
	private Vector3 touchingXYZ;
	void Awake () {
	
	}

	void Update () {
		if(pauseMenu.pauseFlag) return;

		if(Input.touchCount > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Moved){
				touchDelta_pos = new Vector2(Input.GetTouch(0).deltaPosition.x, Input.GetTouch(0).deltaPosition.y);
				// screenPoint.z keeps the object's distance from the camera, so ScreenToWorldPoint
				// below returns a point at that same depth.
				screenPoint = Camera.main.WorldToScreenPoint(this.transform.position);
				touchDelta_pos = new Vector2(Mathf.Clamp(touchDelta_pos.x, -9f , 9f), Mathf.Clamp(touchDelta_pos.y,-9f,9f));
				swipeDelta.x = screenPoint.x + touchDelta_pos.x;
				swipeDelta.y = screenPoint.y + touchDelta_pos.y;
				Vector3 meXYZ = Camera.main.ScreenToWorldPoint(new Vector3(swipeDelta.x,swipeDelta.y,screenPoint.z));
				Vector3 changeXYZ = new Vector3(Mathf.Clamp(meXYZ.x, -17f, 17f), 0, Mathf.Clamp(meXYZ.z, -2f, 1f));
				transform.position = new Vector3(changeXYZ.x, 0, changeXYZ.z);
			}
		}
	}
}
