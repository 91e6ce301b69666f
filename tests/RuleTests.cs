/*
 * Checks the rules under the game: scoring a guess and random codes in Algorithm, the history
 * string in GameHistory, the score formula and the pixel place of a wall tile. The GameHistory
 * facts set its static fields directly, so they depend on the tests running one at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class AlgorithmTests {
	[Fact]
	public void CheckCodeCountsExactMatchesFirstAndNoTileTwice() {
		var algorithm = new Algorithm();
		new[] { 0, 1, 2, 3 }.CopyTo(algorithm.GetCode(), 0);
		int black = 0, white = 0;
		// Code 0,1,2,3 against guess 1,0,2,2: position 2 is exact, giving 1 black, and the swapped
		// 1 and 0 give 2 whites. The second 2 finds no unused code tile, so there is no third
		// white, and the result is false because the guess does not solve the code.
		Assert.False(algorithm.CheckCode(new[] { 1, 0, 2, 2 }, ref black, ref white));
		Assert.Equal((1, 2), (black, white));
	}

	[Fact]
	public void ACodeWithoutRepeatsHasFourDifferentColours() {
		var algorithm = new Algorithm();
		for (int i = 0; i < 50; i++) {
			algorithm.GenerateCode(false);
			Assert.Equal(4, algorithm.GetCode().Distinct().Count());
		}
	}
}

public class GameHistoryTests {
	[Fact]
	public void ASlotNotYetWrittenReadsMinusOne() {
		GameHistory.gameHistory = "03020102";
		// Entries are 8 characters, two per tile, so tile 3 of game 0 reads "02" as 2; game 1 has
		// no characters yet, so it reads -1.
		Assert.Equal(2, GameHistory.GetTileHistory(0, 3));
		Assert.Equal(-1, GameHistory.GetTileHistory(1, 0));
	}

	[Fact]
	public void AfterAHundredGamesTheOldestSlotIsOverwrittenInPlace() {
		GameHistory.gameHistory = string.Concat(Enumerable.Repeat("01010101", 100));
		GameHistory.playCount = 99;
		GameHistory.gameIndex = 99;
		// With playCount and gameIndex at 99, the next game wraps to slot 0, so the four writes
		// replace the first entry and the length stays 800.
		GameHistory.IncrementPlayCount();
		for (int i = 0; i < 4; i++) {
			GameHistory.SetTileHistory(i, 5);
		}
		Assert.Equal(800, GameHistory.gameHistory.Length);
		Assert.StartsWith("0505050501010101", GameHistory.gameHistory);
	}
}

public class WinRuleTests : GameTest {
	[Fact]
	public void TheScoreGrowsWithFewerRowsAndLessTime() {
		NewGame();
		int[] code = Code();
		Guess(0, Enumerable.Repeat(Missing(), 4).ToArray());
		Guess(1, code);
		float time = ScreenManager.GetTime();
		// Solved on row index 1; for example, at 3 s the score is 1000 / ln 3 × 512 ≈ 466042.
		int score = (int)(1000f / Mathf.Log(time) * Mathf.Pow(2, 10 - 1));
		Assert.EndsWith("\nScore: " + score, Text("Dialog/Caption"));
	}
}

public class WallRuleTests : GameTest {
	[Fact]
	public void PlotTilePlacesGameSevenTileThreeAt331And33() {
		var wall = Get<WallController>("Canvas/Wall");
		// GenerateWallSprite builds the texture that PlotTile draws into; background at x 330 and
		// at y 32 marks x 331, y 33 as the tile's bottom-left corner.
		wall.GenerateWallSprite();
		wall.PlotTile(7, 3, GlobalVariables.COLORS[5]);
		Color[] pixels = wall.image.sprite.texture.GetPixels();
		Assert.Equal(GlobalVariables.COLORS[5], pixels[33 * 600 + 331]);
		Assert.Equal(GlobalVariables.BACKGROUND_COLOR, pixels[33 * 600 + 330]);
		Assert.Equal(GlobalVariables.BACKGROUND_COLOR, pixels[32 * 600 + 331]);
	}
}
