// The start: loads MainMenu (or the scene named as the argument; --release for a release build), then plays the game from typed
// commands, one a line. Frames of 1/60 s run only during `wait`.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public static class Program {
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	public static void Main(string[] args) {
		Engine.Output = line => Console.WriteLine("[" + Time.time.ToString("F2", Inv) + "] " + line);
		PlayerPrefs.UseFile(Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt"));
		// --release plays it as a release build would: Debug.isDebugBuild is false.
		Engine.IsDebugBuild = !args.Contains("--release");
		Scenes.Register();
		Engine.LoadScene(args.FirstOrDefault(a => a != "--release") ?? "MainMenu");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			if (w[0] == "quit") break;
			try { Command(w); } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException) {
				Console.WriteLine("? " + line);
			}
		}
	}

	static float F(string s) { return float.Parse(s, Inv); }

	static GameObject Obj(string name) {
		GameObject go = Engine.Find(name);
		if (go == null) Console.WriteLine("no object " + name);
		return go;
	}

	static void Command(string[] w) {
		switch (w[0]) {
			case "wait": Engine.Run(F(w[1])); break;
			case "click": Obj(w[1]).GetComponent<Button>().Click(); break;
			case "slide": Obj(w[1]).GetComponent<Slider>().value = F(w[2]); break;
			case "swipe": Obj(w[1]).GetComponent<HorizontalScrollSnap>().GoToScreen(int.Parse(w[2])); break;
			case "drag": Obj(w[1]).GetComponent<ScrollRect>().Drag(F(w[2])); break;
			case "touch": Input.Press(new Vector2(F(w[1]), F(w[2]))); break;
			case "tap": Input.Press(new Vector2(F(w[1]), F(w[2])), true); break;
			case "release": Input.Release(); break;
			case "key": Input.PressKey(w[1]); break;
			case "mouse": Input.ClickMouse(int.Parse(w[1]), new Vector2(F(w[2]), F(w[3]))); break;
			case "set": Set(Obj(w[1]), w[2], w[3], string.Join(" ", w.Skip(4))); break;
			case "show": Show(Obj(w[1])); break;
			case "gui": foreach (var l in GUI.labels) Console.WriteLine("label at " + l.rect.x + "," + l.rect.y + ": " + l.text); break;
			case "prefs": foreach (var p in PlayerPrefs.All) Console.WriteLine(p.Key + " = " + Convert.ToString(p.Value, Inv)); break;
			case "scene": Console.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " (" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex + ")"); break;
			default: Console.WriteLine("? " + string.Join(" ", w)); break;
		}
	}

	static void Set(GameObject go, string component, string field, string value) {
		Component c = go.GetComponents<Component>().First(x => x.GetType().Name == component);
		FieldInfo f = c.GetType().GetField(field);
		object v = f.FieldType == typeof(bool) ? bool.Parse(value) : f.FieldType == typeof(int) ? int.Parse(value)
			: f.FieldType == typeof(float) ? F(value) : (object)value;
		f.SetValue(c, v);
	}

	static void Show(GameObject go) {
		if (go == null) return;
		Console.WriteLine(go.name + (go.activeInHierarchy ? " active" : " inactive") + " at " + go.transform.position + (go.transform is RectTransform r ? " anchored " + r.anchoredPosition : ""));
		if (go.transform.childCount > 0)
			Console.WriteLine("  children: " + string.Join(", ", go.transform.Cast<Transform>().Select(t => t.gameObject.name + " at " + t.position)));
		foreach (Component c in go.GetComponents<Component>().Where(x => !(x is Transform))) {
			var parts = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.DeclaringType != typeof(UnityEngine.Object))
				.Select(f => f.Name + "=" + Describe(f.GetValue(c)))
				.Concat(c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.DeclaringType == c.GetType() && p.GetIndexParameters().Length == 0)
				.Select(p => p.Name + "=" + Describe(p.GetValue(c))));
			if (c is Behaviour b) parts = parts.Prepend("enabled=" + b.enabled);
			Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", parts));
		}
	}

	static string Describe(object v) {
		if (v is UnityEngine.Object o) return !o ? "null" : o is Component c ? c.gameObject.name : o.name;
		if (v is Material m) return string.Join(" ", m.colors.Select(x => x.Key + "=" + x.Value).Concat(m.offsets.Select(x => x.Key + " offset " + x.Value)).Concat(m.scales.Select(x => x.Key + " scale " + x.Value)));
		if (v is UnityEngine.Events.UnityEvent || (v != null && v.GetType().Name.StartsWith("UnityEvent"))) return "(handler)";
		if (v is Array a) return "[" + string.Join(", ", a.Cast<object>().Select(Describe)) + "]";
		if (v is System.Collections.IList l) return l.Count + " items";
		if (v is float f) return f.ToString("0.###", Inv);
		return v == null ? "null" : Convert.ToString(v, Inv);
	}
}
