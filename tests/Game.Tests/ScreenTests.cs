/*
 * Drives game scenes through a simulated engine and input, then checks what the screens show and
 * what is saved: score digits and high score, the coin count and its saved code, the pause menus
 * and joypad setting, the boss-clear congratulations, the review prompt, the cameras, and decor
 * and effect objects. Each test writes player prefs first where it needs a saved state, then
 * builds or starts a scene, advances time with Engine.Frame or Engine.Run, and asserts on found
 * objects, shown text, Time.timeScale, audio settings and PlayerPrefs. The static helpers find
 * objects by name or tag and reach them through SendMessage or screen-space touches.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ScreenTests : GameTest
	{
		/// <summary>
		/// GameObject.Find returns null when no object has that name, so a missing coinText label
		/// surfaces here as an exception rather than as a wrong string.
		/// </summary>
		static string CoinText() { return GameObject.Find("coinText").GetComponent<TextMesh>().text; }

		/// <summary>
		/// Projects the object's world position through the main camera into pixel coordinates;
		/// used both to aim touches and to measure where a wall lands on screen.
		/// </summary>
		static Vector3 OnScreen(GameObject g) { return Camera.main.WorldToScreenPoint(g.transform.position); }

		static void TouchOn(string name)
		{
			// Only x and y of the projected point are used; the depth is dropped.
			Vector3 p = OnScreen(GameObject.Find(name));
			Touch(p.x, p.y, 0.1f);
		}

		// A hit on the nearest enemy, as a bullet gives it: a front-row one, worth 10.
		static void KillOne()
		{
			// Smallest z comes first; First throws if nothing carries the tag, so the wave must
			// already be spawned.
			var enemy = GameObject.FindGameObjectsWithTag("teki").OrderBy(t => t.transform.position.z).First();
			enemy.SendMessage("ApplyDamage", enemy.transform.position);
		}

		static void KillAll()
		{
			// One ApplyDamage per enemy present right now, with no second round for any enemy that
			// needs more than one hit.
			foreach (var enemy in GameObject.FindGameObjectsWithTag("teki")) enemy.SendMessage("ApplyDamage", enemy.transform.position);
		}

		static bool PadShown
		{
			// Only the Joystick's own texture is read; the hide test checks the base and the fire
			// button separately.
			get { return GameObject.Find("Joystick").GetComponent<GUITexture>().enabled; }
		}

		// ---- score, coins and saves ----

		[Fact]
		public void Kill_ShowsTheScoreAsDigits_AndSavesTheHighScore()
		{
			StartWave(2);
			// The score shows as five digits from the start of wave 2.
			Assert.Equal("00000", Digits());
			KillOne();
			// Frames are passed before the digits and the saved highScore are read.
			Engine.Run(0.1f);
			Assert.Equal("00010", Digits());
			Assert.Equal(10, PlayerPrefs.GetInt("highScore"));
		}

		[Theory]
		[InlineData(12340, "12340")]
		[InlineData(123450, "99999")]
		public void ScoreDigits_AreForcedToNines_From99999(int score, string shown)
		{
			StartGame();
			// The score is set directly and one frame passed so the display redraws; 12340 shows
			// as is, while 123450 has six digits and is expected as 99999.
			Datas.nowScore = score;
			Engine.Frame();
			Assert.Equal(shown, Digits());
		}

		[Fact]
		public void HighScore_IsKept_WhenTheScoreStaysBelowIt()
		{
			// A saved 500 outlasts a 10-point kill, so the save does not lower the high score.
			PlayerPrefs.SetInt("highScore", 500);
			StartWave(2);
			KillOne();
			Engine.Run(0.1f);
			Assert.Equal(500, PlayerPrefs.GetInt("highScore"));
		}

		[Theory]
		[InlineData(-1, 5)]
		[InlineData(3972, 3)]
		[InlineData(1234, 0)]
		public void Coins_LoadFromTheirCode(int code, int coins)
		{
			// Code -1 means nothing is written: the game is then expected to start with 5 coins
			// and write 5497 itself. A saved 1234 is expected to load as 0 coins, and any saved
			// code is left unchanged.
			if (code >= 0) PlayerPrefs.SetInt("ccode", code);
			StartGame();
			Assert.Equal(coins, Datas.nowCoin);
			Assert.Equal("Coins:" + coins, CoinText());
			Assert.Equal(code >= 0 ? code : 5497, PlayerPrefs.GetInt("ccode"));
		}

		[Theory]
		[InlineData(3972, 8, 8789)]
		[InlineData(5497, 10, 5497)]
		public void FinishedVideo_AddsFiveCoins_AndSavesTheirCodeUpToNine(int code, int coins, int saved)
		{
			PlayerPrefs.SetInt("ccode", code);
			StartGame();
			// spawnMovieIcon is sent twice, yet after one touch no object named movie(Clone) is
			// left.
			Datas.SendMessage("spawnMovieIcon");
			Datas.SendMessage("spawnMovieIcon");
			Engine.Frame();
			// The touch lands on the first clone Find returns and adds 5 coins: from 3 the count
			// is 8 and the code becomes 8789; from 5497, which this row expects to hold 5 coins,
			// the count reaches 10 but the saved code stays 5497.
			TouchOn("movie(Clone)");
			Assert.Equal(coins, Datas.nowCoin);
			Assert.Equal("Coins:" + coins, CoinText());
			Assert.Equal(saved, PlayerPrefs.GetInt("ccode"));
			Assert.Null(GameObject.Find("movie(Clone)"));
		}

		// ---- pause ----

		[Fact]
		public void Return_Pauses_AndResumeGoesOn()
		{
			StartWave(2);
			// Return pauses at once: time scale 0, the audio listener muted and paused, one menu
			// counted, and both menu buttons drawn.
			Press("Return");
			Assert.True(pauseMenu.pauseFlag);
			Assert.Equal(0, Time.timeScale);
			Assert.Equal(0, AudioListener.volume);
			Assert.True(AudioListener.pause);
			Assert.Equal(1, Count("menu"));
			Assert.True(Shows("RESUME") && Shows(" HIDE JOYPAD "));
			ClickOn("RESUME");
			// A frame passes after the RESUME click before the resumed state is checked.
			Engine.Frame();
			Assert.False(pauseMenu.pauseFlag);
			Assert.Equal(1, Time.timeScale);
			Assert.Equal(1, AudioListener.volume);
			Assert.False(AudioListener.pause);
			Assert.Equal(0, Count("menu"));
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void PauseTouch_IsBlockedOnceNextIsUp(bool nextUp)
		{
			StartWave(2);
			// Killing every enemy and waiting 1.5 s brings up the next button; touching PAUSE then
			// leaves the game running at time scale 1, while without the kill the same touch
			// pauses.
			if (nextUp)
			{
				KillAll();
				Engine.Run(1.5f);
				Assert.True(Controller.nextButtonSpawned);
			}
			TouchOn("PAUSE");
			Assert.Equal(!nextUp, pauseMenu.pauseFlag);
			Assert.Equal(nextUp ? 1 : 0, Time.timeScale);
		}

		[Fact]
		public void JoypadButton_HidesAndShowsThePad_AndSavesIt()
		{
			StartWave(2);
			Press("Return");
			// The hide click turns off the joystick, its base and the fire button renderer, and
			// stores showPad 0; after a frame the same button reads SHOW JOYPAD with its padding
			// spaces.
			ClickOn(" HIDE JOYPAD ");
			Assert.False(PadShown);
			Assert.False(GameObject.Find("JoystickBase").GetComponent<GUITexture>().enabled);
			Assert.False(GameObject.Find("fireButton").GetComponent<MeshRenderer>().enabled);
			Assert.Equal(0, PlayerPrefs.GetInt("showPad"));
			Engine.Frame();
			ClickOn(" SHOW JOYPAD ");
			Assert.True(PadShown);
			Assert.Equal(1, PlayerPrefs.GetInt("showPad"));
		}

		[Fact]
		public void PauseCursor_KeysPickTheJoypadButton_ThenResume()
		{
			StartWave(2);
			Press("Return");
			// Each Down moves the cursor, and the test tells its place by the width of the bracket
			// drawn; the wider one sits on the joypad button, since Fire1 then hides the pad.
			Input.Hold("Down");
			Engine.Frame();
			Input.Release("Down");
			Assert.True(Shows("[       ]"));
			// The cursor takes keys from the 11th frame without one.
			Engine.Run(0.4f);
			Input.Hold("Down");
			Engine.Frame();
			Input.Release("Down");
			Assert.True(Shows("[            ]"));
			Press("Fire1");
			Assert.False(PadShown);
			// Up moves the cursor back, and Return then closes the pause, restoring time scale 1.
			Input.Hold("Up");
			Engine.Frame();
			Input.Release("Up");
			Press("Return");
			Assert.False(pauseMenu.pauseFlag);
			Assert.Equal(1, Time.timeScale);
		}

		[Fact]
		public void SavedHiddenPad_StaysHiddenInTheNextGame()
		{
			// The saved showPad 0 is read when the wave starts.
			PlayerPrefs.SetInt("showPad", 0);
			StartWave(2);
			Assert.False(PadShown);
		}

		[Fact]
		public void Pause0Button_StopsTime_AndFadesTheCamera()
		{
			// The Pause0 scene uses its own pause script: 0.2 s after the first click the fade
			// overlay's alpha is 0.4 and time is stopped, and 0.6 s after the second click the
			// alpha is back to 0 with time running.
			Engine.BuildScene(Scenes.Pause0);
			Engine.Frame();
			var overlay = GameObject.Find("CameraFadeOverlay").GetComponent<GUITexture>();
			ClickOn("Pause");
			Engine.Run(0.2f);
			Assert.True(pauseMenu0.pauseFlag);
			Assert.Equal(0, Time.timeScale);
			Assert.Equal(0.4f, overlay.color.a, 3);
			ClickOn("Pause");
			Engine.Run(0.6f);
			Assert.False(pauseMenu0.pauseFlag);
			Assert.Equal(1, Time.timeScale);
			Assert.Equal(0, overlay.color.a, 3);
		}

		// ---- congratulations ----

		// Clears the boss wave (six hits on the boss) and waits for the congratulations screen; the
		// player is kept safe from the blocks that drift about as they blow up.
		static void ClearBoss()
		{
			StartWave(10);
			Safe();
			var boss = GameObject.Find("boss");
			// One frame is passed after each of the six hits.
			for (int i = 0; i < 6; i++) { boss.SendMessage("ApplyDamage", boss.transform.position); Engine.Frame(); }
			// Stops at the congratulations clone or after 90 frames, whichever comes first; the
			// helper does not fail by itself if the clone never appears.
			for (int i = 0; i < 90 && GameObject.Find("congrats(Clone)") == null; i++) Engine.Frame();
		}

		[Fact]
		public void BossClear_ShowsMessagesOverTime_AndMainMenuReloads()
		{
			// warp is set beforehand so the test can see the boss clear reset it to 0.
			PlayerPrefs.SetInt("warp", 8);
			ClearBoss();
			// The messages are timed from when the clone appears: CONGRATULATIONS! between 0.9 and
			// 1.1 s, the stage line about 1 s later, the upgrade line a further 1 s on.
			Engine.Run(0.9f);
			Assert.False(Shows("CONGRATULATIONS!"));
			Engine.Run(0.2f);
			Assert.True(Shows("CONGRATULATIONS!"));
			Assert.False(Shows("YOU CLEAR BOSS STAGE!"));
			Engine.Run(1);
			Assert.True(Shows("YOU CLEAR BOSS STAGE!"));
			Assert.False(Shows("BLASTER UPGRADED!!"));
			Engine.Run(1);
			Assert.True(Shows("BLASTER UPGRADED!!"));
			// The clear stores upgrade 5621 here; the next test steps 5621 on to 8337.
			Assert.Equal(5621, PlayerPrefs.GetInt("upgrade"));
			Assert.Equal(0, PlayerPrefs.GetInt("warp"));
			Assert.False(Shows("MAIN MENU"));
			// MAIN MENU is offered only later; once clicked, the screen goes, level 1 loads and
			// the score is back to 0.
			Engine.Run(5);
			ClickOn("MAIN MENU");
			Engine.Frame();
			Assert.Null(GameObject.Find("congrats(Clone)"));
			Assert.Equal(1, Application.loadedLevel);
			Assert.Equal(0, Datas.nowScore);
		}

		[Theory]
		[InlineData(5621, 8337, true)]
		[InlineData(8337, 8337, false)]
		public void Upgrade_StepsOnce_AndItsLineHidesAtTheTop(int before, int after, bool line)
		{
			// From 5621 the clear steps the code once, to 8337; from 8337 it stays put and the
			// upgrade line is never drawn.
			PlayerPrefs.SetInt("upgrade", before);
			ClearBoss();
			Engine.Run(3.5f);
			Assert.Equal(after, PlayerPrefs.GetInt("upgrade"));
			Assert.Equal(line, Shows("BLASTER UPGRADED!!"));
		}

		[Theory]
		[InlineData(5, true)]
		[InlineData(9, false)]
		public void Congrats_LeavesOnAKey_OnlyAfterEightSeconds(float at, bool stays)
		{
			ClearBoss();
			// Return is ignored at 5 s and closes the screen at 9 s.
			Engine.Run(at);
			Press("Return");
			Engine.Frame();
			Assert.Equal(stays, GameObject.Find("congrats(Clone)") != null);
		}

		// ---- review prompt ----

		[Fact]
		public void ReviewDone_GoesStraightToTheGame()
		{
			// With reviewDone saved, no review object is built and level 1 loads in the first
			// frame, with a controller present.
			PlayerPrefs.SetInt("reviewDone", 1);
			Engine.BuildScene(Scenes.Review);
			Engine.Frame();
			Assert.Null(GameObject.Find("review"));
			Assert.Equal(1, Application.loadedLevel);
			Assert.NotNull(Controller);
		}

		[Fact]
		public void ReviewWindow_OpensOnPlays4_7_AndSoOn()
		{
			// The seven plays share the saved prefs, so the play count carries over; every play
			// shows its count, and the review question with its OK appears only on plays 4 and 7.
			for (int play = 1; play <= 7; play++)
			{
				// Each play starts the scene on a fresh engine; the saved prefs stay.
				Engine.Reset();
				Engine.BuildScene(Scenes.Review);
				Engine.Frame();
				bool open = play == 4 || play == 7;
				Assert.True(Shows(play.ToString()));
				Assert.Equal(open, Shows("Could you write review about this app?"));
				Assert.Equal(open, Shows("OK"));
			}
		}

		// ---- cameras ----

		[Fact]
		public void GameCamera_ZoomsUntilTheLeftWallMeetsTheMargin()
		{
			StartGame();
			var cam = Camera.main;
			// After setup the left wall projects between 40 and 50 pixels from the left; a size
			// just 0.1 larger already pushes it past 50, so the camera stops close to that margin.
			float x = OnScreen(GameObject.Find("kabeLeft")).x;
			Assert.InRange(x, 40, 50);
			cam.orthographicSize += 0.1f;
			Assert.True(OnScreen(GameObject.Find("kabeLeft")).x > 50);
		}

		[Fact]
		public void MoveCamera_RightPadTurns_LeftPadMoves()
		{
			Engine.BuildScene(Scenes.MoveCamera);
			var cam = Camera.main.transform;
			Vector3 start = cam.position;
			// Half right on the right pad for three frames: 3 x 0.5 x 15 degrees.
			Touch(1041, 150, 0.1f);
			Assert.Equal(22.5f, cam.eulerAngles.y, 2);
			// Turning leaves the camera's position exactly where it started.
			Assert.Equal(start, cam.position);
			// Half up and half right on the left pad: 0.5 x 15 along the view and to its right per frame.
			Input.TouchDown(1, new Vector2(205, 205));
			Engine.Run(0.1f);
			Assert.True(Vector3.Distance(start + (cam.forward + cam.right) * 15, cam.position) < 0.01f);
		}

		// ---- decor and effects ----

		[Fact]
		public void Decor_LogoAndGrid_LayTheirCopies()
		{
			Engine.BuildScene(Scenes.Decor);
			Engine.Frame();
			// The logo gets 13 children at x -6 through 6, one per unit, compared in sorted order.
			var logo = GameObject.Find("logo").transform.Cast<Transform>().ToArray();
			Assert.Equal(13, logo.Length);
			Assert.Equal(Enumerable.Range(-6, 13).Select(x => (float)x), logo.Select(t => t.position.x).OrderBy(x => x));
			var grid = GameObject.Find("grids").transform.Cast<Transform>().ToArray();
			// 63 cells, named by column and row, so X9-Y7 is the far corner; the grids component
			// is gone after the first frame.
			Assert.Equal(63, grid.Length);
			Assert.Equal(new Vector3(-4, 0, 12), GameObject.Find("X1-Y1").transform.position);
			Assert.Equal(new Vector3(4, 0, 6), GameObject.Find("X9-Y7").transform.position);
			Assert.Null(GameObject.Find("grids").GetComponent<grids>());
		}

		[Fact]
		public void Pyro_ScattersThirtyPieces_ThenClearsThem()
		{
			Engine.BuildScene(Scenes.Decor);
			Engine.Frame();
			var pyro = GameObject.Find("pyro");
			var pieces = pyro.transform.Cast<Transform>().ToArray();
			Assert.Equal(30, pieces.Length);
			// The 30 pieces move flat, with zero vertical velocity, but not all in the same
			// direction.
			Assert.All(pieces, p => Assert.Equal(0, p.GetComponent<Rigidbody>().velocity.y));
			Assert.True(pieces.Select(p => p.GetComponent<Rigidbody>().velocity).Distinct().Count() > 1);
			Engine.Run(4.1f);
			// After 4.1 s every piece is gone while pyro remains; a second later pyro itself is
			// destroyed, which Unity's overloaded bool test on the object reports.
			Assert.Equal(0, pyro.transform.childCount);
			Assert.True(pyro);
			Engine.Run(1);
			Assert.False(pyro);
		}

		[Fact]
		public void OldNextButton_ShowsNext_ItsTimedMessage_AndTheHighScore()
		{
			PlayerPrefs.SetInt("highScore", 700);
			Engine.BuildScene(Scenes.Decor);
			Engine.Frame();
			// READY? goes within 3 s, while NEXT stays on screen; the saved high score is shown as
			// HIGH SCORE: 700.
			Assert.True(Shows("NEXT") && Shows("READY?") && Shows("HIGH SCORE: 700"));
			Engine.Run(3);
			Assert.False(Shows("READY?"));
			Assert.True(Shows("NEXT"));
		}
	}
}
