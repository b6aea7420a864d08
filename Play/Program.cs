/*
 * Main registers the scenes, loads scene 0 and then reads standard input one line at a time. Each
 * line is split on whitespace and handed to Do, which checks the argument count and the numbers,
 * feeds input or a click to the engine and runs frames. When Do succeeds, Report prints the state
 * of the tagged components; when it fails, the usage line is printed. The loop ends on quit or at
 * the end of input, and Engine.Quit is then called.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: loads the scenes, runs frames of 1/30 s and takes typed commands, one a line,
/// until "quit" or the end of input. After each command it prints the time, the GUI texts of the
/// last frame and a status line. Logged errors and exceptions print as they happen.
/// </summary>
public static class Program
{
	const string Usage = "commands: wait S | hold KEY... S (Left Right Up Down Fire1) | press Return|Fire1 | touch X Y S | click X Y | seed N | quit";
	static readonly string[] HoldKeys = { "Left", "Right", "Up", "Down", "Fire1" };

	public static void Main()
	{
		Scenes.Register();
		Engine.LoadScene(0);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// A null separator array splits on any whitespace, and empty entries are dropped, so
			// extra spaces do no harm and a blank line gives no words.
			var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words[0] == "quit") break;
			if (Do(words)) Report();
			else Console.WriteLine(Usage);
		}
		Engine.Quit();
	}

	// Runs one command; false when it is unknown or malformed.
	static bool Do(string[] w)
	{
		float a, b, s;
		switch (w[0])
		{
			case "wait":
				if (w.Length != 2 || !Num(w[1], out s)) return false;
				Engine.Run(s);
				return true;
			case "hold":
				// Every word between the command and the last word is a key, and the last word is
				// the number of seconds. For example, "hold Left Fire1 2" holds both keys for 2 s.
				// A bare "hold" or "hold 2" gives no keys and is rejected.
				var keys = w.Skip(1).Take(w.Length - 2).ToArray();
				if (keys.Length == 0 || keys.Any(k => !HoldKeys.Contains(k)) || !Num(w[w.Length - 1], out s)) return false;
				foreach (var k in keys) Input.Hold(k);
				Engine.Run(s);
				foreach (var k in keys) Input.Release(k);
				return true;
			case "press":
				if (w.Length != 2 || (w[1] != "Return" && w[1] != "Fire1")) return false;
				Input.Press(w[1]);
				Engine.Frame();
				return true;
			case "touch":
				if (w.Length != 4 || !Num(w[1], out a) || !Num(w[2], out b) || !Num(w[3], out s)) return false;
				Input.TouchDown(0, new Vector2(a, b));
				Engine.Run(s);
				Input.TouchUp(0);
				// One more frame runs after the release so that scripts can see the touch end.
				Engine.Frame();
				return true;
			case "click":
				if (w.Length != 3 || !Num(w[1], out a) || !Num(w[2], out b)) return false;
				// The click stays pending until a GUI.Button whose rect contains it uses it up
				// during that frame.
				Engine.Click = new Vector2(a, b);
				Engine.Frame();
				return true;
			case "seed":
				if (w.Length != 2 || !int.TryParse(w[1], out int seed)) return false;
				UnityEngine.Random.InitState(seed);
				return true;
		}
		return false;
	}

	static bool Num(string text, out float value)
	{
		// The invariant culture makes "0.5" parse the same way on any system locale.
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	static void Report()
	{
		Console.WriteLine("time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
		foreach (var text in Engine.GuiTexts) Console.WriteLine("  gui: " + text);
		var gc = Find<GameController>("GameController");
		var datas = Find<gameDatas>("info");
		var me = Find<me_collision>("Player");
		Console.WriteLine("wave " + Show(gc, () => gc.waveNum) + " | score " + Show(datas, () => datas.nowScore)
			+ " | high " + Show(datas, () => datas.highScore) + " | coins " + Show(datas, () => datas.nowCoin)
			+ " | lives " + Show(datas, () => datas.lifeCount) + " | left " + Show(gc, () => gc.howmanyLeft)
			+ " | paused " + (pauseMenu.pauseFlag ? "yes" : "no") + " | dead " + Show(me, () => me.deadFlag ? "yes" : "no"));
	}

	static T Find<T>(string tag) where T : Component
	{
		var go = GameObject.FindWithTag(tag);
		// Unity's bool conversion on the object also treats a destroyed object as missing.
		return go ? go.GetComponent<T>() : null;
	}

	static string Show(Component owner, Func<object> value)
	{
		// The lambda runs only when its owner exists, so a missing component prints "-" instead of
		// being read.
		return owner ? value().ToString() : "-";
	}
}
