using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on a fresh engine with the host's scenes; a test fails on any exception a script throws.</summary>
public abstract class GameTest : IDisposable {
	protected static readonly Vector2 Right = new Vector2(1500, 500), Left = new Vector2(100, 500);

	protected GameTest() { Restart(); }

	/// <summary>A new start of the program: a fresh engine with the host's scenes and nothing saved.</summary>
	protected static void Restart() {
		Engine.Reset();
		Engine.Output = null;
		Scenes.Register();
	}

	public void Dispose() { Assert.Empty(Engine.Errors); }

	protected static void Wait(float seconds) { Engine.Run(seconds); }

	/// <summary>Runs frames until the condition holds, for at most the given seconds.</summary>
	protected static bool WaitFor(Func<bool> condition, float seconds = 10) {
		for (int i = 0; i < seconds * 60 && !condition(); i++) Engine.Step();
		return condition();
	}
	protected static GameObject Obj(string name) { return Engine.Find(name); }
	protected static T Get<T>(string name) { return Obj(name).GetComponent<T>(); }
	protected static GameObject Player { get { return GameObject.FindWithTag("Player"); } }
	protected static int Logged(string text) { return Engine.Logs.Count(l => l.Contains(text)); }
	protected static bool OnScreen(float v) { return Math.Abs(v) < 10; }
	protected static float X(string menu) { return Get<RectTransform>(menu).anchoredPosition.x; }
	protected static float Y(string menu) { return Get<RectTransform>(menu).anchoredPosition.y; }

	protected static void Click(string button) {
		Get<Button>(button).Click();
		Wait(0.5f);
	}

	protected static void Menu() {
		Engine.LoadScene("MainMenu");
		Wait(0.5f);
	}

	/// <summary>Plays Reactor from the main menu, holding the right half from before it loads when asked.</summary>
	protected static void PlayReactor(bool hold = true) {
		Menu();
		Click("BtnPlay");
		Click("BtnStandard");
		if (hold) Input.Press(Right);
		Click("BtnPlayLevel");
	}

	protected static void Tap(Vector2 at) {
		Input.Press(at, true);
		Wait(0.05f);
	}
}
