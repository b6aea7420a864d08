/*
 * Drives the player through simulated input (keys pressed for one frame or held, touches at screen
 * pixels with a bottom-left origin, and SendMessage calls on the player for items) and then checks
 * positions, bullet counts, score, coins, stored prefs and the GUI text of the last frame. Most
 * tests use Field, the game objects with no wave, so no enemy interferes; others go through
 * StartWave. Drag sweeps fingers frame by frame, HitMe puts an enemy bullet on the player, Drop
 * asks the player for an item at a point, and TouchObject taps an object where the main camera
 * shows it.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The player's moves, shots, items, death, continue and the video.</summary>
	public class PlayerTests : GameTest
	{
		// ---- movement ----

		[Fact]
		public void StickMovesThePlayerInsideItsBox()
		{
			StartWave(1);
			// A held touch at (255, 255) pushes up and right; 2.5 s is enough to reach the box
			// corner at x 17, z 2.
			Input.TouchDown(0, new Vector2(255, 255));
			Engine.Run(2.5f);
			Assert.Equal(new Vector3(17, 0, 2), Me.transform.position);
			// Moving the same finger to (45, 45) without lifting drives it to the opposite corner,
			// x -17, z -1.
			Input.TouchDown(0, new Vector2(45, 45));
			Engine.Run(4);
			Assert.Equal(new Vector3(-17, 0, -1), Me.transform.position);
		}

		[Fact]
		public void PadMoversFollowADragAcrossTheStick()
		{
			Engine.BuildScene(Scenes.PadMovers);
			// Finger 0 sweeps from x 150 to 250 px over ten frames; the pad mover ends one unit
			// right.
			Drag(10, 0, 10);
			Assert.Equal(new Vector3(1, 0, 0), Pos("vpad"));
			// A new touch starts from where the last drag left the pad mover.
			Input.TouchDown(0, new Vector2(400, 400));
			Engine.Frame();
			Assert.Equal(new Vector3(1, 0, 0), Pos("vpad"));
			// 10 steps of 10 px, 9 px each after the clamp; 640 px span 24 units.
			Assert.Equal(3.375f, Pos("deltaTouch").x, 3);
			Assert.Equal(3.375f, Pos("deltaTouchOld").x, 3);
			// The stick read one frame late: 3 units/s times (0+10+..+90+100+100)/110 over 30 frames.
			Assert.Equal(0.591f, Pos("noJump").x, 3);
		}

		[Fact]
		public void DeltaTouchMoversStopAtTheirBounds()
		{
			Engine.BuildScene(Scenes.PadMovers);
			// Both start a tenth inside their limits, so the drags must stop there: x ±17, z 1 for
			// deltaTouch and z -2 for deltaTouchOld.
			Find("deltaTouch").transform.position = new Vector3(16.9f, 0, 0.9f);
			Find("deltaTouchOld").transform.position = new Vector3(-16.9f, 0, -1.9f);
			Drag(9, 9, 5);
			Assert.Equal(new Vector3(17, 0, 1), Pos("deltaTouch"));
			Drag(-9, -9, 10);
			Assert.Equal(new Vector3(-17, 0, -2), Pos("deltaTouchOld"));
		}

		[Fact]
		public void DeltaTouchStepsForEveryFingerTheOldOneForTheFirst()
		{
			Engine.BuildScene(Scenes.PadMovers);
			// Two fingers each move 5 × 9 = 45 px, and 45 × 24 / 640 = 1.6875 units; deltaTouch
			// adds both fingers' steps for 3.375, deltaTouchOld only the first's.
			Drag(9, 0, 5, 1);
			Assert.Equal(3.375, Pos("deltaTouch").x, 0.001);
			Assert.Equal(1.6875, Pos("deltaTouchOld").x, 0.001);
		}

		[Fact]
		public void NoJumpRetreatsAtOneUnitASecondUnderAConstantPull()
		{
			Engine.BuildScene(Scenes.PadMovers);
			// A touch held left of the stick's middle for one second; noJump ends one unit left
			// and slightly low.
			Touch(45, 150, 1);
			Assert.Equal(-1f, Pos("noJump").x, 3);
			Assert.Equal(-31 * 20f / 900, Pos("noJump").y, 3);
		}

		// ---- firing ----

		[Fact]
		public void Fire1AndTheFireButtonShootAndBulletsKill()
		{
			StartWave(1);
			Engine.Run(0.5f);
			Press("Fire1");
			GameObject shot = GameObject.FindWithTag("bullet");
			// A Fire1 press launches a bullet along +z at 14 units/s.
			Assert.Equal(new Vector3(0, 0, 14), shot.GetComponent<Rigidbody>().velocity);
			Engine.Run(0.5f);
			// The on-screen fire button gives the second bullet.
			TouchObject("fireButton");
			Engine.Run(0.3f);
			Assert.Equal(2, Count("bullet"));
			// Fifteen more shots 0.3 s apart must kill at least one enemy and leave a hit effect.
			for (int i = 0; i < 15; i++)
			{
				Press("Fire1");
				Engine.Run(0.3f);
			}
			Assert.True(Count("teki") < 24);
			Assert.True(Datas.nowScore > 0);
			Assert.NotNull(Find("hit(Clone)"));
		}

		[Theory]
		[InlineData(0, 0, 3)]
		[InlineData(5621, 1, 4)]
		[InlineData(8337, 2, 6)]
		[InlineData(0, 3, 10)]
		public void SingleShotsStopAtTheRanksCap(int code, int rank, int peak)
		{
			// No shot starts with cap (3/4/5/9) bullets alive; ranks 2 and 3 fire pairs, so they
			// overshoot by one.
			PlayerPrefs.SetInt("upgrade", code);
			Field();
			// Rank 3 comes from setShotSpawn instead of a stored code, which stays 0.
			if (rank == 3) Gun.setShotSpawn(3);
			int most = 0;
			// 120 presses of one frame each; the most bullets alive at once is the peak.
			for (int i = 0; i < 120; i++)
			{
				Press("Fire1");
				most = System.Math.Max(most, Count("bullet"));
			}
			Assert.Equal(peak, most);
		}

		[Fact]
		public void RapidGunFiresWhileHeldPastTheCap()
		{
			Field();
			// Item 0 at z 5 reaches the player within 2 s and sets gunNum 2; a held Fire1 then
			// gives six or more bullets in one second, past the single-shot cap of 3.
			Drop(0, 0, 5);
			Engine.Run(2);
			Input.Hold("Fire1");
			Engine.Run(1);
			Input.Release("Fire1");
			Assert.Equal(2, Gun.gunNum);
			Assert.True(Count("bullet") >= 6);
		}

		[Fact]
		public void AHeldTouchOnTheFireButtonShootsOnce()
		{
			Field();
			Vector3 p = Camera.main.WorldToScreenPoint(Find("fireButton").transform.position);
			// A 1.5 s hold on the fire button still gives one bullet.
			Touch(p.x, p.y, 1.5f);
			Assert.Equal(1, Count("bullet"));
		}

		[Fact]
		public void BulletsCancelEnemyBulletsAndVanishAtTheCeiling()
		{
			Field();
			// The enemy shot sits 8 units ahead and 0.3 to the left, in the path of a bullet fired
			// from the origin.
			GameObject enemyShot = (GameObject)Object.Instantiate(Scenes.Prefabs["tekiTama"], new Vector3(-0.3f, 0, 8), Quaternion.identity);
			Press("Fire1");
			Engine.Run(1);
			Assert.True(enemyShot == null);
			Assert.Equal(0, Count("bullet"));
			Assert.NotNull(Find("hit(Clone)"));
			Engine.Run(1);
			Press("Fire1");
			GameObject shot = GameObject.FindWithTag("bullet");
			// At 14 units/s, 2.2 s covers 30.8 units, by which point the bullet is gone.
			Engine.Run(2.2f);
			Assert.True(shot == null);
		}

		// ---- items and power-ups ----

		[Fact]
		public void DropsHomeInAndAPowerItemGivesRapidFire()
		{
			StartWave(1);
			Engine.Run(0.5f);
			// Item 2, dropped 6 to the right, reaches the player within 2 s and scores 100.
			Drop(2, 6, 8);
			Engine.Run(2);
			Assert.Equal(100, Datas.nowScore);
			// Item 0 from the left brings the pickup count to 2 and starts rapid fire, with a
			// power bar parented to the player.
			Drop(0, -6, 8);
			Engine.Run(2);
			Assert.Equal(2, Datas.itemGotNum);
			GameObject bar = Find("POWERBAR1(Clone)");
			Assert.Equal(Me.transform, bar.transform.parent);
			Assert.Equal(2, Gun.gunNum);
			Assert.True(Gun.powTime < 10 && bar.transform.localScale.z < 2);
		}

		[Fact]
		public void PowerLastsTenSecondsAndTheNextIconWaitsInLine()
		{
			Field();
			// Item 1 gives gunNum 3 and POWERBAR2; item 0, picked up during it, only shows as one
			// waiting icon.
			Drop(1, 0, 5);
			Engine.Run(2);
			Drop(0, 0, 5);
			Engine.Run(2);
			Assert.NotNull(Find("POWERBAR2(Clone)"));
			Assert.Equal(3, Gun.gunNum);
			Assert.Single(GameObject.FindGameObjectsWithTag("powerupIcon"));
			Press("Fire1");
			Assert.Equal(3, Count("bullet"));
			// POWERBAR2 is gone about 12 s after its pickup; the waiting item 0 then takes over
			// with gunNum 2, and 10.5 s later the gun is back to 1 with no bar.
			Engine.Run(8.2f);
			Assert.Null(Find("POWERBAR2(Clone)"));
			Engine.Run(1);
			Assert.Equal(2, Gun.gunNum);
			Assert.NotNull(Find("POWERBAR1(Clone)"));
			Assert.Empty(GameObject.FindGameObjectsWithTag("powerupIcon"));
			Engine.Run(10.5f);
			Assert.Equal(1, Gun.gunNum);
			Assert.Null(GameObject.FindWithTag("powerbar"));
		}

		[Fact]
		public void PrizesScoreAndFiveItemsMakeABingo()
		{
			Field();
			// Items 3 and 4 together score 500.
			Drop(3, 4, 5);
			Drop(4, -4, 5);
			Engine.Run(2);
			Assert.Equal(500, Datas.nowScore);
			for (int i = 0; i < 3; i++)
			{
				Drop(5, 0, 5);
				Engine.Run(1.5f);
			}
			Engine.Run(1.5f);
			// The fifth pickup clears the row and drops prize100 ahead of the player, which counts again.
			Assert.Equal(1, Datas.itemGotNum);
			Assert.Equal(600, Datas.nowScore);
			// itemSupply 3 puts three items on the field.
			Me.SendMessage("itemSupply", 3);
			Assert.Equal(3, Count("item"));
		}

		[Fact]
		public void NothingIsPickedUpWhileDead()
		{
			Field();
			// The player is dead before item 2 is dropped.
			HitMe();
			Drop(2, 0, 3);
			Engine.Run(2);
			// It drifts down past the player instead of being taken.
			Assert.Equal(0, Datas.itemGotNum);
			Assert.True(GameObject.FindWithTag("item").transform.position.z < -1);
		}

		// ---- hit, death, game over, continue ----

		[Fact]
		public void AHitKillsAndContinuingRespawns()
		{
			StartWave(1);
			// The score is set before death so the digits after the continue show it reset to
			// 00000.
			Datas.nowScore = 120;
			Engine.Run(0.5f);
			HitMe();
			Assert.True(Me.deadFlag);
			Assert.NotNull(Find("meGameOver(Clone)"));
			Engine.Run(1.2f);
			Assert.True(Shows("GAME OVER") && Shows("CONTINUE"));
			// No video icon on the first death.
			Assert.Null(Find("movie(Clone)"));
			Engine.Run(2.5f);
			// 3.7 s after the hit the game-over plane is at alpha 0.3 and time is frozen, so enemy
			// shots stay as they are for the next 5 s.
			Assert.Equal(0.3f, Find("gameOverPlane(Clone)").GetComponent<Renderer>().material.color.a, 3);
			Assert.Equal(0, Time.timeScale);
			Assert.True(Me.gameOverStop && Shows("MAIN MENU"));
			int shots = Count("tekiTama");
			Engine.Run(5);
			Assert.Equal(shots, Count("tekiTama"));
			ClickOn("CONTINUE");
			Engine.Frame();
			Assert.False(Me.deadFlag);
			Assert.Equal(1, Datas.lifeCount);
			Assert.Equal("00000", Digits());
			Assert.Equal(1, Time.timeScale);
			Assert.Null(Find("meGameOver(Clone)"));
			Assert.Equal(5, Datas.nowCoin);
		}

		[Fact]
		public void ContinueCostsZeroOneTwoCoinsThenNone()
		{
			Field();
			for (int price = 0; price < 3; price++)
			{
				HitMe();
				Engine.Run(1.2f);
				// Before each click the number of coin objects shown equals that continue's price:
				// 0, 1, then 2.
				Assert.Equal(price, Count("coin"));
				ClickOn("CONTINUE");
				Engine.Run(3.1f);
				Assert.False(Me.deadFlag);
			}
			Assert.Equal(2, Datas.nowCoin);
			Assert.Equal(2649, PlayerPrefs.GetInt("ccode"));
			// On the fourth death only MAIN MENU is offered, and time keeps running until it
			// freezes within the next 8 s.
			HitMe();
			Engine.Run(3.2f);
			Assert.False(Shows("CONTINUE"));
			Assert.True(Shows("MAIN MENU"));
			Assert.Equal(1, Time.timeScale);
			Engine.Run(8);
			Assert.Equal(0, Time.timeScale);
		}

		[Fact]
		public void TooFewCoinsBlinkAndDoNotContinue()
		{
			// With this stored ccode and one continue already used, the click plays sfxAudio[5]
			// and the player stays dead.
			PlayerPrefs.SetInt("ccode", 9654);
			GameController.continueTimes = 1;
			Field();
			HitMe();
			Engine.Run(1.2f);
			ClickOn("CONTINUE");
			Engine.Frame();
			Assert.True(Me.deadFlag);
			Assert.True(Sfx(5));
			Assert.NotNull(Find("meGameOver(Clone)"));
		}

		[Fact]
		public void UpAndReturnContinueOnlyAfterTheHoldOff()
		{
			// The hold-off runs in real time, so keys still work once the game-over freeze stopped time.
			Field();
			HitMe();
			Engine.Run(4);
			Assert.Equal(0, Time.timeScale);
			// Up is held for one frame, then Return is tried 0.5 s and 1.5 s later; only the later
			// press continues.
			Input.Hold("Up");
			Engine.Frame();
			Input.Release("Up");
			Engine.Run(0.5f);
			Press("Return");
			Assert.True(Me.deadFlag);
			Engine.Run(1);
			Press("Return");
			Assert.False(Me.deadFlag);
		}

		[Fact]
		public void AfterTheThirdContinueOnlyMainMenuWhichReloads()
		{
			PlayerPrefs.SetInt("ccode", 9654);
			StartWave(1);
			Engine.Run(0.5f);
			// Three continues already used, so neither CONTINUE nor the video icon is offered.
			GameController.continueTimes = 3;
			GameObject oldMe = Me.gameObject;
			HitMe();
			Engine.Run(3.2f);
			Assert.False(Shows("CONTINUE"));
			Assert.Null(Find("movie(Clone)"));
			ClickOn("MAIN MENU");
			Engine.Frame();
			// MAIN MENU reloads level 1: the old player object is destroyed, a new live one is
			// found, and continueTimes is back to 0.
			Assert.True(oldMe == null);
			Assert.False(Me.deadFlag);
			Assert.Equal(0, GameController.continueTimes);
			Assert.Equal(1, Application.loadedLevel);
		}

		[Fact]
		public void NoHitsForThreeSecondsAfterAContinue()
		{
			Field();
			HitMe();
			Engine.Run(1.2f);
			ClickOn("CONTINUE");
			// A hit 2.5 s after the click is ignored; one at 3.5 s kills.
			Engine.Run(2.5f);
			HitMe();
			Assert.False(Me.deadFlag);
			Engine.Run(1);
			HitMe();
			Assert.True(Me.deadFlag);
		}

		[Fact]
		public void ABarrierOrASpareLifeTakesAHitAnEnemyBodyKills()
		{
			Field();
			// The barrier absorbs the hit, and the enemy bullet is removed.
			Me.SendMessage("barrierOn");
			HitMe();
			Assert.False(Me.deadFlag);
			Assert.Equal(0, Count("tekiTama"));
			Datas.lifeCount = 2;
			HitMe();
			Assert.False(Me.deadFlag);
			// A plain enemy-tagged box on the player kills outright and leaves lifeCount 0.
			Scenes.Box(Scenes.Obj("body", "teki", null, Me.transform.position), Vector3.one);
			Engine.Frame();
			Assert.True(Me.deadFlag);
			Assert.Equal(0, Datas.lifeCount);
		}

		// ---- rewarded video ----

		[Fact]
		public void TappingTheMovieIconPaysFiveCoinsOnce()
		{
			PlayerPrefs.SetInt("ccode", 9654);
			StartWave(1);
			Engine.Run(0.5f);
			GameController.continueTimes = 1;
			HitMe();
			Engine.Run(1.2f);
			// The tap pays 5 coins and changes the stored ccode; a second later the icon is gone
			// and the coins are unchanged.
			TouchObject("movie(Clone)");
			Assert.Equal(5, Datas.nowCoin);
			Assert.Equal(5497, PlayerPrefs.GetInt("ccode"));
			Engine.Run(1);
			Assert.Null(Find("movie(Clone)"));
			Assert.Equal(5, Datas.nowCoin);
		}

		[Fact]
		public void RightThenFire1PlaysTheVideo()
		{
			PlayerPrefs.SetInt("ccode", 9654);
			GameController.continueTimes = 1;
			Field();
			HitMe();
			Engine.Run(1.2f);
			Input.Hold("Right");
			Engine.Frame();
			Input.Release("Right");
			// Right selects the video, marked by [  ] on screen; Fire1 a second later plays it for
			// 5 coins.
			Assert.True(Shows("[  ]"));
			Engine.Run(1);
			Press("Fire1");
			Engine.Frame();
			Assert.Equal(5, Datas.nowCoin);
		}

		[Fact]
		public void WithoutInternetTheIconWarnsAndPaysNothing()
		{
			PlayerPrefs.SetInt("ccode", 9654);
			GameController.continueTimes = 1;
			Field();
			// With no network the icon still appears but warns; a tap pays nothing, and an error
			// shows 2.5 s later.
			Application.internetReachability = NetworkReachability.NotReachable;
			HitMe();
			Engine.Run(1.2f);
			Assert.True(Shows("NO INTERNET") && Shows("CONNECTION!"));
			TouchObject("movie(Clone)");
			Assert.Equal(0, Datas.nowCoin);
			Engine.Run(2.5f);
			Assert.True(Shows("network error") && Shows("need reboot!"));
			Assert.NotNull(Find("movie(Clone)"));
		}

		// ---- helpers ----

		static firing Gun { get { return Me.GetComponent<firing>(); } }

		static GameObject Find(string name) { return GameObject.Find(name); }

		static Vector3 Pos(string name) { return Find(name).transform.position; }

		// The game's objects with no wave (GameController off, so no enemies): the player at the
		// origin with its controls on, and grandTime as if a wave had been running.
		static void Field()
		{
			Engine.BuildScene(() => Scenes.Game(false));
			Controller.grandTime = 1;
			Engine.Frame();
		}

		// Fingers go down (finger 0 in the stick's middle, the others 450 px right, 150 px up), move
		// dx, dy pixels a frame for n frames, rest a frame and lift.
		static void Drag(float dx, float dy, int n, int others = 0)
		{
			// Runs n + 2 frames: steps 0..n move and the last frame repeats step n as the rest, so
			// Drag(10, 0, 10) puts finger 0 at x 150, 160, ..., 250, then 250 again, then lifts.
			for (int i = 0; i <= n + 1; i++)
			{
				int step = System.Math.Min(i, n);
				for (int f = 0; f <= others; f++) Input.TouchDown(f, new Vector2(150 + dx * step + f * 450, 150 + dy * step + f * 150));
				Engine.Frame();
			}
			for (int f = 0; f <= others; f++) Input.TouchUp(f);
			Engine.Frame();
		}

		// An enemy bullet appears on the player.
		static void HitMe()
		{
			Object.Instantiate(Scenes.Prefabs["tekiTama"], Me.transform.position, Quaternion.identity);
			// One frame lets the physics step see the overlap and send OnTriggerEnter.
			Engine.Frame();
		}

		static void Drop(int item, float x, float z)
		{
			Me.SendMessage("itemXYZ", new Vector3(x, 0, z));
			Me.SendMessage("spawnItem", item);
		}

		static void TouchObject(string name)
		{
			Vector3 p = Camera.main.WorldToScreenPoint(Find(name).transform.position);
			// A 0.1 s tap where the main camera shows the object.
			Touch(p.x, p.y, 0.1f);
		}

		/// <summary>
		/// True when the controller's source has played sfxAudio[n].
		/// </summary>
		static bool Sfx(int n) { return Controller.GetComponent<AudioSource>().played.Contains(Controller.sfxAudio[n]); }
	}
}
