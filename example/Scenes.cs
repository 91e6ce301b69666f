// The engine's scenes, "Splash" and "GameBoard", built in code: the objects that src/ looks up by
// name, with the components its scripts get and the fields that the engine's inspector would fill.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the objects of the "Splash" and "GameBoard" scenes in code, adds the components their
/// scripts look up, and fills the fields that link the scripts to each other. GameBoard lays out
/// the board first: attempt rows, a solution row, a colour palette, a check button and an arrow. It
/// then builds the canvas panels and their buttons, the prompt, the screen manager that gathers the
/// panels' Animators, and the loader last. When a scene is built through LoadScene, the engine
/// holds back Awake until the whole scene exists, so fields assigned after AddComponent are already
/// set when Awake runs. Add, Tile and Button do the repeated work of making and placing objects.
/// </summary>
public static class Scenes {
	public static void Splash() {
		Add(null, "Splash Screen").AddComponent<SplashScreenController>();
	}

	public static void GameBoard() {
		// The tile frame is a prefab: kept under an inactive holder, out of sight, for Instantiate.
		GameObject tileFrame = Add(Add(null, "Prefabs", false).transform, "Tile Frame");
		tileFrame.AddComponent<SpriteRenderer>();

		GameObject board = Add(null, "Game Board");
		// Kept so the screen manager can be given it below.
		Animator boardAnimator = board.AddComponent<Animator>();
		GameController game = board.AddComponent<GameController>();
		game.tileFramePrefab = tileFrame;

		// Add sets absolute positions, so rows are placed by coordinates rather than by nesting.
		// Row i's tiles sit at x 0 to 3 and y i, and its marker at x 4; for example, row 2's tiles
		// run from (0, 2) to (3, 2).
		for (int i = 0; i < GlobalVariables.MAX_ATTEMPTS; i++) {
			Transform row = Add(board.transform, "Row (" + i + ")", true, 0f, i).transform;
			for (int j = 0; j < 4; j++) {
				GameObject tile = Tile(row, j, j, i);
				tile.AddComponent<TileController>().tileFramePrefab = tileFrame;
			}

			GameObject marker = Add(row, "Marker", true, 4f, i);
			marker.AddComponent<SpriteRenderer>();
			marker.AddComponent<Animator>();
			marker.AddComponent<MarkerController>();
			// The four marker dots start hidden, so Host.Look lists them as "sprite hidden".
			for (int k = 0; k < 4; k++) {
				Add(marker.transform, "marker (" + k + ")").AddComponent<SpriteRenderer>().enabled = false;
			}
		}

		// y is MAX_ATTEMPTS + 1, which leaves the y = MAX_ATTEMPTS line empty above the last
		// attempt row.
		Transform solution = Add(board.transform, "Solution", true, 0f, GlobalVariables.MAX_ATTEMPTS + 1).transform;
		for (int i = 0; i < 4; i++) {
			GameObject tile = Tile(solution, i, i, GlobalVariables.MAX_ATTEMPTS + 1);
			// With the collider disabled, Host.Tap does not match these tiles, and Engine.Frame
			// sends them no OnMouseDown.
			tile.GetComponent<BoxCollider2D>().enabled = false;
			tile.AddComponent<SolutionTileController>();
		}

		Transform palette = Add(board.transform, "Color Palette", true, 0f, -1.5f).transform;
		for (int i = 0; i < GlobalVariables.TOTAL_COLORS; i++) {
			// The colours are spaced 0.7 apart on the line y = -1.5; colour 3, for example, sits
			// at x 2.1. Each container stays at the origin.
			GameObject color = Add(Add(palette, "Color Container (" + i + ")").transform, "Color (" + i + ")", true, i * 0.7f, -1.5f);
			color.AddComponent<SpriteRenderer>().color = GlobalVariables.COLORS[i];
			color.AddComponent<BoxCollider2D>();
			color.AddComponent<Animator>();
			color.AddComponent<ColorPaletteController>();
		}

		GameObject check = Add(board.transform, "Check Button", true, 4f, 0f);
		check.AddComponent<Animator>();
		check.AddComponent<BoxCollider2D>();
		check.AddComponent<BtnCheckController>();

		GameObject arrow = Add(board.transform, "Arrow Container", true, -1f, 0f);
		Add(arrow.transform, "Arrow").AddComponent<Animator>();
		arrow.AddComponent<ArrowController>();

		Transform canvas = Add(null, "Canvas").transform;
		// Both start null. The lambdas at 233, 238, 239 and 273 read these variables only when a
		// tap runs, and by then they have been assigned below.
		GameObject screen = null;
		TutorialController tutorial = null;

		GameObject menu = Add(canvas, "Menu Panel");
		Button(menu.transform, "Play", game.ReturnToGame);
		Button(menu.transform, "Surrender", game.ConfirmSurrender);
		Button(menu.transform, "Hint", game.ConfirmShowHint);
		Button(menu.transform, "My Wall", () => game.ShowWall(true));
		// A lambda is needed here because tutorial is still null. A method group would bind to the
		// null reference at this point and throw.
		Button(menu.transform, "How To Play", () => tutorial.Open(true));
		Button(menu.transform, "Achievements", game.ShowAchievements);
		Button(menu.transform, "Leaderboard", game.ShowLeaderboard);
		Add(Button(menu.transform, "Log Out", game.LogOut).transform, "Log Out").AddComponent<Text>().text = "Log Out";
		Button(menu.transform, "Rate", game.RateGame);
		Button(menu.transform, "Free Coins", () => screen.GetComponent<UnityAds>().ShowRewardedAd());
		Button(menu.transform, "Share", () => screen.GetComponent<NativeShare>().ShareScreenshotWithText(false));

		GameObject header = Add(canvas, "Header");
		foreach (string stat in new[] { "Best Time", "Best Score", "Coins" }) {
			Add(header.transform, stat).AddComponent<Text>();
		}
		GameObject logo = Add(canvas, "Logo");
		GameObject pause = Button(canvas, "Pause Button", game.PauseGame);

		GameObject timer = Add(canvas, "Timer");
		timer.AddComponent<Text>();
		timer.AddComponent<TimerController>();

		GameObject dialogPanel = Add(canvas, "Dialog");
		DialogController dialog = dialogPanel.AddComponent<DialogController>();
		dialog.caption = Add(dialogPanel.transform, "Caption").AddComponent<Text>();
		dialog.yesButton = Button(dialogPanel.transform, "Yes").GetComponent<Button>();
		dialog.noButton = Button(dialogPanel.transform, "No").GetComponent<Button>();
		dialog.OKButton = Button(dialogPanel.transform, "OK").GetComponent<Button>();

		GameObject wallPanel = Add(canvas, "Wall");
		WallController wall = wallPanel.AddComponent<WallController>();
		wall.image = Add(wallPanel.transform, "Image").AddComponent<Image>();
		Button(wallPanel.transform, "Share Wall", wall.ShareWall);
		Button(wallPanel.transform, "Sample", wall.GenerateSampleImage);
		Button(wallPanel.transform, "Close", () => game.ShowWall(false));

		GameObject tutorialPanel = Add(canvas, "Tutorial");
		tutorial = tutorialPanel.AddComponent<TutorialController>();
		for (int i = 1; i <= 5; i++) {
			Add(tutorialPanel.transform, "Image " + i);
		}
		// A method group works here because tutorial was assigned on the line above.
		tutorial.backButton = Button(tutorialPanel.transform, "Back", tutorial.Back);
		tutorial.nextButton = Button(tutorialPanel.transform, "Next", tutorial.Next);
		Button(tutorialPanel.transform, "Close", () => tutorial.Open(false));

		// These Animators must exist before the GetComponent<Animator> calls that fill the screen
		// manager's fields.
		foreach (GameObject animated in new[] { menu, header, logo, pause, timer, dialogPanel, wallPanel, tutorialPanel }) {
			animated.AddComponent<Animator>();
		}

		// Placed one line above the solution row.
		GameObject prompt = Add(null, "Prompt", true, 1.5f, GlobalVariables.MAX_ATTEMPTS + 2);
		prompt.AddComponent<MeshRenderer>();
		prompt.AddComponent<TextMesh>();
		prompt.AddComponent<PromptController>();

		screen = Add(null, "Screen Manager");
		ScreenManager manager = screen.AddComponent<ScreenManager>();
		manager.gameBoard = boardAnimator;
		manager.menuPanel = menu.GetComponent<Animator>();
		manager.pauseButton = pause.GetComponent<Animator>();
		manager.header = header.GetComponent<Animator>();
		manager.logo = logo.GetComponent<Animator>();
		manager.wall = wall;
		manager.dialog = dialog;
		manager.timerController = timer.GetComponent<TimerController>();

		// NativeShare and UnityAds go on the same object as the ScreenManager, because the Free
		// Coins and Share lambdas find them with screen.GetComponent.
		NativeShare share = screen.AddComponent<NativeShare>();
		share.subject = "Code Breaker";
		share.screenshotShareMessage = "Can you break this code?";
		share.wallShareMessage = "My wall of broken codes";
		wall.nativeShare = share;
		screen.AddComponent<UnityAds>().gameController = game;

		Add(null, "Loader").AddComponent<Loader>().screenManager = screen;
	}

	static GameObject Tile(Transform parent, int index, float x, float y) {
		// The container stays at the origin. The tile gets the position, the blank colour, an
		// enabled collider and an Animator.
		GameObject tile = Add(Add(parent, "Tile Container (" + index + ")").transform, "Tile (" + index + ")", true, x, y);
		tile.AddComponent<SpriteRenderer>().color = GlobalVariables.DEFAULT_COLOR;
		tile.AddComponent<BoxCollider2D>();
		tile.AddComponent<Animator>();
		return tile;
	}

	/// <summary>
	/// Without onClick the Button has no listener, so a tap on it runs nothing; this is the case
	/// for the dialog's Yes, No and OK buttons.
	/// </summary>
	static GameObject Button(Transform parent, string name, UnityAction onClick = null) {
		GameObject button = Add(parent, name);
		Button clickable = button.AddComponent<Button>();
		if (onClick != null) {
			clickable.onClick.AddListener(onClick);
		}
		return button;
	}

	static GameObject Add(Transform parent, string name, bool active = true, float x = 0f, float y = 0f) {
		var obj = new GameObject(name);
		// The parent is set before SetActive. An inactive object stays in Engine.objects but is
		// skipped wherever activeInHierarchy is checked.
		obj.transform.parent = parent;
		obj.transform.position = new Vector3(x, y, 0f);
		obj.SetActive(active);
		return obj;
	}
}
