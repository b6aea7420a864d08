/*
 * Awake fills a 9-wide, 7-deep grid of cubes loaded from Resources, one unit apart, extending
 * along +x/-z from this object and parented under it.
 */
using UnityEngine;

[System.Serializable]
public class grids : MonoBehaviour {


		public GameObject cube;

	void  Awake (){
	

		
		cube = Resources.Load("cube") as GameObject;
		
		var xyRange = 8;	
		var ExRange = 6;
		for(var zx = 0; zx <= ExRange; zx++) {	
			for(var yx = -xyRange/2; yx <= xyRange/2; yx++) {
				Vector3 position = this.transform.position;
				position.x += yx;
				position.z -= zx;
				
				var gc = (GameObject)Instantiate(cube, position, transform.rotation);
				// Names count from 1: yx=-4, zx=0 gives "X1-Y1"; yx=4, zx=6 gives "X9-Y7".
				gc.transform.name = "X"+(yx+xyRange/2+1)+"-Y"+(zx+1);
				gc.transform.parent= gameObject.transform;
				
				
				Destroy(this);
			}
		}



	}
	void  Start (){}
	void  Update (){}
}
