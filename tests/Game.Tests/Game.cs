using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one scene at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>The player's scene in a save folder of its own, driven with the player's commands.</summary>
public class Game : IDisposable
{
	public readonly string folder = Directory.CreateTempSubdirectory ().FullName;
	public readonly StringWriter output = new StringWriter ();

	/// <summary>Starts the game; with a saved level, over a save that holds it (sound on).</summary>
	public Game (int savedLevel = 0)
	{
		Console.SetOut (output);
		if (savedLevel > 0) {
			// Settings too: without them the game starts over at level 1.
			File.WriteAllBytes (folder + "/amt1s.dat", new byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
			File.WriteAllBytes (folder + "/amtd1l.dat", new byte[] { (byte)savedLevel, 0, 0, 0 });
		}
		Start ();
	}

	/// <summary>Builds the scene again over the same save folder and waits until the menu is in.</summary>
	public void Start ()
	{
		Scene.Build (folder);
		Run ("wait 5");
	}

	public void Run (params string[] lines)
	{
		foreach (string line in lines)
			Program.Run (line);
	}

	public void Drag (Vector3 from, float x, float y)
	{
		Run (string.Format (CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", from.x, from.y, x, y));
	}

	public static T Tagged<T> (string tag)
	{
		return GameObject.FindGameObjectWithTag (tag).GetComponent<T> ();
	}

	public CGame cGame { get { return Tagged<CGame> ("Game"); } }

	public static string Sprite (Component c)
	{
		return c.GetComponent<SpriteRenderer> ().sprite.name;
	}

	public byte[] Levels { get { return File.ReadAllBytes (folder + "/amtd1l.dat"); } }

	public byte[] Settings { get { return File.ReadAllBytes (folder + "/amt1s.dat"); } }

	public int Count (string text)
	{
		return output.ToString ().Split ('\n').Count (l => l.Trim () == text);
	}

	/// <summary>The pieces in play (the shadows left out).</summary>
	public static CItem[] Pieces ()
	{
		return UnityEngine.Object.FindObjectsOfType<CItem> ().Where (p => !Sprite (p).EndsWith ("_shadow")).ToArray ();
	}

	/// <summary>The level's hints, shown or not: their places are the solution.</summary>
	public static List<GameObject> Hints ()
	{
		return (List<GameObject>)typeof(CBoard).GetField ("pHints", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (Tagged<CBoard> ("Board"));
	}

	/// <summary>Drags a piece of the hint's kind from the tray to the hint's place; the piece rides above the finger by its height.</summary>
	public void Place (GameObject hint)
	{
		CItem piece = Pieces ().First (p => Sprite (p) == Sprite (hint.transform) + "_m_small");
		Vector3 to = hint.transform.position;
		Drag (piece.transform.position, to.x, to.y - piece.GetSize ().y);
	}

	/// <summary>Plays the level that is in and waits until the next one has slid in.</summary>
	public void Solve ()
	{
		foreach (GameObject hint in Hints ())
			Place (hint);
		Run ("wait 3");
	}

	public void Dispose ()
	{
		Console.SetOut (new StreamWriter (Console.OpenStandardOutput ()) { AutoFlush = true });
		Directory.Delete (folder, true);
	}
}
