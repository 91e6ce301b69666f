/*
 * Drives the game end to end through the GameTest harness: each fact begins on a fresh run of
 * "Splash" with its own save folder, taps scene objects by path, advances fixed 1/60 s frames, and
 * asserts on scene text, animator bools, sprite colours, the calls the play-services and ad
 * classes record, and the console log. Taps that start an animation or a delay need a Run before
 * the next object appears or takes taps, so the run lengths here are part of each step. The game's
 * state is static, so these facts depend on running one at a time.
 */
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>One test a job of the game, through the scenes as the program joins them.</summary>
public class JobTests : GameTest {
	[Fact]
	public void StartSignsInAndShowsTheHeader() {
		// An empty save shows no best time, a zero score and 20 coins, and the splash screen is
		// gone after the half second that Start runs.
		Assert.Equal("Best Time\nN/A", Text("Best Time"));
		Assert.Equal("Best Score\n0", Text("Best Score"));
		Assert.Equal("Coins\n20", Text("Coins"));
		Assert.Equal("Log Out", Text("Log Out/Log Out"));
		Assert.Null(Host.Find("Splash Screen"));
	}

	[Fact]
	public void NewGameOpensTheBoardWithAHiddenCodeAndStartsTheTimer() {
		Tap("Play");
		// The menu's "hidden" bool is set on the tap itself, but the board reports "opened" only
		// after the 2.5 s run.
		Assert.True(Bool("Menu Panel", "hidden"));
		Run(2.5f);
		Assert.True(Bool("Game Board", "opened"));
		Assert.All(Code(), c => Assert.InRange(c, 0, 5));
		// The solution stays covered in the default colour while the game is on, and it shows only
		// after a win, a loss, a surrender or a hint.
		Assert.Equal(GlobalVariables.DEFAULT_COLOR, Get<SpriteRenderer>(SolutionTile(0)).color);
		float time = ScreenManager.GetTime();
		Run(1f);
		// The tolerance of 0.1 s allows for the float sum in Run, which can step 60 or 61 frames
		// for one second.
		Assert.InRange(ScreenManager.GetTime() - time, 0.9f, 1.1f);
	}

	[Fact]
	public void PickingAColourFocusesItAndASecondTapClearsIt() {
		NewGame();
		Tap("Color (1)");
		Tap("Color (2)");
		// A tap on a second colour takes focus from the first, and a second tap on the focused
		// colour sets colorIndex back to -1, meaning that no colour is picked.
		Assert.True(Bool("Color (2)", "OnFocus"));
		Assert.False(Bool("Color (1)", "OnFocus"));
		Assert.Equal(2, GlobalVariables.colorIndex);
		Tap("Color (2)");
		Assert.False(Bool("Color (2)", "OnFocus"));
		Assert.Equal(-1, GlobalVariables.colorIndex);
	}

	[Fact]
	public void TappingATileOfTheCurrentRowPaintsIt() {
		NewGame();
		Tap("Color (3)");
		Tap(Tile(0, 1));
		Assert.Equal(GlobalVariables.COLORS[3], Get<SpriteRenderer>(Tile(0, 1)).color);
		// Painting stores the palette index on the tile as well as its colour, and the Tile Frame
		// clone is gone within 0.6 s.
		Assert.Equal(3, Get<TileController>(Tile(0, 1)).GetColorIndex());
		Assert.NotNull(Host.Find("Tile Frame(Clone)"));
		Run(0.6f);
		Assert.Null(Host.Find("Tile Frame(Clone)"));
		// Host.Tap returns false when nothing takes the tap, so row 1 is not active yet.
		Assert.False(Host.Tap(Tile(1, 1)));
	}

	[Fact]
	public void CheckingARowShowsMarkersAndMovesToTheNextRow() {
		NewGame();
		Tap("Check Button");
		// A row that is not full is refused with a prompt, and the first tile fires the "Hop"
		// trigger.
		Assert.Equal("Make sure all tiles are filled!", Text("Prompt"));
		Assert.Equal("Hop", Get<Animator>(Tile(0, 0)).fired.Last());

		int[] code = Code();
		// Picks one colour with a known black count. For code 2,2,2,2 the guess is 3 and gives 0
		// blacks; for code 1,4,1,0 the guess is 1 and gives 2 blacks, so markers 0 and 1 are lit.
		// A single-colour guess gives no whites, because each tile that matches is an exact match.
		int color = code.All(c => c == code[0]) ? (code[0] + 1) % 6 : code[0];
		int blacks = code.Count(c => c == color);
		Guess(0, color, color, color, color);
		for (int i = 0; i < 4; i++) {
			Assert.Equal(i < blacks, Get<SpriteRenderer>("Row (0)/Marker/marker (" + i + ")").enabled);
		}
		Assert.Equal(new Color(0.118f, 0.109f, 0.118f), Get<SpriteRenderer>("Row (0)/Marker/marker (0)").color);
		// After the check, the Check Button and arrow move up to y = 1, and only row 1 takes taps.
		Assert.Equal(1f, Host.Find("Check Button").transform.position.y);
		Assert.Equal(1f, Host.Find("Arrow Container").transform.position.y);
		Assert.True(Host.Tap(Tile(1, 0)));
		Assert.False(Host.Tap(Tile(0, 0)));
	}

	[Fact]
	public void SolvingTheCodeWinsAndStartsOver() {
		NewGame();
		int[] code = Code();
		Guess(0, code);
		Assert.Equal(GlobalVariables.COLORS[code[0]], Get<SpriteRenderer>(SolutionTile(0)).color);
		Assert.StartsWith("You've solved the code!\nTime: ", Text("Dialog/Caption"));
		// A win adds 5 coins to the 20 and updates the best time, best score, leaderboard,
		// achievements and analytics; rows=0 is the zero-based row that solved it.
		Assert.Equal("Coins\n25", Text("Coins"));
		Assert.StartsWith("Best Time\n00:0", Text("Best Time"));
		Assert.NotEqual("Best Score\n0", Text("Best Score"));
		Assert.True(PlayGamesPlatform.Instance.scores.ContainsKey(GlobalVariables.LEADERBOARD_SCORE));
		Assert.Equal(1, PlayGamesPlatform.Instance.steps["<achievement-code-breakers-l1-id>"]);
		Assert.Contains("<achievement-on-1-minute-id>", PlayGamesPlatform.Instance.unlocked);
		Assert.Contains("Analytics: codeSolved rows=0", log.ToString());
		// The history keeps its eight-character starting entry and appends the code as two-digit
		// indices, so code 3,0,5,1 adds "03000501"; the history is also written to prefs.txt.
		Assert.Equal("03020102" + string.Concat(code.Select(c => c.ToString("D2"))), GameHistory.gameHistory);
		Assert.Contains("GAME_HISTORY\t03020102", File.ReadAllText(Path.Combine(dataPath, "prefs.txt")));

		Tap("OK");
		// After OK, a tap anywhere hides the menu, a tap 3 s later brings it back, and the new
		// game resets the tiles and the solution to the default colour.
		Assert.Equal("Tap to start a new game.", Text("Prompt"));
		Tap();
		Assert.True(Bool("Menu Panel", "hidden"));
		Run(3f);
		Tap();
		Run(1f);
		Assert.False(Bool("Menu Panel", "hidden"));
		NewGame();
		Assert.Equal(GlobalVariables.DEFAULT_COLOR, Get<SpriteRenderer>(Tile(0, 0)).color);
		Assert.Equal(GlobalVariables.DEFAULT_COLOR, Get<SpriteRenderer>(SolutionTile(0)).color);
		Assert.True(Host.Tap(Tile(0, 0)));
	}

	[Fact]
	public void AWrongTenthRowLoses() {
		NewGame();
		int wrong = Missing();
		// Guesses MAX_ATTEMPTS rows of a colour missing from the code; the solution stays covered
		// before each check and shows only after the last one.
		for (int row = 0; row < GlobalVariables.MAX_ATTEMPTS; row++) {
			Assert.Equal(GlobalVariables.DEFAULT_COLOR, Get<SpriteRenderer>(SolutionTile(0)).color);
			Guess(row, wrong, wrong, wrong, wrong);
		}
		Assert.Equal(Get<SolutionTileController>(SolutionTile(0)).solutionColor, Get<SpriteRenderer>(SolutionTile(0)).color);
		Assert.Equal("Tap to start a new game.", Text("Prompt"));
	}

	[Fact]
	public void PauseStopsTheTimerAndPlayResumesTheSameGame() {
		NewGame();
		// Plays 2 s before pausing, so the timer has a non-zero value to freeze.
		Run(2f);
		Tap("Pause Button");
		float time = ScreenManager.GetTime();
		Run(1f);
		Assert.Equal(time, ScreenManager.GetTime());
		Assert.False(Bool("Menu Panel", "hidden"));
		Assert.NotNull(Host.Find("Menu Panel/Surrender"));
		Assert.NotNull(Host.Find("Menu Panel/Hint"));
		int[] code = Code();
		Tap("Play");
		Run(3f);
		Assert.True(Bool("Game Board", "opened"));
		// Play resumes the same code, and only part of the 3 s run counts toward the timer,
		// between time + 0.5 and time + 1.5.
		Assert.Equal(code, Code());
		Assert.InRange(ScreenManager.GetTime(), time + 0.5f, time + 1.5f);
	}

	[Fact]
	public void SurrenderRevealsTheSolutionAndEndsTheGame() {
		NewGame();
		Tap("Pause Button");
		Run(1f);
		Tap("Surrender");
		Assert.Equal("Are you sure you want to surrender?", Text("Dialog/Caption"));
		Tap("OK");
		Run(3f);
		Assert.True(Bool("Game Board", "opened"));
		// A confirmed surrender reopens the board with the solution shown, and it removes the
		// arrow.
		Assert.Equal(Get<SolutionTileController>(SolutionTile(2)).solutionColor, Get<SpriteRenderer>(SolutionTile(2)).color);
		Assert.Equal("Tap to start a new game.", Text("Prompt"));
		Assert.Null(Host.Find("Arrow Container"));
	}

	[Fact]
	public void AHintCostsCoinsAndRevealsOneTileOncePerGame() {
		NewGame();
		Tap("Pause Button");
		Run(1f);
		Tap("Hint");
		Tap("OK");
		// A hint takes 10 of the 20 coins, and once the board reopens at least one solution tile
		// shows its true colour and takes taps.
		Assert.Equal("Coins\n10", Text("Coins"));
		Run(3f);
		Assert.Contains(Enumerable.Range(0, 4), i => Get<SpriteRenderer>(SolutionTile(i)).color.Equals(Get<SolutionTileController>(SolutionTile(i)).solutionColor));
		Assert.True(Host.Tap(SolutionTile(3)));

		Tap("Pause Button");
		Run(1f);
		Tap("Hint");
		// A second hint in the same game is refused with no charge.
		Assert.Equal("Only 1 hint is allowed per game.", Text("Prompt"));
		Assert.Equal("Coins\n10", Text("Coins"));

		// A player with fewer coins than the price gets no hint.
		File.WriteAllText(Path.Combine(dataPath, "prefs.txt"), "TOTAL_COINS\t5");
		// prefs.txt holds key and value pairs separated by tabs, and Start reads them back, so
		// this run loads 5 coins.
		Start();
		NewGame();
		Tap("Pause Button");
		Run(1f);
		Tap("Hint");
		Assert.Equal("You need 10 coins to get a hint.", Text("Prompt"));
		Assert.Equal("Coins\n5", Text("Coins"));
	}

	[Fact]
	public void TheWallShowsTheHistoryInThePalettesColours() {
		Tap("My Wall");
		Assert.True(Bool("Canvas/Wall", "opened"));
		Texture2D wall = Get<UnityEngine.UI.Image>("Wall/Image").sprite.texture;
		// GetPixels is row-major from the bottom row, so pixel (x, y) is at index y * 600 + x.
		Assert.Equal((600, 584), (wall.width, wall.height));
		Color[] pixels = wall.GetPixels();
		// The first game of the history, "03020102", is drawn bottom left, 25 px tiles 4 px apart.
		Assert.Equal(GlobalVariables.COLORS[3], pixels[4 * 600 + 4]);
		// Tiles are 25 px wide with a pitch of 29 px, so x = 33 + 24 is the last column of the
		// second tile; y = 28 is the top row of tiles that start at y = 4, and y = 29 falls in the
		// gap.
		Assert.Equal(GlobalVariables.COLORS[2], pixels[28 * 600 + 33 + 24]);
		Assert.Equal(GlobalVariables.BACKGROUND_COLOR, pixels[29 * 600 + 4]);
		Tap("Wall/Close");
		Assert.False(Bool("Canvas/Wall", "opened"));
		// Opening it again releases the last open's texture.
		Tap("My Wall");
		// Unity's overloaded == reports a destroyed texture as null.
		Assert.True(wall == null);
	}

	[Fact]
	public void SharingTheWallHandsTheShareSheetItsFile() {
		Tap("My Wall");
		Tap("Share Wall");
		string path = dataPath + "/code_breaker_wall.png";
		// Decoding the saved PNG checks that it holds the wall's 584-pixel height.
		Assert.Equal(584, BigGustave.Png.Open(File.ReadAllBytes(path)).Height);
		string shared = log.ToString();
		// The Android share calls are printed to the console, which the harness sends into log.
		Assert.Contains("EXTRA_STREAM, android.net.Uri parse(file://" + path + ")", shared);
		Assert.Contains("setType(image/png)", shared);
		Assert.Contains("EXTRA_TEXT, My wall of broken codes", shared);
	}

	[Fact]
	public void SharingAScreenshotHandsTheShareSheetItsFile() {
		Tap("Share");
		Run(1.5f);
		string path = dataPath + "/code_breaker_screenshot.png";
		Assert.True(File.Exists(path));
		Assert.Contains("startActivity: android.content.Intent createChooser(android.content.Intent setAction(ACTION_SEND) putExtra(EXTRA_STREAM, android.net.Uri parse(file://" + path + ")) setType(image/png) putExtra(EXTRA_TEXT, Can you break this code?), Code Breaker)", log.ToString());
	}

	[Fact]
	public void LogOutAndLogInRelabelTheButton() {
		Tap("Log Out");
		Assert.Equal("Log In", Text("Log Out/Log Out"));
		Assert.Equal("You've logged out.", Text("Prompt"));
		Assert.False(Social.localUser.authenticated);
		Tap("Log Out");
		Assert.Equal("Log Out", Text("Log Out/Log Out"));
		Assert.True(Social.localUser.authenticated);

		Tap("Log Out");
		// The first tap logs out, and with refuseSignIn set the second tap's sign-in fails, so the
		// button keeps "Log In".
		PlayGamesPlatform.refuseSignIn = true;
		Tap("Log Out");
		Assert.Equal("Login failed", Text("Prompt"));
		Assert.Equal("Log In", Text("Log Out/Log Out"));
	}

	[Fact]
	public void AchievementsAndLeaderboardNeedSignIn() {
		Tap("Achievements");
		Tap("Leaderboard");
		// While signed in, both buttons reach the platform's screens, which are logged; after
		// logging out, the leaderboard is refused with a prompt.
		Assert.Contains("Achievements: ", log.ToString());
		Assert.Contains("Leaderboards: ", log.ToString());
		Tap("Log Out");
		Tap("Leaderboard");
		Assert.Equal("You're not logged in to Google Play!", Text("Prompt"));
	}

	[Fact]
	public void RateOpensTheStore() {
		Tap("Rate");
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.examplegames.codebreaker", log.ToString());
	}

	[Fact]
	public void AFinishedAdGivesCoinsAndASkippedOneNothing() {
		Tap("Free Coins");
		// A finished ad adds 10 to the 20 coins, and the total of 30 is saved to
		// SecurePlayerPrefs.
		Assert.Equal("Coins\n30", Text("Coins"));
		Assert.Equal("You received 10 coins.", Text("Prompt"));
		SecurePlayerPrefs.Init();
		Assert.Equal(30, SecurePlayerPrefs.GetInt("TOTAL_COINS", 0));

		// A skipped ad leaves the coins unchanged.
		Advertisement.result = ShowResult.Skipped;
		Tap("Free Coins");
		Assert.Equal("Coins\n30", Text("Coins"));
	}

	[Fact]
	public void TheTutorialWalksFiveImages() {
		Tap("How To Play");
		Assert.True(Bool("Canvas/Tutorial", "opened"));
		// The tutorial shows one image at a time, with no Back button on image 1 and no Next
		// button on image 5.
		Assert.NotNull(Host.Find("Tutorial/Image 1"));
		Assert.Null(Host.Find("Tutorial/Back"));
		for (int i = 0; i < 4; i++) {
			Tap("Next");
		}
		Assert.NotNull(Host.Find("Tutorial/Image 5"));
		Assert.Null(Host.Find("Tutorial/Image 4"));
		Assert.Null(Host.Find("Tutorial/Next"));
		for (int i = 0; i < 4; i++) {
			Tap("Back");
		}
		Assert.NotNull(Host.Find("Tutorial/Image 1"));
		Assert.Null(Host.Find("Tutorial/Back"));
		Assert.NotNull(Host.Find("Tutorial/Next"));
		Tap("Tutorial/Close");
		Assert.False(Bool("Canvas/Tutorial", "opened"));
	}

	[Fact]
	public void WhatOneRunSavesTheNextReads() {
		NewGame();
		Guess(0, Code());
		string[] header = { Text("Best Time"), Text("Best Score"), Text("Coins") };
		string history = GameHistory.gameHistory;

		// Clearing the static history makes the second Start read it back from the save rather
		// than keep the old value.
		GameHistory.gameHistory = null;
		Start();
		Assert.Equal(header, new[] { Text("Best Time"), Text("Best Score"), Text("Coins") });
		Assert.Equal(history, GameHistory.gameHistory);
	}

	[Fact]
	public void TheSampleAddsFiftyGamesToTheWall() {
		Tap("My Wall");
		Tap("Sample");
		// The sample adds fifty eight-character entries after the one already there.
		Assert.Equal(8 + 50 * 8, GameHistory.gameHistory.Length);
		Color[] pixels = Get<UnityEngine.UI.Image>("Wall/Image").sprite.texture.GetPixels();
		// Game 50 sits on the eleventh row of games, first column.
		Assert.Contains(pixels[(11 * 4 + 10 * 25) * 600 + 4], GlobalVariables.COLORS);
	}

	[Fact]
	public void AYesNoDialogRunsTheChosenHandlerAndCloses() {
		string chosen = null;
		// With two handlers the dialog shows Yes and No instead of OK, and it is open one frame
		// later.
		ScreenManager.ShowDialog("Sure?", () => chosen = "yes", () => chosen = "no");
		Engine.Frame(FRAME);
		Assert.Null(Host.Find("Dialog/OK"));
		Assert.True(Bool("Canvas/Dialog", "opened"));
		Tap("Dialog/No");
		Assert.Equal("no", chosen);
		Assert.False(Bool("Canvas/Dialog", "opened"));

		ScreenManager.ShowDialog("Sure?", () => chosen = "yes", () => chosen = "no");
		Tap("Dialog/Yes");
		Assert.Equal("yes", chosen);
		Assert.False(Bool("Canvas/Dialog", "opened"));
	}
}
