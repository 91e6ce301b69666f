/*
 * Runs one board of a code-guessing game. Awake wires up the rows of guess tiles, the feedback
 * markers, the hidden solution, the color palette, the check button and the arrow by finding named
 * children. Rounds then move through StartNewGame, CheckAnswer and EndGame, with the current row
 * index as the shared state: ActivateRow makes only that row clickable, and CheckAnswer scores it
 * through Algorithm and either advances it or ends the game. A win computes time and score, adds
 * coins, saves best stats through SaveLoad, reports to Google Play Games and records the code in
 * GameHistory.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GameController : MonoBehaviour {
	/// <summary>
	/// Indexed [row, column]; each row holds the four tiles of one guess, and row 0 is the first
	/// attempt.
	/// </summary>
	TileController[,] tiles = new TileController[GlobalVariables.MAX_ATTEMPTS, 4];
	MarkerController[] markers = new MarkerController[GlobalVariables.MAX_ATTEMPTS];
	SolutionTileController[] solution = new SolutionTileController[4];
	ColorPaletteController[] colorPicker = new ColorPaletteController[GlobalVariables.TOTAL_COLORS];
	BtnCheckController btnCheck;
	ArrowController arrow;
	PromptController prompt;

	/// <summary>
	/// Filled in Awake from the palette sprites, so a code index picks the palette color at that
	/// position.
	/// </summary>
	Color[] colors = new Color[GlobalVariables.TOTAL_COLORS];

	Algorithm algo = new Algorithm ();

	int currentRow;
	public GameObject tileFramePrefab;

	int gamesPlayed;
	/// <summary>
	/// Cleared once a hint is shown and set again by StartNewGame, which limits each game to one
	/// hint.
	/// </summary>
	bool hintAvailable = true;
	bool gameStarted;
	/// <summary>
	/// Set when a game ends; Update then waits for a tap before opening the menu.
	/// </summary>
	bool gameEnded;
	/// <summary>
	/// Guards Start so the first row is activated only once.
	/// </summary>
	bool isLoaded;
	float timeSinceGameEnd;

	void Awake() {
		// Initialize tiles and markers
		for (int i = 0; i < GlobalVariables.MAX_ATTEMPTS; i++) {
			string rowName = "Row (" + i.ToString () + ")";

			for (int j = 0; j < 4; j++) {
				string tileContainerName = "Tile Container (" + j.ToString () + ")";
				string tileName = "Tile (" + j.ToString () + ")";

				// Lookups rely on the exact child names in the scene; a missing child makes Find
				// return null and this line throws.
				tiles [i, j] = transform.Find (rowName).Find (tileContainerName).Find (tileName).gameObject.GetComponent<TileController> ();
			    markers [i] = transform.Find(rowName).Find("Marker").gameObject.GetComponent<MarkerController>();
			}
		}

		// Initialize answer
		for (int i = 0; i < 4; i++) {
			string tileContainerName = "Tile Container (" + i.ToString () + ")";
			string tileName = "Tile (" + i.ToString () + ")";
			solution [i] = transform.Find("Solution").Find(tileContainerName).Find(tileName).gameObject.GetComponent<SolutionTileController>();
		}

		// Initialize color palette
		for (int i = 0; i < GlobalVariables.TOTAL_COLORS; i++) {
            string colorName = "Color (" + i.ToString() + ")";
            string containerName = "Color Container (" + i.ToString() + ")";
			colorPicker[i] = transform.Find("Color Palette").Find(containerName).Find(colorName).gameObject.GetComponent<ColorPaletteController>();
			colors [i] = colorPicker [i].GetComponent<SpriteRenderer> ().color;
			colorPicker[i].SetGrid(this);
		}

		// Initialize check button
		btnCheck = transform.Find ("Check Button").gameObject.GetComponent<BtnCheckController>();
		btnCheck.SetGrid (this);

		// Initialize arrow
		arrow = transform.Find ("Arrow Container").gameObject.GetComponent<ArrowController>();

		prompt = GameObject.Find ("Prompt").GetComponent<PromptController> ();

		// Setup playerpref
		SecurePlayerPrefs.Init();
		// Runs after the secure prefs are initialized and before RefreshStatsUI, so the stats
		// panel shows the saved values.
		SaveLoad.Load ();

		algo.Init();

		RefreshStatsUI ();

		DontDestroyOnLoad (gameObject);
	}

	#region Android UI associated

	/// <summary>
	/// Set while a sign-in request is pending, so repeated taps don't start another one; the
	/// callback clears it.
	/// </summary>
	bool authenticating = false;
	public void Authenticate() {
		if (Authenticated () || authenticating) {
			return;
		}

		authenticating = true;
		// Sign in to Google Play Games
		Social.localUser.Authenticate((bool success) => {
			authenticating = false;
			UpdateLogInStatus(success);

			if (success) {
				SplashScreenController.Hide();
				Debug.Log ("Login successful");
			} else {
				prompt.Prompt ("Login failed", 2f);
				Debug.Log ("Login failed");
			}
		});
	}

	public void UpdateLogInStatus(bool loggedIn) {
		// Update "Log Out" button
		if (loggedIn) {
			GameObject.Find ("Log Out").GetComponentInChildren<Text> ().text = "Log Out";
		} else {
			GameObject.Find ("Log Out").GetComponentInChildren<Text> ().text = "Log In";
		}
	}


	public void LogOut() {
		// The button label serves as the signed-in state: "Log Out" means signed in, so this signs
		// out; any other label starts sign-in.
		if (GameObject.Find ("Log Out").GetComponentInChildren<Text> ().text == "Log Out") {
			UpdateLogInStatus (false);
			((PlayGamesPlatform)Social.Active).SignOut ();
			prompt.Prompt ("You've logged out.", 2f);
		} else {
			Authenticate ();
		}
	}

	public void RateGame() {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplegames.codebreaker");
	}

	public void ShowAchievements() {
		if (!Authenticated ()) {
			prompt.Prompt ("You're not logged in to Google Play!", 2f);
			return;
		}

		Social.ShowAchievementsUI();
	}

	// Show the leaderboards
	public void ShowLeaderboard() {
		if (!Authenticated ()) {
			prompt.Prompt ("You're not logged in to Google Play!", 2f);
			return;
		}

		Social.ShowLeaderboardUI();
	}

	void RefreshStatsUI() {
		string timeText;

		// A negative best time means no time has been recorded yet.
		if (Stats.bestTime < 0) {
			timeText = "N/A";
		} else {
			timeText = ConvertTimeToString (Stats.bestTime);
		}

		GameObject.Find ("Best Time").GetComponent<Text> ().text = "Best Time\n" + timeText;
		GameObject.Find ("Best Score").GetComponent<Text> ().text = "Best Score\n" + Stats.bestScore.ToString();
		GameObject.Find ("Coins").GetComponent<Text> ().text = "Coins\n" + Stats.totalCoins.ToString();
	}
		
	/// <summary>
	/// Example: 125.5 s gives 2 minutes and 5.5 seconds, formatted as "02:05.50".
	/// </summary>
	string ConvertTimeToString(float time) {
		int minutes = Mathf.FloorToInt (time / 60f);
		float seconds = time - minutes * 60f;

		return string.Format ("{0:00}:{1:00.00}", minutes, seconds);
	}

	void BackupTimeLocally(float recentTime) {
		// Keeps the lowest time; the first win always replaces the negative placeholder.
		if (Stats.bestTime < 0f || recentTime < Stats.bestTime) {
			Stats.bestTime = recentTime;
		}

		SaveLoad.Save ();
	}

	void BackupScoreLocally(int recentScore) {
		if (recentScore > Stats.bestScore) {
			Stats.bestScore = recentScore;
		}

		SaveLoad.Save ();
	}

	public void RewardUser() {
		BackupTotalCoinsLocally (GlobalVariables.COINS_PER_AD);

		RefreshStatsUI ();

		prompt.Prompt ("You received " + GlobalVariables.COINS_PER_AD + " coins.", 2f);
	}

	void BackupTotalCoinsLocally(int addCoins) {
		// Also called with a negative amount to pay for a hint.
		Stats.totalCoins += addCoins;

		SaveLoad.Save ();
	}

	/// <summary>
	/// The time and score are saved locally before each report, so the best values persist whatever
	/// the ignored async results are. The time leaderboard gets whole milliseconds, so 83.456 s is
	/// reported as 83456.
	/// </summary>
	void ReportAchievements(float time, int score) {
		// Local backup
		BackupTimeLocally(time);

		// Update achievements
		Social.ReportScore (Mathf.FloorToInt (time * 1000), GlobalVariables.LEADERBOARD_TIME, (bool success) => {
			// Result is ignored
		});

		BackupScoreLocally(score);

		Social.ReportScore (score, GlobalVariables.LEADERBOARD_SCORE, (bool success) => {
			// Result is ignored
		});

		// Achievements
		if (time < 60f) {
			// Only the tightest tier met is unlocked: 45 s unlocks the one-minute achievement
			// alone, and 300 s or more unlocks none.
			PlayGamesPlatform.Instance.UnlockAchievement("<achievement-on-1-minute-id>", (bool success) => { /* Silence */ });
		} else if (time < 120f) {
			PlayGamesPlatform.Instance.UnlockAchievement("<achievement-on-2-minute-id>", (bool success) => { /* Silence */ });
		} else if (time < 180f) {
			PlayGamesPlatform.Instance.UnlockAchievement("<achievement-on-3-minute-id>", (bool success) => { /* Silence */ });
		} else if (time < 300f) {
			PlayGamesPlatform.Instance.UnlockAchievement("<achievement-on-5-minute-id>", (bool success) => { /* Silence */ });
		}

		// Incremental achievements
		PlayGamesPlatform.Instance.IncrementAchievement("<achievement-code-breakers-l1-id>", 1, (bool success) => { /* Nothing */ });
		// Each win adds one step to every one of the four incremental achievements.
		PlayGamesPlatform.Instance.IncrementAchievement("<achievement-code-breakers-l2-id>", 1, (bool success) => { /* Nothing */ });
		PlayGamesPlatform.Instance.IncrementAchievement("<achievement-code-breakers-l3-id>", 1, (bool success) => { /* Nothing */ });
		PlayGamesPlatform.Instance.IncrementAchievement("<achievement-code-breakers-l4-id>", 1, (bool success) => { /* Nothing */ });
	}

	/// <summary>
	/// Earlier rows and shorter times score higher. Rows count from 0, so solving on row 3 of 10
	/// gives 2^7 = 128, and 100 s gives 1000 / ln 100 ≈ 217.1, for a score of 27794.
	/// </summary>
	int CalculateScore(float time, int row) {
		float multiplier = Mathf.Pow (2, (GlobalVariables.MAX_ATTEMPTS - row));
		float timeMultiplier = 1000f / Mathf.Log (time);

		return (int)(timeMultiplier * multiplier);
	}

	#endregion

	public bool Authenticated() {
		return Social.Active.localUser.authenticated;
	}

	// Use this for initialization
	void Start () {
		UpdateLogInStatus (Authenticated ());

		if (!isLoaded) {
			ActivateRow (currentRow);
			isLoaded = true;
		}
	}

	// Update is called once per frame
	void Update () {
		if (gameEnded) {
			// Taps are ignored for the first three seconds after the end, so the end screen stays
			// up at least that long.
			if (Input.GetMouseButtonDown (0) &&  timeSinceGameEnd > 3f) {
				timeSinceGameEnd = 0f;
				gameEnded = false;
				// With gameStarted now false, PauseGame hides the Surrender and Hint entries.
				PauseGame ();
			}

			timeSinceGameEnd += Time.deltaTime;
		}
	}

	public void StartNewGame() {
		currentRow = 0;
		gameStarted = true;
		hintAvailable = true;

		// gamesPlayed rises only in EndGame, so the board is cleared only after a game has ended;
		// before that, Start has already activated row 0.
		if (gamesPlayed > 0) {
			ActivateRow (currentRow);

			for (int i = 0; i < GlobalVariables.MAX_ATTEMPTS; i++) {
				for (int j = 0; j < 4; j++) {
					tiles [i, j].ResetColor ();
				}

				markers [i].ShowMarkers (false);
				markers [i].ResetMarkers ();
			}

			for (int i = 0; i < 4; i++) {
				solution [i].ResetColor ();
			}

			arrow.ResetPosition();
			btnCheck.ResetPosition();

			arrow.ShowArrow (true);
			btnCheck.ShowButton (true);
		}

		algo.GenerateCode (true);
		// The code holds four palette indices. The solution tiles stay unclickable until a hint is
		// bought.
		int[] code = algo.GetCode ();

		for (int i = 0; i < 4; i++) {
			solution [i].solutionColor = colors [code [i]];
			solution [i].SetClickable (false);
		}
	}
		
	/// <summary>
	/// Every other palette entry loses focus, so only the chosen one stays focused.
	/// </summary>
	public void SelectColor(int colorIndex) {
		for (int i = 0; i < GlobalVariables.TOTAL_COLORS; i++) {
			if (i != colorIndex) {
				colorPicker [i].LoseFocus ();
			}
		}
	}

	public void CheckAnswer() {
		if (!EnsureTilesFilled ()) {
			return;
		}

		int[] answer = new int[4];
		int nWhite = 0;
		int nBlack = 0;

		for (int i = 0; i < 4; i++) {
			answer [i] = tiles [currentRow, i].GetColorIndex ();
		}
		
		// Algorithm fills nBlack and nWhite, which become the black and white markers of this row.
		bool correct = algo.CheckCode (answer, ref nBlack, ref nWhite);
		// A game is lost only on a wrong guess in the last row, which is row 9 with 10 attempts.
		bool gameOver = !correct && currentRow == GlobalVariables.MAX_ATTEMPTS - 1;

		// Feedback is shown before any end handling, so the final guess also gets its markers.
		markers[currentRow].ShowMarkers (true);
		markers[currentRow].UpdateMarkers (nBlack, nWhite);

		if (correct || gameOver) {
			EndGame (gameOver);
			return;
		} 

		Vector3 target;

		// The button and the arrow move to the next row's height and keep their own x and z.
		target = markers[currentRow + 1].GetCurrentPosition();
		Vector3 destination = new Vector3(target.x, markers[currentRow+1].transform.position.y, target.z);

		StartCoroutine (btnCheck.MoveToPosition(destination, 0.5f));

		target = arrow.GetCurrentPosition();
		destination = new Vector3(target.x, markers[currentRow+1].transform.position.y, target.z);

		StartCoroutine (arrow.MoveToPosition(destination, 1f));

		// Pre-increment: the row advances first, and then the new row becomes the only clickable
		// one.
		ActivateRow (++currentRow);
	}

	/// <summary>
	/// gameOver is true both when the rows run out and on surrender. Either way the solution is
	/// revealed and the stats are refreshed, but only a win scores, earns coins and is written to
	/// history.
	/// </summary>
	void EndGame(bool gameOver) {
		for (int i = 0; i < 4; i++) {
			solution [i].RevealSolution ();
		}

		arrow.ShowArrow (false);
		btnCheck.ShowButton (false);

		gamesPlayed++;
		ScreenManager.PauseTimer ();

		if (!gameOver) {
			// Tell the user that they've won the game
			float time = ScreenManager.GetTime ();
			// currentRow still holds the winning row here, because CheckAnswer returned before
			// advancing it.
			int score = CalculateScore(time, currentRow);

			BackupTotalCoinsLocally(GlobalVariables.COINS_PER_GAME);

			// Achievements local backup & remote backup
			ReportAchievements(time, score);

			Analytics.CustomEvent("codeSolved", new Dictionary<string, object>
				{
					{ "rows", currentRow},
				    { "time", time },
				    { "score", score },
				    { "hintUsed", !hintAvailable }
				});

			// Dismissing the dialog runs EndGameDialogDismissed, which starts the wait for the
			// restart tap.
			ScreenManager.ShowDialog ("You've solved the code!\nTime: " + ConvertTimeToString (time) + "\nScore: " + score.ToString (), EndGameDialogDismissed);

			// Update game history
			GameHistory.IncrementPlayCount ();

			// IncrementPlayCount has already advanced the play count and game index before the
			// four tiles are written.
			for (int i = 0; i < 4; i++) {
				GameHistory.SetTileHistory (i, algo.GetCodeAtTile (i));
			}

			SaveLoad.Save ();
		} else {
			// Game is over, start over
			StartCoroutine (EndGameCoroutine ());
		}

		RefreshStatsUI ();
	}

	void EndGameDialogDismissed() {
		StartCoroutine (EndGameCoroutine ());
	}

	// True if filled, false if one or more tiles are empty
	bool EnsureTilesFilled() {
		bool filled = true;

		for (int i = 0; i < 4; i++) {
			// -1 marks an empty tile; every empty tile hops, not just the first one.
			if (tiles [currentRow, i].GetColorIndex () == -1) {
				tiles [currentRow, i].Hop ();
				filled = false;
			}
		}

		if (!filled) {
			prompt.Prompt ("Make sure all tiles are filled!", 1f);
		}

		return filled;
	}

	void ActivateRow(int row) {
		for (int i = 0; i < GlobalVariables.MAX_ATTEMPTS; i++) {
			for (int j = 0; j < 4; j++) {
				tiles [i, j].SetClickable (i == row);
			}
		}
	}

	public void ReturnToGame() {
		bool startGame = false;
		
		// Opening the board with no game running starts a new one and tells ScreenManager that it
		// did.
		if (!gameStarted) {
			startGame = true;
			StartNewGame ();
		}

		ScreenManager.ReturnToGame (true, startGame, null);
	}

	public void PauseGame() {
		// Surrender and Hint appear in the menu only while a game is running.
		GameObject.Find ("Canvas/Menu Panel/Surrender").SetActive (gameStarted);
		GameObject.Find ("Canvas/Menu Panel/Hint").SetActive (gameStarted);
		ScreenManager.PauseGame ();
	}

	public void ConfirmSurrender() {
		ScreenManager.ShowDialog ("Are you sure you want to surrender?", Surrender);
	}

	void Surrender() {
		StartCoroutine (SurrenderCoroutine ());
	}

	public void ConfirmShowHint() {
		// There are three outcomes: too few coins, a confirmation dialog, or a refusal once the
		// hint is used. The coin check applies only while a hint is still available.
		if (hintAvailable && Stats.totalCoins < GlobalVariables.COINS_PER_HINT) {
			prompt.Prompt ("You need " + GlobalVariables.COINS_PER_HINT + " coins to get a hint.", 2f);
		} else if (hintAvailable) {
			ScreenManager.ShowDialog ("Use " + GlobalVariables.COINS_PER_HINT + " coins to get a hint?", ShowHintMode);
		} else {
			prompt.Prompt ("Only 1 hint is allowed per game.", 2f);
		}
	}

	void ShowHintMode() {
		// ConfirmShowHint has checked that the coins cover the hint.
		BackupTotalCoinsLocally(-GlobalVariables.COINS_PER_HINT);
		RefreshStatsUI();

		for (int i = 0; i < 4; i++) {
			// Solution tiles are clickable only in hint mode; StartNewGame makes them unclickable
			// again.
			solution [i].SetClickable (true);
		}

		// ShowHint runs as the callback once ScreenManager is back on the board.
		ScreenManager.ReturnToGame (true, false, ShowHint);

	}

	void ShowHint() {
		// The integer Range excludes its upper bound, so the result is 0 to 3.
		int selected = UnityEngine.Random.Range (0, 4);
		solution [selected].RevealSolution ();

		hintAvailable = false;
	}

	public void ShowWall(bool show) {
		ScreenManager.ShowWall (show);
	}

	IEnumerator EndGameCoroutine() {
		// Resets the counter that Update checks before it accepts the restart tap.
		timeSinceGameEnd = 0f;
		gameStarted = false;
		gameEnded = true;

		ScreenManager.ShowPauseButton (false);
		prompt.Prompt ("Tap to start a new game.", 2f);

		yield return null;
	}

	IEnumerator SurrenderCoroutine() {
		ScreenManager.ReturnToGame (false, false, null);
		// Shows the board for a second before ending the game as a loss.
		yield return StartCoroutine (Sleep (1f));

		EndGame (true);

		yield return null;
	}

	/// <summary>
	/// Adds Time.deltaTime each frame, so the wait is measured in scaled game time.
	/// </summary>
	IEnumerator Sleep(float duration) {
		float elapsed = 0;

		while (elapsed < duration) {
			elapsed += Time.deltaTime;
			yield return null;
		}
	}
}
