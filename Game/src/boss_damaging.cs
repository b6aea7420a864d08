/*
 * Counts hits on a boss. Each ApplyDamage plays sound 0 and shows a hit effect, then shakes the
 * boss and shrinks lifeBar. After the sixth hit, Update calls destroying every frame until the
 * player is alive. It then adds 500 to the score and explodes every teki, removes enemy bullets
 * and ufos, and tells GameController the wave is clear.
 */
using UnityEngine;

[System.Serializable]
public class boss_damaging : MonoBehaviour {
	
	public GameObject explosionEffect;
	public GameObject hitEffect;
	public GameObject smokeEffect;
	public GameObject lifeBar;
	
	public int damageNum = 0;
	
    private float killTimer;
	private Vector3 hitXYZ;
	
	public bool bossDie;
	private gameDatas _gameDatas;
	private me_collision _me_collision;
	
	public virtual void Awake(){
		_gameDatas     = GameObject.FindWithTag("info").GetComponent<gameDatas>();
		_me_collision   = GameObject.FindWithTag("Player").GetComponent<me_collision>();
	}
	
	public virtual void  Start () {
		bossDie = false;
		damageNum = 0;
	}
	
	public virtual void  Update () {
		if(pauseMenu.pauseFlag) {
			return;	
		}
		if(damageNum > 5) {
          destroying();
        }
	}
	
	public virtual void  ApplyDamage (Vector3 hitXYZ ) {
		damageNum++;
		
		GameObject.FindWithTag("GameController").SendMessage("playSfx",0);
		
		// Lifts the hit effect 0.5 up and 0.2 forward from the reported point.
		hitXYZ.y = hitXYZ.y + 0.5f;
		hitXYZ.z = hitXYZ.z + 0.2f;
		GameObject hit = (GameObject)Instantiate(hitEffect, hitXYZ, transform.rotation);
		hit.transform.parent = gameObject.transform;

		iTween.ShakeRotation(gameObject, iTween.Hash("y", 10));
		Vector3 barScale = lifeBar.transform.localScale;
		// Each hit takes 0.04 off the bar's x scale, so six hits remove 0.24.
		barScale.x = barScale.x - 0.04f;
		lifeBar.transform.localScale = barScale;
	}
	
	public virtual void  destroying () {
		// While the player is dead this returns, and Update retries each frame because damageNum
		// stays above 5.
		if(_me_collision.deadFlag){
			return;
		}
		
		bossDie = true;
		
		_gameDatas.nowScore += 500;
		GameObject effect = (GameObject)Instantiate(explosionEffect, transform.position, transform.rotation);
		Destroy(effect.gameObject, 1.5f);
		
		Destroy(gameObject);
		
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("teki");
		foreach (GameObject i in enemies) 
		{
			i.SendMessage("baseExplosion", SendMessageOptions.DontRequireReceiver);
		}
		
		GameObject[] tamas = GameObject.FindGameObjectsWithTag("tekiTama");
		foreach (GameObject i in tamas) 
		{
			Destroy(i);
		}
		
		GameObject[] ufos = GameObject.FindGameObjectsWithTag("ufo");
		foreach (GameObject i in ufos) 
		{
			Destroy(i);
		}
		
		GameObject.FindWithTag("GameController").SendMessage("waveClearNow");
	}
	
	public virtual void  Main () {
	}
}
