/*
 * Start places 13 copies of cubez in a row, one unit apart along x, parented here.
 */
using UnityEngine;

[System.Serializable]
public class logo1 : MonoBehaviour {


	public GameObject cubez;

	void  Start (){

	
	for(var zx = 0; zx <= 12; zx++) {	

			Vector3 position = this.transform.position;
			position.x += zx*1;


			var gc = (GameObject)Instantiate(cubez, position, transform.rotation);
			gc.transform.parent= gameObject.transform;
	}
	
	
	}
	void  Update (){}
}
