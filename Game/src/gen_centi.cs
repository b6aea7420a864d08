/*
 * Spawns a group of enemies and keeps a movement target that every instance shares. The static
 * movenowFlag is true only in the frame a new random target is chosen, when gotoXYZ and moveDist
 * are also set. It is cleared again on the next frame. A UFO is also spawned once, tied to the
 * GameController's count of remaining enemies.
 */
using System;
using UnityEngine;

[Serializable]
public class gen_centi : MonoBehaviour
{
    [NonSerialized]
    public static bool movenowFlag;
    [NonSerialized]
    public static Vector3 gotoXYZ;
    public Vector3 lastXYZ;
    [NonSerialized]
    public static float moveDist;
    public GameObject tekiPrefab;
    public GameObject spawnEffect;
    public GameObject ufoPrefab;
    private bool spawned;
    public AudioClip[] sfxAudio;
    public int howmanySpawned;
    private float timer = 1.0f;
    private GameController _GameController;

    public virtual void Awake()
    {
        spawned = false;
        _GameController = (GameController) GameObject.FindWithTag("GameController").GetComponent(typeof(GameController));
    }

    public virtual void Start()
    {
        Vector3 troopSpawnXYZ = new Vector3(0, 0.5f, GameController.worldZ - 10);
        // Range(0, 2) returns 0 or 1, so flip is -1 or 1 and the group starts at x = ±(worldX -
        // 5).
        int flip = (UnityEngine.Random.Range(0, 2) * 2) - 1;
        troopSpawnXYZ.x = flip * (GameController.worldX - 5);
        // All 15 enemies and spawn effects are created at the same point. howmanySpawned counts
        // down and ends at 1.
        for (int countMe = 15; countMe > 0; countMe--)
        {
            howmanySpawned = countMe;

            var spawnXYZ = troopSpawnXYZ;
            spawnXYZ.y = 1;
            GameObject spawnFx = (GameObject) Instantiate(spawnEffect, spawnXYZ, transform.rotation);
            Destroy(spawnFx, 3);
            Instantiate(tekiPrefab, troopSpawnXYZ, transform.rotation);
        }
    }

    public virtual void Update()
    {
        if (pauseMenu.pauseFlag) return;
        movenowFlag = false;
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            movenowFlag = true;
            gotoXYZ.x = UnityEngine.Random.Range(-15, 15);
            gotoXYZ.y = 0;
            gotoXYZ.z = UnityEngine.Random.Range(5, 15);
            moveDist = Vector3.Distance(lastXYZ, gotoXYZ);
            // The next target is chosen after as many seconds as the distance just set. Going from
            // (0,0,0) to (3,0,4) waits 5 s.
            timer = moveDist;
            lastXYZ = gotoXYZ;
        }
        // The UFO appears the first frame the remaining count modulo 3 equals 1, such as with 7 or
        // 4 enemies left. spawned prevents a second one.
        int ufoCount = _GameController.howmanyLeft % 3;
        if (ufoCount == 1 && !spawned)
        {
            Vector3 ufoSpawnXYZ = new Vector3();
            int flip = (UnityEngine.Random.Range(0, 2) * 2) - 1;
            ufoSpawnXYZ.x = flip * 25;
            ufoSpawnXYZ.y = 0;
            ufoSpawnXYZ.z = UnityEngine.Random.Range(10, 17);
            Instantiate(ufoPrefab, ufoSpawnXYZ, transform.rotation);
            spawned = true;
        }
    }
}
