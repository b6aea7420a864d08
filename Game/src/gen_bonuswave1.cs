/*
 * Sets up a bonus wave. Awake parents a copy of the walls prefab under this object, then Start,
 * run as a coroutine, spawns 12 enemies at random x from -15 to 14 and z from 10 to 14. Each spawn
 * adds one to the GameController's howmanySpawned. After the last spawn the GameController is sent
 * checkLeft.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class gen_bonuswave1 : MonoBehaviour
{
    public GameObject tekiPrefab;
    public GameObject player;
    public AudioClip[] sfxAudio;
    public int howmanySpawned;
    private float timer;
    public GameObject wallsPrefab;
    private GameController _GameController;

    public virtual void Awake()
    {
        _GameController = (GameController) GameObject.FindWithTag("GameController").GetComponent(typeof(GameController));
        GameObject wallsObject = (GameObject) Instantiate(wallsPrefab, Vector3.zero, transform.rotation);
        wallsObject.transform.parent = gameObject.transform;
    }

    public virtual IEnumerator Start()
    {
        Vector3 defXYZ = new Vector3();
        int startWaveBonus = 12;
        while (startWaveBonus > 0)
        {
            _GameController.howmanySpawned++;
            defXYZ = new Vector3(UnityEngine.Random.Range(-15, 15), 0, UnityEngine.Random.Range(10, 15));
            GameObject troop_bonus = (GameObject) Instantiate(tekiPrefab, defXYZ, transform.rotation);
            troop_bonus.transform.parent = gameObject.transform;
            // Each spawn waits 0.01 s of scaled time before the next.
            yield return new WaitForSeconds(0.01f);
            startWaveBonus--;
        }
        GameObject.FindWithTag("GameController").SendMessage("checkLeft");
        player = GameObject.FindWithTag("Player");
    }

    /// <summary>
    /// Nothing happens while paused. Otherwise timer counts down from 0, and once it is at or below
    /// 0 the empty destroyThis is called.
    /// </summary>
    public virtual void Update()
    {
        if (pauseMenu.pauseFlag) return;
        timer -= Time.deltaTime;
        if (timer <= 0) destroyThis();
    }

    public virtual void destroyThis()
    {
    }
}
