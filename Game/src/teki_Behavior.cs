/*
 * Drives one enemy craft: it reads its type from the active wave generator, fires bullets at
 * random from FixedUpdate (type 4 also fires missiles), takes hits through ApplyDamage and dies
 * through destroying. The hit points in katasa and the kill score in myScore are set from outside
 * through katasaApply and scoreApply. FixedUpdate checks katasa every step and calls destroying
 * once, guarded by destroyed. Whether the object tagged "gen" is the wave1 or the wave2 clone
 * changes fire rates, missile aim and item odds throughout. A death either explodes at once or,
 * after a grazing hit set madding, reddens the body and defers deadBlast, which scatters
 * fragments.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

[System.Serializable]
public class teki_Behavior : MonoBehaviour {
    private Transform player; // その名の通りプレイヤー
    public GameObject explosionEffect, explosionEffect2;
    public GameObject smokeEffect; // 被弾時に出す黒煙
    public GameObject spawnEffect; // spawn用
    public int katasa; // Damageを受けて下がっていくヒットポイント
    private int myScore; // 撃墜点
    private Transform child; // 敵の子供（当てられた時に反応するオブジェクト）
    private Transform spawner; // 敵ミサイルの発射地点用。ラシェル専用になってる（ソース改変の余地）。
    private Transform shotter;
    private bool destroyed; // killされたことの証明
    public GameObject bulletPrefab;
    public GameObject missilePrefab;
    private int rndMax; // 撃ってくる頻度に使ってるの（多いほど撃ってこない）
    private int syurui; // 敵の性能等に使ってるやつ

    private gen_wave1 _gen_wave1;
    private gen_wave2 _gen_wave2;
    private GameController _GameController;
    private gameDatas _gameDatas;

    public AudioClip sndFx; // 被弾音
    /// <summary>
    /// Displacement since the previous FixedUpdate, in the enemy's local axes, so it is per step
    /// rather than per second; luckySpawn passes it on and deadBlast adds it to fragment speeds.
    /// </summary>
    private Vector3 localVel;
    private Vector3 oldPos;
    private bool lucky; // 撃破時にアイテムを出すか
    /// <summary>
    /// Body color captured when the delayed death starts; deadBlast tints the fragments toward it.
    /// </summary>
    private Color bodyMat;
    /// <summary>
    /// Set by any hit landing 0.3 or more from the centre in X; only then can destroying choose the
    /// delayed, reddening death.
    /// </summary>
    private bool madding;
    private float pitch = 0.6f; // 被弾音のピッチ。被弾のたびに上がる

    public GameObject hahenPrefab;

    /// <summary>
    /// Looks up the shared controllers by tag and copies the enemy type from whichever generator is
    /// live. The Resources.Load calls at the end replace any effects and sound assigned in the
    /// Inspector.
    /// </summary>
    public virtual void Awake() {
        _gameDatas = (gameDatas) GameObject.FindWithTag ("info").GetComponent (typeof(gameDatas));
        _GameController = (GameController) GameObject.FindWithTag ("GameController").GetComponent (typeof(GameController));
        if(GameObject.FindWithTag("gen").name == "wave1(Clone)"){

            gen_wave1 _gen_wave1 = (gen_wave1) GameObject.FindWithTag ("gen").GetComponent (typeof(gen_wave1));
            syurui = _gen_wave1.tekiSyurui;
        }
        if(GameObject.FindWithTag("gen").name == "wave2(Clone)"){
            gen_wave2 _gen_wave2 = (gen_wave2) GameObject.FindWithTag ("gen").GetComponent (typeof(gen_wave2));
            syurui = gen_wave2.tekiSyurui;
        }
        iTween.Init (this.gameObject);
        child = this.transform.FindChild ("Child").transform; // 敵機を動かすのに必要
        if (this.transform.FindChild ("spawner"))
            spawner = this.transform.FindChild ("spawner").transform; // 多分ラシェルにしかいない
        if (child.transform.FindChild ("shotter"))
            shotter = child.transform.FindChild ("shotter").transform; // ハドワイン専用
        player = GameObject.FindWithTag ("Player").transform; // プレイヤーいるよ

        explosionEffect2 = Resources.Load("pyro/Fireworks4teki2") as GameObject;
        explosionEffect = Resources.Load("pyro/Fireworks4teki") as GameObject;
        smokeEffect = Resources.Load("pyro/Fluffy Smoke2") as GameObject;
        spawnEffect = Resources.Load("pyro/CFXM_GroundAura") as GameObject;
        // 被弾音
        sndFx = Resources.Load("pyro/IMPACT Generic 01 (mono)") as AudioClip;
    }

    public virtual void Start () { // 襲来演出
        iTween.ScaleFrom (this.gameObject, iTween.Hash ("x", 0.1f, "z", 0.1f, "time", 0.9f));
        // Sends checkLeft to the GameController as each enemy starts.
        GameObject.FindWithTag ("GameController").SendMessage ("checkLeft");
    }

    /// <summary>
    /// Per-step logic while unpaused: the fire rolls, missile rolls and the death check all happen
    /// here, so pausing also freezes shooting and delays death.
    /// </summary>
    public virtual void  FixedUpdate () {
        if(pauseMenu.pauseFlag) return;
        // Uses oldPos from the previous step, so oldPos must be updated right after.
        localVel = transform.InverseTransformDirection(transform.position - oldPos);
        oldPos = transform.position;

        float distanceX = Mathf.Abs (this.transform.position.x - player.position.x); // PlayerからのX軸距離を格納

        // Fewer enemies left gives a smaller rndMax and more frequent fire: with 3 left, 200 +
        // 3*80 = 440.
        rndMax = 200 + (_GameController.howmanyLeft * 80);
        int killed = _GameController.howmanySpawned - _GameController.howmanyLeft;
        // On wave2 the rate instead rises with kills: 10 killed gives 2000 - 10*50 = 1500.
        if(GameObject.FindWithTag("gen").name == "wave2(Clone)")
            rndMax = 2000 - (killed * 50);

        // Being within 3 units of the player in X divides the range by 1.5, so 440 becomes 293.
        if(distanceX < 3)
            rndMax = Mathf.FloorToInt(rndMax / 1.5f);

        if (_GameController.grandTime > 1.3f && syurui == 4) { // 種類4はミサイルも撃つ
            // Missiles are held back whenever the ray along -Z hits anything within 4.5 units.
            if (!Physics.Raycast (this.transform.position, Vector3.back, 4.5f)) {
                // wave1
                if(GameObject.FindWithTag("gen").name == "wave1(Clone)") {
                    // Two independent rolls, 1 in 51 when near the player in X and 1 in 151
                    // anywhere, but at most one missile per step.
                    bool missile = false;
                    if (distanceX < 3) {
                        if (Random.Range (0, 51) == 1)
                            missile = true; // Plyからの横距離
                    }
                    if(Random.Range(0,151) == 1)
                        missile = true; // ミサイル撃ってくる
                    if (missile)
                        missiling ();
                }
                // wave2
                if(GameObject.FindWithTag("gen").name == "wave2(Clone)"){
                    float playerDist = this.transform.position.z - player.position.z;
                    // Only while more than 8 units ahead of the player in Z. The odds are 1 in (21
                    // + 6 per remaining enemy), so 4 left gives 1 in 45.
                    if (playerDist > 8) {
                        if(Random.Range(0, 21 + (_GameController.howmanyLeft * 6)) == 1){ // ハドワイン専用の仕様・・・残り個数が多いほど機雷が発射されにくい
                            iTween.PunchScale (shotter.gameObject, iTween.Hash ("x", 0.8f, "time", 1)); // 機雷スポナーわかりやすく
                            missiling ();
                        }
                    }
                }
            }
        }

        // A bullet fires when rnd falls below shotStart. On waveNum 2 that is 7, so with rndMax
        // 440 the chance is 7 in 440 per step. Waves 6 to 9 drop the +5.
        int rnd = Random.Range (0, rndMax);
        int shotStart = 5 + _GameController.waveNum;
        if(_GameController.waveNum >= 6 && _GameController.waveNum <= 9)
            shotStart = 0 + _GameController.waveNum;
        if (rnd < shotStart) {
            if(_GameController.grandTime > 1.5f)
                if (!Physics.Raycast (this.transform.position, Vector3.back, 5.0f)) {
                    this.firing ();
                }
        }

        // During the delayed death the body lives on with katasa still at or below zero, so
        // destroyed keeps destroying from running again.
        if (katasa <= 0 && !destroyed) {
            destroying ();
        }
    }

    /// <summary>
    /// Hands the item drop to the Player object; position and velocity are sent before itemSupply
    /// with 1.
    /// </summary>
    public virtual void luckySpawn () {
        Vector3 pos = transform.position;
        GameObject.FindWithTag("Player").SendMessage("itemXYZ", pos);
        GameObject.FindWithTag("Player").SendMessage("itemVel", localVel);
        GameObject.FindWithTag("Player").SendMessage("itemSupply", 1);
    }

    /// <summary>
    /// Adds the kill score, rolls for an item drop, then picks the death effect.
    /// </summary>
    public virtual void destroying () { // 撃破されるとここ
        destroyed = true;
        // dice == 1 gives 1 chance in 10, or 1 in 6 on wave2.
        int dice = Random.Range (0, 10);
        if (GameObject.FindWithTag("gen").name == "wave2(Clone)")
            dice = Random.Range (0, 6);
        if (dice == 1) {
            lucky = true;
        }
        _gameDatas.nowScore = _gameDatas.nowScore + myScore;

        // Smoke is parented to the enemy in ApplyDamage, so it must be detached first or it would
        // vanish with the body. The children are copied first, as detaching shifts the rest.
        foreach(Transform i in transform.Cast<Transform>().ToArray()){ // 黒煙だけは切り離して少し残す
            if(i.name == "Fluffy Smoke2(Clone)"){
                i.transform.parent = null; // 親子関係から切り離してから
                Destroy(i.gameObject, 0.5f); // 決められた時間で消滅
            }
        }

        // A grazed enemy gets the delayed death 1 time in 3. It turns red over finTime minus 0.01
        // s, so the tint ends just before the item drop and deadBlast run at finTime.
        if(madding && Random.Range(0,3) == 1) {
            // A further 1 in 3 sends soloStep, which needs no receiver.
            if(Random.Range(0,3) == 1)
                gameObject.SendMessage("soloStep", SendMessageOptions.DontRequireReceiver);
            bodyMat = child.gameObject.GetComponent<Renderer> ().material.color;
            float finTime = Random.Range(0.5f,1.0f);
            iTween.ColorTo (this.gameObject, iTween.Hash ("r", 0.8f, "g", 0f, "b", 0f, "time", finTime - 0.01f));
            if (lucky)
                Invoke ("luckySpawn",finTime);
            this.gameObject.SendMessage ("deadNow", SendMessageOptions.DontRequireReceiver);
            Invoke ("deadBlast", finTime); // finTime後にdeadBlastを実行
        } else {
            // 撃破エフェクトを自身のゲームオブジェクトの位置と回転量に配置する
            Instantiate (explosionEffect, this.transform.position, this.transform.rotation);
            if (lucky)
                luckySpawn ();
            // Destroy takes effect at the end of the frame, so deadNow on the next line still
            // reaches this object.
            Destroy (this.gameObject);
            this.gameObject.SendMessage ("deadNow", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Each hit raises the impact pitch by 0.2, so the first hit plays at 0.8 and the third at 1.2.
    /// </summary>
    public virtual void  ApplyDamage (Vector3 hitXYZ) {
        pitch += 0.2f;
        iTween.Stab(this.gameObject,
                    new Hashtable{{"audioclip",sndFx},{"volume",0.5F},{"pitch",pitch}});
        // Damage depends on how close the hit is to the centre in X: under 0.1 both of the first
        // two checks apply for 5, from 0.1 to under 0.3 only 2, and 0.3 or more gives 1 and sets
        // madding.
        float distanceX = Mathf.Abs (this.transform.position.x - hitXYZ.x);
        if (distanceX < 0.3) {
            katasa -= 2;
        }
        if (distanceX < 0.1) {
            katasa -= 3;
        }

        if (distanceX >= 0.3) {
            katasa -= 1;
            madding = true; // 破壊時に演出を発生させる
        }

        // The smoke is parented to the enemy so it follows it; destroying detaches it before the
        // body goes.
        if(katasa > 0) { // まだ生きていれば黒煙を出す
            hitXYZ.y += 0.5f;
            GameObject smoke = Instantiate(smokeEffect, hitXYZ, this.transform.rotation) as GameObject;
            smoke.transform.parent = this.gameObject.transform;
            // iTweenで回転させる前の角度を保存
            float defX = child.transform.localEulerAngles.x,
                  defY = child.transform.localEulerAngles.y,
                  defZ = child.transform.localEulerAngles.z;

            Vector3 punch = new Vector3(Random.Range(-30, 30), Random.Range(-30, 30),Random.Range(-30, 30));
            iTween.PunchRotation(child.gameObject, 
                                 iTween.Hash("x",punch.x,"y",punch.y,"z",punch.z, "time",0.5f)); // 機体回転でビビらせる  
            // wave1だけ元の角度に戻す
            if(GameObject.FindWithTag("gen").name == "wave1(Clone)")
                iTween.RotateTo(child.gameObject, iTween.Hash("x",defX,"y",defY,"z",defZ, "delay",1f)); 
        }

        // Once madding is set, every later hit adds a second random punch, the killing hit
        // included.
        if (madding) {
            Vector3 punch2 = new Vector3(Random.Range(-30, 30), Random.Range(-30, 30),Random.Range(-30, 30));
            iTween.PunchRotation(child.gameObject, 
                                 iTween.Hash("x",punch2.x,"y",punch2.y,"z",punch2.z, "time",0.5f)); // 機体回転でビビらせる  
        }
    }


    // li,teiの射撃はここ
    public virtual void  firing () {
        // Bullets start 0.5 toward -Z with up to 0.2 jitter in X, fly straight along -Z at about 7
        // units per second and are removed after 4 s.
        float speedZ = Random.Range(-6.8f, -7.2f);
        Vector3 bulletPos = new Vector3(this.transform.position.x + Random.Range(-0.2f, 0.2f),
                                                                     this.transform.position.y,
                                                                     this.transform.position.z - 0.5f);

        GameObject tama = Instantiate (bulletPrefab, bulletPos, Quaternion.identity) as GameObject;
        tama.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, speedZ);
        Destroy (tama, 4f);
    }

    /// <summary>
    /// By default missiles fly along the enemy's own forward at -11, that is, backward relative to
    /// its facing.
    /// </summary>
    public virtual void  missiling () {
        int speedZ = -11;
        Vector3 bulletPos = new Vector3(this.transform.position.x,this.transform.position.y,
                                                                   this.transform.position.z + -0.8f);

        GameObject tama = Instantiate (missilePrefab, bulletPos, this.transform.rotation) as GameObject;
        if(GameObject.FindWithTag("gen").name == "wave2(Clone)") {
            speedZ = 8; // ミサイル速度
            // hadwine専用
            Vector3 zunareru = player.transform.position;
            zunareru.x += Random.Range (-1.5f, 1.5f); // 狙いをプレイヤーから少しずらす
            zunareru.z += Random.Range (-1.0f, 1.0f);
            spawner.transform.LookAt (zunareru);
            // 機雷スポーナーが真上に向かないように180度を中心に範囲制限
            Vector3 dasere1 = spawner.transform.localEulerAngles;
            // A look angle of 120 would be clamped to 145.
            dasere1.y = Mathf.Clamp (spawner.transform.localEulerAngles.y, 145.0f, 215.0f);
            spawner.transform.localEulerAngles = dasere1;
            tama.GetComponent<Rigidbody> ().velocity = spawner.transform.forward * speedZ; // ミサイルの発射方向取得
            // The missile spins about Y, looping, while it flies; either way it is removed after 3
            // s.
            iTween.RotateBy (tama.gameObject, iTween.Hash ("y", 90, "looptype", "loop"));
        } else
            tama.GetComponent<Rigidbody> ().velocity = this.transform.forward * speedZ;
        Destroy (tama, 3f);
    }


    // 子から呼び出されてます
    public virtual void katasaApply(int myKatasa) { // 体力計算の元
        // Overwrites rather than subtracts, so a call after hits restores the full value.
        katasa = myKatasa;
    }

    public virtual void scoreApply(int applyedScore) { // destroyedでの得点算出に使用
        myScore = applyedScore;
    }

    /// <summary>
    /// Reached through Invoke at the end of the delayed death: it explodes, scatters fragments,
    /// then removes the enemy.
    /// </summary>
    public virtual void deadBlast () {
        // 本体爆破
        Instantiate (explosionEffect, this.transform.position, this.transform.rotation);

        // The bound is re-rolled at each check, so either 2 or 3 fragments are made.
        for(int i = 0;i < Random.Range(2, 4);i++) {
            // Fragments inherit the body's last per-step motion on top of a random spread.
            float speedX = Random.Range (-4.0f, 4.0f) + localVel.x;
            float speedZ = Random.Range (-6.5f, -7.5f) + localVel.z;
            Vector3 bulletPos = new Vector3(this.transform.position.x + Random.Range(-0.8f, 0.8f),
                                                             this.transform.position.y + 0.3f,
                                                             this.transform.position.z + Random.Range(-0.4f, 0.2f));
    
            GameObject hahen = Instantiate (hahenPrefab, bulletPos, Quaternion.identity) as GameObject;
            float explorerXluck = Random.Range(0.3f, 0.4f);
            float explorerZluck = Random.Range(0.2f, 0.3f);
            // Random X and Z scales give each fragment a different flat shape.
            hahen.transform.localScale = new Vector3 (explorerXluck,
                                                     hahen.transform.localScale.y,
                                                     explorerZluck);
            // A world-space MoveBy of 5 in Z over 1.5 s runs alongside the rigidbody velocity.
            iTween.MoveBy (hahen.gameObject, iTween.Hash ("z", 5.0f,
                                                          "time", 1.5f,
                                                          "space", Space.World));
            hahen.GetComponent<Rigidbody> ().velocity = new Vector3 (speedX, 0, speedZ);
            iTween.RotateBy(hahen.gameObject, iTween.Hash("y",Random.Range(-5f, 5f),
                                                          "time",0.5f,
                                                          "loopType"," loop",
                                                          "islocal",true));
            // Fragments fade toward the body color saved in destroying.
            iTween.ColorTo(hahen.gameObject, iTween.Hash("color",bodyMat, "time",0.5f));
            Destroy (hahen, 8f);
        }

        Destroy (this.gameObject);
    }
}
