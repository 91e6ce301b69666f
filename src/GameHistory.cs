/*
 * Stores the colors of solved codes as one string of two-digit color indices, four per game. Tile
 * t of game g sits at characters (g*4 + t)*2, so game 3, tile 2 is at characters 28 and 29.
 * gameIndex wraps at WALL_MAX_GAME_COUNT. SetTileHistory appends while fewer games than that have
 * been played, and after that it overwrites the slot of the current gameIndex.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameHistory {
    public static int gameIndex;
    public static int playCount;
    public static string gameHistory;

    public static int GetTileHistory(int gameIndex, int tileIndex) {
		int historyIndex = GetTileHistoryIndex (gameIndex, tileIndex);

		// Returns -1 when the slot lies past the end of the string.
		if (historyIndex >= gameHistory.Length - 1) {
			return -1;
		}

		string tileHistory = gameHistory.Substring (historyIndex, 2);

		return int.Parse (tileHistory);
	}

	static int GetTileHistoryIndex(int gameIndex, int tileIndex) {
		return (gameIndex * 4 + tileIndex) * 2;
	}

	public static void IncrementPlayCount() {
		playCount++;
		gameIndex = (gameIndex + 1) % GlobalVariables.WALL_MAX_GAME_COUNT;
	}

	public static void SetTileHistory(int tileIndex, int colorIndex) {
		int historyIndex = GetTileHistoryIndex (gameIndex, tileIndex);

		if (playCount < GlobalVariables.WALL_MAX_GAME_COUNT) {
			// "D2" pads to two digits, so color 4 is stored as "04".
			gameHistory += colorIndex.ToString ("D2");
		} else {
			gameHistory = gameHistory.Remove (historyIndex, 2);
			gameHistory = gameHistory.Insert (historyIndex, colorIndex.ToString ("D2"));
		}
	}
}
