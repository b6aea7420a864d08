/*
 * Runs one enemy bird each frame: it wanders between random tween targets, swings its legs,
 * sometimes shoots at the player, and may enter one of two falling modes. A wing hit (onFire)
 * makes the bird drop in z at a growing speed while drifting sideways at a fixed rate. The
 * kamikaze dive also drops in z but steers its x toward the player. Either mode blocks new moves,
 * leg swings and shots until the bird enters a trigger tagged "ushiro". That trigger puts the bird
 * back at z 23, resets its legs and clears all fall state. Nothing runs while pauseMenu.pauseFlag
 * or the player's gameOverStop is set.
 */
using System;
using UnityEngine;
[Serializable]
public class ufoDfndr_script : MonoBehaviour
{
	public Transform player;
	Transform child;
	Transform body;
	public Transform fireSpawner;
	public GameObject bulletPrefab;
	/// <summary>
	/// The small start value makes the first wander move fire almost as soon as firstMove turns
	/// true.
	/// </summary>
	float timer = 0.1f;
	float legTimer;
	Vector3 XYZ;
	int damage;
	bool firstMove;
	/// <summary>
	/// The sign flips before each swing, so the first swing uses +1 and later swings alternate and
	/// bring the legs back.
	/// </summary>
	int legDir = -1;
	bool onFire;
	bool AlreadyOnFire;
	float fallZ;
	float fallX;
	float fallZ_kami;
	float moveX_kami;
	bool kamikaze;
	public AudioClip kamiFx;
	int tekiCount;
	GameController _GameController;
	gen_wave9 _gen_wave9;
	me_collision _me_collision;
	public virtual void Awake()
	{
		// Awake needs objects tagged Player, gen and GameController that carry these components.
		_me_collision = (me_collision)GameObject.FindWithTag("Player").GetComponent(typeof(me_collision));
		_gen_wave9 = (gen_wave9)GameObject.FindWithTag("gen").GetComponent(typeof(gen_wave9));
		_GameController = (GameController)GameObject.FindWithTag("GameController").GetComponent(typeof(GameController));
		firstMove = false;
		// A random first delay keeps birds spawned together from swinging their legs in step.
		legTimer = UnityEngine.Random.Range(1f, 2f);
	}
	public virtual void Start()
	{
		player = GameObject.FindWithTag("Player").transform;
		child = transform.FindChild("shotSpawn").transform;
		body = transform.FindChild("body").transform;
	}
	public virtual void Update()
	{
		if (pauseMenu.pauseFlag)
		{
			return;
		}
		if (_me_collision.gameOverStop)
		{
			return;
		}
		if (onFire)
		{
			if (!AlreadyOnFire)
			{
				// AlreadyOnFire is set at the end of this block, so the sound plays only on the
				// first falling frame.
				iTween.Stab(gameObject, iTween.Hash("audioclip", kamiFx, "volume", 0.5F, "pitch", 1, "delay", 0.5F));
			}
			// fallZ grows by 0.005 every frame and is not scaled by deltaTime, so the descent
			// speeds up. After n frames the bird has dropped 0.005·n(n+1)/2, which is 0.275 after
			// 10 frames.
			fallZ += 0.005F;
			var pos = transform.position;
			pos.z -= fallZ;
			pos.x += fallX;
			transform.position = pos;
			AlreadyOnFire = true;
		}
		if (kamikaze)
		{
			fallZ_kami += 0.008F;
			var pos = transform.position;
			pos.z -= fallZ_kami;
			transform.position = pos;
			// moveX_kami gains 0.004 toward the player's side each frame and acts as a sideways
			// acceleration. It stays unchanged when the x values are equal.
			if (transform.position.x > player.transform.position.x)
			{
				moveX_kami -= 0.004F;
			}
			if (transform.position.x < player.transform.position.x)
			{
				moveX_kami += 0.004F;
			}
			pos = transform.position;
			pos.x += moveX_kami;
			transform.position = pos;
		}
		legTimer -= Time.deltaTime;
		if (legTimer <= 0)
		{
			// legTimer is not refilled on this path and stays at or below zero. Once the bird is
			// falling or diving, every later frame returns here and skips the shot and dive checks
			// below.
			if (onFire || kamikaze)
			{
				return;
			}
			legDir *= -1;
			legTimer = UnityEngine.Random.Range(0.5f, 1.5f);
			// Small birds draw 0.25 to 0.75 here, so the rule below always gives them 0.3. Other
			// birds get 0.3 or 1 to 1.5.
			if (transform.name == "teki_smallBird(Clone)")
			{
				legTimer *= 0.5F;
			}
			if (legTimer < 1)
			{
				legTimer = 0.3F;
			}
			foreach (Transform typedchildPart in transform)
			{
				moveLeg(typedchildPart);
			}
		}
		// The integer Range gives 0 to 99, so each frame has a 1 in 100 chance to start wandering.
		// firstMove is never cleared.
		var rnd = UnityEngine.Random.Range(0, 100);
		if (rnd == 1)
		{
			firstMove = true;
		}
		if (!firstMove)
		{
			return;
		}
		timer -= Time.deltaTime;
		if (timer < 0)
		{
			if (onFire || kamikaze)
			{
				return;
			}
			// The target x lies within 7 of the current x, or 1 time in 30 within 2 of the player.
			// It is then clamped to ±18. The target z lies between 15 and 20.
			XYZ.x = transform.position.x + UnityEngine.Random.Range(-7.0f, 7.0f);
			if (UnityEngine.Random.Range(0, 30) == 1)
			{
				XYZ.x = player.transform.position.x + UnityEngine.Random.Range(-2.0f, 2.0f);
			}
			XYZ.x = Mathf.Clamp(XYZ.x, -18, 18);
			XYZ.y = 0;
			XYZ.z = UnityEngine.Random.Range(15.0f, 20.0f);
			// The timer is both the gap to the next move and, minus 0.3, the tween's duration. A
			// move therefore ends before the next target is chosen: 1.2 to 1.7 s for small birds,
			// 2.0 to 2.7 s for others.
			if (transform.name == "teki_smallBird(Clone)")
			{
				timer = UnityEngine.Random.Range(1.5f, 2f);
			}
			else
			{
				timer = UnityEngine.Random.Range(2.3f, 3f);
			}
			newMove();
		}
		tekiCount = _GameController.howmanyLeft;
		// The per-frame shot chance is 1 in 25 × enemies left. With 4 left it is 1 in 100, and the
		// shot also needs more than 5 units of x distance and a further 1-in-3 draw. With 0 left,
		// Range(0, 0) returns 0, so no shot is fired.
		var hoshu = 25 * tekiCount;
		var kuji = UnityEngine.Random.Range(0, hoshu);
		if (kuji == 1)
		{
			if (tekiCount > 3)
			{
				if (Mathf.Abs(transform.position.x - player.transform.position.x) > 5 && UnityEngine.Random.Range(0, 3) == 1)
				{
					doShot();
				}
			}
			else
			{
				doShot();
			}
		}
		if (_gen_wave9.noHitTimer > 2.9F)
		{
			var zcount = 0;
			if (tekiCount < 4)
			{
				zcount = -5;
			}
			// Once noHitTimer passes 2.9, the dive chance of a bird that is neither falling nor
			// diving is 1 in (enemies left + 5), or 1 in enemies left when fewer than 4 remain.
			// With 1 left, Range(0, 1) is always 0, so the dive never triggers.
			if (!(onFire || kamikaze) && UnityEngine.Random.Range(0, tekiCount + 5 + zcount) == 1)
			{
				kamikaze = true;
				iTween.Stab(gameObject, iTween.Hash("audioclip", kamiFx, "volume", 0.5F, "pitch", 2.0F, "delay", 0.2F));
			}
		}
	}
	public virtual void doShot()
	{
		if (onFire || kamikaze)
		{
			return;
		}
		// The aim point is jittered by ±3 in x and ±2 in z. The local yaw is then clamped to
		// 120–240°, which keeps shots within 60° of local yaw 180.
		var antiMiss = player.transform.position;
		antiMiss.x += UnityEngine.Random.Range(-3.0f, 3.0f);
		antiMiss.z += UnityEngine.Random.Range(-2.0f, 2.0f);
		child.LookAt(antiMiss);
		var remoteLook = Mathf.Clamp(child.transform.localEulerAngles.y, 120, 240);
		var aim = child.transform.localEulerAngles;
		aim.y = remoteLook;
		child.transform.localEulerAngles = aim;
		// The bullet spawns at fireSpawner but takes child's rotation. It flies at speed 10 and is
		// removed after 5 s.
		GameObject newBullet = (GameObject)Instantiate(bulletPrefab, fireSpawner.transform.position, child.rotation);
		newBullet.GetComponent<Rigidbody>().velocity = child.transform.forward * 10;
		Destroy(newBullet, 5);
	}
	public virtual void newMove()
	{
		var moveTo = iTween.Hash("time", timer - 0.3f, "easetype", iTween.EaseType.easeInOutCirc);
		moveTo.Add("x", XYZ.x);
		moveTo.Add("y", XYZ.y);
		moveTo.Add("z", XYZ.z);
		iTween.MoveTo(gameObject, moveTo);
	}
	/// <summary>
	/// Leg-tagged children move in local z by a set step per bird type, times legDir. The tween
	/// lasts legTimer − 0.1 (0.2 s when legTimer is 0.3), so it finishes before the next swing.
	/// </summary>
	public virtual void moveLeg(Transform typedchildPart)
	{
		if (transform.name == "teki_birdUfo(Clone)")
		{
			if (typedchildPart.tag == "leg1")
			{
				iTween.MoveBy(typedchildPart.gameObject, iTween.Hash("z", 0.3F * legDir, "time", legTimer - 0.1f, "islocal", true));
			}
			if (typedchildPart.tag == "leg2")
			{
				iTween.MoveBy(typedchildPart.gameObject, iTween.Hash("z", 0.8F * legDir, "time", legTimer - 0.1f, "islocal", true));
			}
			if (typedchildPart.tag == "leg3")
			{
				iTween.MoveBy(typedchildPart.gameObject, iTween.Hash("z", 1.3F * legDir, "time", legTimer - 0.1f, "islocal", true));
			}
		}
		if (transform.name == "teki_smallBird(Clone)")
		{
			if (typedchildPart.tag == "leg1")
			{
				iTween.MoveBy(typedchildPart.gameObject, iTween.Hash("z", 0.1f * legDir, "time", legTimer - 0.1f, "islocal", true));
			}
			if (typedchildPart.tag == "leg2")
			{
				iTween.MoveBy(typedchildPart.gameObject, iTween.Hash("z", 0.5F * legDir, "time", legTimer - 0.1f, "islocal", true));
			}
		}
	}
	/// <summary>
	/// Each call adds 0.02 of sideways drift toward the player's side, and Update applies that
	/// drift every frame. Leg tweens are stopped so the legs freeze where they are.
	/// </summary>
	public virtual void wingDamage(Vector3 hitXYZ)
	{
		GameObject.FindWithTag("GameController").SendMessage("playSfx", 0);
		foreach (Transform typedchildPart in transform)
		{
			stopLeg(typedchildPart);
		}
		onFire = true;
		if (transform.position.x > player.transform.position.x)
		{
			fallX -= 0.02F;
		}
		if (transform.position.x < player.transform.position.x)
		{
			fallX += 0.02F;
		}
	}
	public virtual void stopLeg(Transform typedchildPart)
	{
		if (typedchildPart.tag == "leg1")
		{
			iTween.Stop(typedchildPart.gameObject);
		}
		if (typedchildPart.tag == "leg2")
		{
			iTween.Stop(typedchildPart.gameObject);
		}
		if (typedchildPart.tag == "leg3")
		{
			iTween.Stop(typedchildPart.gameObject);
		}
	}
	public virtual void OnTriggerEnter(Collider collision)
	{
		// Legs are put back at rest, smoke children are removed after 1 s, and all fall and dive
		// values return to zero, so the bird can wander again.
		if (collision.gameObject.tag == "ushiro")
		{
			foreach (Transform typedchildPart in transform)
			{
				resetLeg(typedchildPart);
			}
			foreach (Transform typedchildPart in transform)
			{
				if (typedchildPart.tag == "smoke")
				{
					transform.parent = null;
					Destroy(typedchildPart.gameObject, 1);
				}
			}
			var rePos = transform.position;
			rePos.z = 23;
			transform.position = rePos;
			onFire = false;
			AlreadyOnFire = false;
			fallZ = 0;
			fallX = 0;
			kamikaze = false;
			fallZ_kami = 0;
			moveX_kami = 0;
		}
	}
	public virtual void resetLeg(Transform typedchildPart)
	{
		// Setting legDir to -1 makes the next swing start in the same direction as a fresh bird's
		// first swing.
		legDir = -1;
		if (transform.name == "teki_birdUfo(Clone)")
		{
			if (typedchildPart.tag == "leg1")
			{
				var resetpos = typedchildPart.localPosition;
				resetpos.z = -0.2348995F;
				typedchildPart.localPosition = resetpos;
			}
			if (typedchildPart.tag == "leg2")
			{
				var resetpos = typedchildPart.localPosition;
				resetpos.z = 0.01710033F;
				typedchildPart.localPosition = resetpos;
			}
			if (typedchildPart.tag == "leg3")
			{
				var resetpos = typedchildPart.localPosition;
				resetpos.z = 0.3078003F;
				typedchildPart.localPosition = resetpos;
			}
		}
		if (transform.name == "teki_smallBird(Clone)")
		{
			if (typedchildPart.tag == "leg1")
			{
				var resetpos = typedchildPart.localPosition;
				resetpos.z = -0.2349014F;
				typedchildPart.localPosition = resetpos;
			}
			if (typedchildPart.tag == "leg2")
			{
				var resetpos = typedchildPart.localPosition;
				resetpos.z = -0.064F;
				typedchildPart.localPosition = resetpos;
			}
		}
	}
	/// <summary>
	/// ufo_damaging.ApplyDamage sends this message on every hit. It starts the falling mode without
	/// adding any sideways drift.
	/// </summary>
	public virtual void kamigazeOn()
	{
		onFire = true;
	}
}
