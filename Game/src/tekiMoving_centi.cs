/*
 * Moves one centipede segment. Its index is the generator's howmanySpawned at the time it is
 * created.
 */
using UnityEngine;
[System.Serializable]
public class tekiMoving_centi : MonoBehaviour
{
	public int howmanySpawned;
	private Vector3 movetoXYZ = new Vector3();
	public virtual void Awake()
	{
		GameObject gen = GameObject.FindWithTag("gen");
		howmanySpawned = ((gen_centi)gen.GetComponent(typeof(gen_centi))).howmanySpawned;
	}
	public virtual void Start()
	{
		iTween.Init(gameObject);
	}
	public virtual void Update()
	{
		if (pauseMenu.pauseFlag)
		return;
		if (gen_centi.movenowFlag)
		{
			movetoXYZ.x = gen_centi.gotoXYZ.x;
			// Each segment sits 0.01 lower per index and starts later, and each lead shifts z. At
			// index 10, y drops 0.1, z gains 2 and the delay is 2 s.
			movetoXYZ.y = gen_centi.gotoXYZ.y - 0.01f * howmanySpawned;
			movetoXYZ.z = gen_centi.gotoXYZ.z;
			// A new MoveTo is issued on every frame the static flag stays true.
			iTween.MoveTo(gameObject, iTween.Hash("time", gen_centi.moveDist - 0.05f, "x", movetoXYZ.x, "y", movetoXYZ.y, "z", movetoXYZ.z + howmanySpawned / 5f, "delay", howmanySpawned / 5f, "space", Space.World, "easetype", iTween.EaseType.easeInOutCubic));
		}
	}
}
