/*
 * Flies a bomber straight in from a random X at the far edge. Once it passes a randomly chosen Z,
 * it fires a fan of eight bullets and destroys itself in the same frame.
 */
using UnityEngine;

[System.Serializable]
public class ufoBomber_script : MonoBehaviour {
    public Transform player; // プレイヤー
    public Transform child;
    public GameObject bulletPrefab;

    private float timerZ;
    private int damage;
    private float zSpeed;

    public virtual void Awake () {
        Vector3 tmp; // 生成位置の乱数
        // The integer Range gives whole X values from -12 to 11.
        tmp.x = Random.Range (-12, 12);
        tmp.y = 0.5f;
        tmp.z = 23;
        this.transform.position = new Vector3 (tmp.x, tmp.y, tmp.z);
        zSpeed = Random.Range(-2.8f, -3.1f); // このufoは直進のみ
    }

    public virtual void Start () {
        // タイマー格納
        player = GameObject.FindWithTag ("Player").transform; // プレイヤー
        // The depth at which the bomber fires, between 7 and 12.
        timerZ = Random.Range(7f, 12f);
        GameObject liter = this.gameObject.transform.FindChild ("liter").gameObject;
        iTween.ColorTo (liter, iTween.Hash ("r", 0.8f, "g", 0f, "b", 0f,
                                            "time", 0.2f, "loopType", iTween.LoopType.pingPong));
        child = this.transform.FindChild ("shotSpawn").transform; // 発射方向左右
    }

    public virtual void Update () { // 弾発射
        if(pauseMenu.pauseFlag) return;

        // Translate works in local space, so the bomber moves about 3 units per second along its
        // own -Z.
        this.transform.Translate(0, 0, zSpeed * Time.deltaTime);

        if (this.transform.position.z < timerZ) {
            // 正面迎撃バルカン
            child.transform.Rotate(0, -45 , 0);
            for(int i = 8;i > 0;i--) {
                child.transform.Rotate(0, 20 , 0);
                GameObject tama = Instantiate (bulletPrefab, this.transform.position, child.rotation) as GameObject;
                tama.GetComponent<Rigidbody> ().velocity = child.transform.forward * 14.5f;
                Destroy (tama, 2f);
            }
            Destroy (this.gameObject);
        }
    }
}
