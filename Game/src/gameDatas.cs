/*
 * Holds one run's lives, collected items, score and coins, and shows them as 3D objects. Awake
 * finds the ads, GameController and Player components and loads the saved values; Start then reads
 * the coin count, builds five digit objects and the life gauge. Update polls for changes instead
 * of being told of them. A coin change refreshes and punches the coin text, a score rise redraws
 * the digits, and a fifth item sets off a bingo. The public methods change this state, and Update
 * reacts to it on the next frame.
 */
using System;
using UnityEngine;

[Serializable]
public class gameDatas : MonoBehaviour
{
    public GameObject lifeNumPrefab;
    public GameObject itemNumPrefab;
    public GameObject adsMoviePrefab;
    public GameObject credit3dText;
    public GameObject respawnFx;
    public GameObject[] numbersPrefab;
    /// <summary>
    /// Digit objects of the score display. Slots 1 to 5 are used: slot 1 is the rightmost (x = 2)
    /// and slot 5 the leftmost (x = -2).
    /// </summary>
    private GameObject[] scoreObj = new GameObject[10];
    private GameObject infoNuller;
    public int lifeCount;
    public int itemGotNum;
    private int lastItemGotNum;
    public int highScore;
    public int nowScore;
    public int maxWave;
    public int nowCoin;
    /// <summary>
    /// nowCoin as it was in the previous frame. Update compares against it to detect a coin change.
    /// </summary>
    private int lastCoin;
    public int pltm;
    /// <summary>
    /// Highest score already drawn. Update redraws only when nowScore rises above it, so meRespawn
    /// must zero it for a reset score to be redrawn.
    /// </summary>
    private int lastScore;
    private GameController _GameController;
    private adsManager _adsManager;
    private me_collision _me_collision;
    /// <summary>
    /// Cleared by activateCollision three seconds after meRespawn.
    /// </summary>
    public bool ondeadNoCollision;
    private int beepClicks;
    /// <summary>
    /// Indices in use: 0 for the fifth item and for prizes, 1 for items one to four, 2 for gaining
    /// coins and 3 for respawn, so at least four clips are needed.
    /// </summary>
    public AudioClip[] aFx;

    /// <summary>
    /// Runs before Start, so the references and loaded values exist before Start builds the
    /// display. Both FindWithTag lookups need a tagged object in the scene.
    /// </summary>
    public virtual void Awake()
    {
        _adsManager = (adsManager) GetComponent("adsManager");
        _GameController = (GameController) GameObject.FindWithTag("GameController").GetComponent(typeof(GameController));
        _me_collision = (me_collision) GameObject.FindWithTag("Player").GetComponent(typeof(me_collision));
        nowScore = 0;
        highScore = PlayerPrefs.GetInt("highScore");
        maxWave = PlayerPrefs.GetInt("maxWave");
        itemGotNum = 0;
        // Writes 0 on first launch so the pltm key exists from then on.
        if (!PlayerPrefs.HasKey("pltm")) PlayerPrefs.SetInt("pltm", 0);
        pltm = PlayerPrefs.GetInt("pltm");
    }

    /// <summary>
    /// Turns the integer saved under ccode into nowCoin through a fixed table of ten codes, one for
    /// each count from 0 to 9. coin2code is the reverse mapping. A missing key is first seeded with
    /// the code that maps to 5, so a first launch starts with 5 coins. A saved code that is not in
    /// the table leaves nowCoin unchanged.
    /// </summary>
    public virtual void code2coin()
    {
        if (!PlayerPrefs.HasKey("ccode")) PlayerPrefs.SetInt("ccode", 5497);
        var coin_code = PlayerPrefs.GetInt("ccode");
        if (coin_code == 9654) nowCoin = 0;
        if (coin_code == 1346) nowCoin = 1;
        if (coin_code == 2649) nowCoin = 2;
        if (coin_code == 3972) nowCoin = 3;
        if (coin_code == 4685) nowCoin = 4;
        if (coin_code == 5497) nowCoin = 5;
        if (coin_code == 6183) nowCoin = 6;
        if (coin_code == 7534) nowCoin = 7;
        if (coin_code == 8789) nowCoin = 8;
        if (coin_code == 9128) nowCoin = 9;
    }

    public virtual void showCredit3dText()
    {
        credit3dText.GetComponent<TextMesh>().text = "Coins:" + nowCoin;
    }

    /// <summary>
    /// Setting lastCoin to nowCoin right after loading stops Update from blinking the coin text on
    /// the first frame.
    /// </summary>
    public virtual void Start()
    {
        code2coin();
        lastCoin = nowCoin;
        showCredit3dText();
        // Places five zero digits at x = 2, 1, 0, -1 and -2, the same positions displayScore uses
        // when it redraws.
        Vector3 scoreVector = new Vector3(2, 2, 20);
        scoreObj[1] = (GameObject) Instantiate(numbersPrefab[0], scoreVector, Quaternion.identity);
        scoreObj[1].transform.parent = gameObject.transform;
        scoreVector = new Vector3(1, 2, 20);
        scoreObj[2] = (GameObject) Instantiate(numbersPrefab[0], scoreVector, Quaternion.identity);
        scoreObj[2].transform.parent = gameObject.transform;
        scoreVector = new Vector3(0, 2, 20);
        scoreObj[3] = (GameObject) Instantiate(numbersPrefab[0], scoreVector, Quaternion.identity);
        scoreObj[3].transform.parent = gameObject.transform;
        scoreVector = new Vector3(-1, 2, 20);
        scoreObj[4] = (GameObject) Instantiate(numbersPrefab[0], scoreVector, Quaternion.identity);
        scoreObj[4].transform.parent = gameObject.transform;
        scoreVector = new Vector3(-2, 2, 20);
        scoreObj[5] = (GameObject) Instantiate(numbersPrefab[0], scoreVector, Quaternion.identity);
        scoreObj[5].transform.parent = gameObject.transform;
        infoNuller = GameObject.Find("infoNull");
        // With one life the loop makes a single gauge at x = -16.5 + 1 * 2.5 = -14. Each gauge is
        // named lifeGuage<n>(Clone), the name that lifeSupplyed looks up, and is parented under
        // the object named infoNull.
        lifeCount = 1;
        Vector3 lifeVector = new Vector3();
        lifeVector.z = 19.5f;
        lifeVector.y = 3;
        for (int life = 1; life <= lifeCount; life++)
        {
            lifeVector.x = -16.5f + (life * 2.5f);

            var lifeObj = (GameObject) Instantiate(lifeNumPrefab, lifeVector, Quaternion.identity);
            lifeObj.transform.parent = infoNuller.gameObject.transform;
            lifeObj.name = "lifeGuage" + life + "(Clone)";
        }
    }

    public virtual void Update()
    {
        if (nowCoin != lastCoin)
        {
            showCredit3dText();
            blinkCredit();
        }
        // lastCoin is recorded after the check, so each change refreshes the text once.
        lastCoin = nowCoin;
        if (nowScore > lastScore)
        {
            lastScore = nowScore;
            displayScore();
        }
        // Writes the saved high score whenever the current score exceeds the value loaded in
        // Awake. The highScore field itself is not changed here.
        if (nowScore > highScore) PlayerPrefs.SetInt("highScore", nowScore);
        // At five items the Player is sent itemXYZ with a point 3 units ahead on z. The five
        // minusItemGot calls then fade itemNum_5 down to itemNum_1 and bring the count back to 0,
        // so this block runs only once. Last, the bingo flashes and the Player is sent spawnItem
        // with 2.
        if (itemGotNum == 5)
        {
            Vector3 itemFrontPos = GameObject.FindWithTag("Player").transform.position;
            itemFrontPos.z += 3f;
            GameObject.FindWithTag("Player").SendMessage("itemXYZ", itemFrontPos);
            minusItemGot();
            minusItemGot();
            minusItemGot();
            minusItemGot();
            minusItemGot();
            bingoNow();
            GameObject.FindWithTag("Player").SendMessage("spawnItem", 2);
        }
    }

    public virtual void blinkCredit()
    {
        // ignoretimescale keeps the punch animating even when the time scale is 0.
        iTween.PunchScale(credit3dText, iTween.Hash("x", 0.15f, "y", 0.12f, "time", 0.5f, "ignoretimescale", true));
    }

    public virtual void spawnMovieIcon()
    {
        // Returns early if a movie(Clone) object already exists, so repeated calls still leave
        // only one icon. If a game-over object exists, the new icon is parented to it.
        if (GameObject.Find("movie(Clone)") != null) return;
        GameObject moviePrefabObj = (GameObject) Instantiate(adsMoviePrefab, new Vector3(16.91f, 18, 8.84f), Quaternion.identity);
        if (GameObject.Find("meGameOver(Clone)") != null) moviePrefabObj.transform.parent = GameObject.Find("meGameOver(Clone)").gameObject.transform;
    }

    public virtual void destroyMovieIcon()
    {
        if (GameObject.Find("movie(Clone)") != null) Destroy(GameObject.Find("movie(Clone)"));
    }

    /// <summary>
    /// Writes the code that code2coin reads back for counts 0 to 9, then saves at once. Counts
    /// outside 0 to 9 write no code, so the previously saved code stays in place.
    /// </summary>
    public virtual void coin2code()
    {
        if (nowCoin == 0) PlayerPrefs.SetInt("ccode", 9654);
        if (nowCoin == 1) PlayerPrefs.SetInt("ccode", 1346);
        if (nowCoin == 2) PlayerPrefs.SetInt("ccode", 2649);
        if (nowCoin == 3) PlayerPrefs.SetInt("ccode", 3972);
        if (nowCoin == 4) PlayerPrefs.SetInt("ccode", 4685);
        if (nowCoin == 5) PlayerPrefs.SetInt("ccode", 5497);
        if (nowCoin == 6) PlayerPrefs.SetInt("ccode", 6183);
        if (nowCoin == 7) PlayerPrefs.SetInt("ccode", 7534);
        if (nowCoin == 8) PlayerPrefs.SetInt("ccode", 8789);
        if (nowCoin == 9) PlayerPrefs.SetInt("ccode", 9128);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds 5 coins, saves them and redraws the text right away. Because nowCoin now differs from
    /// lastCoin, Update also punches the text on the next frame.
    /// </summary>
    public virtual void addCoins()
    {
        nowCoin += 5;
        // The listener volume is raised to 1 so aFx[2] plays at pitch 0.7. After the 0.34 s tween,
        // muteComplete sets the volume back to 0.
        AudioListener.volume = 1;
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1.0f, "time", 0.34f, "onupdate", "muteUpdateHandler", "oncomplete", "muteComplete", "ignoretimescale", true));
        iTween.Stab(gameObject, iTween.Hash("audioclip", aFx[2], "volume", 1.0f, "pitch", 0.7f, "delay", 0f));
        coin2code();
        showCredit3dText();
        destroyMovieIcon();
    }

    public virtual void muteComplete()
    {
        AudioListener.volume = 0;
    }

    /// <summary>
    /// Named as the onupdate target of the tween in addCoins. It does nothing on each step.
    /// </summary>
    public virtual void muteUpdateHandler()
    {
    }

    /// <summary>
    /// Plays sfx 5 through the GameController and punches every object tagged coin. The movie icon
    /// is sent blinkMovie on the 1st, 4th, 7th and later calls, whenever beepClicks % 3 == 1.
    /// </summary>
    public virtual void blinkCoin()
    {
        GameObject.FindWithTag("GameController").SendMessage("playSfx", 5);
        beepClicks++;
        if (beepClicks % 3 == 1) GameObject.Find("movie(Clone)").SendMessage("blinkMovie");
        GameObject[] creditObj = GameObject.FindGameObjectsWithTag("coin");
        for (int i = 0, u = creditObj.Length; i < u; i++) iTween.PunchScale(creditObj[i], iTween.Hash("x", 0.12f, "y", 0.12f, "z", 0.12f, "time", 1.0f, "ignoretimescale", true));
    }

    public virtual void minusLife()
    {
        lifeCount--;
    }

    /// <summary>
    /// A hit costs one life, and the Player is sent deadHit only when the count lands exactly on 0.
    /// With the single starting life, the first hit sends it.
    /// </summary>
    public virtual void tamaHit()
    {
        minusLife();
        if (lifeCount == 0) GameObject.FindWithTag("Player").SendMessage("deadHit");
    }

    public virtual void deadHitting()
    {
    }

    /// <summary>
    /// The count goes up before the lookup, so the gauge found is the one for the new count. Going
    /// from 1 to 2 fades lifeGuage2(Clone) to alpha 0.7.
    /// </summary>
    public virtual void lifeSupplyed()
    {
        lifeCount++;
        Transform lifeGuage = GameObject.Find("lifeGuage" + lifeCount + "(Clone)").transform;
        iTween.ColorTo(lifeGuage.gameObject, iTween.Hash("a", 0.7f, "time", 0.5f));
    }

    /// <summary>
    /// Items one to four play aFx[1] and the fifth plays the quieter aFx[0]. The slot
    /// itemNum_&lt;count&gt; fades to alpha 0.4, so the third item marks itemNum_3. Update handles
    /// the bingo once the count reaches 5.
    /// </summary>
    public virtual void itemGot()
    {
        itemGotNum++;
        if (itemGotNum < 5)
        {
            iTween.Stab(gameObject, iTween.Hash("audioclip", aFx[1], "volume", 1));
        }
        else
        {
            iTween.Stab(gameObject, iTween.Hash("audioclip", aFx[0], "volume", 0.2f));
        }
        Transform itemNum = GameObject.Find("itemNum_" + itemGotNum).transform;
        iTween.ColorTo(itemNum.gameObject, iTween.Hash("a", 0.4f));
    }

    /// <summary>
    /// Adds 100, 200 or 300 by the prize object's name, and any other name only plays the sound.
    /// The digits are redrawn later by Update.
    /// </summary>
    public virtual void prizeGot(string name)
    {
        iTween.Stab(gameObject, iTween.Hash("audioclip", aFx[0], "volume", 0.1f));
        if (name == "prize100(Clone)") nowScore += 100;
        if (name == "prize200(Clone)") nowScore += 200;
        if (name == "prize300(Clone)") nowScore += 300;
    }

    /// <summary>
    /// Fades the slot for the current count before lowering it, so slots clear from the highest
    /// down.
    /// </summary>
    public virtual void minusItemGot()
    {
        Transform itemNum = GameObject.Find("itemNum_" + itemGotNum).transform;
        iTween.ColorTo(itemNum.gameObject, iTween.Hash("a", 0.0f, "time", 0.5f));
        itemGotNum--;
    }

    /// <summary>
    /// Four alpha tweens 0.2 s apart flash the bingo object on, off, on and off over 0.8 s.
    /// </summary>
    public virtual void bingoNow()
    {
        Transform bingoBack = GameObject.Find("bingo").transform;
        iTween.ColorTo(bingoBack.gameObject, iTween.Hash("a", 1.0f, "time", 0.2f, "looptype", "pingPong"));
        iTween.ColorTo(bingoBack.gameObject, iTween.Hash("a", 0f, "time", 0.2f, "delay", 0.2f));
        iTween.ColorTo(bingoBack.gameObject, iTween.Hash("a", 1.0f, "time", 0.2f, "delay", 0.4f));
        iTween.ColorTo(bingoBack.gameObject, iTween.Hash("a", 0f, "time", 0.2f, "delay", 0.6f));
    }

    /// <summary>
    /// Replaces the digits rather than changing them. numbersPrefab is indexed by digit value, so
    /// it needs entries for 0 to 9.
    /// </summary>
    public virtual void displayScore()
    {
        for (int slot = 1; slot <= 6; slot++) Destroy(scoreObj[slot]);
        // The score is padded to five digits. For 1230, "01230" gives num0..num3 = 0,1,2,3, drawn
        // left to right from x = -2. The rightmost slot shows num4, 0 below the cap. Prize scores
        // change in hundreds.
        var nowScoreStr = nowScore.ToString("00000");
        int num0 = int.Parse(nowScoreStr.Substring(0, 1));
        int num1 = int.Parse(nowScoreStr.Substring(1, 1));
        int num2 = int.Parse(nowScoreStr.Substring(2, 1));
        int num3 = int.Parse(nowScoreStr.Substring(3, 1));
        int num4 = 0;
        // At 99999 or more every digit shows 9. For 123456, the padded string "123456" would give
        // 1, 2, 3, 4, and the cap replaces them with 9s.
        if (nowScore >= 99999)
        {
            num4 = 9;
            num3 = 9;
            num2 = 9;
            num1 = 9;
            num0 = 9;
        }
        Vector3 scoreObjXYZ = new Vector3(2, 2, 20);
        scoreObj[1] = (GameObject) Instantiate(numbersPrefab[num4], scoreObjXYZ, Quaternion.identity);
        scoreObj[1].transform.parent = gameObject.transform;
        scoreObjXYZ = new Vector3(1, 2, 20);
        scoreObj[2] = (GameObject) Instantiate(numbersPrefab[num3], scoreObjXYZ, Quaternion.identity);
        scoreObj[2].transform.parent = gameObject.transform;
        scoreObjXYZ = new Vector3(0, 2, 20);
        scoreObj[3] = (GameObject) Instantiate(numbersPrefab[num2], scoreObjXYZ, Quaternion.identity);
        scoreObj[3].transform.parent = gameObject.transform;
        scoreObjXYZ = new Vector3(-1, 2, 20);
        scoreObj[4] = (GameObject) Instantiate(numbersPrefab[num1], scoreObjXYZ, Quaternion.identity);
        scoreObj[4].transform.parent = gameObject.transform;
        scoreObjXYZ = new Vector3(-2, 2, 20);
        scoreObj[5] = (GameObject) Instantiate(numbersPrefab[num0], scoreObjXYZ, Quaternion.identity);
        scoreObj[5].transform.parent = gameObject.transform;
    }

    /// <summary>
    /// Resets lives and score, zeroing lastScore so the score can rise past it again, and redraws
    /// the digits straight away. It then plays a 3 s respawn: the Player is tinted from green and
    /// scaled down from 5x, and an effect is parented to it. The effect is destroyed and
    /// activateCollision runs at the same 3 s mark.
    /// </summary>
    public virtual void meRespawn()
    {
        lifeCount = 1;
        nowScore = 0;
        lastScore = 0;
        displayScore();
        GameObject meObject = GameObject.FindWithTag("Player");
        meObject.transform.localScale = new Vector3(1, 1, 1);
        iTween.ColorFrom(meObject.gameObject, iTween.Hash("r", 0, "g", 1, "b", 0, "time", 3));
        GameObject fxObj = (GameObject) Instantiate(respawnFx, meObject.transform.position, Quaternion.identity);
        fxObj.transform.parent = meObject.gameObject.transform;
        iTween.ScaleFrom(meObject.gameObject, iTween.Hash("x", 5, "y", 5, "z", 5, "time", 3));
        iTween.Stab(gameObject, iTween.Hash("audioclip", aFx[3], "volume", 1.0f, "pitch", 1.0f));
        Invoke("activateCollision", 3.0f);
        Destroy(fxObj, 3.0f);
    }

    public virtual void activateCollision()
    {
        ondeadNoCollision = false;
    }
}
