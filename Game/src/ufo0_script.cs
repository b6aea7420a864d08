/*
 * Moves a UFO straight across the field from the side it spawned on, spinning its body, and now
 * and then fires one bullet aimed roughly at the player. Awake records the spawn X. Start picks
 * the drift direction from which side of 0 it is on. FixedUpdate uses the spawn side to decide
 * when the UFO has crossed far enough to be removed.
 */
using UnityEngine;

[System.Serializable]
public class ufo0_script : MonoBehaviour {
    public Transform player; // プレイヤー
    private Transform child;
    private Transform body;
    private GameObject atama;
    public GameObject bulletPrefab;
    public AudioClip ufoSound; // 飛んできた音

    private float timer = 0.1f;
    private Vector3 XYZ;
    private int damage;
    private float moveDir; // X軸移動方向
    private float birthX; // 発生位置X座標値

    private GameController _GameController;

    public virtual void Awake () {
        _GameController = (GameController) GameObject.FindWithTag ("GameController").GetComponent (typeof(GameController)); // 必要
        // Recorded before any movement, so the spawn side stays known after the UFO crosses 0.
        birthX = this.transform.position.x;
    }

    public virtual void Start () {
        player = GameObject.FindWithTag ("Player").transform; // プレイヤーの位置を取得
        child = this.transform.FindChild("shotSpawn").transform; // 発射方向左右
        body = this.transform.FindChild("body").transform;
        atama = this.gameObject.transform.FindChild("atama").gameObject;
        // Spawned left of 0 it drifts right at 4.2 to 4.7 units per second; otherwise it drifts
        // left.
        if(this.transform.position.x < 0) // 左から流れてくる
            moveDir = Random.Range(4.2f, 4.7f);
        else { //　右から流れてくる
            moveDir = Random.Range(-4.2f, -4.7f);
        }
    }

    public virtual void FixedUpdate () { // 飛行
        if(pauseMenu.pauseFlag) return;

        // Removed only once it is past 21 on the side opposite its spawn.
        if(this.transform.position.x > 21 && birthX < 0)
            Destroy(this.gameObject);
        
        if(this.transform.position.x < -21 && birthX > 0)
            Destroy(this.gameObject);


        // Time.deltaTime inside FixedUpdate gives the fixed step, so the drift speed is per
        // second.
        float movePos = this.transform.position.x + Time.deltaTime * moveDir;
        this.transform.position = new Vector3(movePos,
                                                                         this.transform.position.y,
                                                                         this.transform.position.z);
        // The body turns 3 degrees per fixed step about the UFO's up axis.
        body.transform.Rotate(this.transform.up, 3); // 回転する

        // rnd == 1 picks one value in the range, so the chance is 1 in 200 per step, or 1 in 40 on
        // wave9.
        int rnd = Random.Range(0, 200); 
        if(GameObject.FindWithTag("gen").name == "wave9(Clone)") // ガンゼーは流れが速いので条件に甘えを与える
            rnd = Random.Range(0, 40);

        if(rnd == 1) { // 射撃
            // 射撃イケメンポーズ
            if(this.transform.position.x < GameController.worldX * -1 - 2 ||
               this.transform.position.x > GameController.worldX + 2)
                {return;} // 画面外で弾発射しないように

            iTween.PunchScale (atama, iTween.Hash ("y", 1.2f, "time", 1));

            // 射撃
            Vector3 player_XYZ = player.transform.position;
            child.LookAt (player_XYZ); // player位置を参照
            // After aiming at the player, the yaw gets up to 3 degrees of random error.
            float wideRateY = Random.Range(-3.0f, 3.0f); // 射角ブレ
            float rotateY = child.transform.rotation.eulerAngles.y + wideRateY;
            Quaternion aimRotation = child.transform.rotation;
            Vector3 aimDir = aimRotation.eulerAngles;
            aimDir.y = rotateY;
            aimRotation.eulerAngles = aimDir;
            child.transform.rotation = aimRotation;

            // The yaw is clamped to 138 to 222, 42 degrees either side of 180, so a yaw of 100
            // becomes 138.
            float rotateYClamled = Mathf.Clamp (child.transform.rotation.eulerAngles.y, 138.0f, 222.0f);
            Quaternion aimRotation2 = child.transform.rotation;
            Vector3 aimDir2 = aimRotation2.eulerAngles;
            aimDir2.y = rotateYClamled;
            aimRotation2.eulerAngles = aimDir2;
            child.transform.rotation = aimRotation2;

            // 弾生成
            GameObject tama = Instantiate (bulletPrefab, this.transform.position, Quaternion.identity) as GameObject;
            // Bullets fly at 10 units per second along the aimed direction and last 5 s.
            tama.GetComponent<Rigidbody> ().velocity = child.transform.forward * 10.0f;
            Destroy (tama, 5f);
        }
    }
}
