// Stand-in for the rest of UnityEngine that the scripts touch: time, input held by the host, logging,
// PlayerPrefs in memory, Resources (prefabs and sound clips the host registered), and components that only keep the
// values they are given (Animator, AudioSource, ParticleSystem, Light, Camera, materials, textures).
// Nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static float _deltaTime;
		internal static bool _inFixed;
		public static float timeScale = 1f;
		public static float deltaTime { get { return _inFixed ? Host.fixedStep : _deltaTime; } }
		public static float time { get { return Host.time; } }
	}

	public enum KeyCode { None, A, B, D, F, G, H, N, R, S, W, Z, Tab, Period, LeftControl, F1, F2, F3, F4, F9 }

	// The host holds keys, buttons, axes and mouse buttons down or up between frames;
	// GetKeyDown / GetButtonDown are true only in the frame after the press.
	public static class Input
	{
		static readonly Dictionary<string, int> _held = new Dictionary<string, int>();
		static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();

		internal static void set (string name, bool down) {
			if (down) { if (!_held.ContainsKey(name)) _held[name] = Host.frameCount + 1; }
			else _held.Remove(name);
		}
		internal static void setAxis (string name, float v) { _axes[name] = v; }
		internal static void clear () { _held.Clear(); _axes.Clear(); }
		static bool held (string n) { return _held.ContainsKey(n); }
		static bool down (string n) { int f; return _held.TryGetValue(n, out f) && f == Host.frameCount; }

		public static bool GetKey (KeyCode k) { return held("key:" + k); }
		public static bool GetKeyDown (KeyCode k) { return down("key:" + k); }
		public static bool GetButton (string b) { return held("button:" + b); }
		public static bool GetButtonDown (string b) { return down("button:" + b); }
		public static bool GetMouseButton (int b) { return held("mouse:" + b); }
		public static float GetAxis (string a) { float v; return _axes.TryGetValue(a, out v) ? v : 0f; }
	}

	public static class Debug
	{
		public static void Log (object message) { Host.log.WriteLine(message); }
		public static void LogError (object message) {
			Host.errors.Add(message == null ? "null" : message.ToString());
			Host.log.WriteLine("Error: " + message);
		}
		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which shows the ray in the Scene view.
		/// </summary>
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay (Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> _data = new Dictionary<string, object>();
		public static void SetString (string key, string v) { _data[key] = v; }
		public static void SetFloat (string key, float v) { _data[key] = v; }
		public static void SetInt (string key, int v) { _data[key] = v; }
		public static string GetString (string key, string def) { object v; return _data.TryGetValue(key, out v) && v is string s ? s : def; }
		public static float GetFloat (string key, float def) { object v; return _data.TryGetValue(key, out v) && v is float f ? f : def; }
		public static int GetInt (string key, int def) { object v; return _data.TryGetValue(key, out v) && v is int i ? i : def; }
		public static void DeleteAll () { _data.Clear(); }
	}

	public static class Application
	{
		/// <summary>
		/// Only broadcasts OnApplicationQuit and logs here; a Unity player build would also close
		/// the program.
		/// </summary>
		public static void Quit () {
			Host.broadcast("OnApplicationQuit");
			Host.log.WriteLine("Application.Quit");
		}
		public static void OpenURL (string url) { Host.log.WriteLine("Application.OpenURL " + url); }
	}

	public static class Resources
	{
		public static Object Load (string path) { return Host.loadPrefab(path); }
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		readonly Dictionary<string, object> _params = new Dictionary<string, object>();
		readonly Dictionary<int, float> _weights = new Dictionary<int, float>();
		public void SetInteger (string name, int v) { _params[name] = v; }
		public void SetBool (string name, bool v) { _params[name] = v; }
		public void SetLayerWeight (int layer, float w) { _weights[layer] = w; }
		public int GetInteger (string name) { object v; return _params.TryGetValue(name, out v) ? (int)v : 0; }
		public float GetLayerWeight (int layer) { float w; return _weights.TryGetValue(layer, out w) ? w : 0f; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public AudioClip clip;
		public bool isPlaying;
		/// <summary>
		/// isPlaying stays true here until Stop is called; in Unity it turns false by itself once a
		/// non-looping clip has finished.
		/// </summary>
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public int particleCount;
		public void Play (bool withChildren) { isPlaying = true; }
		/// <summary>
		/// Emit only adds to particleCount here, so the count never falls; in Unity it drops again
		/// as particles reach the end of their lifetime.
		/// </summary>
		public void Emit (int count) { particleCount += count; }
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public float range = 10f;
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public static Camera main {
			get {
				foreach (Camera c in Host.sceneComponents<Camera>()) if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Texture : Object { }

	public class MovieTexture : Texture
	{
		public bool loop;
		public bool isPlaying;
		public void Play () { isPlaying = true; }
		public void Pause () { isPlaying = false; }
		public void Stop () { isPlaying = false; }
	}

	public class TrailRenderer : Component
	{
		public float time = 1f;
	}

	public static class RenderSettings
	{
		public static Color fogColor;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute (string tooltip) { }
		public int order { get; set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene (string sceneName) { Host.requestScene(sceneName); }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
	}
}
