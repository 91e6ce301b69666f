using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The game's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the program does: the engine afresh, "Splash" loaded, frames of a fixed
/// time, taps passed as the console's tap; each test with its own persistentDataPath.
/// </summary>
public abstract class GameTest : IDisposable {
	protected const float FRAME = 1f / 60f;
	protected readonly string dataPath = Directory.CreateTempSubdirectory().FullName;
	protected readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest() {
		Console.SetOut(log);
		Application.persistentDataPath = dataPath;
		PlayGamesPlatform.refuseSignIn = false;
		Advertisement.result = ShowResult.Finished;
		Start();
	}

	public void Dispose() {
		Console.SetOut(console);
		Directory.Delete(dataPath, true);
	}

	/// <summary>A new run of the program on the same saved files.</summary>
	protected void Start() {
		GlobalVariables.colorIndex = -1;
		GlobalVariables.pickedColor = GlobalVariables.DEFAULT_COLOR;
		Host.Start();
		Run(0.5f);
	}

	protected static void Run(float seconds) {
		for (float t = 0f; t < seconds; t += FRAME) {
			Engine.Frame(FRAME);
		}
	}

	protected static void Tap(string path = "") {
		Assert.True(Host.Tap(path), "nothing took the tap at " + path);
		Engine.Frame(FRAME);
	}

	protected static T Get<T>(string path) where T : class {
		return Host.Find(path).GetComponent<T>();
	}

	protected static string Text(string path) {
		return Get<UnityEngine.UI.Text>(path)?.text ?? Get<TextMesh>(path).text;
	}

	protected static bool Bool(string path, string name) {
		return Get<Animator>(path).bools.GetValueOrDefault(name);
	}

	protected static string Tile(int row, int index) {
		return "Row (" + row + ")/Tile Container (" + index + ")/Tile (" + index + ")";
	}

	protected static string SolutionTile(int index) {
		return "Solution/Tile Container (" + index + ")/Tile (" + index + ")";
	}

	protected static void NewGame() {
		Tap("Play");
		Run(2.5f);
	}

	/// <summary>The hidden code, as palette indices.</summary>
	protected static int[] Code() {
		return Enumerable.Range(0, 4).Select(i => Array.IndexOf(GlobalVariables.COLORS, Get<SolutionTileController>(SolutionTile(i)).solutionColor)).ToArray();
	}

	/// <summary>Paints the current row with the colours and checks it.</summary>
	protected static void Guess(int row, params int[] colors) {
		for (int i = 0; i < 4; i++) {
			Tap("Color (" + colors[i] + ")");
			Tap(Tile(row, i));
			Tap("Color (" + colors[i] + ")");
		}
		Tap("Check Button");
		Run(1.2f);
	}

	/// <summary>A colour that the code does not hold, so a row of it is wrong.</summary>
	protected static int Missing() {
		return Enumerable.Range(0, 6).First(c => !Code().Contains(c));
	}
}
