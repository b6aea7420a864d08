// Stand-in for the rest of the game engine that the scripts touch: time, logging, saved preferences, the
// application and its scenes, resources, and records of rendering and sound (nothing is drawn or heard).
// It is not the engine: a plain replacement with only the members the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; } = Engine.FrameTime;
		public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
		public static float timeScale { get; set; } = 1;
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Output(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message)
		{
			// A null message throws a NullReferenceException in this stub, where Unity logs it as
			// "Null".
			Engine.Errors.Add(message.ToString());
			Engine.Output("ERROR: " + message);
		}
	}

	// Kept in memory; loaded from PlayerPrefs.txt in the working folder, written back by Save.
	public static class PlayerPrefs
	{
		const string File = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
					values = System.IO.File.Exists(File)
						? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => int.Parse(p[1]))
						: new Dictionary<string, int>();
				return values;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void Save() { System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "=" + p.Value)); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static int targetFrameRate;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static void LoadLevel(string name) { Engine.pendingLevel = Engine.SceneIndex(name); }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static void Add(string path, Object asset) { assets[path] = asset; }
		public static Object Load(string path) { return assets.TryGetValue(path, out var a) ? a : null; }
	}

	public class Material
	{
		public Color color = Color.white;
		internal Material Clone() { return new Material { color = color }; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary>
		/// A plain field in this stub: reading it gives the assigned Material itself, while Unity's
		/// getter first gives the renderer its own copy of a shared material.
		/// </summary>
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer { }

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool isPlaying { get; private set; }
		[NonSerialized] public List<AudioClip> played = new List<AudioClip>();

		public void Play() { isPlaying = true; played.Add(clip); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { played.Add(clip); }
		/// <summary>
		/// volumeScale is ignored in this stub and the clip is only recorded, where Unity plays it
		/// at the source volume times volumeScale.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { played.Add(clip); }
	}

	public static class AudioListener
	{
		public static float volume = 1;
		public static bool pause;
	}
}
