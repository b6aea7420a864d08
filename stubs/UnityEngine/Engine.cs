// Stand-in for the game engine's player loop and scene loading, plus the host's side of it (class Engine):
// the start program and the tests register scenes, run frames and read what the game drew or logged.
// It is not the engine: a plain replacement that runs the scripts here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame advances Time.time by this amount times timeScale, a fixed 1/30 s, whereas
		/// Unity measures the real frame time.
		/// </summary>
		public const float FrameTime = 1f / 30f;

		public static readonly List<string> GuiTexts = new List<string>();
		public static readonly List<Rect> GuiRects = new List<Rect>();
		public static readonly List<string> Errors = new List<string>();
		public static Vector2? Click;
		public static Action<string> Output = Console.WriteLine;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static List<MonoBehaviour> held;
		internal static int loadedLevel, pendingLevel = -1, frameCount;

		internal class Pending
		{
			public readonly MonoBehaviour owner; public readonly string method; public readonly float at;
			public Pending(MonoBehaviour owner, string method, float at) { this.owner = owner; this.method = method; this.at = at; }
		}

		public static void Reset()
		{
			foreach (var go in objects.ToArray()) DestroyNow(go);
			invokes.Clear(); coroutines.Clear(); destroys.Clear(); scenes.Clear();
			GuiTexts.Clear(); GuiRects.Clear(); Errors.Clear(); Click = null;
			loadedLevel = 0; pendingLevel = -1; frameCount = 0;
			Time.timeScale = 1; Time.time = 0; Time.realtimeSinceStartup = 0; Time.deltaTime = FrameTime;
			AudioListener.volume = 1; AudioListener.pause = false;
			Screen.width = 1136; Screen.height = 640;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Resources.assets.Clear();
			Input.Clear();
			Physics.touching.Clear();
		}

		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }

		public static void LoadScene(int index)
		{
			foreach (var go in objects.ToArray()) DestroyNow(go);
			invokes.Clear(); coroutines.Clear(); destroys.Clear(); Physics.touching.Clear();
			loadedLevel = index; pendingLevel = -1;
			BuildScene(scenes[index].Value);
		}

		// Runs a builder as a scene load does: every Awake waits until the builder returns.
		public static void BuildScene(Action build)
		{
			held = new List<MonoBehaviour>();
			try { build(); }
			finally
			{
				var woken = held; held = null;
				foreach (var b in woken)
					if (!b.destroyed && !b.awoken && b.gameObject.activeInHierarchy) Awake(b);
			}
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Frame();
		}

		public static void Frame()
		{
			float dt = FrameTime * Time.timeScale;
			Time.deltaTime = dt;
			Input.BeginFrame();
			foreach (var b in behaviours.ToArray()) if (Live(b) && !b.started) Start(b);
			if (dt > 0)
			{
				// No fixed step while time is stopped: no FixedUpdate, no physics, no triggers.
				foreach (var b in behaviours.ToArray()) if (Live(b)) Call(b, "FixedUpdate", null);
				// One physics step and one FixedUpdate pass run per frame, each as long as the
				// frame; Unity runs them on a fixed timestep, zero or more times per frame.
				Physics.Step(dt);
			}
			foreach (var b in behaviours.ToArray())
				if (Live(b))
				{
					if (!b.started) Start(b);
					Call(b, "Update", null);
				}
			foreach (var p in invokes.ToArray())
				if (p.at <= Time.time && invokes.Remove(p) && !p.owner.destroyed) Call(p.owner, p.method, null);
			foreach (var co in coroutines.ToArray())
				if (!co.done && co.resumeAt <= Time.time && co.frame < frameCount) Step(co);
			coroutines.RemoveAll(co => co.done);
			GuiTexts.Clear();
			GuiRects.Clear();
			foreach (var b in behaviours.ToArray()) if (Live(b)) Call(b, "OnGUI", null);
			foreach (var d in destroys.ToArray())
				if (d.Value <= Time.time && destroys.Remove(d)) DestroyNow(d.Key);
			if (pendingLevel >= 0) LoadScene(pendingLevel);
			Time.time += dt;
			Time.realtimeSinceStartup += FrameTime;
			Click = null;
			Input.EndFrame();
			frameCount++;
		}

		public static void Quit()
		{
			foreach (var b in behaviours.ToArray()) Call(b, "OnApplicationQuit", null);
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

		static void Awake(MonoBehaviour b) { b.awoken = true; Call(b, "Awake", null); }

		static void Start(MonoBehaviour b) { b.started = true; Call(b, "Start", null); }

		internal static void Added(Component c)
		{
			var b = c as MonoBehaviour;
			if (b == null) return;
			foreach (var f in SerializedFields(b.GetType()))
				if (f.GetValue(b) == null)
				{
					if (f.FieldType == typeof(GUIStyle)) f.SetValue(b, new GUIStyle());
					else if (f.FieldType == typeof(string)) f.SetValue(b, "");
					else if (f.FieldType.IsArray) f.SetValue(b, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				}
			behaviours.Add(b);
			if (held != null) held.Add(b);
			else if (b.gameObject.activeInHierarchy) Awake(b);
		}

		internal static void WakeTree(GameObject go)
		{
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour b && !b.awoken && !b.destroyed)
				{
					if (held != null) { if (!held.Contains(b)) held.Add(b); }
					else if (go.activeInHierarchy) Awake(b);
				}
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf) WakeTree(child.gameObject);
		}

		// Calls a message on one script: true when the script has a method of that name.
		internal static bool Call(MonoBehaviour b, string name, object value)
		{
			var m = Method(b.GetType(), name);
			if (m == null) return false;
			try
			{
				var ps = m.GetParameters();
				object result = m.Invoke(b, ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
				if (result is IEnumerator routine) b.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (ArgumentException e) { LogException(e); }
			return true;
		}

		static MethodInfo Method(Type type, string name)
		{
			if (!methods.TryGetValue(type, out var table)) methods[type] = table = new Dictionary<string, MethodInfo>();
			if (table.TryGetValue(name, out var found)) return found;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return table[name] = found;
		}

		internal static void LogException(Exception e)
		{
			string text = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
			Errors.Add(text);
			Output(text);
		}

		internal static void Step(Coroutine co)
		{
			if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return; }
			}
			catch (Exception e) { co.done = true; LogException(e); return; }
			co.frame = frameCount;
			// Only WaitForSeconds waits on Time.time; any other yield, WaitForEndOfFrame included,
			// resumes on the next frame, whereas Unity resumes WaitForEndOfFrame at the end of the
			// same frame.
			co.resumeAt = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time;
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (obj) destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				go.transform.SetParent(null, false);
				go.destroyed = true;
				foreach (var c in go.components) { c.destroyed = true; if (c is MonoBehaviour b) behaviours.Remove(b); }
				objects.Remove(go);
			}
			else if (obj is Component c && !(c is Transform))
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour b) behaviours.Remove(b);
			}
		}

		// Instantiate: clones the whole hierarchy and copies the scripts' serialized fields.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			var root = CloneTree(source, null, map, pairs);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position ?? source.transform.position;
			root.transform.localRotation = rotation ?? source.transform.rotation;
			foreach (var p in pairs)
				for (var t = p.Key.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsNotSerialized && (t.Namespace == "UnityEngine" || f.IsPublic || f.IsDefined(typeof(SerializeField))))
							f.SetValue(p.Value, CopyValue(f.GetValue(p.Key), map));
			if (root.activeSelf) WakeTree(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var copy = new GameObject(source.name) { tag = source.tag };
			if (!source.activeSelf) copy.SetActive(false);
			copy.transform.SetParent(parent, false);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (var c in source.components.Skip(1))
			{
				var made = (Component)Activator.CreateInstance(c.GetType());
				made.owner = copy;
				copy.components.Add(made);
				if (made is MonoBehaviour b) behaviours.Add(b);
				map[c] = made;
				pairs.Add(new KeyValuePair<Component, Component>(c, made));
			}
			foreach (Transform child in source.transform) CloneTree(child.gameObject, copy.transform, map, pairs);
			return copy;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			if (value is Array a)
			{
				var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (value is GUIStyle s) return s.Clone();
			if (value is Material m) return m.Clone();
			return value;
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (var t = type; t != null && t.Namespace != "UnityEngine"; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))) yield return f;
		}
	}
}
