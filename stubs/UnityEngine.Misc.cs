// Stand-in for assorted Unity engine services and state-only components (UnityEngine).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class Debug
	{
		static string Str(object m) => m == null ? "Null" : m.ToString();
		public static void Log(object message) => Console.Out.WriteLine(Str(message));
		public static void Log(object message, Object context) => Console.Out.WriteLine(Str(message));
		public static void LogFormat(string format, params object[] args) => Console.Out.WriteLine(string.Format(format, args));
		public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + Str(message));
		public static void LogError(object message) => Console.Out.WriteLine("Error: " + Str(message));
		public static void LogException(Exception e) => Console.Out.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> store = new Dictionary<string, object>();
		static string path;
		public static string FilePath
		{
			get => path;
			set
			{
				path = value;
				if (path == null || !File.Exists(path)) return;
				store.Clear();
				foreach (var line in File.ReadAllLines(path))
				{
					var p = line.Split('\t');
					if (p.Length < 3) continue;
					string k = Regex.Unescape(p[0]), v = Regex.Unescape(p[2]);
					if (p[1] == "i" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) store[k] = i;
					else if (p[1] == "f" && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) store[k] = f;
					else if (p[1] == "s") store[k] = v;
				}
			}
		}
		static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static void Set(string key, object v) { store[key] = v; Save(); }
		public static void Save()
		{
			if (path == null) return;
			File.WriteAllLines(path, store.OrderBy(e => e.Key, StringComparer.Ordinal).Select(e => Esc(e.Key) + "\t" +
				(e.Value is int i ? "i\t" + i.ToString(CultureInfo.InvariantCulture)
				: e.Value is float f ? "f\t" + f.ToString("R", CultureInfo.InvariantCulture) : "s\t" + Esc((string)e.Value))));
		}
		public static int GetInt(string key, int defaultValue = 0) => store.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => store.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => store.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static bool HasKey(string key) => store.ContainsKey(key);
		public static void DeleteKey(string key) { store.Remove(key); Save(); }
		public static void DeleteAll() { store.Clear(); Save(); }
	}

	public static class RenderSettings
	{
		public static Color ambientSkyColor, ambientEquatorColor, ambientGroundColor, ambientLight;
		public static float ambientIntensity = 1;
	}

	public class Light : Behaviour { public float intensity = 1; public Color color = Color.white; public float range = 10; }
	public class AudioClip : Object { public float length; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute, loop, playOnAwake = true;
		public float volume = 1;
		public AudioClip lastOneShot;
		public int oneShots;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; oneShots++; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; oneShots++; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true;
		public float mass = 1;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);
	}

	public class CanvasGroup : Behaviour { public float alpha = 1; public bool interactable = true, blocksRaycasts = true; }

	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; }
	}

	public class Renderer : Component { public Material material, sharedMaterial; public bool enabled = true; }
	public class MeshRenderer : Renderer { }
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Sprite : Object { }

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
}
