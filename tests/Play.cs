/*
 * Builds a game scene for each test from rows of characters, writes them as a level file in a
 * temporary folder and loads it, then feeds frames, keys, mouse clicks and button presses as a
 * player would. Tests read the results back through the map, the player and the scene's named UI.
 * Keys go into Engine.Keys only for the frames a Hold lasts, and Log swaps the console writer so
 * that output can be checked.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The scene helper shared by the tests: the game's own scene, loaded with a level drawn in
// characters (top row first, the bottom row at y = 1), and input as a player gives it.
public class Play
{
	/// <summary>
	/// The first character of each entry is the map symbol; the rest becomes the kind written to
	/// the level file.
	/// </summary>
	static readonly string[] Kinds = {
		"#Block Earth", "SBlock Stone", "=Block Platform", "bBlock Background", "HBlock Ladder", "^Block Spikes", "~Block Lava",
		"DBlock Door", "kBlock Key", "MBlock Hammer", "CBlock Checkpoint", "EBlock Entrance", "cBlock Crate",
		"wActor Walker", "<Actor WallGunLeft", "AActor SiloMSL", "BActor Boss" };

	public readonly GameScene Scene;
	/// <summary>
	/// Each scene gets its own new temporary directory, so level files of different tests never
	/// meet.
	/// </summary>
	public readonly string Folder = Directory.CreateTempSubdirectory().FullName;

	public Play(params string[] rows)
	{
		Scene = new GameScene(Folder);
		// Each cell whose character matches a symbol becomes a line such as "Actor Boss 0 2";
		// spaces and unknown characters match nothing and leave the cell empty, and with two rows
		// the first row is written at y 2.
		var level = from y in Enumerable.Range(0, rows.Length)
					from x in Enumerable.Range(0, rows[y].Length)
					from kind in Kinds.Where(k => k[0] == rows[y][x])
					select kind.Substring(1) + " " + x + " " + (rows.Length - y);
		File.WriteAllLines(Path.Combine(Folder, "level"), level);
		Map.Load("level");
	}

	public MapManager Map { get { return Scene.Map; } }
	public Player Player { get { return Map.Player; } }
	public Vector3 At { get { return Player.transform.position; } }

	public void Run(int frames)
	{
		Scene.Run(frames);
	}

	public void Hold(int frames, params KeyCode[] keys)
	{
		Engine.Keys.UnionWith(keys);
		Run(frames);
		// Clear drops every key, including any added outside this call.
		Engine.Keys.Clear();
	}

	public void Click(int x, int y, KeyCode button = KeyCode.Mouse0)
	{
		// The mouse goes to the centre of cell (x, y) in screen space, and the button is held for
		// one frame.
		Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x + 0.5f, y + 0.5f));
		Hold(1, button);
	}

	public void Button(string name)
	{
		Scene.Buttons[name].onClick.Invoke();
	}

	public string Sprite(int x, int y)
	{
		return Map.GetTile(x, y).GetComponent<SpriteRenderer>().sprite.name;
	}

	public static string Log(Action action)
	{
		TextWriter console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		// The original console writer comes back even when the action throws.
		try { action(); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}
}
