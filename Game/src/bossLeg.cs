/*
 * Each leg keeps its starting local Y angle and, every 0.8–1.5 s, turns to that angle ±10 degrees.
 * The tween takes 0.1 s less than the wait, so it finishes first.
 */
using UnityEngine;

[System.Serializable]
public class bossLeg : MonoBehaviour {
	
	public float defLegRot;
	private float secTimer;
	
    public virtual void  Start () {
		defLegRot = transform.localEulerAngles.y;
	}
	
	public virtual void  Update () {
		secTimer -= Time.deltaTime;
		if (secTimer < 0){
			  	secTimer = Random.Range(0.8f, 1.5f);
			  	allLegMove(secTimer);
		}
	}
	
	public virtual void  allLegMove (float timer) {
		iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0, defLegRot + Random.Range(-10f,10f)), "time", timer - 0.1f,"islocal", true));
	}
	
	public virtual void  Main () {
	}
}
