/*
 * Nudges the object by each moving finger's delta for this frame. The nudge is applied in screen
 * space at the object's own depth, and the result is kept within a box on the y = 0 plane.
 */
using UnityEngine;

[System.Serializable]
public class moving_deltaTouch : MonoBehaviour {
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

		// With several fingers moving, each one applies its own nudge in turn within the same
		// frame.
		for(int i=0; i < Input.touchCount; i++){
			if(Input.GetTouch(i).phase == TouchPhase.Moved){
				touchDelta_pos = new Vector2(Input.GetTouch(i).deltaPosition.x, Input.GetTouch(i).deltaPosition.y);
				screenPoint = Camera.main.WorldToScreenPoint(this.transform.position);
				// Each axis is capped at 9 pixels per frame, so a delta of (15, -3) becomes (9,
				// -3). The shifted point is mapped back to world space at the same depth, then
				// clamped to x [-17, 17] and z [-2, 1].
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
