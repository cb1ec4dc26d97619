/*
 * Builds the game's scene in code, with objects at world-unit positions, blank sprites named for
 * their art, box colliders sized to those sprites and every script field the game reads, then
 * drives it from standard input. Scene.Build empties the scene first, so it must come before any
 * command and may be called again over the same save folder. Each command turns world points into
 * screen pixels through Scene.cam, sets one frame of pointer or back-key input, and steps the
 * frame loop in fixed 1/60-second frames. No script runs until the first of those frames.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The scene as Unity's held it: every object the scripts look for, with the fields they read.
/// The art is blank sprites with names, 100 pixels a world unit.
/// </summary>
public static class Scene
{
	public static Camera cam;

	private static GameObject Make (string name, GameObject parent, float x, float y, Sprite sprite = null)
	{
		GameObject go = new GameObject (name);
		go.transform.parent = parent == null ? null : parent.transform;
		// The parent is set first because attaching keeps the world position. The localPosition
		// assigned afterwards therefore makes x and y relative to the parent: a child made at 1, 0
		// under a parent at 4, 10 sits at 5, 10.
		go.transform.localPosition = new Vector3 (x, y, 0);
		if (sprite != null)
			go.AddComponent<SpriteRenderer> ().sprite = sprite;
		return go;
	}

	private static Sprite Blank (string name, float w, float h)
	{
		// Units become pixels at 100 a unit, rounded, and Sprite.Create divides them back. A
		// request of 0.88 by 2.64 gives 88 by 264 pixels and bounds of 0.88 by 2.64, with the
		// pivot at the centre.
		Sprite sprite = Sprite.Create (new Texture2D ((int)Math.Round (w * 100), (int)Math.Round (h * 100)), new Rect (0, 0, (float)Math.Round (w * 100), (float)Math.Round (h * 100)), new Vector2 (0.5f, 0.5f), 100);
		sprite.name = name;
		return sprite;
	}

	private static GameObject Button (string name, GameObject parent, float x, float y, float w, float h)
	{
		GameObject go = Make (name, parent, x, y, Blank (name, w, h));
		// The collider has the sprite's size and is centred on the object, so a tap counts
		// anywhere on the drawn rectangle, edges included: the 4 by 1.6 play button at 0, 8.5
		// takes x from -2 to 2 and y from 7.7 to 9.3.
		go.AddComponent<BoxCollider2D> ().size = new Vector2 (w, h);
		return go;
	}

	private static Collider2D[] Colliders (params GameObject[] buttons)
	{
		// Keeps the buttons' order, since CRate passes on the index of the hit collider.
		return buttons.Select (b => (Collider2D)b.GetComponent<BoxCollider2D> ()).ToArray ();
	}

	private static AudioClip Clip (string name)
	{
		return AudioClip.Create (name, 1, 1, 44100, false);
	}

	private static GameObject[] Row (string name, GameObject parent, float x, float y, float step, Sprite sprite)
	{
		// Three objects share one sprite, step apart going right: the HUD's level digits sit at
		// 4.2, 4.7 and 5.2.
		return Enumerable.Range (0, 3).Select (i => Make (name, parent, x + i * step, y, sprite)).ToArray ();
	}

	public static void Build (string saveFolder)
	{
		// Clearing drops every object of an earlier build, so a rebuild over the same save folder
		// starts over. The save path is in place before the first frame starts any script.
		Loop.Clear ();
		Application.persistentDataPath = saveFolder;
		Sprite[] digits = Enumerable.Range (0, 10).Select (i => Blank ("digit" + i, 0.4f, 0.6f)).ToArray ();
		Sprite star = Blank ("star", 0.5f, 0.5f);
		AudioClip click = Clip ("click");

		GameObject camera = Make ("camera", null, 0, 0);
		camera.transform.localPosition = new Vector3 (0, 0, -10);
		cam = camera.AddComponent<Camera> ();

		GameObject game = Make ("game", null, 0, 0);
		game.tag = "Game";
		CGame cGame = game.AddComponent<CGame> ();
		game.AddComponent<AudioSource> ();
		cGame.cam = cam;
		cGame.mainClip = Clip ("music");
		cGame.pSplash = Make ("splash", game, 0, 0, Blank ("splash", 12.8f, 22.8f));
		cGame.pFader = Make ("fader", game, 0, 0, Blank ("fader", 12.8f, 22.8f));
		GameObject flare = Make ("flare", game, 0, 8.5f, Blank ("flare", 6, 6));
		CFlare cFlare = flare.AddComponent<CFlare> ();
		cFlare.flare = flare;
		cFlare.angle = 1;

		Make ("chartboost", null, 0, 0).AddComponent<CChartboost> ().gameObject.tag = "Chartboost";

		// Prefabs sit under an inactive holder, so they never update.
		GameObject prefabs = Make ("prefabs", null, 0, 0);
		// The prefab roots themselves stay active, so a copy made from one with no parent comes
		// out active and runs.
		prefabs.SetActive (false);

		GameObject system = Make ("game_system", null, 0, 0);
		// The menu, the in-game objects and the rate popup hang under this inactive holder, so
		// none of them starts or updates until it is set active; CGame holds it as pGameSystem.
		system.SetActive (false);
		cGame.pGameSystem = system;

		GameObject menu = Make ("main_menu", system, 0, 0);
		menu.tag = "MainMenu";
		CMenu cMenu = menu.AddComponent<CMenu> ();
		menu.AddComponent<AudioSource> ();
		cGame.pMainMenu = menu;
		cMenu.pGame = game;
		cMenu.cam = cam;
		cMenu.click = click;
		cMenu.pSoundSprite = new Sprite[] { Blank ("sound_on", 1.6f, 1.6f), Blank ("sound_off", 1.6f, 1.6f) };
		cMenu.pMenuItem = new GameObject[] {
			Button ("play", menu, 0, 8.5f, 4, 1.6f),
			Button ("sound", menu, -4.5f, 8.5f, 1.6f, 1.6f),
			Button ("more_games", menu, 4.5f, 8.5f, 1.6f, 1.6f),
			Button ("ico1", menu, -4.5f, 0.5f, 1.6f, 1.6f),
			Button ("ico2", menu, 4.5f, 0.5f, 1.6f, 1.6f)
		};
		cMenu.pMenuItemCollider = Colliders (cMenu.pMenuItem);
		cMenu.pMask = Make ("mask", menu, 0, -5.5f, Blank ("mask", 12.8f, 6.4f));
		cMenu.fMaskY = cMenu.pMask.transform.localPosition.y;

		GameObject icon = Make ("level_icon", prefabs, 0, 0, Blank ("icon0", 3.6f, 2.6f));
		CIcon cIcon = icon.AddComponent<CIcon> ();
		cIcon.pBackgroundsSprite = Enumerable.Range (0, 3).Select (i => Blank ("icon" + i, 3.6f, 2.6f)).ToArray ();
		cIcon.pNumbersSprite = digits;
		cIcon.pIconsSprite = Enumerable.Range (1, 100).Select (i => Blank ("level" + i, 2, 1.2f)).ToArray ();
		cIcon.pIcon = Make ("picture", icon, 0, 0.1f, cIcon.pIconsSprite [0]);
		cIcon.pNumbers = Row ("number", icon, -0.4f, -0.9f, 0.4f, digits [0]);
		cIcon.pOkIcon = Make ("ok", icon, 1.4f, 0.9f, Blank ("ok", 0.5f, 0.5f));
		cIcon.pStars = Row ("star", icon, -0.6f, 0.9f, 0.6f, star);

		GameObject levelIcons = Make ("level_icons", menu, 0, 0);
		levelIcons.tag = "LevelIcons";
		CLevelIcons cLevelIcons = levelIcons.AddComponent<CLevelIcons> ();
		levelIcons.AddComponent<AudioSource> ();
		cLevelIcons.cam = cam;
		cLevelIcons.pIconPrefab = icon;
		cLevelIcons.sample = click;

		GameObject inGame = Make ("in_game", system, 0, 0);
		inGame.tag = "InGame";
		CInGame cInGame = inGame.AddComponent<CInGame> ();
		cGame.pInGame = inGame;
		cInGame.menu = menu;

		GameObject hud = Make ("hud", inGame, 0, 0);
		hud.tag = "Hud";
		CHud cHud = hud.AddComponent<CHud> ();
		hud.AddComponent<AudioSource> ();
		cHud.cam = cam;
		cHud.click = click;
		cHud.pButtons = new GameObject[] {
			Button ("hint", hud, -1.6f, 10.5f, 1.2f, 1.2f),
			Button ("restart", hud, 0, 10.5f, 1.2f, 1.2f),
			Button ("menu", hud, 1.6f, 10.5f, 1.2f, 1.2f)
		};
		cHud.pColliders = Colliders (cHud.pButtons);
		cHud.pStars = Row ("star", hud, -5.2f, 10.5f, 0.6f, star);
		cHud.pLevelNumbers = Row ("number", hud, 4.2f, 10.5f, 0.5f, digits [0]);
		cHud.pDigitsSprite = digits;

		GameObject board = Make ("board", inGame, 0, 0);
		board.tag = "Board";
		CBoard cBoard = board.AddComponent<CBoard> ();
		board.AddComponent<AudioSource> ();

		// Pieces: the big sprite and its hint are 0.88 units a mask cell, the small and shadow 0.44.
		int pieces = cBoard.TILES_COUNT;
		Vector2[] size = new Vector2[pieces];
		for (int i = 0; i < pieces; i++) {
			// A mask file begins with the piece's width and height in cells, split by a space. If
			// the file is missing, Load gives null, and reading its text then throws and stops
			// Build.
			string[] mask = ((TextAsset)Resources.Load ("Masks/klocek" + (i + 1) + "_m_mask", typeof(TextAsset))).text.Split (' ');
			size [i] = new Vector2 (float.Parse (mask [0]), float.Parse (mask [1]));
		}
		// Sprites come in the order of the pieces, named klocek1 upward plus the suffix and sized
		// from the cells: a 3 by 2 mask gives 2.64 by 1.76 units at 0.88 and 1.32 by 0.88 at 0.44.
		Sprite[] Pieces (string suffix, float cell)
		{
			return Enumerable.Range (0, pieces).Select (i => Blank ("klocek" + (i + 1) + suffix, size [i].x * cell, size [i].y * cell)).ToArray ();
		}

		GameObject tile = Make ("piece", prefabs, 0, 0);
		CItem cItem = tile.AddComponent<CItem> ();
		tile.AddComponent<SpriteRenderer> ();
		tile.AddComponent<AudioSource> ();
		cItem.click = click;
		cItem.pBigSprites = Pieces ("_m", 0.88f);
		cItem.pSmallSprites = Pieces ("_m_small", 0.44f);
		cItem.pShadowSprite = Pieces ("_m_shadow", 0.44f);

		GameObject hint = Make ("hint", prefabs, 0, 0);
		CHints cHints = hint.AddComponent<CHints> ();
		hint.AddComponent<SpriteRenderer> ();
		cHints.pSprites = Pieces ("", 0.88f);

		GameObject square = Make ("square", prefabs, 0, 0);
		square.AddComponent<CPatternItem> ().pPatternSprites = new Sprite[] { Blank ("square", 0.88f, 0.88f) };
		square.AddComponent<SpriteRenderer> ();

		GameObject frame = Make ("frame", prefabs, 0, 0);
		// One frame sprite per ID from firstFrameID up to, but not including, firstPatternID,
		// sized in 0.4 steps that cycle every 16: i = 6 gives 1.2 wide (1 + 6 % 4 = 3 steps) by
		// 0.8 high (1 + 6 / 4 % 4 = 2 steps).
		frame.AddComponent<CFrameItem> ().pFrameSprites = Enumerable.Range (0, cBoard.firstPatternID - cBoard.firstFrameID).Select (i => Blank ("frame" + (cBoard.firstFrameID + i), 0.4f * (1 + i % 4), 0.4f * (1 + i / 4 % 4))).ToArray ();
		frame.AddComponent<SpriteRenderer> ();

		cInGame.pBoard = board;
		cBoard.cam = cam;
		cBoard.pHud = hud;
		cBoard.sample = new AudioClip[] { Clip ("win"), Clip ("move") };
		cBoard.pTilePrefab = tile;
		cBoard.pHintPrefab = hint;
		cBoard.pPatternPrefab = square;
		cBoard.pFramePrefab = frame;
		cBoard.pPatternParent = Make ("pattern", board, 0, 0);
		cBoard.pHintsParent = Make ("hints", board, 0, 0);
		cBoard.pShadowsParent = Make ("shadows", board, 0, 0);
		cBoard.pTilesParent = Make ("pieces", board, 0, 0);

		GameObject rate = Make ("rate_popup", system, 0, 0);
		CRate cRate = rate.AddComponent<CRate> ();
		cRate.cam = cam;
		// Later comes first and rate second, giving the indexes 0 and 1 that CRate hands to CGame;
		// the popup stays hidden until CRate.Show.
		cRate.pColliders = Colliders (Button ("later", rate, -2, -1.2f, 3, 1.2f), Button ("rate", rate, 2, -1.2f, 3, 1.2f));
		rate.SetActive (false);
		cGame.pRate = rate;
	}
}

/// <summary>
/// Runs the game at 60 frames a second on commands from standard input, one a line, in world units:
/// wait S, tap X Y, drag X1 Y1 X2 Y2, back, show.
/// </summary>
public static class Program
{
	private const float STEP = 1.0f / 60.0f;

	public static void Main (string[] args)
	{
		// Unity's persistent data folder is always there.
		string folder = Directory.CreateDirectory (args.Length > 0 ? args [0] : Directory.GetCurrentDirectory ()).FullName;
		Scene.Build (folder);
		string line;
		// Stops at the end of input or once Application.Quit has set Loop.isQuit, so commands
		// after a quit are never read.
		while (!Loop.isQuit && (line = Console.ReadLine ()) != null)
			Run (line);
	}

	private static void Frame (float x, float y, bool down, bool up)
	{
		// The pointer and its press or release hold for this one frame only: Loop.Frame clears the
		// flags once every Update has seen them.
		Loop.Point (Scene.cam.WorldToScreenPoint (new Vector3 (x, y, 0)), down, up);
		Loop.Frame (STEP);
	}

	public static void Run (string line)
	{
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// Each word after the first must be an invariant-culture number, or Parse throws; a
		// command with too few numbers throws when it indexes n. A blank line has no first word
		// and goes to case null.
		float[] n = words.Skip (1).Select (w => float.Parse (w, CultureInfo.InvariantCulture)).ToArray ();
		switch (words.FirstOrDefault ()) {
		case "wait":
			// Waits round to whole frames, so wait 0.3 runs 18 and wait 5 runs 300, and they stop
			// early if the game quits.
			for (int i = (int)Math.Round (n [0] / STEP); i > 0 && !Loop.isQuit; i--)
				Loop.Frame (STEP);
			break;
		case "tap":
			// Press and release at one point take two frames, so a tap moves game time on by 1/30
			// second.
			Frame (n [0], n [1], true, false);
			Frame (n [0], n [1], false, true);
			break;
		case "drag":
			// The finger slows into the end point, so it lifts there still moving a little.
			Frame (n [0], n [1], true, false);
			// The five moves follow t = 1 - (1 - k/5)^3, reaching 0.488, 0.784, 0.936, 0.992 and 1
			// of the way. On drag 4 -4 -4 -4 the last move still covers 0.064 units, on the frame
			// that releases.
			for (int k = 1; k <= 5; k++) {
				float t = 1 - (float)Math.Pow (1 - k / 5.0, 3);
				Frame (n [0] + (n [2] - n [0]) * t, n [1] + (n [3] - n [1]) * t, false, k == 5);
			}
			break;
		case "back":
			Loop.Back ();
			Loop.Frame (STEP);
			break;
		case "show":
			foreach (SpriteRenderer r in UnityEngine.Object.FindObjectsOfType<SpriteRenderer> ()) {
				Vector3 p = r.transform.position;
				Vector3 onScreen = Scene.cam.WorldToScreenPoint (p);
				// A renderer counts as shown when its pivot's screen point is on the 1080 by 1920
				// screen, edges included, whatever the sprite's size. Renderers with no sprite and
				// those on inactive objects are left out.
				if (r.sprite != null && onScreen.x >= 0 && onScreen.x <= Screen.width && onScreen.y >= 0 && onScreen.y <= Screen.height)
					Console.WriteLine (string.Format (CultureInfo.InvariantCulture, "{0} {1} {2:F2} {3:F2}", r.gameObject.name, r.sprite.name, p.x, p.y));
			}
			break;
		case null:
			break;
		default:
			Console.WriteLine ("unknown command: " + line);
			break;
		}
	}
}
