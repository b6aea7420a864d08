// Stand-in for the game engine's Input, fed by the host (the start program or a test) before each frame:
// held keys, one-frame presses and touches.
// It is not the engine: a plain replacement with only the members the scripts call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { Return }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), wasHeld = new HashSet<string>(), pressed = new HashSet<string>();
		static readonly Dictionary<int, Vector2> fingers = new Dictionary<int, Vector2>();
		static readonly HashSet<int> lifted = new HashSet<int>();
		static Touch[] current = new Touch[0];

		// Host side.
		public static void Hold(string key) { held.Add(key); }
		public static void Release(string key) { held.Remove(key); }
		public static void Press(string key) { pressed.Add(key); }
		public static void TouchDown(int finger, Vector2 position) { fingers[finger] = position; lifted.Remove(finger); }
		public static void TouchUp(int finger) { lifted.Add(finger); }
		public static void Clear()
		{
			held.Clear(); wasHeld.Clear(); pressed.Clear(); fingers.Clear(); lifted.Clear();
			current = new Touch[0];
		}

		internal static void BeginFrame()
		{
			var last = current.ToDictionary(t => t.fingerId);
			var touches = new List<Touch>();
			foreach (var f in fingers.OrderBy(f => f.Key))
			{
				bool known = last.TryGetValue(f.Key, out var before) && before.phase != TouchPhase.Ended;
				var delta = known ? f.Value - before.position : Vector2.zero;
				var phase = !known ? TouchPhase.Began : lifted.Contains(f.Key) ? TouchPhase.Ended
					: delta.x != 0 || delta.y != 0 ? TouchPhase.Moved : TouchPhase.Stationary;
				touches.Add(new Touch { fingerId = f.Key, position = f.Value, deltaPosition = delta, phase = phase });
			}
			foreach (var t in touches) if (t.phase == TouchPhase.Ended) { fingers.Remove(t.fingerId); lifted.Remove(t.fingerId); }
			current = touches.ToArray();
		}

		internal static void EndFrame()
		{
			wasHeld.Clear();
			wasHeld.UnionWith(held);
			pressed.Clear();
		}

		public static float GetAxisRaw(string axisName)
		{
			if (axisName == "Horizontal") return (held.Contains("Right") ? 1 : 0) - (held.Contains("Left") ? 1 : 0);
			if (axisName == "Vertical") return (held.Contains("Up") ? 1 : 0) - (held.Contains("Down") ? 1 : 0);
			// An axis name other than these two gives 0 in this stub, unlike Unity, which throws
			// an ArgumentException for an axis that is not set up.
			return 0;
		}

		/// <summary>
		/// Button names are not checked in this stub: an unknown name gives false here and in
		/// GetButtonDown, where Unity throws an ArgumentException for a button that is not set up.
		/// </summary>
		public static bool GetButton(string buttonName) { return held.Contains(buttonName) || pressed.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return pressed.Contains(buttonName) || held.Contains(buttonName) && !wasHeld.Contains(buttonName); }
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key.ToString()) || held.Contains(key.ToString()) && !wasHeld.Contains(key.ToString()); }

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }
	}
}
