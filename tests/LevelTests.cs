/*
 * Checks level editing and level state: placing and removing tiles and actors with the editor
 * tools, saving and loading files, checkpoints, keys and doors, actor removal, and neighbour
 * lookup. Each test drives the scene through buttons, clicks or direct map calls and then reads
 * the map back with GetTile, GetActor or Get3x3.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
	[Fact]
	public void PlaceToolPlacesAndRemovesBlocksAndActors()
	{
		// A toolbar button picks what the left button places; Mouse1 clears the cell.
		var play = new Play();
		play.Button("Earth");
		play.Click(5, 5);
		play.Button("Walker");
		play.Click(6, 5);
		Assert.Equal(PlatformType.Earth, play.Map.GetTile(5, 5).Type);
		Assert.Equal(ActorType.Walker, play.Map.GetActor(6, 5).Type);

		play.Click(5, 5, KeyCode.Mouse1);
		play.Click(6, 5, KeyCode.Mouse1);
		Assert.Null(play.Map.GetTile(5, 5));
		Assert.Null(play.Map.GetActor(6, 5));
	}

	[Fact]
	public void SingleToolsPlaceOnceSelected()
	{
		var play = new Play();
		// With no tool chosen a click places nothing; after that each Select button places its own
		// kind, and a right click on the actor leaves no tile behind either.
		play.Click(3, 3);
		Assert.Null(play.Map.GetTile(3, 3));

		play.Button("SelectPlaceLadderTool");
		play.Click(3, 3);
		Assert.Equal(PlatformType.Ladder, play.Map.GetTile(3, 3).Type);
		play.Button("SelectPlacePlatformTool");
		play.Click(4, 3);
		Assert.Equal(PlatformType.Platform, play.Map.GetTile(4, 3).Type);
		play.Button("SelectPlaceActorTool");
		play.Click(5, 3);
		Assert.Equal(ActorType.Walker, play.Map.GetActor(5, 3).Type);

		play.Click(5, 3, KeyCode.Mouse1);
		Assert.Null(play.Map.GetActor(5, 3));
		Assert.Null(play.Map.GetTile(5, 3));
	}

	[Fact]
	public void SavedLevelLoadsInAFreshSceneBeforeAnyCommand()
	{
		var play = new Play("E w", "###");
		play.Run(1);
		play.Button("File");
		play.Button("Save");

		// The fresh scene reads from the first scene's folder, and its level-name field is set to
		// "other" before Load, yet the saved cells and the entrance position still come back.
		var fresh = new Play();
		Application.persistentDataPath = play.Folder;
		fresh.Scene.Fields["LevelName"].text = "other";
		fresh.Button("File");
		fresh.Button("Load");
		fresh.Run(2);
		Assert.Equal(PlatformType.Earth, fresh.Map.GetTile(2, 1).Type);
		Assert.Equal(ActorType.Walker, fresh.Map.GetActor(2, 2).Type);
		Assert.Equal(new Vector3(0.5f, 2, 0), fresh.At);
	}

	[Fact]
	public void PlayerRespawnsAtCheckpointAndQRestoresTheMap()
	{
		// The entrance is at x 0 and the checkpoint at x 3 on the top row; thirty frames of
		// RightArrow carry the player over the checkpoint.
		var play = new Play("E  C  ", "######");
		play.Run(2);
		Assert.Equal(new Vector3(0.5f, 2, 0), play.At);
		play.Hold(30, KeyCode.RightArrow);
		Assert.Equal(PlatformType.Checkpoint, play.Map.Checkpoint.Type);

		// Five damage is more than the three that kill the player in MendTests, so the new player
		// appears at the checkpoint, x 3.5.
		play.Player.SendMessage("ReceiveDamage", new Damage(5, DamageType.Physical));
		play.Run(2);
		Assert.Equal(3.5f, play.At.x);

		play.Map.RemoveTile(5, 1);
		play.Run(1);
		// Q brings back the removed floor cell and leaves the player at the checkpoint.
		play.Hold(1, KeyCode.Q);
		play.Run(2);
		Assert.Equal(PlatformType.Earth, play.Map.GetTile(5, 1).Type);
		Assert.Equal(3.5f, play.At.x);
	}

	[Fact]
	public void KeyOpensDoor()
	{
		// The entrance is at x 0, the key at x 1 and the door at x 3; at the start there is no key
		// to use.
		var play = new Play("Ek D ", "#####");
		play.Run(2);
		var inventory = play.Player.GetComponent<Inventory>();
		Assert.False(inventory.UseKey());

		play.Hold(20, KeyCode.RightArrow);
		Assert.Null(play.Map.GetTile(1, 2));
		Assert.NotNull(play.Map.GetTile(3, 2));
		play.Hold(40, KeyCode.RightArrow);
		Assert.Null(play.Map.GetTile(3, 2));
		// The door cell is empty and no key is left, so opening the door used the key.
		Assert.False(inventory.UseKey());
	}

	[Fact]
	public void ActorIsDestroyedWhenDurabilityRunsOut()
	{
		var play = new Play("B");
		Actor boss = play.Map.GetActor(0, 1);
		// Of the boss's 20 points, 19 leave 1, so the single point after it is the one that
		// removes the boss.
		boss.SendMessage("ReceiveDamage", new Damage(19, DamageType.Physical));
		play.Run(1);
		Assert.Equal(1, boss.CurrentDurability);
		boss.SendMessage("ReceiveDamage", new Damage(1, DamageType.Physical));
		play.Run(1);
		Assert.Null(play.Map.GetActor(0, 1));
	}

	[Fact]
	public void ReplacedCellHoldsTheNewerBlock()
	{
		var play = new Play();
		play.Button("Earth");
		play.Click(5, 5);
		play.Button("Stone");
		play.Click(5, 5);
		play.Run(1);
		Assert.Equal(PlatformType.Stone, play.Map.GetTile(5, 5).Type);
	}

	[Fact]
	public void Get3x3ListsNeighboursInOrderAndNullOutside()
	{
		var play = new Play("#S", "=H");
		// The centre is the platform at (0, 1); neighbours run row by row from the top left,
		// skipping the centre, so (−1, 2) is null, (0, 2) Earth, (1, 2) Stone, (−1, 1) null, (1,
		// 1) Ladder, and the row at y 0 is all null.
		Block[] around = play.Map.Get3x3(0, 1);
		Assert.Equal(new PlatformType?[] { null, PlatformType.Earth, PlatformType.Stone, null, PlatformType.Ladder, null, null, null },
			System.Array.ConvertAll(around, b => b ? b.Type : (PlatformType?)null));
	}

	[Fact]
	public void LoadingAMissingLevelLeavesTheMap()
	{
		var play = new Play("#");
		// Loading a name with no file writes a console message naming it, and the Earth tile
		// already loaded stays in place.
		string log = Play.Log(() => play.Map.Load("missing"));
		play.Run(1);
		Assert.Contains("missing", log);
		Assert.Equal(PlatformType.Earth, play.Map.GetTile(0, 1).Type);
	}
}
