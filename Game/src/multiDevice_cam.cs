/*
 * Shrinks the main camera's orthographic size from 20 in 0.05 steps until leftObj's screen x is at
 * most 50 × width/1136 pixels. At 2272 px wide, that limit is 100 px.
 */
using UnityEngine;

[System.Serializable]
public class multiDevice_cam : MonoBehaviour {
public GameObject leftObj;
	void Start () {
		float setWidth = 0.5633803f;
		float baseWidth = (float)Screen.height / Screen.width;
		float setTestWidth = (float)Screen.width / 1136;

		Camera.main.orthographicSize= 20;
		float leftP_x = 200f;
		while(leftP_x > 50*setTestWidth){
			leftP_x = GetComponent<Camera>().WorldToScreenPoint(leftObj.transform.position).x;
			Camera.main.orthographicSize-= 0.05f;
		}
	}
	
	void Update () {

	}
}
