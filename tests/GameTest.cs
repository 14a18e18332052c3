using System;
using System.IO;
using UnityEngine;
using Xunit;
using GameState = GameNavigationController.GameState;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the host's scene from empty PlayerPrefs, plays a player's input and reads what
/// came back: the panels, the scene, PlayerPrefs and the printed lines.
/// </summary>
public abstract class GameTest : IDisposable {
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest() {
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "car-wash-test-prefs.json");
		File.Delete(PlayerPrefs.path);
		Console.SetOut(output);
		Host.Build();
	}

	public void Dispose() { Console.SetOut(console); }

	protected static void Play(params string[] lines) {
		foreach (string line in lines) Host.Execute(line);
	}

	/// <summary>What was printed since the mark.</summary>
	protected string Printed(int mark = 0) { return output.ToString().Substring(mark); }
	protected int Mark { get { return output.ToString().Length; } }

	protected static GameManager Game { get { return GameManager.Instance; } }
	protected static GameState Top { get { return GameNavigationController.Instance.navigationStack.Peek().state; } }
	protected static T Active<T>() where T : MonoBehaviour { return (T)Host.ActiveComponent(typeof(T).Name); }
	protected static bool LockShown(GameObject button) { return button.transform.GetChild(0).gameObject.activeSelf; }

	protected const string ToSelection = "tap MainMenuPanel OnPlayButtonClicked";
	protected static readonly string[] ToFinalPhoto = { "tap SelectionScreenPanel OnCar1Clicked 1", "tap CarWashingPanel OnNextButtonClicked", "tap CarVinylPanel OnNextButtonClicked" };
}
