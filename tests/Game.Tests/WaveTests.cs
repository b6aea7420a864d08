/*
 * Plays the game scene's waves through the simulated engine and checks their flow and enemy
 * behaviour: the intro that clears itself to wave 2, NEXT and its input delays, the map and warp
 * checkpoint codes saved on a clear, and the army, formation, bird and boss waves. Tests usually
 * start a wave with StartWave, call Safe where enemies fire, hit enemies with
 * SendMessage("ApplyDamage") and step frames with Engine.Run, Watch or RunUntil. Watch samples
 * state after each frame of a period, and RunUntil fails the test if its condition is still false
 * at the limit. Enemies are looked up by the teki tag each time, so destroyed ones drop out.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The intro, NEXT and the wave flow, and the four waves the game scene plays.</summary>
	public class WaveTests : GameTest
	{
		// ---- the intro and the waves ----

		[Fact]
		public void Boot_ZeroLoadsTheGameWhoseIntroClearsToWave2()
		{
			Engine.LoadScene(0);
			Engine.Frame();
			Engine.Frame();
			// Level 0 hands over to level 1 within two frames; the player waits at y -10 with
			// movement and firing off, the wave0 intro is up and no pauser exists.
			Assert.Equal(1, Application.loadedLevel);
			Assert.Equal(-10f, Me.transform.position.y);
			Assert.False(Me.GetComponent<meMoveScript>().enabled);
			Assert.False(Me.GetComponent<firing>().enabled);
			Assert.NotNull(GameObject.Find("wave0(Clone)"));
			Assert.Null(GameObject.FindWithTag("pauser"));
			// After 1.7 s the intro counts as cleared and WAVE2 shows, but NEXT only appears some
			// 2 s later.
			Engine.Run(1.7f);
			Assert.True(Controller.waveClear);
			Assert.True(Shows("WAVE2"));
			Assert.False(Shows("NEXT"));
			Engine.Run(2);
			Assert.True(Shows("NEXT"));
		}

		[Fact]
		public void Next_StartsTheArmyAndClearingItDrawsTheMapAndSavesCheckpoint5()
		{
			StartWave(4);
			// Wave 4 puts up the wave1 army generator with the player at y 0 and its controls on.
			Assert.NotNull(GameObject.Find("wave1(Clone)"));
			Assert.Null(GameObject.Find("nextButton(Clone)"));
			Assert.True(Me.GetComponent<meMoveScript>().enabled);
			Assert.True(Me.GetComponent<firing>().enabled);
			Assert.Equal(0f, Me.transform.position.y);
			KillAll();
			RunUntil(() => Controller.waveClear, 2);
			// 1.2 s after the clear, the map under the next button holds 10 wave icons, 4
			// checkpoint bars and a flag, and warp is saved as 1456.
			Engine.Run(1.2f);
			Assert.True(Shows("WAVE5"));
			Assert.Null(GameObject.Find("wave1(Clone)"));
			var map = GameObject.Find("nextButton(Clone)").transform;
			Assert.Equal(10, map.Cast<Transform>().Count(c => c.name.StartsWith("waveIcon")));
			Assert.Equal(4, map.Cast<Transform>().Count(c => c.name == "checkP_bar(Clone)"));
			Assert.NotNull(map.FindChild("checkFlag(Clone)"));
			Assert.Equal(1456, PlayerPrefs.GetInt("warp"));
		}

		[Fact]
		public void Army_StepsTurnsAtTheWallsQuickensAsItThinsAndNearOnesGoSolo()
		{
			StartWave(2);
			Safe();
			var gen = GameObject.Find("wave1(Clone)").transform;
			var army = gen.GetComponent<teki1_armyMoving>();
			// 24 members; after 1 s they stand in 6 distinct x columns and rows at z 10, 12, 14
			// and 16.
			Assert.Equal(24, gen.childCount);
			Engine.Run(1);
			Assert.Equal(6, Teki().Select(t => t.transform.position.x).Distinct().Count());
			Assert.Equal(new[] { 10f, 12, 14, 16 }, Teki().Select(t => t.transform.position.z).Distinct().OrderBy(z => z));
			var leg = gen.Cast<Transform>().First().FindChild("Child").FindChild("leg1");
			// The first member's leg swaps between -0.3 and -0.45 per step: 1.2 s later the
			// generator has moved 0.3 in x with stepSpeed 1.2, and a further 1.2 s gives 0.6 with
			// the leg back.
			Assert.Equal(-0.3f, leg.localPosition.y, 3);
			Engine.Run(1.2f);
			Assert.Equal(0.3f, gen.position.x, 3);
			Assert.Equal(1.2f, army.stepSpeed);
			Assert.Equal(-0.45f, leg.localPosition.y, 3);
			Engine.Run(1.2f);
			Assert.Equal(0.6f, gen.position.x, 3);
			Assert.Equal(-0.3f, leg.localPosition.y, 3);

			// Two left, the ends of the front row: they step every 0.12 s.
			foreach (var t in Teki().Where(t => t.transform.localPosition.z != 10 || Math.Abs(t.transform.localPosition.x) < 7)) Hit(t);
			// The hits spare members at local z 10 with |x| of at least 7; the first wall turn
			// sets rightOrLeft to -1 and advances the generator to z -1.
			RunUntil(() => army.rightOrLeft == -1, 5);
			Engine.Run(0.3f);
			Assert.Equal(-1f, gen.position.z, 2);
			Assert.Equal(0.12f, army.stepSpeed, 3);
			// Members stay children of the generator until one leaves it (parent null); by then
			// the army has turned back to 1 and stepped on to z -2.
			Assert.All(Teki(), t => Assert.Equal(gen, t.transform.parent));
			RunUntil(() => Teki().Any(t => t.transform.parent == null), 10);
			Assert.Equal(1, army.rightOrLeft);
			Assert.Equal(-2f, gen.position.z, 2);
		}

		[Fact]
		public void Formation_LeaderSwaysMembersDiveWrapAndReturnUnderTheFallingSound()
		{
			StartWave(5);
			Safe();
			// The leader is found by the hancho tag, and its AudioSource carries the falling
			// sound.
			var h = GameObject.FindWithTag("hancho").transform;
			var sound = h.GetComponent<AudioSource>();
			Engine.Run(2);
			Assert.True(h.position.x > -10);
			// 27 distinct slot values are expected once the formation has formed.
			Assert.Equal(27, Teki().Select(m => Slot(m.transform, h)).Distinct().Count());

			// One column of three, 8 right of the leader, dives, wraps and comes back.
			foreach (var m in Teki().Where(m => Slot(m.transform, h).x != 8)) Hit(m);
			// Starting values that the first samples replace: the leader stays left of 0, so minX
			// can start there; maxX starts at -99, minZ at 99, minPitch at 9.
			float minX = 0, maxX = -99, minZ = 99, firstPitch = 0, minPitch = 9;
			bool stopped = false, back = false;
			Transform wrapped = null;
			// For 22 s: the leader's x range, the sound's first and lowest pitch, whether it
			// stopped after playing, the lowest member z, and whether a member that reached z 26
			// or more got back to slot x 8.
			Watch(22, () =>
			{
				minX = Math.Min(minX, h.position.x);
				maxX = Math.Max(maxX, h.position.x);
				if (sound.isPlaying && firstPitch == 0) firstPitch = sound.pitch;
				if (sound.isPlaying) minPitch = Math.Min(minPitch, sound.pitch);
				stopped |= firstPitch > 0 && !sound.isPlaying;
				foreach (var m in Teki())
				{
					minZ = Math.Min(minZ, m.transform.position.z);
					if (m.transform.position.z >= 26 && !wrapped) wrapped = m.transform;
				}
				back |= wrapped && Slot(wrapped, h).x == 8;
			});
			// The leader sways between x -17 and -3; the falling sound starts at pitch 3, falls to
			// 1 and stops.
			Assert.Equal(-3f, maxX, 1);
			Assert.Equal(-17f, minX, 1);
			Assert.True(minZ < -5, "a member dives past the player");
			Assert.True(back, "a member wraps to z 26+ and comes back to its slot");
			Assert.Equal(3f, firstPitch);
			Assert.Equal(1f, minPitch);
			Assert.True(stopped);
		}

		[Fact]
		public void Birds_WanderFallFromAWingHitWrapTo23DiveAfter29sAndShoot()
		{
			StartWave(8);
			Safe();
			var gen = GameObject.Find("wave9(Clone)").GetComponent<gen_wave9>();
			var birds = Teki().Select(b => b.transform).ToArray();
			Assert.Equal(6, birds.Count(b => b.name == "teki_birdUfo(Clone)"));
			Assert.Equal(6, birds.Count(b => b.name == "teki_smallBird(Clone)"));
			// birds[0] is the one shot; the others' start positions are kept to measure how far
			// they wander.
			var hit = birds[0];
			var others = birds.Skip(1).ToArray();
			var from = others.Select(o => o.position).ToArray();
			Engine.Run(1);
			// A bullet prefab is placed on the bird's wing child instead of an ApplyDamage
			// message.
			UnityEngine.Object.Instantiate(Scenes.Prefabs["bullet"], hit.FindChild("wing").position, Quaternion.identity);
			float hitMinZ = 99, early = 99, late = 99, moved = 0;
			bool wrapped = false;
			// For 4 s: the hit bird must fall below z -5 and then be seen at exactly z 23; the
			// others' lowest z is kept apart for before and after noHitTimer passes 2.9, and their
			// largest move from the start is taken from the early part only.
			Watch(4, () =>
			{
				hitMinZ = Math.Min(hitMinZ, hit.position.z);
				wrapped |= hitMinZ < -5 && hit.position.z == 23;
				float z = others.Min(o => o.position.z);
				if (gen.noHitTimer > 2.9f) late = Math.Min(late, z);
				else
				{
					early = Math.Min(early, z);
					moved = Math.Max(moved, others.Select((o, i) => Vector3.Distance(o.position, from[i])).Max());
				}
			});
			Assert.True(early >= 15, "wandering keeps z 15..20");
			Assert.True(moved > 1);
			Assert.True(wrapped);
			Assert.True(late < 13, "a dive after 2.9 s without a kill");
			// A bird without an AudioSource passes; one with a source must have played the kami
			// clip at most once.
			Assert.True(others.All(o => o.GetComponent<AudioSource>() == null || o.GetComponent<AudioSource>().played.Count(c => c.name == "kami") <= 1), "a diving bird draws no second dive");

			// The last bird (one that has started to move) no longer dives and shoots often.
			var last = others.OrderBy(o => o.position.z).First();
			// Two rounds of hits on every other bird; the Unity bool test on b skips birds already
			// destroyed.
			for (int i = 0; i < 2; i++) foreach (var b in birds) if (b && b != last) Hit(b.gameObject);
			bool shot = false;
			// With only the last bird left, any tekiTama seen in 4 s counts as its shot.
			Watch(4, () => shot |= Count("tekiTama") > 0);
			Assert.True(shot);
		}

		[Fact]
		public void Boss_MovesFiresLosesBarPerHitAndExplodesWithItsBlocksAfterSix()
		{
			StartWave(10);
			Safe();
			var boss = GameObject.Find("boss");
			var bar = boss.transform.FindChild("lifeBar");
			var legs = GameObject.FindGameObjectsWithTag("leg");
			float minX = 0, maxX = 0, legSway = 0;
			bool fired = false;
			Watch(4, () =>
			{
				minX = Math.Min(minX, boss.transform.position.x);
				maxX = Math.Max(maxX, boss.transform.position.x);
				fired |= Count("tekiTama") > 0;
				// Leg yaw is folded into -180..180 before its size is taken, so a yaw of 355
				// counts as 5.
				foreach (var l in legs) legSway = Math.Max(legSway, Math.Abs((l.transform.localEulerAngles.y + 180) % 360 - 180));
			});
			// Within 4 s the boss swings past both x 7.5 and -7.5 and fires; four of the
			// leg-tagged objects carry bossLeg, and their largest sway is 1 to 10 degrees.
			Assert.True(maxX > 7.5f && minX < -7.5f);
			Assert.True(fired);
			Assert.Equal(4, legs.Count(l => l.GetComponent<bossLeg>() != null));
			Assert.InRange(legSway, 1, 10);

			var block = Teki().First(t => t.name == "block");
			int score = Datas.nowScore;
			// A block is hit once per frame until it is destroyed; breaking it must raise the
			// score.
			while (block)
			{
				Hit(block);
				Engine.Frame();
			}
			Assert.True(Datas.nowScore > score);
			for (int i = 1; i <= 6; i++)
			{
				Engine.Frame();
				Assert.NotNull(GameObject.Find("boss"));
				Hit(boss);
				// The bar starts at 0.24 wide and loses 0.04 per hit: after hit 3 it is 0.12,
				// after hit 6 it is 0.
				Assert.Equal(0.24f - 0.04f * i, bar.localScale.x, 3);
			}
			Engine.Frame();
			// The frame after the sixth hit removes the boss, moves waveNum to 11 and flags every
			// remaining block with baseExplode.
			Assert.False(boss);
			Assert.Equal(11, Controller.waveNum);
			var blocks = Teki();
			Assert.All(blocks, b => Assert.True(b.GetComponent<bossblock_Behavior>().baseExplode));
			var start = blocks.Select(b => b.transform.position).ToArray();
			// Discards explosions already made, so the later tally starts from the blocks.
			Booms();
			Engine.Frame();
			Assert.NotNull(GameObject.Find("congrats(Clone)"));
			Assert.Equal(0, Count("gen"));
			Assert.Null(GameObject.Find("nextButton(Clone)"));
			// The blocks outlive the wave's clear, jitter, and each goes with an explosion.
			int booms = Booms(), outlived = blocks.Count(b => b);
			float moved = 0;
			Watch(10, () =>
			{
				for (int i = 0; i < blocks.Length; i++) if (blocks[i]) moved = Math.Max(moved, Vector3.Distance(start[i], blocks[i].transform.position));
				booms += Booms();
			});
			// More than half the blocks are still alive just after the clear and at least one
			// moved over 1 unit; after 10 s none is left, with one explosion counted per block.
			Assert.True(outlived > blocks.Length / 2 && moved > 1);
			Assert.Empty(Teki());
			Assert.Equal(blocks.Length, booms);
		}

		// Explosion effects made since the last call (each is renamed once counted).
		static int Booms()
		{
			int n = 0;
			// Find returns one object at a time, so each found explosion is renamed to drop it
			// from the next Find; the loop ends when none with the original name remains.
			// Explosions destroyed before a call are never counted.
			for (GameObject e; (e = GameObject.Find("CFXM_Hit_A Red2(Clone)")) != null; n++) e.name = "counted";
			return n;
		}

		// ---- NEXT and the wave's end ----

		[Fact]
		public void Next_IgnoresReturnAndArrowsInItsFirstTwoSeconds()
		{
			StartGame();
			Engine.Run(2);
			// Neither the Return nor the Right press here starts wave1 or brings up the cursor
			// bracket.
			Press("Return");
			Input.Hold("Right");
			Engine.Frame();
			Input.Release("Right");
			Engine.Run(2);
			Assert.Null(GameObject.Find("wave1(Clone)"));
			Assert.True(Shows("NEXT"));
			Assert.False(Shows("[     ]"));
		}

		[Fact]
		public void Next_Fire1NeedsTheCursorShownForHalfASecond()
		{
			StartGame();
			Engine.Run(4);
			// A lone Fire1 does nothing; Right shows the cursor, yet Fire1 straight away still
			// fails, and only 0.5 s later does it start wave1.
			Press("Fire1");
			Input.Hold("Right");
			Engine.Frame();
			Input.Release("Right");
			Assert.True(Shows("[     ]"));
			Press("Fire1");
			Assert.Null(GameObject.Find("wave1(Clone)"));
			Engine.Run(0.5f);
			Press("Fire1");
			Assert.NotNull(GameObject.Find("wave1(Clone)"));
		}

		[Fact]
		public void Next_ClickOnTheButtonStartsTheWave()
		{
			StartGame();
			Engine.Run(4);
			// A click starts wave1 with no frame passed and without the cursor delay.
			ClickOn("NEXT");
			Assert.NotNull(GameObject.Find("wave1(Clone)"));
		}

		[Theory]
		[InlineData(7, "wave2(Clone)", 2738)]
		[InlineData(9, "wave9(Clone)", 4967)]
		public void Checkpoint_ClearingTheWaveBeforeItSavesItsCode(int wave, string gen, int code)
		{
			StartWave(wave);
			Assert.NotNull(GameObject.Find(gen));
			// Clear removes the enemies without kills; 1.2 s after the clear the wave's code is
			// saved: 2738 after wave 7, 4967 after wave 9.
			Clear();
			RunUntil(() => Controller.waveClear, 2);
			Engine.Run(1.2f);
			Assert.Equal(code, PlayerPrefs.GetInt("warp"));
		}

		[Fact]
		public void Checkpoint_AnEarlierOneNeverLowersTheSavedCode()
		{
			// A saved 2738 outranks wave 4's checkpoint: the map is still drawn (over 10
			// children), but warp is not replaced with the lower code.
			PlayerPrefs.SetInt("warp", 2738);
			StartWave(4);
			Clear();
			RunUntil(() => Controller.waveClear, 2);
			Engine.Run(1.2f);
			Assert.True(GameObject.Find("nextButton(Clone)").transform.childCount > 10);
			Assert.Equal(2738, PlayerPrefs.GetInt("warp"));
		}

		[Fact]
		public void CheckLeft_NoClearBeforeOneSecondOfTheWave()
		{
			StartWave(2);
			// Every enemy dies at once, yet 0.8 s in, with none left and grandTime under 1,
			// waveClear is still false; 0.5 s later it is true.
			KillAll();
			Engine.Run(0.8f);
			Assert.True(Controller.grandTime < 1);
			Assert.Equal(0, Controller.howmanyLeft);
			Assert.False(Controller.waveClear);
			Engine.Run(0.5f);
			Assert.True(Controller.waveClear);
		}

		[Fact]
		public void CheckLeft_NoClearWhileThePlayerIsDead()
		{
			StartWave(2);
			// A tekiTama spawned on the player kills it; with every enemy gone for 2.5 s the wave
			// still does not clear.
			UnityEngine.Object.Instantiate(Scenes.Prefabs["tekiTama"], Me.transform.position, Quaternion.identity);
			Engine.Frame();
			Assert.True(Me.deadFlag);
			KillAll();
			Engine.Run(2.5f);
			Assert.Equal(0, Count("teki"));
			Assert.False(Controller.waveClear);
		}

		// ---- wave rules ----

		[Fact]
		public void Army_AWholeColumnAtTheWallAdvancesItOnce()
		{
			StartWave(2);
			Safe();
			var gen = GameObject.Find("wave1(Clone)").transform;
			// Hitting every member with local x below 7 leaves one column of 4 at the wall; the
			// turn advances the generator to z -1 only once, not once per member.
			foreach (var t in Teki().Where(t => t.transform.localPosition.x < 7)) Hit(t);
			RunUntil(() => gen.GetComponent<teki1_armyMoving>().rightOrLeft == -1, 6);
			Engine.Run(1);
			Assert.Equal(4, Count("teki"));
			Assert.Equal(-1f, gen.position.z, 2);
		}

		[Fact]
		public void Formation_DiveCountStaysBalancedWhenADiverDies()
		{
			StartWave(5);
			Safe();
			var gen = GameObject.Find("wave2(Clone)").GetComponent<gen_wave2>();
			// The first diver is taken as the single member above y 0; Single fails if more than
			// one is up.
			RunUntil(() => gen.kamikazeNum > 0, 5);
			var diver = Teki().Single(m => m.transform.position.y > 0);
			Hit(diver);
			Engine.Frame();
			Engine.Frame();
			Assert.False(diver);
			// Two frames after the diver dies, kamikazeNum equals the members still above y 0.
			Assert.Equal(Teki().Count(m => m.transform.position.y > 0), gen.kamikazeNum);
		}

		[Fact]
		public void Formation_WithTwoLeftAWrappedMemberDivesOnWithoutReturning()
		{
			StartWave(5);
			Safe();
			var gen = GameObject.Find("wave2(Clone)").GetComponent<gen_wave2>();
			Engine.Run(3.5f);
			// After 3.5 s, every member but the two lowest in y is hit.
			foreach (var m in Teki().OrderBy(m => m.transform.position.y).Skip(2)) Hit(m);
			Engine.Run(1);
			var pair = Teki().Select(m => m.transform).ToArray();
			Transform wrapped = null;
			int diving;
			// Each frame stores kamikazeNum and the z positions first; a z jump of more than 20 in
			// one frame marks the wrap. The loop gives up at 30 s of game time.
			do
			{
				diving = gen.kamikazeNum;
				var z0 = pair.Select(m => m.position.z).ToArray();
				Engine.Frame();
				wrapped = pair.Where((m, i) => m.position.z > z0[i] + 20).FirstOrDefault();
			} while (!wrapped && Time.time < 30);
			Assert.True(wrapped);
			float z = wrapped.position.z;
			Engine.Run(0.5f);
			// Half a second after the wrap, the member is at y 0.1 and still heading to lower z,
			// and kamikazeNum is what it was before the wrap.
			Assert.Equal(0.1f, wrapped.position.y, 3);
			Assert.True(wrapped.position.z < z);
			Assert.Equal(diving, gen.kamikazeNum);
		}

		[Fact]
		public void Birds_AKillRestartsTheDiveCountdown()
		{
			StartWave(8);
			Safe();
			// Sorting by name fixes which bird is killed.
			var birds = Teki().OrderBy(b => b.name).ToArray();
			Engine.Run(1.5f);
			// A kill at 1.5 s restarts the countdown: 2.7 s later the others are all still at z 15
			// or above, and 2.5 s after that one has dived below 13.
			Hit(birds[0]);
			Engine.Run(2.7f);
			Assert.False(birds[0]);
			Assert.True(birds.Skip(1).All(b => b.transform.position.z >= 15));
			Engine.Run(2.5f);
			Assert.Contains(birds.Skip(1), b => b.transform.position.z < 13);
		}

		[Fact]
		public void Boss_SlowsOverAnEnemyInItsColumn()
		{
			StartWave(10);
			Safe();
			var boss = GameObject.Find("boss").transform;
			// It counts itself, and the block at x 0.
			Assert.Equal(1.5f / 7, StepOverCentre(boss), 3);
			UnityEngine.Object.Destroy(Teki().Single(t => t.name == "block" && t.transform.position.x == 0));
			Engine.Frame();
			Assert.Equal(1.5f / 6, StepOverCentre(boss), 3);
		}

		[Theory]
		[InlineData(28, 1, true)]
		[InlineData(11, 0, false)]
		[InlineData(1, 0, true)]
		public void BossBlock_BreakingRollsAnItemABarrierOrNothing(int seed, int items, bool diesOnNextHit)
		{
			StartWave(10);
			// The seed fixes the roll: 28 drops one item and the next shot still kills the player;
			// 11 drops nothing and the player survives it; 1 gives neither.
			UnityEngine.Random.InitState(seed);
			var block = Teki().First(t => t.name == "block");
			while (block)
			{
				Hit(block);
				Engine.Frame();
			}
			Assert.Equal(items, Count("item"));
			UnityEngine.Object.Instantiate(Scenes.Prefabs["tekiTama"], Me.transform.position, Quaternion.identity);
			Engine.Frame();
			Assert.Equal(diesOnNextHit, Me.deadFlag);
		}

		[Fact]
		public void Boss_SurvivesSixHitsWhileThePlayerIsDead()
		{
			StartWave(10);
			UnityEngine.Object.Instantiate(Scenes.Prefabs["tekiTama"], Me.transform.position, Quaternion.identity);
			Engine.Frame();
			var boss = GameObject.Find("boss");
			// With the player dead, six hits and a further second leave the boss alive and waveNum
			// at 10.
			for (int i = 0; i < 6; i++) Hit(boss);
			Engine.Run(1);
			Assert.True(boss);
			Assert.Equal(10, Controller.waveNum);
		}

		// ---- helpers ----

		static GameObject[] Teki() { return GameObject.FindGameObjectsWithTag("teki"); }

		// A hit at the target's own position (a centre hit).
		static void Hit(GameObject go) { go.SendMessage("ApplyDamage", go.transform.position); }

		static void KillAll()
		{
			// Up to five rounds, each hitting every enemy once with 0.1 s between, ending early
			// once nothing is tagged teki; enemies that need several hits get them.
			for (int i = 0; i < 5 && Count("teki") > 0; i++)
			{
				foreach (var t in Teki()) Hit(t);
				Engine.Run(0.1f);
			}
		}

		// Setup only: the enemies go without dying (no drops, no score).
		static void Clear()
		{
			foreach (var t in Teki()) UnityEngine.Object.Destroy(t);
			// Unity applies Destroy at the end of the frame, so a frame is passed before the
			// enemies are really gone.
			Engine.Frame();
		}

		static void Watch(float seconds, Action each)
		{
			// The frame count is seconds over the frame time, rounded: were FrameTime 0.02, 4 s
			// would give 200 frames, each followed by one call of each.
			for (int i = (int)Math.Round(seconds / Engine.FrameTime); i > 0; i--)
			{
				Engine.Frame();
				each();
			}
		}

		static void RunUntil(Func<bool> done, float seconds)
		{
			// Truncates the frame count and checks done before each frame, so it stops as soon as
			// the condition holds; the final assert fails the test if it never did.
			for (int i = (int)(seconds / Engine.FrameTime); i > 0 && !done(); i--) Engine.Frame();
			Assert.True(done());
		}

		// A formation member's offset from the leader; x is NaN when it is not in formation.
		static Vector2 Slot(Transform m, Transform h)
		{
			Vector3 d = m.position - h.position;
			// In slot means 0.1 below the leader in y, with x and z offsets whole to within 0.001;
			// z is rounded either way. An offset of (8.0004, -0.1, -2) gives (8, -2).
			bool inSlot = Math.Abs(d.y + 0.1f) < 0.001f && Math.Abs(d.x - Math.Round(d.x)) < 0.001f && Math.Abs(d.z - Math.Round(d.z)) < 0.001f;
			return new Vector2(inSlot ? (float)Math.Round(d.x) : float.NaN, (float)Math.Round(d.z));
		}

		// The boss's next step over x -0.5..0.5, less its distance term.
		static float StepOverCentre(Transform boss)
		{
			for (int i = 0; i < 150; i++)
			{
				float x = boss.position.x;
				Engine.Frame();
				// x is sampled before each frame; the first frame that starts within 0.5 of x 0
				// gives its move less |x|/30. From x 0.3 to 0.51, the result is 0.21 - 0.01 = 0.2.
				if (Math.Abs(x) < 0.5f) return Math.Abs(boss.position.x - x) - Math.Abs(x) / 30;
			}
			// Reached only after 150 frames with no such crossing.
			throw new Exception("the boss never crossed x 0");
		}
	}
}
