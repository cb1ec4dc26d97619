/*
 * Each test starts the game through Game on a fresh temporary save folder and drives it with the
 * player's commands. It then checks the result through scripts found by tag, counts of lines the
 * game printed, and the bytes of the save files. Taps aim at the button centres Scene.Build
 * places, in world units: play 0 8.5, sound -4.5 8.5, more games 4.5 8.5, and on the HUD hint -1.6
 * 10.5, restart 0 10.5 and menu 1.6 10.5.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each of the game's jobs, through the player's scene and commands.</summary>
public class JobTests
{
	[Fact]
	public void StartShowsTheMenuWithTheSavedLevelMusicAndAds ()
	{
		using Game game = new Game (7);
		// The first byte of the saved level file, 7, is loaded as the current level.
		Assert.Equal (7, game.cGame.GetActualLevelID ());
		Assert.Equal (100, Object.FindObjectsOfType<CIcon> ().Length);
		Assert.False (game.cGame.pSplash.activeSelf);
		Assert.False (game.cGame.pFader.activeSelf);
		Assert.Equal (0, game.cGame.pMainMenu.GetComponent<CMenu> ().pMenuItem [0].transform.position.x, 2);
		foreach (string line in new[] { "play: music", "chartboost: init", "chartboost: interstitial", "admob: banner request ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX 320x50 Bottom" })
			Assert.Equal (1, game.Count (line));
	}

	[Fact]
	public void PlayingALevelSavesItsStarsAndSlidesTheNextIn ()
	{
		using Game game = new Game ();
		game.Run ("tap 0 8.5", "wait 3");
		game.Solve ();
		Assert.Equal (1, game.Count ("play: win"));
		// The level file holds the current level, 2, in four bytes, low byte first. Then comes one
		// byte of stars per level: 3 for level 1, won without a hint, and 0xff for level 2, not
		// yet played.
		Assert.Equal (new byte[] { 2, 0, 0, 0, 3, 0xff }, game.Levels.Take (6));
		Assert.Equal (2, Game.Tagged<CBoard> ("Board").iLevel);
		Assert.All (Game.Pieces (), p => Assert.EndsWith ("_m_small", Game.Sprite (p)));
		Assert.All (Game.Pieces (), p => Assert.True (p.transform.position.y < -2.5f));
	}

	[Fact]
	public void HintShowsTheNextHintForOneStarLessNeverBelowZero ()
	{
		using Game game = new Game ();
		// The first hint tap shows only the first hint and costs one of the three stars.
		game.Run ("tap 0 8.5", "wait 3", "tap -1.6 10.5", "wait 1");
		GameObject shown = Assert.Single (Game.Hints (), h => h.activeSelf);
		Assert.Same (Game.Hints () [0], shown);
		Assert.Equal (2, Game.Tagged<CHud> ("Hud").GetStars ());
		// Three more taps, two frames each, show every hint and bring the stars to 0, where they
		// stay, with each HUD star hidden.
		game.Run ("tap -1.6 10.5", "tap -1.6 10.5", "tap -1.6 10.5");
		Assert.All (Game.Hints (), h => Assert.True (h.activeSelf));
		Assert.Equal (0, Game.Tagged<CHud> ("Hud").GetStars ());
		Assert.DoesNotContain (Game.Tagged<CHud> ("Hud").pStars, s => s.activeSelf);
	}

	[Fact]
	public void RestartSendsEveryPieceBackToTheTray ()
	{
		using Game game = new Game ();
		game.Run ("tap 0 8.5", "wait 3");
		Vector3[] tray = Game.Pieces ().Select (p => p.transform.position).ToArray ();
		game.Place (Game.Hints () [0]);
		Assert.Contains (Game.Pieces (), p => Game.Sprite (p).EndsWith ("_m"));
		// 0 10.5 is restart; the positions must then match the tray exactly.
		game.Run ("tap 0 10.5");
		Assert.Equal (tray, Game.Pieces ().Select (p => p.transform.position));
		Assert.All (Game.Pieces (), p => Assert.EndsWith ("_m_small", Game.Sprite (p)));
	}

	[Fact]
	public void MenuButtonAndBackKeyHideTheBoardAndShowTheRedrawnIcons ()
	{
		using Game game = new Game ();
		// The mask slides with the level icons.
		game.Run ("tap 0 8.5", "wait 0.3");
		CMenu menu = game.cGame.pMainMenu.GetComponent<CMenu> ();
		Assert.Equal (GameObject.FindGameObjectWithTag ("LevelIcons").transform.localPosition.y + menu.fMaskY, menu.pMask.transform.localPosition.y, 2);
		game.Run ("wait 2.7");
		game.Solve ();
		game.Run ("tap 1.6 10.5", "wait 3");
		Assert.True (game.cGame.pMainMenu.activeSelf);
		Assert.False (Game.Tagged<CBoard> ("Board").pHud.activeSelf);
		// After the win the first icon reads icon1 and the current level's reads icon2, and the
		// strip is back at height 0.
		Assert.Equal (new[] { "icon1", "icon2" }, Object.FindObjectsOfType<CIcon> ().Take (2).Select (Game.Sprite));
		Assert.Equal (0, Object.FindObjectsOfType<CIcon> () [0].transform.parent.localPosition.y, 2);
		game.Run ("tap 0 8.5", "wait 3", "back", "wait 3");
		Assert.True (game.cGame.pMainMenu.activeSelf);
		Assert.Empty (Game.Pieces ());
	}

	[Fact]
	public void LevelStripPicksALevelByTapAndScrollsWithMomentumBetweenItsEnds ()
	{
		using Game game = new Game ();
		// A tap below the icons picks nothing and keeps the current icon marked.
		game.Run ("tap 1 -7", "wait 0.5", "tap 0 -10");
		// Level 4 becomes current and goes into the first save byte at once, and the fourth icon
		// carries the current-level sprite icon2.
		Assert.Equal (4, game.cGame.GetActualLevelID ());
		Assert.Equal (4, game.Levels [0]);
		Assert.Equal ("icon2", Game.Sprite (Object.FindObjectsOfType<CIcon> () [3]));
		game.Run ("tap 0 8.5", "wait 3");
		Assert.Equal (new[] { "digit0", "digit0", "digit4" }, Game.Tagged<CHud> ("Hud").pLevelNumbers.Select (n => Game.Sprite (n.transform)));
		game.Run ("tap 1.6 10.5", "wait 3");
		Transform strip = GameObject.FindGameObjectWithTag ("LevelIcons").transform;
		float x = strip.localPosition.x;
		game.Run ("drag 4 -4 -4 -4", "wait 1");
		// The finger moves 8 units left, yet the strip ends more than 8.2 to the left, carried on
		// after the release.
		Assert.True (strip.localPosition.x < x - 8.2f, "momentum carries the strip past the finger");
		game.Run ("drag -4 -4 4 -4", "drag -4 -4 4 -4", "wait 1");
		// Two drags right bring the strip to its end, held at exactly 0.
		Assert.Equal (0, strip.localPosition.x);
	}

	[Fact]
	public void SoundButtonTogglesMusicAndIsKeptAcrossARestart ()
	{
		using Game game = new Game ();
		game.Run ("tap -4.5 8.5");
		Assert.Equal (1, game.Count ("pause: music"));
		Assert.Equal (0, game.Settings [0]);
		// A rebuild over the same folder keeps sound off: the music is not played again and the
		// button shows sound_off.
		game.Start ();
		Assert.False (game.cGame.GetSoundActive ());
		Assert.Equal (1, game.Count ("play: music"));
		Assert.Equal ("sound_off", Game.Sprite (game.cGame.pMainMenu.GetComponent<CMenu> ().pMenuItem [1].transform));
		game.Run ("tap -4.5 8.5");
		Assert.Equal (2, game.Count ("play: music"));
		Assert.Equal (1, game.Settings [0]);
	}

	[Fact]
	public void ProgressIsLoadedOnTheNextStart ()
	{
		using Game game = new Game ();
		game.Run ("tap 0 8.5", "wait 3");
		game.Solve ();
		Assert.Equal (3, game.cGame.GetHScore ());
		game.Start ();
		Assert.Equal (2, game.cGame.GetActualLevelID ());
		Assert.Equal (3, game.cGame.GetStars (1));
		// An unplayed level reads -1 stars, from the 0xff save byte.
		Assert.Equal (-1, game.cGame.GetStars (2));
		Assert.Equal (new[] { "icon1", "icon2", "icon0" }, Object.FindObjectsOfType<CIcon> ().Take (3).Select (Game.Sprite));
	}

	[Fact]
	public void RatePopupAfterThreeLevelsOpensTheStoreAndIsRemembered ()
	{
		using Game game = new Game ();
		game.Run ("tap 0 8.5", "wait 3");
		game.Solve ();
		game.Solve ();
		Assert.False (game.cGame.pRate.activeSelf);
		game.Solve ();
		Assert.True (game.cGame.pRate.activeSelf);
		// 2 -1.2 is the rate button, index 1: it opens the store page once and stores 1 in the
		// second settings byte.
		game.Run ("tap 2 -1.2");
		Assert.False (game.cGame.pRate.activeSelf);
		Assert.Equal (1, game.Count ("open url: https://play.google.com/store/apps/details?id=com.elriren.bbd"));
		Assert.Equal (1, game.Settings [1]);
		// From the fourth level on, an interstitial comes instead of the count to the popup.
		int ads = game.Count ("chartboost: interstitial");
		game.Solve ();
		Assert.Equal (ads + 1, game.Count ("chartboost: interstitial"));
	}

	[Fact]
	public void AdsShowAtStartMenuAndPlayAndMoreGamesOpensTheShop ()
	{
		using Game game = new Game ();
		game.cGame.isAmazon = true;
		game.Run ("tap 4.5 8.5");
		Assert.Equal (1, game.Count ("chartboost: more apps"));
		Assert.Equal (1, game.Count ("open url: http://www.amazon.com/gp/product/B00J3AW23G"));
		game.Run ("tap 0 8.5", "wait 3");
		// One interstitial came at start, then one more on play and one more on returning to the
		// menu.
		Assert.Equal (2, game.Count ("chartboost: interstitial"));
		game.Run ("tap 1.6 10.5", "wait 3");
		Assert.Equal (3, game.Count ("chartboost: interstitial"));
	}

	[Fact]
	public void CrossPromotionIconOpensItsAddressOnceATap ()
	{
		using Game game = new Game ();
		game.Run ("tap -4.5 0.5", "tap 4.5 0.5");
		Assert.Equal (1, game.Count ("open url: https://play.google.com/store/apps/details?id=com.example.puzzle2"));
		Assert.Equal (1, game.Count ("open url: https://play.google.com/store/apps/details?id=com.example.puzzle3"));
	}

	[Fact]
	public void BackKeyInTheMenuQuits ()
	{
		using Game game = new Game ();
		game.Run ("back");
		// Application.Quit sets this flag, which also ends the player's input loop.
		Assert.True (Loop.isQuit);
	}

	[Fact]
	public void FlareTurns ()
	{
		using Game game = new Game ();
		CFlare flare = Object.FindObjectsOfType<CFlare> ().Single ();
		float angle = flare.flare.transform.localRotation.eulerAngles.z;
		game.Run ("wait 1");
		// One second, 60 frames, turns the flare by 60 degrees about z.
		Assert.Equal (angle + 60, flare.flare.transform.localRotation.eulerAngles.z, 2);
	}
}
