using UnityEngine;
[System.Serializable]
public class tekiGen : MonoBehaviour
{
	public GameObject tekiPrefab;
	public virtual void Update()
	{
		if (pauseMenu.pauseFlag)
		return;
		int GenkaFlag;
		// Integer range, so there is a 1 in 200 chance each frame of spawning at x -5..4, y 0.6, z
		// 0..6.
		GenkaFlag = UnityEngine.Random.Range(0, 200);
		if (GenkaFlag == 10)
		{
			float saki;
			saki = 0;
			float anything = 6;
			float genkairo;
			genkairo = 0;
			saki = UnityEngine.Random.Range(-5, 5);
			anything = UnityEngine.Random.Range(0, 7);
			genkairo = 0.6f;
			transform.position = new Vector3(saki, genkairo, anything);
			GameObject teki2 = (GameObject)GameObject.Instantiate(tekiPrefab, transform.position, transform.rotation);
		}
	}
}
