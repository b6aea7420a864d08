using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Every test starts from a fresh engine with the start program's scenes registered, empty prefs,
	/// a fixed seed and the game's statics reset; it fails when a script logged an error or exception.
	/// </summary>
	public abstract class GameTest : IDisposable
	{
		protected GameTest()
		{
			Engine.Reset();
			Engine.Output = _ => { };
			PlayerPrefs.DeleteAll();
			UnityEngine.Random.InitState(1);
			pauseMenu.pauseFlag = false;
			pauseMenu0.pauseFlag = false;
			GameController.continueTimes = 0;
			GameController.lastWave = 0;
			Scenes.Register();
		}

		public void Dispose()
		{
			Assert.Empty(Engine.Errors);
		}

		protected static GameController Controller { get { return Get<GameController>("GameController"); } }
		protected static gameDatas Datas { get { return Get<gameDatas>("info"); } }
		protected static me_collision Me { get { return Get<me_collision>("Player"); } }

		protected static T Get<T>(string tag) where T : Component
		{
			return GameObject.FindWithTag(tag).GetComponent<T>();
		}

		// Enemy fire and bodies cannot end a long run.
		protected static void Safe() { Datas.ondeadNoCollision = true; }

		protected static int Count(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }

		// The score as the digit objects under "info" show it, left (x -2) to right (x 2).
		protected static string Digits()
		{
			return string.Concat(Datas.transform.Cast<Transform>().Where(t => t.name.StartsWith("num"))
				.OrderBy(t => t.position.x).Select(t => t.name[3]));
		}

		/// <summary>The game scene "1st", loaded as the start program loads it, with its first frame run.</summary>
		protected static void StartGame()
		{
			Engine.LoadScene(1);
			Engine.Frame();
		}

		/// <summary>Plays the intro until NEXT is up, then starts the given wave with Return.</summary>
		protected static void StartWave(int wave)
		{
			StartGame();
			Engine.Run(4);
			Controller.waveNum = wave;
			Press("Return");
			Engine.Frame();
		}

		protected static void Press(string key)
		{
			Input.Press(key);
			Engine.Frame();
		}

		protected static bool Shows(string text) { return Engine.GuiTexts.Contains(text); }

		/// <summary>Clicks the middle of the GUI control drawn with that text on the last frame.</summary>
		protected static void ClickOn(string text)
		{
			int i = Engine.GuiTexts.IndexOf(text);
			Assert.True(i >= 0, text + " is not drawn");
			Rect r = Engine.GuiRects[i];
			Engine.Click = new Vector2(r.x + r.width / 2, r.y + r.height / 2);
			Engine.Frame();
		}

		/// <summary>Holds a finger at a screen point (bottom-left origin) for some seconds, then lifts it.</summary>
		protected static void Touch(float x, float y, float seconds)
		{
			Input.TouchDown(0, new Vector2(x, y));
			Engine.Run(seconds);
			Input.TouchUp(0);
			Engine.Frame();
		}
	}
}
