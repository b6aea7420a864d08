using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EnemyTests : GameTest
	{
		static GameObject[] Named(string name)
		{
			return GameObject.FindGameObjectsWithTag("teki").Concat(GameObject.FindGameObjectsWithTag("ufo")).Where(g => g.name == name).ToArray();
		}

		static GameObject[] Shots(string name) { return GameObject.FindGameObjectsWithTag("tekiTama").Where(g => g.name == name).ToArray(); }

		// A hit as a player bullet gives it: ApplyDamage with the bullet's position, dx off the enemy's centre.
		static void Hit(GameObject enemy, float dx)
		{
			// No bullet object is made, so the hit lands at once without a physics step; dx 0.5
			// puts it half a unit right of centre.
			enemy.SendMessage("ApplyDamage", enemy.transform.position + new Vector3(dx, 0, 0));
		}

		static Vector3 Pos(GameObject g) { return g.transform.position; }

		// ---- enemy damage, death and score ----

		[Fact]
		public void ShootingTheArmy_KillsAFrontEnemy_ForTenPoints()
		{
			StartWave(2);
			// Fires every 0.4 s for at most 40 shots and stops as soon as the first of the 24
			// enemies is gone, so exactly one kill is measured.
			for (int i = 0; i < 40 && Count("teki") == 24; i++)
			{
				Press("Fire1");
				Engine.Run(0.4f);
			}
			Assert.Equal(23, Count("teki"));
			Assert.Equal(10, Datas.nowScore);
		}

		[Theory]
		[InlineData(0.05f, 5)]
		[InlineData(-0.2f, 2)]
		[InlineData(0.5f, 1)]
		public void Hit_CostsHealthByDistanceFromCentre(float dx, int cost)
		{
			StartWave(2);
			var enemy = Named("teki4(Clone)")[0];
			var body = enemy.GetComponent<teki_Behavior>();
			// Health is forced to 10 so what remains shows the cost: 0.05 off centre leaves 5, 0.2
			// to the left leaves 8, 0.5 leaves 9.
			body.katasa = 10;
			Hit(enemy, dx);
			Assert.Equal(10 - cost, body.katasa);
		}

		[Fact]
		public void KillingTheArmy_ScoresEach_MayDropItems_AndFireLastBursts()
		{
			StartWave(2);
			foreach (var enemy in GameObject.FindGameObjectsWithTag("teki")) Hit(enemy, 0);
			// One centred hit each, then one frame for the removals to take effect.
			Engine.Frame();
			Assert.Equal(0, Count("teki"));
			// Six enemies of each of four kinds worth 10, 20, 30 and 40: 6 × 100 = 600.
			Assert.Equal(6 * (10 + 20 + 30 + 40), Datas.nowScore);
			Assert.InRange(Count("item"), 1, 23);
			var burst = Shots("tekiTama(Clone)");
			// 4 to 92 means one to 23 enemies each fired a four-shot burst, all moving along -z at
			// about 10 units/s.
			Assert.InRange(burst.Length, 4, 92);
			Assert.Equal(0, burst.Length % 4);
			Assert.All(burst, b => Assert.InRange(b.GetComponent<Rigidbody>().velocity.z, -11, -9));
		}

		[Theory]
		[InlineData(0f, false)]
		[InlineData(0.5f, true)]
		public void OnlyOffCentreKills_MayFlashRedAndBreakIntoDebris(float dx, bool lingers)
		{
			StartWave(2);
			foreach (var enemy in GameObject.FindGameObjectsWithTag("teki"))
				for (int i = 0; i < 4; i++) Hit(enemy, dx);
			Engine.Frame();
			Assert.Equal(600, Datas.nowScore);
			// Both offsets score the full 600, but off-centre kills stay in the scene past the
			// frame and break into hahen debris within a second; centred kills vanish at once.
			Assert.Equal(lingers, Count("teki") > 0);
			Engine.Run(1);
			Assert.Equal(0, Count("teki"));
			Assert.Equal(lingers, GameObject.Find("hahen(Clone)") != null);
		}

		[Fact]
		public void FrontEnemies_ShootTowardThePlayer()
		{
			StartWave(2);
			for (int i = 0; i < 300 && Count("tekiTama") == 0; i++) Engine.Frame();
			var shot = GameObject.FindWithTag("tekiTama");
			Assert.Equal("tekiTama(Clone)", shot.name);
			// The first enemy shot moves about 7 units/s along -z and starts between z 9 and 10.
			Assert.InRange(shot.GetComponent<Rigidbody>().velocity.z, -7.2f, -6.8f);
			Assert.InRange(Pos(shot).z, 9, 10);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void BackRow_LaunchesMissiles_OnlyWithNothingInFront(bool clearFront)
		{
			StartWave(2);
			if (clearFront)
				foreach (var enemy in GameObject.FindGameObjectsWithTag("teki").Where(g => g.name != "teki4(Clone)")) Hit(enemy, 0);
			for (int i = 0; i < 240 && Shots("missile(Clone)").Length == 0; i++) Engine.Frame();
			var missiles = Shots("missile(Clone)");
			Assert.Equal(clearFront, missiles.Length > 0);
			// A missile flies straight along -z at 11 units/s.
			if (clearFront) Assert.Equal(new Vector3(0, 0, -11), missiles[0].GetComponent<Rigidbody>().velocity);
		}

		[Theory]
		[InlineData("teki_smallBird(Clone)", 2, 50)]
		[InlineData("teki_birdUfo(Clone)", 1, 100)]
		public void Bird_FallsAfterItsHits_ForItsScore(string bird, int hits, int score)
		{
			StartWave(8);
			var target = Named(bird)[0];
			for (int i = 1; i <= hits; i++)
			{
				Assert.True(target);
				Hit(target, 0);
				Engine.Frame();
			}
			// The extra frame lets the last hit's removal land before the object tests false.
			Engine.Frame();
			Assert.False(target);
			Assert.Equal(score, Datas.nowScore);
		}

		[Theory]
		[InlineData(0f, 2)]
		[InlineData(70f, 0)]
		public void Saucer_ShotDownOutsideTheBirdWave_DropsTwoItemsBefore70s(float waveTime, int items)
		{
			Engine.BuildScene(Scenes.Ufo0);
			Engine.Run(1);
			// grandTime set while the saucer is in flight decides the drop: at 0 the kill gives
			// two items, at 70 none.
			Controller.grandTime = waveTime;
			Hit(Named("ufo0")[0], 0);
			Engine.Run(0.1f);
			Assert.Empty(Named("ufo0"));
			Assert.Equal(100, Datas.nowScore);
			Assert.Equal(items, Count("item"));
		}

		[Fact]
		public void EachHit_PlaysTheImpactSound_HigherEachTime()
		{
			StartWave(2);
			var enemy = Named("teki4(Clone)")[0];
			Hit(enemy, 0.5f);
			var sound = enemy.GetComponent<AudioSource>();
			// The second off-centre hit raises the pitch by 0.2, from 0.8 to 1.0, and adds one
			// more play of the same clip.
			Assert.Equal(0.8f, sound.pitch, 3);
			Hit(enemy, 0.5f);
			Assert.Equal(1f, sound.pitch, 3);
			Assert.Equal(new[] { "IMPACT Generic 01 (mono)", "IMPACT Generic 01 (mono)" }, sound.played.Select(c => c.name));
		}

		// ---- other generators and movers ----

		[Fact]
		public void Centi_SpawnsFifteenSegments_ThatFollowEachMoveInAChain()
		{
			Engine.BuildScene(Scenes.Centi);
			Engine.Frame();
			var segments = Named("centi(Clone)");
			Assert.Equal(15, segments.Length);
			Assert.All(segments, s => Assert.Equal(Pos(segments[0]), Pos(s)));
			Assert.Equal(15f, Mathf.Abs(Pos(segments[0]).x));
			Engine.Run(1.5f);
			// The target is read after 1.5 s and the segments get a further 14.4 s to settle on
			// it.
			Vector3 target = gen_centi.gotoXYZ;
			Engine.Run(14.4f);
			foreach (var s in segments)
			{
				int n = s.GetComponent<tekiMoving_centi>().howmanySpawned;
				// Segment n trails the target by n/5 along z and 0.01·n down: segment 5 sits at
				// target + (0, -0.05, 1), within 0.3.
				Assert.True(Vector3.Distance(target + new Vector3(0, -0.01f * n, n / 5f), Pos(s)) < 0.3f);
			}
		}

		[Fact]
		public void Centi_SendsOneSaucer_WhenTheCountLeavesOneInThree()
		{
			Engine.BuildScene(Scenes.Centi);
			Engine.Run(1);
			Assert.Equal(0, Count("ufo"));
			// Forcing howmanyLeft to 13 brings one ufo0 about 25 units out to one side; dropping
			// it to 10 on the next frame adds no second one.
			Controller.howmanyLeft = 13;
			Engine.Frame();
			var saucer = GameObject.FindWithTag("ufo");
			Assert.Equal("ufo0(Clone)", saucer.name);
			Assert.Equal(25f, Mathf.Abs(Pos(saucer).x), 1);
			Assert.InRange(Pos(saucer).z, 10, 16);
			Controller.howmanyLeft = 10;
			Engine.Frame();
			Assert.Equal(1, Count("ufo"));
		}

		[Fact]
		public void Bonus_SpawnsTwelveTargets_AHitOneBreaksIntoThreeItems()
		{
			Engine.BuildScene(Scenes.Bonus);
			Engine.Run(0.5f);
			var targets = Named("bonusTeki(Clone)");
			Assert.Equal(12, targets.Length);
			Assert.Equal(12, Controller.howmanySpawned);
			Assert.Equal(12, Controller.howmanyLeft);
			Assert.All(targets, t => Assert.InRange(Pos(t).z, 10, 14));
			// A hit 0.7 off centre removes the target and leaves three items.
			Hit(targets[0], 0.7f);
			Engine.Run(0.1f);
			Assert.Equal(11, Named("bonusTeki(Clone)").Length);
			Assert.Equal(3, Count("item"));
		}

		[Fact]
		public void TekiGen_NowAndThenSpawnsAnEnemyNearThePlayer()
		{
			Engine.BuildScene(Scenes.TekiGen);
			for (int i = 0; i < 900 && Named("teki_m4(Clone)").Length == 0; i++) Engine.Frame();
			var p = Pos(Named("teki_m4(Clone)")[0]);
			Assert.InRange(p.x, -5, 4);
			Assert.Equal(0.6f, p.y);
			Assert.InRange(p.z, 0, 6);
			// The spawn x is a whole number in -5..4, with y 0.6 and z in 0..6.
			Assert.Equal(p.x, Mathf.FloorToInt(p.x));
		}

		[Fact]
		public void TekiSpawn_PutsFiveEnemiesOnDistinctCells()
		{
			Engine.BuildScene(Scenes.TekiSpawn);
			Engine.Frame();
			var cells = Named("teki_m11(Clone)").Select(Pos).ToArray();
			Assert.Equal(5, cells.Length);
			Assert.Equal(5, cells.Distinct().Count());
			Assert.All(cells, c => { Assert.InRange(c.x, -4, 3); Assert.InRange(c.z, 6, 11); });
		}

		[Fact]
		public void Mover4_DriftsDownField_TurnsAtTheWall_AndWrapsAtTheBack()
		{
			Engine.BuildScene(Scenes.Mover4);
			// Placed by the scene, not spawned, so its name has no (Clone) suffix.
			var teki = Named("teki_m4")[0];
			Engine.Run(1);
			Assert.Equal(8.5f, Pos(teki).z, 2);
			Assert.True(Pos(teki).x < 0);
			float lowest = 0, z = Pos(teki).z;
			// Runs frames until z rises, the wrap from the back, tracking the most negative x
			// reached; capped at 400 frames.
			for (int i = 0; i < 400 && Pos(teki).z <= z; i++)
			{
				z = Pos(teki).z;
				lowest = System.Math.Min(lowest, Pos(teki).x);
				Engine.Frame();
			}
			Assert.InRange(lowest, -18, -16);
			Assert.Equal(17f, Pos(teki).z, 1);
		}

		[Fact]
		public void Mover11_StepsSidewaysThenForward_AndWrapsAtTheBack()
		{
			Engine.BuildScene(Scenes.Mover11);
			var teki = Named("teki_m11")[0];
			Engine.Run(0.5f);
			Assert.Equal(10f, Pos(teki).z);
			Assert.InRange(Mathf.Abs(Pos(teki).x), 0.5f, 3);
			Engine.Run(1.5f);
			Assert.Equal(9f, Pos(teki).z, 1);
			float lowest = 10;
			// Follows it down to its lowest z, between -8 and -6, until it reappears beyond z 15;
			// capped at 900 frames.
			for (int i = 0; i < 900 && Pos(teki).z < 15; i++) { lowest = System.Math.Min(lowest, Pos(teki).z); Engine.Frame(); }
			Assert.InRange(lowest, -8, -6);
			Assert.InRange(Pos(teki).z, 18, 19.5f);
		}

		[Fact]
		public void Ufo0_CrossesTheField_AndGoesPastTheFarSide()
		{
			Engine.BuildScene(Scenes.Ufo0);
			var ufo = Named("ufo0")[0];
			Engine.Run(1);
			// After 1 s it has come 4.2·0.95 to 4.7 units in from x -25 at a fixed z 12; it is
			// destroyed between 10 and 12 s.
			Assert.InRange(Pos(ufo).x, -25 + 4.2f * 0.95f, -25 + 4.7f);
			Assert.Equal(12f, Pos(ufo).z);
			Engine.Run(9);
			Assert.True(ufo);
			Engine.Run(2);
			Assert.False(ufo);
		}

		[Fact]
		public void UfoBomber_FliesDownField_FiresEightShots_AndGoes()
		{
			Engine.BuildScene(Scenes.UfoBomber);
			var bomber = Named("teki_ufoBomber")[0];
			Assert.Equal(23f, Pos(bomber).z);
			Vector3 last = Pos(bomber);
			// Keeps the last position seen while the bomber exists, so last is where it was just
			// before it left; capped at 200 frames.
			for (int i = 0; i < 200 && bomber; i++) { last = Pos(bomber); Engine.Frame(); }
			Assert.InRange(last.z, 7, 12);
			Assert.Equal(last.x, Mathf.FloorToInt(last.x));
			var shots = Shots("tekiTama(Clone)");
			Assert.Equal(8, shots.Length);
			Assert.All(shots, s => Assert.Equal(14.5f, s.GetComponent<Rigidbody>().velocity.magnitude, 2));
		}
	}
}
