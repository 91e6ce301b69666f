/*
 * Keeps results in static fields shared by every instance; constructing one resets best time,
 * score and coins.
 */
using UnityEngine;
using System;

[Serializable]
public class Stats {
    public static float bestTime;
    public static int bestScore;
    public static int totalCoins;

    public static float recentTime;
    public static int recentScore;

    public Stats() {
        bestTime = -1f;
        bestScore = 0;
        totalCoins = 0;
    }

}
