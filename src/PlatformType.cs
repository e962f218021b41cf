/// <summary>
/// Names the tile kinds stored in a block's Type, with None first.
/// </summary>
public enum PlatformType {
	None,
	Earth,
	Stone,
	Background,
	Platform,
	Ladder,
	Box,
	Spikes,
	Lava,
	Door,
	Key,
	Hammer,
	Checkpoint,
	Entrance,
	Crate
}
