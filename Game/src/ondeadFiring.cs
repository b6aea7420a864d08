/*
 * When deadNow is called, it has a one-in-three chance of firing four bullets from around the
 * object toward negative z. Each bullet gets a random sideways drift, a looping shake and a
 * four-second lifetime.
 */
using UnityEngine;

[System.Serializable]
public class ondeadFiring : MonoBehaviour {
	public GameObject bulletPrefab;

	void deadNow(){
		// The int Random.Range excludes its upper bound, so it returns 0, 1 or 2, and only 1
		// continues.
		if(Random.Range(0,3)!=1) return;
		for(int i=0; i<4 ; i++){
			float angle = Random.Range(-2.5f, 2.5f);
			int speed = Random.Range(-9, -12);

			// Spawn points spread ±0.8 in x and -0.4 to 0.2 in z around the object.
			Vector3 setXYZ = new Vector3(transform.position.x + Random.Range(-0.8f, 0.8f), transform.position.y, transform.position.z + Random.Range(-0.4f, 0.2f));
			GameObject newbullet = (GameObject)Instantiate (bulletPrefab, setXYZ, Quaternion.identity);
			newbullet.GetComponent<Rigidbody>().velocity = new Vector3 (angle, 0, speed);
			iTween.ShakeRotation(newbullet.gameObject, iTween.Hash("x", 20, "y", 20, "z", 20, "time", 0.5f, "loopType", " loop"));
			Destroy(newbullet, 4f);
		}

	}
}
