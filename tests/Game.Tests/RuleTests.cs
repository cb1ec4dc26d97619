/*
 * Drives a running game through its test harness with scripted taps, drags and waits, then checks
 * piece placement, the wrap after the last level, star records, the level file layout and the rate
 * popup. Each test owns one Game and disposes it through using, and the board tests tap and wait
 * before dragging.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests
{
	[Fact]
	public void BoardTakesOnlyAPieceThatFitsOnFreeSquares ()
	{
		using Game game = new Game ();
		game.Run ("tap 0 8.5", "wait 3");
		// Level 1: a column of three squares at x -0.44 (y 5.18, 4.30, 3.42) and one square right of its middle.
		CItem square = Game.Pieces ().Single (p => Game.Sprite (p) == "klocek1_m_small");
		CItem column = Game.Pieces ().Single (p => Game.Sprite (p) == "klocek5_m_small");
		Vector3 home = square.transform.position;
		// A drag from empty space that reaches the piece only as it lifts leaves it in the tray.
		game.Drag (new Vector3 (-6, home.y, 0), home.x - 0.21f, home.y);
		game.Run ("wait 1");
		Assert.Equal (home, square.transform.position);
		// A dropped piece settles 0.88 above the drop point, as the final asserts show, so this
		// aims at x 0.44, y 5.18, beside the top of the column where there is no square.
		game.Drag (home, 0.44f, 5.18f - 0.88f);
		Assert.Equal (home, square.transform.position);
		// x 4 is off the board, so the piece returns home.
		game.Drag (home, 4, 4.30f - 0.88f);
		Assert.Equal (home, square.transform.position);
		// The column fills the column squares and takes its full-size sprite.
		game.Drag (column.transform.position, -0.44f, 4.30f - 2.64f);
		Assert.Equal ("klocek5_m", Game.Sprite (column));
		// The middle square is now taken, so the square stays in the tray with its small sprite.
		game.Drag (home, -0.44f, 4.30f - 0.88f);
		Assert.Equal (home, square.transform.position);
		Assert.Equal ("klocek1_m_small", Game.Sprite (square));
		// Dropping the column off the board sends it back to the tray and frees its squares.
		game.Drag (column.transform.position, 4.5f, -1);
		Assert.Equal ("klocek5_m_small", Game.Sprite (column));
		game.Drag (home, -0.44f, 4.30f - 0.88f);
		Assert.Equal ("klocek1_m", Game.Sprite (square));
		Assert.Equal (-0.44f, square.transform.position.x, 2);
		Assert.Equal (4.30f, square.transform.position.y, 2);
	}

	[Fact]
	public void LastLevelWrapsToTheFirst ()
	{
		using Game game = new Game (100);
		game.Run ("tap 0 8.5", "wait 3");
		// Solving level 100 wraps the current level to 1 and stores 3 stars at byte 103, since
		// level n sits at byte n + 3.
		game.Solve ();
		Assert.Equal (1, game.cGame.GetActualLevelID ());
		Assert.Equal (1, game.Levels [0]);
		Assert.Equal (3, game.Levels [103]);
	}

	[Fact]
	public void StarsKeepTheBestResult ()
	{
		using Game game = new Game ();
		game.cGame.SetStars (5, 2);
		game.cGame.SetStars (5, 1);
		Assert.Equal (2, game.cGame.GetStars (5));
		Assert.Equal (2, game.Levels [8]);
		game.cGame.SetStars (5, 3);
		Assert.Equal (3, game.cGame.GetStars (5));
		// A negative value never lowers the kept best.
		game.cGame.SetStars (5, -1);
		Assert.Equal (3, game.cGame.GetStars (5));
	}

	[Fact]
	public void LevelFileHoldsTheLevelInBytesZeroAndOneAndTheStarsFromByteFour ()
	{
		using Game game = new Game ();
		game.cGame.SetActualLevelID (258);
		game.cGame.SetStars (1, 0);
		Assert.Equal (104, game.Levels.Length);
		// 258 is 2 + 1 × 256, written low byte first; level 1 holds 0 and unset level 2 reads
		// 0xff.
		Assert.Equal (new byte[] { 2, 1, 0, 0, 0, 0xff }, game.Levels.Take (6));
		File.WriteAllBytes (game.folder + "/amtd1l.dat", new byte[] { 5, 0, 0, 0, 2 });
		game.cGame.LoadLevelData ();
		Assert.Equal (5, game.cGame.GetActualLevelID ());
		Assert.Equal (2, game.cGame.GetStars (1));
		// The five-byte file holds no byte for level 2, which reads as -1.
		Assert.Equal (-1, game.cGame.GetStars (2));
	}

	[Fact]
	public void TotalStarsCountTheLastLevel ()
	{
		using Game game = new Game ();
		game.cGame.SetStars (100, 3);
		game.cGame.SetStars (1, 2);
		game.cGame.GetAllStars ();
		// 3 + 2, so level 100 is included.
		Assert.Equal (5, game.cGame.GetHScore ());
	}

	[Fact]
	public void RateLaterHidesThePopupAndCountsThreeRoundsAgain ()
	{
		using Game game = new Game ();
		game.cGame.Rate ();
		game.cGame.Rate ();
		Assert.False (game.cGame.pRate.activeSelf);
		game.cGame.Rate ();
		Assert.True (game.cGame.pRate.activeSelf);
		// This tap hides the popup without opening a URL and resets Settings[1] to 0, so the next
		// two calls stay hidden.
		game.Run ("tap -2 -1.2");
		Assert.False (game.cGame.pRate.activeSelf);
		Assert.DoesNotContain ("open url", game.output.ToString ());
		Assert.Equal (0, game.Settings [1]);
		game.cGame.Rate ();
		game.cGame.Rate ();
		Assert.False (game.cGame.pRate.activeSelf);
	}
}
