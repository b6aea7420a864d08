/*
 * Roughly once every 200 unpaused frames, spawns tekiPrefab at a random spot.
 */
using UnityEngine;
[System.Serializable]
public class tekiGen : MonoBehaviour
{
	public GameObject tekiPrefab;
	public virtual void Update()
	{
		if (pauseMenu.pauseFlag)
		return;
		int GenkaFlag = UnityEngine.Random.Range(0, 200);
		if (GenkaFlag == 10)
		{
			// The integer Range picks x from -5 to 4 and z from 0 to 6. The generator's own
			// transform is moved there.
			transform.position = new Vector3(UnityEngine.Random.Range(-5, 5), 0.6f, UnityEngine.Random.Range(0, 7));
			GameObject.Instantiate(tekiPrefab, transform.position, transform.rotation);
		}
	}
}
