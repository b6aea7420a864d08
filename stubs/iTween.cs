// Stand-in for the tween library the scripts call (class iTween). This is a stand-in written from
// the project's own calls: each tween is an iTween component on its target that eases a few numbers
// (position, angles, scale, colours, a float or the fade overlay's alpha) over time.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Imitates the tween library with one component per tween, which eases stored numbers each frame
/// and writes them back to a transform, colour, fade overlay or sound.
/// </summary>
[System.Serializable]
public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only these five easing names are recognised here, while iTween offers many more; any other
	/// name falls back to the default ease.
	/// </summary>
	public enum EaseType { linear, easeInOutCubic, easeInOutBack, easeInElastic, easeInOutCirc }
	public enum LoopType { loop, pingPong }

	private enum Kind { Move, Rotate, Scale, Color, Value, PunchScale, PunchRotation, ShakeRotation, Stab, Fade }

	private const string FadeName = "CameraFadeOverlay";
	private const float Eps = 0.0001f;

	// Every tween made and not yet finished, for Stop().
	private static readonly List<iTween> live = new List<iTween>();

	// All private, so a copy made by Instantiate carries none of it (and removes itself).
	private Hashtable args;
	private Kind kind;
	private string mode; // "to", "by" or "from"
	private float[] from, to, cur; // for Punch/Shake: from = rest pose, to = swing amount
	private Func<float, float> ease;
	private LoopType? loop;
	private float delay, time, waited, run;
	private bool local, ignoreTimeScale, started, finished;
	private string onUpdate, onComplete;

	// ---- public calls ----

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		// With an odd number of arguments, this stub silently drops the last key. iTween instead
		// logs an error and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i].ToString()] = args[i + 1];
		return h;
	}

	/// <summary>
	/// This does nothing in this stub, whereas iTween's own Init starts a zero-length move on the
	/// target.
	/// </summary>
	public static void Init(GameObject target) { }

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, "to", args); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.Move, "by", args); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, Kind.Move, "from", args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, "to", args); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, "by", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, "to", args); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, Kind.Scale, "from", args); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, Kind.Color, "to", args); }
	public static void ColorFrom(GameObject target, Hashtable args) { Launch(target, Kind.Color, "from", args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, "to", args); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, Kind.PunchScale, "to", args); }
	public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, Kind.PunchRotation, "to", args); }
	public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, Kind.ShakeRotation, "to", args); }

	public static void MoveUpdate(GameObject target, Hashtable args) { Step(target, Kind.Move, args); }
	public static void RotateUpdate(GameObject target, Hashtable args) { Step(target, Kind.Rotate, args); }
	public static void ScaleUpdate(GameObject target, Hashtable args) { Step(target, Kind.Scale, args); }

	// Plays the clip once on the target's AudioSource, at once or after "delay".
	public static void Stab(GameObject target, Hashtable args)
	{
		Hashtable h = Norm(args);
		if (F(h, "delay", 0) > 0) Launch(target, Kind.Stab, "to", h);
		else PlayClip(target, h);
	}

	public static void Stop()
	{
		foreach (iTween tw in live.ToArray())
			if (tw != null) tw.Kill();
		live.Clear();
	}

	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (Component c in target.GetComponents(typeof(iTween))) ((iTween)c).Kill();
	}

	// The one full-screen overlay the fades act on: black, alpha 0 until faded.
	public static GameObject CameraFadeAdd()
	{
		GameObject overlay = GameObject.Find(FadeName);
		if (overlay != null) return overlay;
		overlay = new GameObject(FadeName);
		GUITexture tex = overlay.AddComponent<GUITexture>();
		tex.color = new Color(0, 0, 0, 0);
		tex.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		return overlay;
	}

	public static void CameraFadeTo(Hashtable args)
	{
		Launch(CameraFadeAdd(), Kind.Fade, "to", args);
	}

	// ---- the tween ----

	private static void Launch(GameObject target, Kind kind, string mode, Hashtable args)
	{
		if (target == null) return;
		Hashtable h = Norm(args);
		iTween tw = target.AddComponent<iTween>();
		tw.args = h;
		tw.kind = kind;
		tw.mode = mode;
		tw.delay = F(h, "delay", 0);
		tw.time = F(h, "time", 1);
		// With no easetype given, this stub uses a cubic ease-out, while iTween defaults to
		// easeOutExpo.
		tw.ease = Ease(h["easetype"]);
		tw.loop = Loop(h["looptype"]);
		tw.local = B(h, "islocal");
		tw.ignoreTimeScale = B(h, "ignoretimescale");
		tw.onUpdate = h["onupdate"] as string;
		// Only the method names are read here. The oncompletetarget and oncompleteparams keys, and
		// the matching keys for updates, are ignored, so the messages go to the tweened object
		// without the parameters iTween would pass.
		tw.onComplete = h["oncomplete"] as string;
		live.RemoveAll(t => t == null);
		live.Add(tw);
		// A From tween puts the object at its start values at once.
		if (mode == "from") tw.Prepare();
	}

	void Update()
	{
		if (finished) return;
		if (args == null) { finished = true; Destroy(this); return; } // a copy made by Instantiate
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!started)
		{
			waited += dt;
			if (waited + Eps < delay) return;
			Begin();
			if (finished) return;
		}
		run += dt;
		float p = time > 0 ? run / time : 1f;
		bool done = loop == null && p >= 1f - Eps;
		if (done) p = 1f;
		else if (loop == LoopType.loop) p = p % 1f;
		else if (loop == LoopType.pingPong) { p = p % 2f; if (p > 1f) p = 2f - p; }
		Apply(p);
		if (onUpdate != null)
		{
			if (cur.Length == 1) gameObject.SendMessage(onUpdate, cur[0], SendMessageOptions.DontRequireReceiver);
			else gameObject.SendMessage(onUpdate, SendMessageOptions.DontRequireReceiver);
		}
		if (done)
		{
			Kill();
			if (onComplete != null) gameObject.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
		}
	}

	// After the delay: replaces the running tweens of the same kind on this object, then starts.
	private void Begin()
	{
		started = true;
		float[] rest = null;
		foreach (Component c in GetComponents(typeof(iTween)))
		{
			iTween other = (iTween)c;
			if (other == this || other.kind != kind || !other.started || other.finished) continue;
			rest = other.from;
			other.Kill();
		}
		if (kind == Kind.Stab) { PlayClip(gameObject, args); Kill(); return; }
		if (mode != "from") Prepare();
		// A swing that replaces another settles where the other one would have.
		if (rest != null && IsSwing(kind)) from = rest;
	}

	private void Kill()
	{
		finished = true;
		live.Remove(this);
		Destroy(this);
	}

	// Works out the start and end values; missing axes keep their value.
	private void Prepare()
	{
		from = Read(kind, local, transform);
		cur = (float[])from.Clone();
		to = (float[])from.Clone();
		float[] given = Given(kind, args, from.Length);
		if (kind == Kind.Value) { from[0] = F(args, "from", 0); to[0] = F(args, "to", 0); }
		else if (kind == Kind.Fade) to[0] = F(args, "amount", 0);
		else if (IsSwing(kind))
		{
			for (int i = 0; i < to.Length; i++) to[i] = Given0(given, i);
		}
		else if (mode == "by")
		{
			Vector3 by = new Vector3(Given0(given, 0), Given0(given, 1), Given0(given, 2));
			if (kind == Kind.Rotate) by = by * 360f; // whole turns
			else if (kind == Kind.Move && !IsWorld(args["space"])) by = (local ? transform.localRotation : transform.rotation) * by;
			to = new float[] { from[0] + by.x, from[1] + by.y, from[2] + by.z };
		}
		else
		{
			float[] given2 = (float[])from.Clone();
			for (int i = 0; i < given.Length; i++)
			{
				if (float.IsNaN(given[i])) continue;
				given2[i] = kind == Kind.Rotate ? from[i] + DeltaAngle(from[i], given[i]) : given[i];
			}
			if (mode == "from") { from = given2; Write(kind, local, transform, from); }
			else to = given2;
		}
		float speed = F(args, "speed", 0);
		if (speed > 0)
		{
			float d = 0;
			for (int i = 0; i < from.Length; i++) d += (to[i] - from[i]) * (to[i] - from[i]);
			time = (float)Math.Sqrt(d) / speed;
		}
	}

	private void Apply(float p)
	{
		bool punch = kind == Kind.PunchScale || kind == Kind.PunchRotation;
		if (IsSwing(kind))
		{
			// Decaying oscillation (punch) or decaying jitter (shake) around the rest pose.
			float decay = 1f - p;
			for (int i = 0; i < cur.Length; i++)
			{
				float wave = punch ? Mathf.Sin(p * Mathf.PI * 6f) : UnityEngine.Random.Range(-1f, 1f);
				cur[i] = from[i] + to[i] * wave * decay;
			}
		}
		else
		{
			float e = ease(p);
			float[] last = (float[])cur.Clone();
			for (int i = 0; i < cur.Length; i++) cur[i] = from[i] + (to[i] - from[i]) * e;
			// A Move By goes by this frame's step, so other motion (a rigidbody, a script's jump) adds to it.
			if (kind == Kind.Move && mode == "by")
			{
				float[] now = Read(kind, local, transform);
				for (int i = 0; i < now.Length; i++) now[i] += cur[i] - last[i];
				Write(kind, local, transform, now);
				return;
			}
		}
		Write(kind, local, transform, cur);
	}

	// *Update: one step of this frame toward the given values, no component.
	private static void Step(GameObject target, Kind kind, Hashtable args)
	{
		if (target == null) return;
		Hashtable h = Norm(args);
		bool isLocal = B(h, "islocal");
		float[] now = Read(kind, isLocal, target.transform);
		float[] given = Given(kind, h, now.Length);
		bool any = false;
		foreach (float g in given) any |= !float.IsNaN(g);
		if (!any) return;
		float t = F(h, "time", 1);
		float dt = B(h, "ignoretimescale") ? Time.unscaledDeltaTime : Time.deltaTime;
		float f = t > 0 ? Mathf.Clamp(dt / t, 0f, 1f) : 1f;
		for (int i = 0; i < now.Length; i++)
		{
			if (float.IsNaN(given[i])) continue;
			float d = kind == Kind.Rotate ? DeltaAngle(now[i], given[i]) : given[i] - now[i];
			now[i] += d * f;
		}
		Write(kind, isLocal, target.transform, now);
	}

	// ---- reading and writing what a kind acts on ----

	private static float[] Read(Kind kind, bool isLocal, Transform t)
	{
		switch (kind)
		{
			case Kind.Move: return V(isLocal ? t.localPosition : t.position);
			case Kind.Rotate: return V(isLocal ? t.localEulerAngles : t.eulerAngles);
			case Kind.Scale: case Kind.PunchScale: return V(t.localScale);
			case Kind.PunchRotation: case Kind.ShakeRotation: return V(t.localEulerAngles);
			case Kind.Fade: return new float[] { t.GetComponent<GUITexture>().color.a };
			case Kind.Color:
				Component[] rs = t.gameObject.GetComponentsInChildren(typeof(Renderer));
				float[] v = new float[rs.Length * 4];
				for (int i = 0; i < rs.Length; i++)
				{
					Color c = ((Renderer)rs[i]).material.color;
					v[i * 4] = c.r; v[i * 4 + 1] = c.g; v[i * 4 + 2] = c.b; v[i * 4 + 3] = c.a;
				}
				return v;
			default: return new float[1]; // Value: the float lives in the tween only
		}
	}

	private static void Write(Kind kind, bool isLocal, Transform t, float[] v)
	{
		switch (kind)
		{
			case Kind.Move:
				if (isLocal) t.localPosition = V(v); else t.position = V(v);
				break;
			case Kind.Rotate:
				if (isLocal) t.localEulerAngles = V(v); else t.eulerAngles = V(v);
				break;
			case Kind.Scale: case Kind.PunchScale: t.localScale = V(v); break;
			case Kind.PunchRotation: case Kind.ShakeRotation: t.localEulerAngles = V(v); break;
			case Kind.Fade:
				GUITexture tex = t.GetComponent<GUITexture>();
				Color fc = tex.color;
				fc.a = v[0];
				tex.color = fc;
				break;
			case Kind.Color:
				Component[] rs = t.gameObject.GetComponentsInChildren(typeof(Renderer));
				for (int i = 0; i < rs.Length && i * 4 + 3 < v.Length; i++)
					((Renderer)rs[i]).material.color = new Color(v[i * 4], v[i * 4 + 1], v[i * 4 + 2], v[i * 4 + 3]);
				break;
		}
	}

	// The values the keys give, NaN where a key is missing. Colours repeat per renderer.
	private static float[] Given(Kind kind, Hashtable h, int length)
	{
		bool color = kind == Kind.Color;
		string[] keys = color ? new string[] { "r", "g", "b", "a" } : new string[] { "x", "y", "z" };
		float[] g = new float[keys.Length];
		string wholeKey = color ? "color" : kind == Kind.Move ? "position" : kind == Kind.Rotate ? "rotation" : null;
		object whole = wholeKey == null ? null : h[wholeKey];
		for (int i = 0; i < keys.Length; i++) g[i] = float.NaN;
		if (whole is Vector3) { Vector3 w = (Vector3)whole; g[0] = w.x; g[1] = w.y; g[2] = w.z; }
		if (color && whole is Color) { Color w = (Color)whole; g[0] = w.r; g[1] = w.g; g[2] = w.b; g[3] = w.a; }
		for (int i = 0; i < keys.Length; i++) g[i] = F(h, keys[i], g[i]);
		float[] all = new float[length];
		for (int i = 0; i < length; i++) all[i] = g[i % g.Length];
		return all;
	}

	// ---- sound ----

	private static void PlayClip(GameObject target, Hashtable h)
	{
		AudioClip clip = h["audioclip"] as AudioClip;
		if (target == null || clip == null) return;
		AudioSource source = target.GetComponent<AudioSource>();
		if (source == null) source = target.AddComponent<AudioSource>();
		source.pitch = F(h, "pitch", 1);
		source.PlayOneShot(clip, F(h, "volume", 1));
	}

	// ---- keys and values ----

	// A copy whose keys are read case-insensitively (callers also build their own tables).
	private static Hashtable Norm(Hashtable args)
	{
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		if (args != null) foreach (DictionaryEntry e in args) h[e.Key.ToString()] = e.Value;
		return h;
	}

	private static float F(Hashtable h, string key, float fallback)
	{
		return h[key] == null ? fallback : Convert.ToSingle(h[key]);
	}

	private static bool B(Hashtable h, string key)
	{
		return h[key] != null && Convert.ToBoolean(h[key]);
	}

	// An enum value or a string, spaces and case ignored.
	private static string Name(object value)
	{
		return value == null ? "" : value.ToString().Replace(" ", "").ToLowerInvariant();
	}

	private static bool IsWorld(object space)
	{
		return Name(space) == "world";
	}

	private static LoopType? Loop(object value)
	{
		switch (Name(value))
		{
			case "loop": return LoopType.loop;
			case "pingpong": return LoopType.pingPong;
			default: return null;
		}
	}

	private static Func<float, float> Ease(object value)
	{
		const float back = 1.70158f * 1.525f;
		switch (Name(value))
		{
			case "linear": return t => t;
			case "easeinoutcubic": return t => t < 0.5f ? 4f * t * t * t : 1f - Cube(2f - 2f * t) / 2f;
			case "easeinoutback":
				return t => t < 0.5f
					? 2f * t * 2f * t * ((back + 1f) * 2f * t - back) / 2f
					: ((2f * t - 2f) * (2f * t - 2f) * ((back + 1f) * (2f * t - 2f) + back) + 2f) / 2f;
			case "easeinelastic":
				return t => t <= 0f || t >= 1f ? t
					: -(float)Math.Pow(2, 10 * t - 10) * Mathf.Sin((10f * t - 10.75f) * 2f * Mathf.PI / 3f);
			case "easeinoutcirc":
				return t => t < 0.5f
					? (1f - (float)Math.Sqrt(1f - 4f * t * t)) / 2f
					: ((float)Math.Sqrt(1f - (2f - 2f * t) * (2f - 2f * t)) + 1f) / 2f;
			default: return t => 1f - Cube(1f - t); // ease-out
		}
	}

	private static bool IsSwing(Kind kind)
	{
		return kind == Kind.PunchScale || kind == Kind.PunchRotation || kind == Kind.ShakeRotation;
	}

	private static float Cube(float x) { return x * x * x; }

	private static float Given0(float[] given, int i)
	{
		return float.IsNaN(given[i]) ? 0f : given[i];
	}

	// The signed shortest turn from a to b, -180..180.
	private static float DeltaAngle(float a, float b)
	{
		float d = (b - a) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	private static float[] V(Vector3 v) { return new float[] { v.x, v.y, v.z }; }
	private static Vector3 V(float[] v) { return new Vector3(v[0], v[1], v[2]); }
}
