/*
 * On start, spawns 30 clones of the prefab under this object, each with a random spin and a random
 * horizontal push; clones are destroyed after 4 seconds and this object after 5.
 */
using UnityEngine;
using System;

[Serializable]
public class pyroing : MonoBehaviour
{

	public GameObject peacePrefab;

	// Use this for initialization
	void Start()
	{

		for (int i = 0; i < 30; i++) {

			GameObject cloneObj = (GameObject)Instantiate (peacePrefab, transform.position, transform.rotation);  
			cloneObj.transform.parent = this.gameObject.transform;

			cloneObj.GetComponent<Rigidbody> ().angularVelocity =
				UnityEngine.Random.insideUnitSphere * 10;

			// Y is zero, so pieces scatter only across the horizontal plane, each at up to 10 on x
			// and z.
			cloneObj.GetComponent<Rigidbody> ().velocity =
				new Vector3 (UnityEngine.Random.Range (-10f, 10f), 0, UnityEngine.Random.Range (-10f, 10f));

			Destroy (cloneObj.gameObject, 4f);
			Destroy (this.gameObject, 5f);
		}
		
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
}
