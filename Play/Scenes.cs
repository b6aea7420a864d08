/*
 * Scene builders that make every object in code: Register hands the two game scenes to Engine, and
 * each builder creates its objects directly in the scene being built. Game lays down the parts
 * most builders share, and it starts by calling MakePrefabs. MakePrefabs empties Prefabs and
 * refills it with templates under an inactive holder, so no template's scripts wake or update,
 * while the scripts' later Instantiate calls clone them into active copies. Prefab and every
 * lookup into Prefabs need that holder and dictionary, so any builder that uses them calls Game
 * first. The helpers at the end build objects from a name, a tag, a parent and a local position.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the scenes in code, as the engine's scene files would hold them: "zero", the game scene
/// "1st", and small scenes for the scripts the game scene does not hold (for the tests).
/// Art and sound are blank placeholders. Camera above the field looking down, +z toward the enemies.
/// </summary>
public static class Scenes
{
	// The prefabs of the scene being built, by name; they live under one inactive holder.
	public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
	/// <summary>
	/// Parent of every template. MakePrefabs replaces it on each call and deactivates it, and
	/// Engine wakes and updates only objects active in the hierarchy, so scripts on templates stay
	/// idle. Builders also pass it as a parent to make a template that is not in Prefabs, as Centi
	/// does with its saucer.
	/// </summary>
	static GameObject holder;

	/// <summary>
	/// Scenes get indices in the order they are added, so "zero" is index 0 and "1st" is index 1
	/// for Engine.LoadScene; no other builder here is added.
	/// </summary>
	public static void Register()
	{
		Engine.AddScene("zero", Zero);
		Engine.AddScene("1st", First);
	}

	public static void Zero()
	{
		Add<zeroScript>(Obj("zero"));
	}

	// The game scene.
	public static void First()
	{
		// The only builder that passes true, which leaves the GameController script enabled.
		Game(true);
	}

	// ---- small scenes for the tests ----

	// gen_centi + tekiMoving_centi (its saucer is ufo0_script).
	public static void Centi()
	{
		// Game must run first: it fills Prefabs, which CFXM_GroundAura is read from below, and it
		// makes the holder that Prefab and the saucer are parented to.
		Game(false);
		var segment = Prefab("centi", "teki", 1);
		Add<tekiMoving_centi>(segment);
		var gen = Add<gen_centi>(Obj("centiGen", "gen"));
		gen.tekiPrefab = segment;
		gen.spawnEffect = Prefabs["CFXM_GroundAura"];
		// Made under the inactive holder, this saucer is only a template for the generator; the
		// Ufo0 scene passes no parent and gets a live one.
		gen.ufoPrefab = Ufo0Teki(holder, Vector3.zero);
		gen.sfxAudio = Clips("centiFx", 2);
	}

	// gen_bonuswave1 + bonus_behaivior.
	public static void Bonus()
	{
		Game(false);
		var target = Prefab("bonusTeki", "teki", 1);
		Add<bonus_behaivior>(target);
		var gen = Add<gen_bonuswave1>(Obj("bonusGen", "gen"));
		gen.tekiPrefab = target;
		gen.wallsPrefab = Prefab("bonusWalls");
		gen.sfxAudio = Clips("bonusFx", 2);
	}

	public static void TekiGen()
	{
		Game(false);
		// The mover goes under the holder, so it is only the template that the generator clones.
		Add<tekiGen>(Obj("tekiGen")).tekiPrefab = Mover4Teki(holder, Vector3.zero);
	}

	public static void TekiSpawn()
	{
		Game(false);
		Add<tekiSpawn>(Obj("tekiSpawn")).tekiPrefab = Mover11Teki(holder, Vector3.zero);
	}

	public static void Mover4()
	{
		Game(false);
		// With no parent this mover is live in the field, 10 units toward the enemies from the
		// player at the origin.
		Mover4Teki(null, V(0, 0, 10));
	}

	public static void Mover11()
	{
		Game(false);
		Mover11Teki(null, V(0, 0, 10));
	}

	public static void Ufo0()
	{
		Game(false);
		// A bare object tagged gen, as the wave generator objects are tagged, but with no
		// generator script.
		Obj("gen", "gen");
		Ufo0Teki(null, V(-25, 0, 12));
	}

	public static void UfoBomber()
	{
		Game(false);
		Obj("gen", "gen");
		// Size 1.5 gives the bomber a 1.5-unit trigger box; its shotSpawn sits 0.8 toward lower z,
		// the player's side.
		var bomber = Art("teki_ufoBomber", "ufo", null, Vector3.zero, 1.5f);
		Art("liter", null, bomber, V(0, 0.3f, 0));
		Obj("shotSpawn", null, bomber, V(0, 0, -0.8f));
		Add<ufoBomber_script>(bomber).bulletPrefab = Prefabs["tekiTama"];
		Damaging(bomber);
	}

	// The player movers beside meMoveScript, each on its own object, with a camera and a stick.
	public static void PadMovers()
	{
		Cam(null);
		// The stick takes touches inside pixels 40 to 260 on both axes; in the Joystick code a
		// touch at (150, 260) gives a position of (0, 1).
		Pad<Joystick>("Joystick", "Joystick", new Rect(40, 40, 220, 220));
		Add<moving_VPad>(Art("vpad"));
		Add<moving_deltaTouch>(Art("deltaTouch"));
		Add<moving_deltaTouch_old>(Art("deltaTouchOld"));
		var noJump = Art("noJump");
		// The CharacterController is added before moving_noJump so that it is already there if
		// that script's Awake runs at once, which Engine.Added does when no BuildScene is in
		// progress.
		Add<CharacterController>(noJump);
		Add<moving_noJump>(noJump);
	}

	public static void Pause0()
	{
		Cam(null);
		Add<pauseMenu0>(Obj("pause0"));
	}

	public static void Review()
	{
		Add<reviewScript>(Obj("review"));
	}

	public static void MoveCamera()
	{
		// global:: is needed because inside Scenes the name MoveCamera refers to this method.
		var move = Add<global::MoveCamera>(Cam(null).gameObject);
		move.leftTouchPad = Pad<EasyMobileJoystick>("leftPad", null, new Rect(40, 40, 220, 220));
		// The right pad spans x 876 to 1096, inside the 1136-pixel screen width that Engine.Reset
		// sets.
		move.rightTouchPad = Pad<EasyMobileJoystick>("rightPad", null, new Rect(876, 40, 220, 220));
	}

	// logo1, grids, pyroing, bossLeg and nextButtonScript_old (which reads the game's objects).
	public static void Decor()
	{
		Game(false);
		Add<logo1>(Obj("logo", null, null, V(-6, 0, 24))).cubez = Prefabs["cube"];
		Add<grids>(Obj("grids", null, null, V(0, 0, 12)));
		var piece = Prefab("piece");
		// The Rigidbody is on the template, and Instantiate copies every component, so each piece
		// that pyroing clones gets one.
		Add<Rigidbody>(piece);
		Add<pyroing>(Obj("pyro", null, null, V(0, 0, 8))).peacePrefab = piece;
		Add<bossLeg>(Art("bossLeg", null, null, V(10, 0, 20)));
		var old = Add<nextButtonScript_old>(Obj("nextButtonOld"));
		old.specialMsg = "READY?";
		old.specialMsgTimer = 3;
	}

	// ---- the game ----

	// Everything the game's scripts look up. play = false keeps the GameController script off
	// (no intro wave, no generator of its own) for the small scenes.
	public static void Game(bool play)
	{
		// Must come first, because every Prefabs lookup below depends on it.
		MakePrefabs();
		// Each side wall is 2 wide at x ±19, so its inner face is at x ±18; ushiro at z -8 and
		// tenjo at z 30 close the field. All four are triggers with no renderer, so they are
		// invisible.
		var left = Wall("kabeLeft", "kabe", V(-19, 0, 8), V(2, 6, 60));
		Wall("kabeRight", "kabe", V(19, 0, 8), V(2, 6, 60));
		Wall("ushiro", "ushiro", V(0, 0, -8), V(60, 6, 2));
		Wall("tenjo", "tenjo", V(0, 0, 30), V(60, 6, 2));
		// The left wall becomes leftObj of the camera's multiDevice_cam.
		Cam(left);

		// On-screen controls, above the field so touch rays meet them first.
		var fireButton = Art("fireButton", null, null, V(17, 10, -1.5f), 0);
		// With the camera at (0, 30, 8), orthographic size 12 and a 1136 by 640 screen, the fire
		// button at x 17, z -1.5 shows near pixel (1021, 67), the bottom right, and PAUSE at z 17
		// shows near (1021, 560), the top right.
		Box(fireButton, V(4, 0.2f, 4));
		var pause = Art("PAUSE", null, null, V(17, 10, 17), 0);
		Box(pause, V(3, 0.2f, 2));
		// The stick and its separate base share the same 220-pixel inset at (40, 40), and the
		// pauser is given both of them.
		var stick = Pad<Joystick>("Joystick", "Joystick", new Rect(40, 40, 220, 220)).gameObject;
		var stickBase = Obj("JoystickBase");
		Add<GUITexture>(stickBase).pixelInset = new Rect(40, 40, 220, 220);

		// Tagged so that scripts find it by FindWithTag, as gen_wave1 and me_collision do.
		var gcObj = Obj("GameController", "GameController");
		var gc = Add<GameController>(gcObj);
		gc.startWave = 1;
		// The names in this order become indices 0 to 4: wave0, wave1, wave2, wave9 and wave10.
		gc.waveGenPrefab = new[] { "wave0", "wave1", "wave2", "wave9", "wave10" }.Select(n => Prefabs[n]).ToArray();
		// Seventeen clips, named sfx0 to sfx16.
		gc.sfxAudio = Clips("sfx", 17);
		gc.nextButtonPrefab = Prefabs["nextButton"];
		gc.pasuseButton = pause;
		gc.congratsPrefab = Prefabs["congrats"];
		gc.hitPrefab = Prefabs["hit"];
		Add<AudioSource>(gcObj);
		Add<GuiInfo>(gcObj);
		if (!play)
		{
			// A disabled script still gets Awake but never Start or Update, since Engine runs
			// those only for enabled scripts.
			gc.enabled = false;
			gc.changeAspect = 1;
		}

		// me_collision finds gameDatas on this object by the info tag; adsManager is added to the
		// same object.
		var info = Obj("info", "info");
		var datas = Add<gameDatas>(info);
		// numbersPrefab[i] is the template named num plus i, so index 0 holds num0 and index 9
		// holds num9.
		datas.numbersPrefab = Enumerable.Range(0, 10).Select(i => Prefabs["num" + i]).ToArray();
		datas.lifeNumPrefab = Prefabs["lifeGuage"];
		datas.itemNumPrefab = Prefabs["itemNum"];
		datas.adsMoviePrefab = Prefabs["movie"];
		datas.credit3dText = Obj("coinText", null, null, V(14, 2, 19));
		Add<TextMesh>(datas.credit3dText);
		datas.respawnFx = Prefabs["respawnFx"];
		datas.aFx = Clips("aFx", 4);
		Add<adsManager>(info);
		Obj("infoNull");
		// Five markers run from x -16.8 to -12, 1.2 apart, and bingo at -14.4 lines up with the
		// third.
		for (int i = 1; i <= 5; i++) Art("itemNum_" + i, null, null, V(-18 + i * 1.2f, 2, 18));
		Art("bingo", null, null, V(-14.4f, 1.5f, 18));

		// Tag Player with a 1-unit trigger box at the origin; the two shot spawns sit 0.3 to
		// either side and 1 ahead.
		var me = Art("Player", "Player", null, Vector3.zero, 1);
		Obj("myShotSpawn", null, me, V(-0.3f, 0, 1));
		Obj("myShotSpawn2", null, me, V(0.3f, 0, 1));
		var collision = Add<me_collision>(me);
		// The order matches the list in me_collision, so spawnItem(0) drops item_rapid and
		// spawnItem(5) drops item, and itemSupply draws from all six.
		collision.itemPrefab = new[] { "item_rapid", "item_triple", "prize100", "prize200", "prize300", "item" }.Select(n => Prefabs[n]).ToArray();
		collision.explosionPrefab = Prefabs["explosion"];
		collision.gameOverPrefab = Prefabs["meGameOver"];
		Add<meMoveScript>(me);
		var fire = Add<firing>(me);
		// Seven bullets, with the plain bullet in both of the first two slots.
		fire.bulletPrefab = new[] { "bullet", "bullet", "bullet_rapid", "bullet_triple", "bullet_r1", "bullet_r2", "bullet_r3" }.Select(n => Prefabs[n]).ToArray();
		fire.fireButtonBody = fireButton;
		fire.gotSnd = new AudioClip("got");
		Add<AudioSource>(me);

		// Tagged pauser; it is given the stick, the stick's base and the fire button.
		var pauser = Add<pauseMenu>(Obj("pauser", "pauser"));
		pauser.planePrefab = Prefabs["pausePlane"];
		pauser.joypad1 = stick;
		pauser.joypad2 = stickBase;
		pauser.joyButton = fireButton;

		// Power icons queue along x = -25, off the field: the gauge casts +z to the anchor's line.
		var anchor = Art("powerupAnchor", "powerupAnchor", null, V(-25, 0, 10), 1);
		Add<powericonAnchor_behavior>(anchor).powerbarPrefab = new[] { Prefabs["POWERBAR1"], Prefabs["POWERBAR2"] };
		Add<powerUpGuage>(Obj("powerUpGuage", null, null, V(-25, 0, -4))).powericonPrefab = new[] { Prefabs["power_rapid"], Prefabs["power_triple"] };
	}

	static void MakePrefabs()
	{
		// Clears the previous build's entries so that a lookup never returns a template from an
		// earlier scene.
		Prefabs.Clear();
		holder = Obj("prefabs");
		// Clones still come out active: Instantiate copies each template's own active flag, which
		// is on, and gives the copy no parent.
		holder.SetActive(false);

		// Effects and the assets the scripts load by path.
		foreach (var n in new[] { "hit", "explosion", "respawnFx", "smoke", "hahen", "cube" }) Prefab(n);
		Add<Rigidbody>(Prefabs["hahen"]);
		// Registered with Resources under path names, so a script that loads by path gets the same
		// template that Prefabs holds.
		Resources.Add("cube", Prefabs["cube"]);
		foreach (var n in new[] { "Fireworks4teki", "Fireworks4teki2", "Fluffy Smoke2", "Fluffy SmokeBlk", "Fireworks", "CFXM_GroundAura",
			"CFXM_GroundAura2", "CFXM_Hit_A Red", "CFXM_Hit_A Red2", "CFXM_Explosion", "CFX_ElectricityBall3" })
			Resources.Add("pyro/" + n, Prefab(n));
		Resources.Add("pyro/IMPACT Generic 01 (mono)", new AudioClip("IMPACT Generic 01 (mono)"));

		// Bullets: the player's (tag bullet) and the enemies' (tag tekiTama).
		foreach (var n in new[] { "bullet", "bullet_rapid", "bullet_triple", "bullet_r1", "bullet_r2", "bullet_r3" })
			Add<fireSelf>(Shot(n, "bullet", 0.3f)).hitPrefab = Prefabs["hit"];
		Shot("tekiTama", "tekiTama", 0.4f);
		Shot("missile", "tekiTama", 0.5f);

		// Drops and power-ups.
		foreach (var n in new[] { "item_rapid", "item_triple", "prize100", "prize200", "prize300", "item" })
			Add<Rigidbody>(Add<powerUpItemScript>(Prefab(n, "item", 1)).gameObject);
		foreach (var n in new[] { "power_rapid", "power_triple" })
		{
			// Each icon gets a 1.2 by 1 by 1.2 trigger box along with its renderer.
			Add<powerIcon_behavior>(Prefab(n, "powerupIcon"));
			Box(Prefabs[n], V(1.2f, 1, 1.2f));
		}
		foreach (var n in new[] { "POWERBAR1", "POWERBAR2" }) Add<powerBar_script>(Prefab(n, "powerbar"));

		// Score digits, gauges and screens.
		for (int i = 0; i < 10; i++) Prefab("num" + i);
		foreach (var n in new[] { "lifeGuage", "itemNum", "pausePlane", "gameOverPlane", "coin" }) Prefab(n);
		Prefabs["pausePlane"].tag = "menu";
		Prefabs["coin"].tag = "coin";
		// Scripted templates are made with Obj under the holder and put into Prefabs by hand,
		// because Prefab makes only a bare placeholder.
		var next = Add<nextButtonScript>(Obj("nextButton", "button", holder));
		Prefabs["nextButton"] = next.gameObject;
		next.waves = Enumerable.Range(1, 10).Select(i => Prefab("waveIcon" + i)).ToArray();
		next.checkPoint = Prefab("checkPoint");
		next.checkedPoint = Prefab("checkedPoint");
		next.checkFlag = Prefab("checkFlag");
		next.checkP_bar = Prefab("checkP_bar");
		next.sndFx = Clips("mapFx", 2);
		// me_collision.congrats finds the clone by its name, congrats(Clone).
		var congrats = Add<congratsScript>(Obj("congrats", null, holder));
		Prefabs["congrats"] = congrats.gameObject;
		congrats.sndFx = Clips("congratsFx", 2);
		// me_collision.deadHit clones this at each death.
		var gameOver = Add<meGameOver>(Obj("meGameOver", null, holder));
		Prefabs["meGameOver"] = gameOver.gameObject;
		gameOver.planePrefab = Prefabs["gameOverPlane"];
		gameOver.coinPrefab = Prefabs["coin"];
		// Size 0 skips Art's cube, so that an explicit flat box of 3 by 0.5 by 3 can be added
		// instead.
		var movie = Prefab("movie", null, 0);
		Box(movie, V(3, 0.5f, 3));
		Art("adText", null, movie, V(0, 0, -2));
		Art("adIcon", null, movie, Vector3.zero);
		Add<movieScript>(movie).bodys = new GameObject[2];

		// Waves: 0 the intro (empty), 1 the army, 2 the formation, 9 the birds, 10 the boss.
		Prefabs["wave0"] = Obj("wave0", "gen", holder);
		var wave1 = Prefabs["wave1"] = Obj("wave1", "gen", holder);
		// Select passes 1 to 4 to Teki1, so tekiPrefab[row] is enemy type row + 1, as gen_wave1
		// expects.
		Add<gen_wave1>(wave1).tekiPrefab = Enumerable.Range(1, 4).Select(Teki1).ToArray();
		Add<teki1_armyMoving>(wave1).stompFx = new AudioClip("stomp");

		var hancho = Prefab("hancho", "hancho");
		Add<teki2_hanchoMoving>(hancho);
		Add<AudioSource>(hancho).clip = new AudioClip("falling");
		var member = Prefab("teki2", "teki", 1);
		// Formation members share TekiBody with the army enemies; their Child holds the shot point
		// and both wings.
		TekiBody(member);
		Add<teki2_moving>(member);
		var body = Art("Child", null, member, Vector3.zero);
		Obj("shotter", null, body, V(0, 0, -0.5f));
		Obj("spawner", null, member, V(0, 0, -0.5f));
		Art("w1", "wing1", body, V(-0.6f, 0, 0));
		Art("w3", "wing2", body, V(0.6f, 0, 0));
		var wave2 = Add<gen_wave2>(Obj("wave2", "gen", holder));
		Prefabs["wave2"] = wave2.gameObject;
		wave2.hanchoPrefab = hancho;
		wave2.tekiPrefab = member;

		var wave9 = Add<gen_wave9>(Obj("wave9", "gen", holder));
		Prefabs["wave9"] = wave9.gameObject;
		// Each float is one leg's z, so the bird UFO gets three legs and the small bird two.
		wave9.tekiPrefab = new[] { Bird("teki_birdUfo", -0.2348995f, 0.01710033f, 0.3078003f), Bird("teki_smallBird", -0.2349014f, -0.064f) };

		// The boss wave: only a child is tagged "gen", so clearing the wave leaves the blocks to blow up on their own.
		var wave10 = Prefabs["wave10"] = Obj("wave10", null, holder);
		Obj("gen", "gen", wave10);
		// The boss sits at z 17 with a 3 by 1 by 2 box; size 0 skips Art's cube.
		var boss = Art("boss", "teki", wave10, V(0, 0, 17), 0);
		Box(boss, V(3, 1, 2));
		Add<boss_moving>(boss);
		var bar = Art("lifeBar", null, boss, V(0, 1, 1.5f));
		bar.transform.localScale = V(0.24f, 0.2f, 0.3f);
		var damaging = Add<boss_damaging>(boss);
		damaging.explosionEffect = Prefabs["explosion"];
		damaging.hitEffect = Prefabs["hit"];
		damaging.smokeEffect = Prefabs["smoke"];
		damaging.lifeBar = bar;
		// i = 0 and 1 place legs at x -1.2 and i = 2 and 3 at x 1.2; even i go to z -0.6 and odd i
		// to 0.6, which puts one leg at each corner.
		for (int i = 0; i < 4; i++) Art("bossLeg" + i, "leg", boss, V(i < 2 ? -1.2f : 1.2f, -0.3f, i % 2 == 0 ? -0.6f : 0.6f));
		// Nine blocks, from x -12 to 12 in steps of 3, in a row at z 12 in front of the boss.
		for (int x = -4; x <= 4; x++)
		{
			var block = Art("block", "teki", wave10, V(x * 3, 0, 12), 0);
			Box(block, V(1.5f, 1, 1));
			Art("child", null, block, Vector3.zero);
			Add<bossblock_Behavior>(block).bulletPrefab = Prefabs["tekiTama"];
		}
	}

	// Army enemy of one type; legs swing from its "Child".
	static GameObject Teki1(int type)
	{
		// Size 0, then a 1.2 by 1 by 1 box; the three legs under Child sit at x -0.4, 0 and 0.4.
		var teki = Prefab("teki" + type, "teki", 0);
		Box(teki, V(1.2f, 1, 1));
		TekiBody(teki);
		Add<teki1_movingCollision>(teki);
		var body = Art("Child", null, teki, Vector3.zero);
		for (int leg = 1; leg <= 3; leg++) Art("leg" + leg, "leg" + leg, body, V((leg - 2) * 0.4f, -0.3f, 0));
		return teki;
	}

	/// <summary>
	/// Shared by the army and formation enemies: the bullet, missile and fragment prefabs, plus the
	/// bullet for ondeadFiring.
	/// </summary>
	static void TekiBody(GameObject teki)
	{
		var behavior = Add<teki_Behavior>(teki);
		behavior.bulletPrefab = Prefabs["tekiTama"];
		behavior.missilePrefab = Prefabs["missile"];
		behavior.hahenPrefab = Prefabs["hahen"];
		Add<ondeadFiring>(teki).bulletPrefab = Prefabs["tekiTama"];
	}

	// Bird enemy: legs at their rest z, and two "wing" colliders that pass hits to the body.
	static GameObject Bird(string name, params float[] legZ)
	{
		var bird = Prefab(name, "teki", 1);
		// This point, 0.8 toward lower z, becomes the defender's fireSpawner.
		var spawn = Obj("shotSpawn", null, bird, V(0, 0, -0.8f));
		Art("body", null, bird, Vector3.zero);
		for (int i = 0; i < legZ.Length; i++) Art("leg" + (i + 1), "leg" + (i + 1), bird, V(0, -0.3f, legZ[i]));
		// Wings at x ±1.1, each with a 1 by 0.3 by 0.8 trigger box.
		foreach (int side in new[] { -1, 1 }) Box(Art("wing", null, bird, V(side * 1.1f, 0, 0)), V(1, 0.3f, 0.8f));
		var defender = Add<ufoDfndr_script>(bird);
		defender.bulletPrefab = Prefabs["tekiTama"];
		defender.fireSpawner = spawn.transform;
		defender.kamiFx = new AudioClip("kami");
		Damaging(bird);
		return bird;
	}

	/// <summary>
	/// Damage setup shared by the bomber, both birds and the ufo0 saucer.
	/// </summary>
	static void Damaging(GameObject ufo)
	{
		var damaging = Add<ufo_damaging>(ufo);
		damaging.explosionEffect = Prefabs["explosion"];
		damaging.hitEffect = Prefabs["hit"];
	}

	static GameObject Ufo0Teki(GameObject parent, Vector3 pos)
	{
		// A null parent makes a live saucer at pos; the holder as parent makes a template.
		var ufo = Art("ufo0", "ufo", parent, pos, 1.5f);
		Obj("shotSpawn", null, ufo, Vector3.zero);
		Art("body", null, ufo, Vector3.zero);
		Art("atama", null, ufo, V(0, 0.5f, 0));
		var script = Add<ufo0_script>(ufo);
		script.bulletPrefab = Prefabs["tekiTama"];
		script.ufoSound = new AudioClip("ufo");
		Damaging(ufo);
		return ufo;
	}

	static GameObject Mover4Teki(GameObject parent, Vector3 pos)
	{
		var teki = Art("teki_m4", "teki", parent, pos, 1);
		Add<tekiMoving4>(teki);
		return teki;
	}

	static GameObject Mover11Teki(GameObject parent, Vector3 pos)
	{
		var teki = Art("teki_m11", "teki", parent, pos, 1);
		Add<tekiMoving11>(teki);
		return teki;
	}

	// ---- helpers ----

	public static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

	public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	/// <summary>
	/// pos is set as the local position, which is the world position when there is no parent.
	/// </summary>
	public static GameObject Obj(string name, string tag = null, GameObject parent = null, Vector3 pos = default)
	{
		var go = new GameObject(name);
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = pos;
		return go;
	}

	// A placeholder with a renderer; a box collider of that size (a trigger) when size > 0.
	public static GameObject Art(string name, string tag = null, GameObject parent = null, Vector3 pos = default, float size = 0)
	{
		var go = Obj(name, tag, parent, pos);
		Add<MeshRenderer>(go);
		if (size > 0) Box(go, V(size, size, size));
		return go;
	}

	public static Collider Box(GameObject go, Vector3 size)
	{
		// The Collider here has a size and so serves as a box; every box made here is a trigger.
		var box = Add<Collider>(go);
		box.size = size;
		box.isTrigger = true;
		return box;
	}

	// A prefab under the inactive holder, registered by name.
	static GameObject Prefab(string name, string tag = null, float size = 0)
	{
		// Needs the holder from MakePrefabs; a second call with the same name replaces the entry.
		return Prefabs[name] = Art(name, tag, holder, Vector3.zero, size);
	}

	static GameObject Shot(string name, string tag, float size)
	{
		var shot = Prefab(name, tag, size);
		Add<Rigidbody>(shot);
		return shot;
	}

	static GameObject Wall(string name, string tag, Vector3 pos, Vector3 size)
	{
		// Walls have no renderer, so they are invisible colliders.
		var wall = Obj(name, tag, null, pos);
		Box(wall, size);
		return wall;
	}

	static AudioClip[] Clips(string name, int count)
	{
		return Enumerable.Range(0, count).Select(i => new AudioClip(name + i)).ToArray();
	}

	static Camera Cam(GameObject leftObj)
	{
		// Looks straight down from y 30 over z 8: with a half-height of 12 the view runs from z -4
		// to 20, and on a 1136 by 640 screen from x -21.3 to 21.3.
		var go = Obj("Main Camera", "MainCamera", null, V(0, 30, 8));
		go.transform.rotation = Quaternion.Euler(90, 0, 0);
		var cam = Add<Camera>(go);
		cam.orthographicSize = 12;
		// multiDevice_cam is added only when a left object is given; PadMovers, Pause0 and
		// MoveCamera pass null.
		if (leftObj != null) Add<multiDevice_cam>(go).leftObj = leftObj;
		return cam;
	}

	static T Pad<T>(string name, string tag, Rect inset) where T : Component
	{
		var go = Obj(name, tag);
		// The GUITexture's inset is the screen area the pad reads touches from.
		Add<GUITexture>(go).pixelInset = inset;
		return Add<T>(go);
	}
}
