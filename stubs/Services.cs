// Stand-in for the Unity engine's services and holders: Input, Screen, PlayerPrefs, QualitySettings,
// Camera, Renderer, Material, LineRenderer, Light, ParticleSystem, audio and GUI. They keep what scripts
// set so the host and the tests can read it back; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		static readonly List<(Touch touch, bool tap)> fingers = new List<(Touch, bool)>();
		static readonly HashSet<string> keys = new HashSet<string>();
		static readonly HashSet<int> buttons = new HashSet<int>();
		public static Vector3 mousePosition;

		public static int touchCount { get { return fingers.Count; } }
		public static Touch[] touches { get { return fingers.Select(f => f.touch).ToArray(); } }
		public static bool GetKeyDown(string key) { return keys.Contains(key); }
		public static bool GetButtonDown(string button) { return keys.Contains(button == "Cancel" ? "escape" : button); }
		public static bool GetMouseButtonDown(int button) { return buttons.Contains(button); }

		/// <summary>Host input: a finger held at the point until Release; a tap is lifted the next frame.</summary>
		public static void Press(Vector2 position, bool tap = false) {
			fingers.Add((new Touch { position = position, phase = TouchPhase.Began }, tap));
		}
		public static void Release() { for (int i = 0; i < fingers.Count; i++) fingers[i] = (End(fingers[i].touch), false); }
		public static void PressKey(string key) { keys.Add(key); }
		public static void ClickMouse(int button, Vector2 position) { buttons.Add(button); mousePosition = position; }

		static Touch End(Touch t) { t.phase = TouchPhase.Ended; return t; }

		internal static void EndFrame() {
			keys.Clear();
			buttons.Clear();
			fingers.RemoveAll(f => f.touch.phase == TouchPhase.Ended);
			for (int i = 0; i < fingers.Count; i++) {
				Touch t = fingers[i].touch;
				t.phase = fingers[i].tap ? TouchPhase.Ended : TouchPhase.Stationary;
				fingers[i] = (t, false);
			}
		}
		internal static void Reset() { fingers.Clear(); keys.Clear(); buttons.Clear(); mousePosition = Vector3.zero; }
	}

	public static class Screen {
		/// <summary>
		/// These are plain fields fixed at 1920 by 1080 that any code may assign, unlike Unity,
		/// where Screen.width and Screen.height are read-only and follow the real display.
		/// </summary>
		public static int width = 1920, height = 1080;
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		/// <summary>Host entry: keeps the values in a file, read now and written on each change.</summary>
		public static void UseFile(string path) {
			file = path;
			values.Clear();
			if (!File.Exists(path)) return;
			foreach (string[] p in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 3))
				values[p[1]] = p[0] == "int" ? int.Parse(p[2], CultureInfo.InvariantCulture) : (object)float.Parse(p[2], CultureInfo.InvariantCulture);
		}

		public static IEnumerable<KeyValuePair<string, object>> All { get { return values.OrderBy(v => v.Key, StringComparer.Ordinal); } }

		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; Save(); }
		public static void SetFloat(string key, float value) { values[key] = value; Save(); }
		public static void DeleteAll() { values.Clear(); Save(); }

		static void Save() {
			if (file == null) return;
			File.WriteAllLines(file, All.Select(v => (v.Value is int ? "int" : "float") + "\t" + v.Key + "\t" + Convert.ToString(v.Value, CultureInfo.InvariantCulture)));
		}
		internal static void Reset() { values.Clear(); file = null; }
	}

	public static class QualitySettings {
		static int level = 2;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = index; }
		internal static void Reset() { level = 2; }
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public static Camera main {
			get { return Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float unit = orthographicSize / (Screen.height / 2f);
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}
	}

	public class Material {
		public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>(), offsets = new Dictionary<string, Vector2>();
		public Material() { }
		public Material(Material m) {
			colors = new Dictionary<string, Color>(m.colors); floats = new Dictionary<string, float>(m.floats);
			scales = new Dictionary<string, Vector2>(m.scales); offsets = new Dictionary<string, Vector2>(m.offsets);
		}
		public void SetColor(string name, Color c) { colors[name] = c; }
		public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : default(Color); }
		public void SetFloat(string name, float f) { floats[name] = f; }
		public void SetTextureScale(string name, Vector2 v) { scales[name] = v; }
		public void SetTextureOffset(string name, Vector2 v) { offsets[name] = v; }
	}

	public class Renderer : Behaviour {
		public Material material = new Material();
	}

	public class LineRenderer : Renderer {
		public List<Vector3> positions = new List<Vector3>();
		public Color startColor, endColor;
		public float startWidth, endWidth;
		public void SetVertexCount(int count) {
			while (positions.Count < count) positions.Add(Vector3.zero);
			if (positions.Count > count) positions.RemoveRange(count, positions.Count - count);
		}
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class Light : Behaviour { }

	public class ParticleSystem : Component {
		public int emitted;
		/// <summary>
		/// Emit here only adds the count to emitted and creates no particles, unlike Unity, where
		/// Emit spawns that many particles.
		/// </summary>
		public void Emit(int count) { emitted += count; }
	}

	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float volume = 1, time;
		public bool isPlaying;
		/// <summary>
		/// Play only sets isPlaying to whether a clip is set, and nothing ever clears it, unlike
		/// Unity, where isPlaying turns false once a non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
	}

	public class GUIStyleState {
		public Color textColor;
	}

	public class GUIStyle {
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI {
		/// <summary>The labels drawn by OnGUI in the last frame.</summary>
		public static readonly List<(Rect rect, string text)> labels = new List<(Rect, string)>();
		/// <summary>
		/// The style is ignored and the label is only recorded, unlike Unity, which draws the text
		/// with that style.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { labels.Add((position, text)); }
	}
}
