/*
 * Drives one enemy inside a marching formation. Each frame it tracks the enemy's depth, may break
 * it away for a solo charge once it is near, and swings its legs whenever the shared army mover
 * flags a step. It also reports wall and back-line contacts. Awake caches the army mover and reads
 * this enemy's type and rank from the object tagged "gen". Start finds the "Child" object whose
 * children Update animates, so both must run before Update. A pause flag stops all per-frame work.
 */
using UnityEngine;
using System;

[Serializable]
public class teki1_movingCollision : MonoBehaviour
{
    public Transform waveGen;
    /// <summary>
    /// Set to 1 when a wall is touched on the negative-x side and -1 on the positive-x side, then
    /// sent to the "gen" object.
    /// </summary>
    private int rightOrLeft;
    private float legPos;
    private float defLegPos;
    /// <summary>
    /// Alternates between 1 and -1 on every army step, so each leg tween reverses the one before
    /// it.
    /// </summary>
    private int legDir;
    private Transform child;
    private int tekiRank;
    /// <summary>
    /// Selects the leg pattern in moveLeg; only the values 1 to 4 move any legs.
    /// </summary>
    private int syurui;
    private bool soloOn;
    /// <summary>
    /// Makes the detach and speed setup in soloStep happen just once.
    /// </summary>
    private bool firstSolo = true;
    /// <summary>
    /// Both the tween time of a solo step and the countdown interval between solo steps.
    /// </summary>
    private float soloSpeed;
    private float soloTimer;
    private gen_wave1 _gen_wave1;
    private teki1_armyMoving _teki1_armyMoving;

    public float nowPos;
    private bool falling;

    public virtual void Awake()
    {
        // Both components come from the object tagged "gen", which must exist at Awake, or the
        // null lookup throws here.
        _teki1_armyMoving = (teki1_armyMoving)GameObject.FindWithTag("gen").GetComponent(typeof(teki1_armyMoving));
        _gen_wave1 = (gen_wave1)GameObject.FindWithTag("gen").GetComponent(typeof(gen_wave1));
        syurui = _gen_wave1.tekiSyurui;
        tekiRank = _gen_wave1.tekiRank;

        iTween.Init(gameObject);
    }

    public virtual void Start()
    {
        legPos = 0.008f;
        legDir = 1;

        child = transform.FindChild("Child").transform;
    }

    public virtual void Update()
    {
        if (pauseMenu.pauseFlag) return;
        // In formation, depth is the parent's z plus the local z. Once the enemy goes solo, this
        // value freezes at its last reading.
        if (!soloOn) nowPos = gameObject.transform.parent.gameObject.transform.position.z + transform.localPosition.z;
        if (nowPos < 9)
        {
            // The integer Range excludes 50, so each frame with nowPos below 9 has a 1 in 50
            // chance of starting solo.
            if (UnityEngine.Random.Range(0, 50) == 1)
            {
                if (!soloOn) soloOn = true;
            }
        }
        if (soloOn)
        {
            soloTimer -= Time.deltaTime;
            // soloTimer starts at 0, so the first solo frame steps at once and runs the setup;
            // afterwards the timer resets to the already-shortened soloSpeed.
            if (soloTimer <= 0)
            {
                soloStep();
                soloTimer = soloSpeed;
            }
        }

        // Execute this logic only if movement updated
        if (_teki1_armyMoving.moveUpdated == true)
        {
            legPos = -1 * legPos; 	// invert leg position, back and forth
            // For type 1, for example, leg1 moves +0.15 in y on one step and -0.15 on the next.
            legDir = -1 * legDir;

            //function to move down leg
            foreach (Transform typedchildPart in child.transform)
            {
                moveLeg(typedchildPart);
            }
        }
    }

    public virtual void OnTriggerEnter(Collider collision)
    {
        // Contact exactly at x = 0 sends nothing.
        if (collision.gameObject.tag == "kabe")
        {
            if (transform.position.x < 0)
            {
                rightOrLeft = 1;
                GameObject.FindWithTag("gen").SendMessage("kabeCollided", rightOrLeft); //1=left, -1=right
            }
        }
        if (collision.gameObject.tag == "kabe")
        {
            if (transform.position.x > 0)
            {
                rightOrLeft = -1;
                GameObject.FindWithTag("gen").SendMessage("kabeCollided", rightOrLeft); //1=left, -1=right
            }
        }

        if (collision.gameObject.tag == "ushiro")
        {
            // The GameController is notified before this enemy destroys itself.
            GameObject.FindWithTag("GameController").SendMessage("checkLeft");
            Destroy(gameObject);
        }
    }

    // all legs movement are here, according to the enemy type
    public virtual void moveLeg(Transform typedchildPart)
    {
        // Each type moves its tagged legs along one local axis by a fixed amount times legDir. The
        // tween time is stepSpeed / 1.5, so a stepSpeed of 0.6 gives 0.4 s.
        if (syurui == 1)
        {
            if (typedchildPart.tag == "leg1")
            {
                iTween.MoveBy(typedchildPart.gameObject, iTween.Hash("y", 0.15f * legDir, "time", _teki1_armyMoving.stepSpeed / 1.5f, "islocal", true));
            }

            if (typedchildPart.tag == "leg2")
            {
                iTween.MoveBy(typedchildPart.gameObject, iTween.Hash("y", -0.15f * legDir, "time", _teki1_armyMoving.stepSpeed / 1.5f, "islocal", true));
            }
        }

        if (syurui == 2)
        {
            if (typedchildPart.tag == "leg1")
            {
                iTween.MoveBy(typedchildPart.gameObject, iTween.Hash("x", -0.25f * legDir, "time", _teki1_armyMoving.stepSpeed / 1.5f, "islocal", true));
            }

            if (typedchildPart.tag == "leg2")
            {
                iTween.MoveBy(typedchildPart.gameObject, iTween.Hash("x", 0.05f * legDir, "time", _teki1_armyMoving.stepSpeed / 1.5f, "islocal", true));
            }
        }

        if (syurui == 3)
        {
            if (typedchildPart.tag == "leg1")
            {
                iTween.MoveBy(typedchildPart.gameObject, iTween.Hash("z", 0.3f * legDir, "time", _teki1_armyMoving.stepSpeed / 1.5f, "islocal", true));
            }

            if (typedchildPart.tag == "leg2")
            {
                iTween.MoveBy(typedchildPart.gameObject, iTween.Hash("z", -0.3f * legDir, "time", _teki1_armyMoving.stepSpeed / 1.5f, "islocal", true));
            }
        }

        // All three legs move the same way by different amounts, so they spread apart and then
        // close.
        if (syurui == 4)
        {
            if (typedchildPart.tag == "leg1")
            {
                iTween.MoveBy(typedchildPart.gameObject, iTween.Hash("x", -0.15f * legDir, "time", _teki1_armyMoving.stepSpeed / 1.5f, "islocal", true));
            }

            if (typedchildPart.tag == "leg2")
            {
                iTween.MoveBy(typedchildPart.gameObject, iTween.Hash("x", -0.2f * legDir, "time", _teki1_armyMoving.stepSpeed / 1.5f, "islocal", true));
            }

            if (typedchildPart.tag == "leg3")
            {
                iTween.MoveBy(typedchildPart.gameObject, iTween.Hash("x", -0.3f * legDir, "time", _teki1_armyMoving.stepSpeed / 1.5f, "islocal", true));
            }
        }
    }

    // movement in solo control, fast and random movement
    public virtual void soloStep()
    {
        float randPos;
        if (firstSolo)
        {
            // Solo steps start at half the formation step interval.
            soloSpeed = _teki1_armyMoving.stepSpeed / 2;
            soloTimer = soloSpeed;
            firstSolo = false;
            soloOn = true;

            // With no parent, localPosition is world position, so the 0.15 lift is applied in
            // world y.
            transform.parent = null;
            float posY = transform.localPosition.y;
            posY += 0.15f;
            Vector3 armyPos = transform.localPosition;
            armyPos.y = posY;
            transform.localPosition = armyPos;
        }
        // Each step cuts the interval by 0.001 to 0.01, down to a floor of 0.15; starting from
        // 0.3, it takes at least 15 steps to reach that floor.
        soloSpeed -= UnityEngine.Random.Range(0.001f, 0.01f);
        if (soloSpeed < 0.15f) soloSpeed = 0.15f;

        // Range(0, 5) yields 0 to 4, so four steps in five advance -1 in z and the fifth
        // sidesteps.
        if (UnityEngine.Random.Range(0, 5) != 1)
        {
            iTween.MoveBy(gameObject, iTween.Hash("time", soloSpeed, "z", -1f, "easetype", iTween.EaseType.easeInOutBack));
        }
        else
        {
            // The integer Range gives 0 or 1, so randPos is -0.5 or 0.5.
            randPos = UnityEngine.Random.Range(0, 2) - 0.5f;
            iTween.MoveBy(gameObject, iTween.Hash("time", soloSpeed, "x", randPos, "easetype", iTween.EaseType.easeInOutBack));
        }

        GameObject.FindWithTag("GameController").SendMessage("playSfx", 14);
    }

    public virtual void soloFall()
    {
        falling = true;
        // Drifts by the army's armyLR in x and a random 0.5 to 1 in z, in world space, at speed
        // stepSpeed.
        iTween.MoveBy(gameObject, iTween.Hash("x", _teki1_armyMoving.armyLR, "z", UnityEngine.Random.Range(0.5f, 1f), "speed", _teki1_armyMoving.stepSpeed, "space", Space.World));
    }
}
