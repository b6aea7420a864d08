/*
 * Handles a player bullet's trigger hits: enemies take damage and show a hit effect, enemy bullets
 * cancel out with it, and the ceiling removes it.
 */
using UnityEngine;

[System.Serializable]
public class fireSelf : MonoBehaviour
{
	public GameObject hitPrefab;
	public int gunNum;
	
public virtual void OnCollisionEnter(Collision hitObj){//アバターでも飛ぶ
}

    //敵に当以-覚え書可
    public virtual void OnTriggerEnter (Collider hitTrg)
    {
		// An object named wing sends the damage to its parent's wingDamage; other targets get
		// ApplyDamage. Both receive the bullet's position, and the hit effect is removed after 3
		// seconds.
		if (hitTrg.gameObject.tag == "teki" || hitTrg.gameObject.tag == "hancho" || hitTrg.gameObject.tag == "ufo" || hitTrg.gameObject.name == "wing") {
			GameObject hit = (GameObject)Instantiate (hitPrefab, transform.position, transform.rotation);
			Destroy (hit, 3);
			if(hitTrg.gameObject.name == "wing"){
				GameObject pa=hitTrg.transform.parent.gameObject;
				pa.SendMessage ("wingDamage", transform.position);
			}
			else {
				hitTrg.SendMessage ("ApplyDamage", transform.position);
			}
			Destroy (this.gameObject);
		}
		
		// Both bullets are destroyed and no damage message is sent.
		if (hitTrg.gameObject.tag == "tekiTama") {
			GameObject hit = (GameObject)Instantiate (hitPrefab, transform.position, transform.rotation);
			Destroy (hit, 3);
			Destroy (this.gameObject);
			Destroy (hitTrg.gameObject);
		}
		
		if (hitTrg.gameObject.tag == "tenjo") {//ok bullet destory は効かない
			Destroy (this.gameObject);
		}
    }

	public virtual void Main ()
	{}
}
