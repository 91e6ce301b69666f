/*
 * Holds the shared game settings: palette colors, board size, leaderboard ids, save paths and coin
 * amounts. All of them are static and mutable.
 */
using UnityEngine;

public static class GlobalVariables {
	public static Color DEFAULT_COLOR {
		get { return new Color (0.2157f, 0.2196f, 0.2157f, 1f); }
	}
	/// <summary>
	/// Components are divided by 256, so 231 becomes about 0.902.
	/// </summary>
	public static Color[] COLORS = { new Color(231f/256f, 76f/256f, 60f/256f), new Color(233f/256f, 128f/256f, 34f/256f), new Color(242f/256f, 197f/256f, 15f/256f),
									new Color(39f/256f, 174f/256f, 96f/256f), new Color(41f/256f, 128f/256f, 185f/256f), new Color(155f/256f, 89f/256f, 182f/256f) };

	public static Color BACKGROUND_COLOR = new Color (37f / 256f, 36f / 256f, 37f / 256f);

	public static int colorIndex = -1;

	/// <summary>
	/// Takes the value of DEFAULT_COLOR once, when the class is initialized; DEFAULT_COLOR builds a
	/// new Color on each read.
	/// </summary>
	public static Color pickedColor = DEFAULT_COLOR;

	// Game parameters
	public static int TOTAL_COLORS = 6;
	/// <summary>
	/// GameController's field initializers read this to size their row arrays, so changing it after
	/// that object exists does not resize the board.
	/// </summary>
	public static int MAX_ATTEMPTS = 10;

	// GooglePlayStore
	public static string LEADERBOARD_TIME = "<leaderboard-time-id>";
	public static string LEADERBOARD_SCORE = "<leaderboard-score-id>";

	/// <summary>
	/// GameHistory's gameIndex wraps at this count, and SetTileHistory stops appending once
	/// playCount reaches it.
	/// </summary>
	public static int WALL_MAX_GAME_COUNT = 100;

	public static string SAVE_WALL_RELATIVE_PATH = "/code_breaker_wall.png";
	public static string SAVE_SCREENSHOT_RELATIVE_PATH = "/code_breaker_screenshot.png";

    public static int COINS_PER_HINT = 10;
    public static int COINS_PER_GAME = 5;
    public static int COINS_PER_AD = 10;
}
