/*
 * Copies the Stats and GameHistory static fields to and from SecurePlayerPrefs under fixed keys.
 * Load supplies defaults for any key that was never saved.
 */
using UnityEngine;

public static class SaveLoad
{
	public static void Save()
	{
		SecurePlayerPrefs.SetFloat("BEST_TIME", Stats.bestTime);
		SecurePlayerPrefs.SetInt("BEST_SCORE", Stats.bestScore);
		SecurePlayerPrefs.SetInt("TOTAL_COINS", Stats.totalCoins);

        SecurePlayerPrefs.SetInt("PLAY_COUNT", GameHistory.playCount);
        SecurePlayerPrefs.SetString("GAME_HISTORY", GameHistory.gameHistory);
        SecurePlayerPrefs.SetInt("GAME_INDEX", GameHistory.gameIndex);

		// Save flushes the values that were just set to storage.
		SecurePlayerPrefs.Save();
	}

	public static void Load()
	{
		// -1 is returned as the best time when none has been saved yet.
		Stats.bestTime = SecurePlayerPrefs.GetFloat("BEST_TIME", -1.0f);
        Stats.bestScore = SecurePlayerPrefs.GetInt("BEST_SCORE", 0);
		// New players start with 20 coins when no total has been stored.
		Stats.totalCoins = SecurePlayerPrefs.GetInt("TOTAL_COINS", 20);

        GameHistory.playCount = SecurePlayerPrefs.GetInt("PLAY_COUNT", 0);
        // This fixed string is the history default when no history has been saved.
        GameHistory.gameHistory = SecurePlayerPrefs.GetString("GAME_HISTORY", "03020102");
        GameHistory.gameIndex = SecurePlayerPrefs.GetInt("GAME_INDEX", 0);
	}
}
