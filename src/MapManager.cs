/*
 * Keeps the level's blocks and actors in two grids by cell, filled through SetTile and SetActor
 * from those objects' own Awake. When there is no player but an entrance remains, it spawns one at
 * the checkpoint or entrance. The level is kept as text, one line per object. Save and Load move
 * that text to and from a file, and Build destroys the scene and instantiates prefabs from it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

// Holds the level: its blocks and actors by cell, the player, saving and loading
public class MapManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; Block and Actor use it from their own Awake, so this manager must wake before
	/// any of them.
	/// </summary>
	public static MapManager Instance;

	public int LevelWidth = 64;
	public int LevelHeight = 32;

	public GameObject PlayerPrefab;
	public GameObject[] BlockPrefabs;
	public GameObject[] ActorPrefabs;

	public Player Player;
	public Block Checkpoint;

	private Block[,] _tiles;
	private Actor[,] _actors;
	private List<Block> _entrances = new List<Block>();
	private string _state;

	void Awake()
	{
		Instance = this;
		_tiles = new Block[LevelWidth, LevelHeight];
		_actors = new Actor[LevelWidth, LevelHeight];
	}

	void Update()
	{
		Block entrance = _entrances.FirstOrDefault(e => e != null);
		// The player appears half a unit right of the checkpoint, or else of the first entrance
		// not destroyed.
		if (Player == null && entrance != null)
		{
			Block start = Checkpoint != null ? Checkpoint : entrance;
			Instantiate(PlayerPrefab, start.transform.position + new Vector3(0.5f, 0, 0), Quaternion.identity);
		}
	}

	private bool Inside(int x, int y)
	{
		return x >= 0 && y >= 0 && x < LevelWidth && y < LevelHeight;
	}

	public Block GetTile(int x, int y)
	{
		// Cells outside the level read as null, so blocks at the edge see empty neighbours there.
		return Inside(x, y) ? _tiles[x, y] : null;
	}

	public Actor GetActor(int x, int y)
	{
		return Inside(x, y) ? _actors[x, y] : null;
	}

	// a block comes (or goes, with null): it and its neighbours choose their sprites again
	public void SetTile(int x, int y, Block block)
	{
		if (!Inside(x, y))
			return;
		// The cell is stored first so that neighbouring selectors see it. The 3x3 loop includes
		// this cell, so a new block picks its own sprite, and a removal redraws only the
		// neighbours.
		_tiles[x, y] = block;
		for (int i = x - 1; i <= x + 1; i++)
			for (int j = y - 1; j <= y + 1; j++)
			{
				BaseSelector selector = GetTile(i, j) ? GetTile(i, j).GetComponent<BaseSelector>() : null;
				if (selector != null)
					selector.UpdateSprite();
			}
	}

	public void SetActor(int x, int y, Actor actor)
	{
		if (Inside(x, y))
			_actors[x, y] = actor;
	}

	public void RemoveTile(int x, int y)
	{
		if (GetTile(x, y))
			Destroy(GetTile(x, y).gameObject);
	}

	public void RemoveActor(int x, int y)
	{
		if (GetActor(x, y))
			Destroy(GetActor(x, y).gameObject);
	}

	// top-left, top, top-right, left, right, bottom-left, bottom, bottom-right
	public Block[] Get3x3(int x, int y)
	{
		// The same order as the BlockType shape strings, so index i here is character i there.
		return new Block[] {
			GetTile(x - 1, y + 1), GetTile(x, y + 1), GetTile(x + 1, y + 1),
			GetTile(x - 1, y), GetTile(x + 1, y),
			GetTile(x - 1, y - 1), GetTile(x, y - 1), GetTile(x + 1, y - 1)
		};
	}

	public void AddEntrance(Block block)
	{
		_entrances.Add(block);
	}

	public void RemovePlayer()
	{
		if (Player)
			Destroy(Player.gameObject);
	}

	// one line a block or actor: kind, type, x, y
	private string Serialize()
	{
		var text = new StringBuilder();
		// A block of type T at cell (3, 5) writes "Block T 3 5"; x runs outermost.
		for (int x = 0; x < LevelWidth; x++)
			for (int y = 0; y < LevelHeight; y++)
			{
				if (_tiles[x, y])
					text.AppendLine("Block " + _tiles[x, y].Type + " " + x + " " + y);
				if (_actors[x, y])
					text.AppendLine("Actor " + _actors[x, y].Type + " " + x + " " + y);
			}
		return text.ToString();
	}

	public void SaveState()
	{
		_state = Serialize();
	}

	public void Save(string name)
	{
		SaveState();
		File.WriteAllText(Path.Combine(Application.persistentDataPath, name), _state);
	}

	public void Load(string name)
	{
		string path = Path.Combine(Application.persistentDataPath, name);
		// A missing file is only logged; the level and the kept state stay as they were.
		if (!File.Exists(path))
		{
			Debug.LogError("No level at " + path);
			return;
		}
		_state = File.ReadAllText(path);
		Checkpoint = null;
		Build();
	}

	// restart: the map as it was kept
	public void DestroyAll()
	{
		// With nothing kept yet, the current map is kept first, so a restart rebuilds it as it
		// stands.
		if (_state == null)
			SaveState();
		Vector3 checkpoint = Checkpoint ? Checkpoint.transform.position : Vector3.zero;
		Build();
		// Destroy only queues the old checkpoint block, so it still tests true here, and the new
		// block at its cell takes its place.
		if (Checkpoint)
			Checkpoint = GetTile((int)checkpoint.x, (int)checkpoint.y);
	}

	private void Build()
	{
		RemovePlayer();
		// Destroys are queued, so new objects fill cells before the old ones go; Block and Actor
		// OnDestroy then leave those cells alone because they no longer hold them.
		foreach (Block block in _tiles)
			if (block) Destroy(block.gameObject);
		foreach (Actor actor in _actors)
			if (actor) Destroy(actor.gameObject);

		foreach (string line in _state.Split('\n'))
		{
			string[] cell = line.Trim().Split(' ');
			// Skips blank lines, such as the one after the last newline.
			if (cell.Length < 4)
				continue;
			// Any kind other than Block is read as an actor; First throws if no prefab has that
			// type.
			GameObject prefab = cell[0] == "Block"
				? BlockPrefabs.First(p => p.GetComponent<Block>().Type.ToString() == cell[1])
				: ActorPrefabs.First(p => p.GetComponent<Actor>().Type.ToString() == cell[1]);
			Instantiate(prefab, new Vector3(int.Parse(cell[2]), int.Parse(cell[3]), 0), Quaternion.identity);
		}
	}
}
