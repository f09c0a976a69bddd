// Stand-in for assorted Unity engine services and state-only components (UnityEngine).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	/// <summary>
	/// Messages go to standard output with a text prefix in this stub, unlike Unity, which writes
	/// them to its console and log file.
	/// </summary>
	public static class Debug
	{
		static string Str(object m) => m == null ? "Null" : m.ToString();
		public static void Log(object message) => Console.Out.WriteLine(Str(message));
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
		/// <summary>
		/// Every set writes the file at once in this stub, whereas Unity keeps changes in memory
		/// until Save or application quit.
		/// </summary>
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
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void DeleteAll() { store.Clear(); Save(); }
	}

	public static class RenderSettings
	{
		public static Color ambientSkyColor, ambientEquatorColor, ambientGroundColor;
		public static float ambientIntensity = 1;
	}

	public class Light : Behaviour { public float intensity = 1; }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public bool mute;
		public AudioClip lastOneShot;
		public int oneShots;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; oneShots++; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
	}

	public class Camera : Behaviour { }

	public class CanvasGroup : Behaviour { public float alpha = 1; }

	public class Material : Object { }

	public class Renderer : Component { public Material material; }
	public class MeshRenderer : Renderer { }
	public class Sprite : Object { }

	public class ParticleSystem : Component { }

	/// <summary>
	/// The tooltip text is dropped in this stub, unlike Unity, which keeps it in the attribute's
	/// tooltip field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}
