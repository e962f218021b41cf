using System;
using System.IO;
using System.Linq;
using UnityEngine;

// The start: builds the game's scene and plays it on commands from standard input, one a line:
// hold KEY... FRAMES, wait FRAMES, mouse X Y (screen pixels), type FIELD TEXT, click BUTTON, dump.
// Levels are saved in the folder named by the first argument, else the current folder.
public static class Program
{
	public static void Main(string[] args)
	{
		string levels = args.Length > 0 ? args[0] : Directory.GetCurrentDirectory();
		Directory.CreateDirectory(levels);
		var scene = new GameScene(levels);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
				continue;
			Console.WriteLine("> " + line.Trim());
			try
			{
				Run(scene, words);
			}
			catch (Exception e)
			{
				Console.WriteLine("Error: " + e.Message);
			}
		}
	}

	static void Run(GameScene scene, string[] words)
	{
		switch (words[0])
		{
			case "hold":
				foreach (string key in words.Skip(1).Take(words.Length - 2))
					Engine.Keys.Add(Enum.Parse<KeyCode>(key));
				scene.Run(int.Parse(words.Last()));
				Engine.Keys.Clear();
				break;
			case "wait":
				scene.Run(int.Parse(words[1]));
				break;
			case "mouse":
				Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
				break;
			case "type":
				scene.Fields[words[1]].text = string.Join(" ", words.Skip(2));
				break;
			case "click":
				scene.Buttons[words[1]].onClick.Invoke();
				break;
			case "dump":
				Dump(scene);
				break;
			default:
				Console.WriteLine("Unknown command: " + words[0]);
				break;
		}
	}

	static void Dump(GameScene scene)
	{
		MapManager map = scene.Map;
		for (int y = map.LevelHeight - 1; y >= 0; y--)
			for (int x = 0; x < map.LevelWidth; x++)
			{
				Block block = map.GetTile(x, y);
				if (block)
					Console.WriteLine("block " + block.Type + " " + block.transform.position + " " + block.GetComponent<SpriteRenderer>().sprite);
				Actor actor = map.GetActor(x, y);
				if (actor)
					Console.WriteLine("actor " + actor.Type + " " + actor.transform.position + " " + actor.CurrentDurability + "/" + actor.Durability);
			}
		if (map.Player)
			Console.WriteLine("player " + map.Player.transform.position + " ammo " + map.Player.GetComponent<Inventory>().Ammo);
		else
			Console.WriteLine("player none");
		Console.WriteLine("camera " + scene.Camera.transform.position);
		Console.WriteLine("message \"" + scene.Message.text + "\"");
	}
}
