/*
 * On Start, places spawnNumber copies of tekiPrefab, 5 by default, at random integer x from -4 to
 * 3 and z from 6 to 11. A copy that lands exactly on an earlier one is destroyed and its slot is
 * retried.
 */
using UnityEngine;
[System.Serializable]
public class tekiSpawn : MonoBehaviour
{
	public GameObject tekiPrefab;
	public int spawnNumber;
	private GameObject[] tekiData;
	public tekiSpawn() : base()
	{
		spawnNumber = 5;
		tekiData = new GameObject[spawnNumber];
	}
	public virtual void Start()
	{
		spawnTeki();
	}
	public virtual void spawnTeki()
	{
		// The array is resized when spawnNumber is raised above the 5 slots made in the
		// constructor.
		if (tekiData.Length < spawnNumber)
		tekiData = new GameObject[spawnNumber];
		for (int i = 0; i < spawnNumber; i++)
		{
			transform.position = new Vector3(UnityEngine.Random.Range(-4, 4), 0, UnityEngine.Random.Range(6, 12));
			GameObject teki2 = (GameObject)GameObject.Instantiate(tekiPrefab, transform.position, transform.rotation);
			tekiData[i] = teki2;
			for (int j = 0; j < i; j++)
			{
				if (j != i && tekiData[i].transform.position == tekiData[j].transform.position)
				{
					GameObject.Destroy(teki2);
					// Decrementing i makes the outer loop refill the same slot.
					i--;
				}
			}
		}
	}
}
