/*
 * Drives one formation enemy that is a child of a leader object, which it reaches through
 * transform.parent. The field kamikaze is a state: 0 rides at a fixed offset from the leader, 1
 * dives through doKamikaze, and 2 returns after hitting the "ushiro" trigger, then drops back to 0
 * when its 3 s timer runs out. _gen_wave2.kamikazeNum counts the current divers across all
 * enemies. It rises when a dive starts and falls on return or in deadNow, and it gates new dives
 * and the falling sound.
 */
using UnityEngine;
[System.Serializable]
public class teki2_moving : MonoBehaviour
{
	private int rightOrLeft;
	private Transform child;
	private Transform player;
	private GameObject hancho;

	/// <summary>
	/// These hold the spawn offset. They are gen_wave2.spawnXY doubled and truncated to int, so a
	/// spawnXY.x of 1.5 gives a birthX of 3 units from the leader.
	/// </summary>
	private int birthX;
	private int birthY;

	private int kamikaze;
	private float kamikazeTimer;
	private Vector2 kamikazeXY = new Vector2();
	private float kamikazeRot;
	private float nowKamikazeX;
	private float nokamikazeTime;
	private float uppingTimer;
	private Vector3 XYZ = new Vector3();
	private float defRotx;
	private float defRoty;
	private float defRotz;
	private RaycastHit hit = new RaycastHit();
	private int syurui;
	private GameObject wing1;
	private GameObject wing2;
	private gen_wave2 _gen_wave2;
	private GameController _GameController;
	private me_collision _me_collision;
	public virtual void Awake()
	{
		iTween.Init(gameObject);
		_gen_wave2 = (gen_wave2)GameObject.FindWithTag("gen").GetComponent(typeof(gen_wave2));
		_GameController = (GameController)GameObject.FindWithTag("GameController").GetComponent(typeof(GameController));
		_me_collision = (me_collision)GameObject.FindWithTag("Player").GetComponent(typeof(me_collision));
		// The species is read once from the static gen_wave2.tekiSyurui, so it has to be set
		// before this enemy is instantiated.
		syurui = gen_wave2.tekiSyurui;
		player = GameObject.FindWithTag("Player").transform;
		iTween.Init(gameObject);
		child = transform.FindChild("Child").transform;
		birthX = (int)(_gen_wave2.spawnXY.x * 2);
		birthY = (int)(_gen_wave2.spawnXY.y * 2);
		defRotx = child.transform.localEulerAngles.x;
		defRoty = child.transform.localEulerAngles.y;
		defRotz = child.transform.localEulerAngles.z;
		// Every child transform is initialised for iTween here so that the wing tweens started in
		// wingMover can run on them.
		Component[] objArray = gameObject.GetComponentsInChildren(typeof(Transform));
		for (int i = 0; i < objArray.Length; i++)
		{
			iTween.Init(((Transform)objArray[i]).gameObject);
		}
	}
	public virtual void Start()
	{
		hancho = transform.parent.gameObject;
		wingMover(1);
	}
	/// <summary>
	/// The species chooses the wing animation. Type 1 slides the pieces named w1 and w3 back and
	/// forth along local x. Type 2 flaps by ping-ponging the local y rotation to 35 or 145 at half
	/// the given time. Type 4 only stores the wing objects, and any other type gets no animation.
	/// </summary>
	public virtual void wingMover(float speed)
	{
		Component[] objArray = gameObject.GetComponentsInChildren(typeof(Transform));
		for (int i = 0; i < objArray.Length; i++)
		{
			{
				if (((Transform)objArray[i]).tag == "wing1")
				{
					if (syurui == 1)
					{
						if (((Transform)objArray[i]).name == "w1")
						iTween.MoveTo(((Transform)objArray[i]).gameObject, iTween.Hash("x", 0f, "islocal", true, "time", speed, "looptype", "pingPong"));
						if (((Transform)objArray[i]).name == "w3")
						iTween.MoveTo(((Transform)objArray[i]).gameObject, iTween.Hash("x", -0.15f, "islocal", true, "time", speed, "looptype", "pingPong"));
					}
					if (syurui == 2)
					iTween.RotateTo(((Transform)objArray[i]).gameObject, iTween.Hash("y", 35, "time", speed / 2, "looptype", "pingPong", "islocal", true));
					if (syurui == 4)
					wing1 = ((Transform)objArray[i]).gameObject;
				}
				if (((Transform)objArray[i]).tag == "wing2")
				{
					if (syurui == 1)
					{
						if (((Transform)objArray[i]).name == "w1")
						iTween.MoveTo(((Transform)objArray[i]).gameObject, iTween.Hash("x", 0f, "islocal", true, "time", speed, "looptype", "pingPong"));
						if (((Transform)objArray[i]).name == "w3")
						iTween.MoveTo(((Transform)objArray[i]).gameObject, iTween.Hash("x", -0.15f, "islocal", true, "time", speed, "looptype", "pingPong"));
					}
					if (syurui == 2)
					iTween.RotateTo(((Transform)objArray[i]).gameObject, iTween.Hash("y", 145, "time", speed / 2, "looptype", "pingPong", "islocal", true));
					if (syurui == 4)
					wing2 = ((Transform)objArray[i]).gameObject;
				}
			}
		}
	}
	public virtual void Update()
	{
		if (_GameController.grandTime < 1)
		return;
		if (pauseMenu.pauseFlag)
		return;
		if (_me_collision.gameOverStop)
		return;
		// Fewer survivors raise the odds of a dive. With 5 dead, kamikazeInt is 200, so each frame
		// has a 1 in 200 chance of rolling 1.
		int deadNokori = _GameController.howmanySpawned - _GameController.howmanyLeft;
		int kamikazeInt = 300 - deadNokori * 20;
		// Later checks overwrite earlier ones, so their order matters. With no divers the roll is
		// 1 in 50 and a dive is forced after 1.5 s. With 3 or fewer left it is 1 in 10, and with 2
		// or fewer it is forced. More than 2 divers block any new dive while over 3 enemies
		// remain.
		if (_gen_wave2.kamikazeNum == 0)
		kamikazeInt = 50;
		int kamikazeFlag = UnityEngine.Random.Range(0, kamikazeInt);
		if (_gen_wave2.kamikazeNum == 0)
		{
			nokamikazeTime += Time.deltaTime;
			if (nokamikazeTime > 1.5f)
			kamikazeFlag = 1;
		}
		if (_GameController.howmanyLeft <= 3)
		kamikazeFlag = UnityEngine.Random.Range(0, 10);
		if (_GameController.howmanyLeft <= 2)
		kamikazeFlag = 1;
		if (_gen_wave2.kamikazeNum > 2 && _GameController.howmanyLeft > 3)
		kamikazeFlag = 0;
		// A dive starts only if nothing lies within 2 units straight ahead along +z.
		if (kamikazeFlag == 1 && kamikaze == 0 && !Physics.Raycast(transform.position, Vector3.forward, 2f))
		{
			// This return leaves the whole Update, so the follow step below is also skipped on
			// this frame.
			if (_GameController.grandTime < 3)
			return;
			hancho.SendMessage("startFallingFx");
			kamikaze = 1;
			_gen_wave2.kamikazeNum = _gen_wave2.kamikazeNum + 1;
			nokamikazeTime = 0;
			// The diver is lifted to y = 0.1, above the formation plane at -0.1. It gets a random
			// sideways speed of ±0.1, and the first 0.6 s of the dive are spent climbing.
			XYZ.y = 0.1f;
			if (UnityEngine.Random.Range(0, 2) == 1)
			kamikazeXY.x = 0.1f;
			else
			kamikazeXY.x = -0.1f;
			uppingTimer = 0.6f;
		}
		if (kamikaze == 0)
		{
			XYZ = hancho.transform.position;
			XYZ.x = XYZ.x + birthX;
			XYZ.y = -0.1f;
			XYZ.z = XYZ.z + birthY;
			transform.position = new Vector3(XYZ.x, XYZ.y, XYZ.z);
		}
		if (kamikaze == 1)
		{
			uppingTimer -= Time.deltaTime;
			doKamikaze();
		}
		// While returning, x follows the leader while z is left to the iTween started in
		// OnTriggerEnter. The 3 s timer runs out before that tween ends, since it has a 1 s delay
		// and a 2.5 s run. From then on, state 0 sets the position every frame.
		if (kamikaze == 2)
		{
			XYZ.x = hancho.transform.position.x + birthX;
			XYZ.y = -0.1f;
			XYZ.z = transform.position.z;
			transform.position = new Vector3(XYZ.x, XYZ.y, XYZ.z);
			kamikazeTimer -= Time.deltaTime;
			// The falling sound stops only when no other enemy is still diving.
			if (kamikazeTimer < 0.5f && _gen_wave2.kamikazeNum == 0)
			hancho.SendMessage("stopFallingFx");
			if (kamikazeTimer < 0)
			kamikaze = 0;
		}
	}
	/// <summary>
	/// The velocity is kept in kamikazeXY, with x as sideways speed and y as speed along z, and it
	/// is applied once per frame. While climbing, the z speed gains 0.0042 and loses 0.0017, a net
	/// 0.0025 per frame. After that it loses 0.0017 per frame down to -0.09, so the diver swings
	/// toward negative z.
	/// </summary>
	public virtual void doKamikaze()
	{
		if (uppingTimer > 0)
		kamikazeXY.y = kamikazeXY.y + 0.0042f;
		else
		{
			hancho.SendMessage("updateFallingFx");
			// Steering only decides the sideways pull. nowKamikazeX is subtracted from the x speed
			// below, giving an acceleration of 0.004 per frame toward the player's x. If the x
			// values are equal, the previous pull is kept.
			if (transform.position.x > player.transform.position.x)
			{
				nowKamikazeX = 0.004f;
				kamikazeRot += 0.01f;
			}
			if (transform.position.x < player.transform.position.x)
			{
				nowKamikazeX = -0.004f;
				kamikazeRot -= 0.01f;
			}
		}
		kamikazeXY.x = Mathf.Clamp(kamikazeXY.x, -0.17f, 0.17f);
		// Inside |x| < 22 the sideways speed applies. At or past that range the enemy is pushed
		// 0.1 back toward the centre instead.
		if (transform.position.x < 22)
		if (transform.position.x > -22)
		XYZ.x = XYZ.x + kamikazeXY.x;
		if (transform.position.x >= 22)
		XYZ.x = XYZ.x - 0.1f;
		if (transform.position.x <= -22)
		XYZ.x = XYZ.x + 0.1f;
		kamikazeXY.x = kamikazeXY.x - nowKamikazeX;
		kamikazeXY.x = Mathf.Clamp(kamikazeXY.x, -0.17f, 0.17f);
		// z is advanced twice per frame, once before and once after the decay and clamp to ±0.09,
		// so the effective z step can reach about 0.18.
		XYZ.z = XYZ.z + kamikazeXY.y;
		kamikazeXY.y = kamikazeXY.y - 0.0017f;
		kamikazeXY.y = Mathf.Clamp(kamikazeXY.y, -0.09f, 0.09f);
		XYZ.z = XYZ.z + kamikazeXY.y;
		kamikazeRot = Mathf.Clamp(kamikazeXY.x, -5, 5);
		Quaternion childRot = child.transform.rotation;
		childRot.y = kamikazeRot;
		child.transform.rotation = childRot;
		transform.position = new Vector3(XYZ.x, XYZ.y, XYZ.z);
	}
	/// <summary>
	/// The dive resumes from wherever the object now is. The position is copied into XYZ because
	/// doKamikaze adds to XYZ and not to transform.position.
	/// </summary>
	public virtual void cb_iTweenComplete()
	{
		XYZ = transform.position;
		kamikaze = 1;
	}
	public virtual void OnTriggerEnter(Collider collision)
	{
		// On reaching the rear trigger the velocity is zeroed and the enemy is placed at z = 26 +
		// birthY. With 2 or fewer left it dives again at once, skipping the climb because
		// uppingTimer is already spent. Otherwise it tweens back to its formation z, resets the
		// child's rotation and leaves the diver count.
		if (collision.gameObject.tag == "ushiro")
		{
			kamikazeXY.x = 0;
			kamikazeXY.y = 0;
			nowKamikazeX = 0;
			XYZ.z = 26 + birthY;
			transform.position = new Vector3(XYZ.x, XYZ.y, XYZ.z);
			if (_GameController.howmanyLeft <= 2)
			kamikaze = 1;
			else
			{
				kamikaze = 2;
				kamikazeTimer = 3;
				XYZ = hancho.transform.position;
				XYZ.x = XYZ.x + birthX;
				XYZ.z = XYZ.z + birthY;
				iTween.MoveTo(gameObject, iTween.Hash("z", XYZ.z, "time", 2.5f, "delay", 1f));
				iTween.RotateTo(child.gameObject, iTween.Hash("x", defRotx, "y", defRoty, "z", defRotz, "time", 1));
				_gen_wave2.kamikazeNum = _gen_wave2.kamikazeNum - 1;
			}
		}
	}
	/// <summary>
	/// This keeps kamikazeNum correct when a diver is destroyed mid-dive. State 2 is excluded
	/// because it has already been decremented.
	/// </summary>
	public virtual void deadNow()
	{
		if (kamikaze == 1)
		_gen_wave2.kamikazeNum = _gen_wave2.kamikazeNum - 1;
	}
	public virtual void onDestroy()
	{
		iTween.Stop();
	}
}
