/*
 * Checks the character controller and moving tiles: running, jumping, climbing, wall sliding,
 * one-way platforms, spikes, crates, falling tiles, hammers and patrolling walkers. Tests set up
 * levels from rows, hold keys or call Move directly, and assert positions against cell edges, with
 * cells one unit wide and a tile row at y occupying y to y + 1.
 */
using System;
using UnityEngine;
using Xunit;

public class MovementTests
{
	[Fact]
	public void PlayerRunsRightAndStopsAtWall()
	{
		var play = new Play("E   #", "#####");
		play.Run(2);
		play.Hold(60, KeyCode.RightArrow);
		// The wall cell starts at x 4, so stopping at 3.6 leaves the player's centre 0.4 from the
		// wall face.
		Assert.Equal(3.6f, play.At.x, 3);
		Assert.True(play.Player.GetComponent<CharacterController2D>().collisionState._Right);
	}

	[Fact]
	public void PlayerJumpsAndLandsGroundedForOneFrame()
	{
		var play = new Play("E", "#");
		play.Run(10);
		var state = play.Player.GetComponent<CharacterController2D>();
		// Five frames of UpArrow start the jump; the loop then records the peak height and counts
		// landing frames over eighty frames.
		play.Hold(5, KeyCode.UpArrow);
		float top = 0;
		int landings = 0;
		for (int i = 0; i < 80; i++)
		{
			play.Run(1);
			top = Math.Max(top, play.At.y);
			landings += state.collisionState._BecameGroundedThisFrame ? 1 : 0;
		}
		Assert.InRange(top, 3.5f, 4.1f);
		Assert.Equal(2, play.At.y, 3);
		Assert.True(state.IsGrounded);
		Assert.Equal(1, landings);
	}

	[Fact]
	public void PlayerClimbsLadder()
	{
		// The ladder fills x 2 from y 2 to y 4; fifteen frames of RightArrow bring the player from
		// the entrance at x 0 onto it before climbing.
		var play = new Play("  H", "  H", "E H", "###");
		play.Run(2);
		play.Hold(15, KeyCode.RightArrow);
		play.Hold(20, KeyCode.UpArrow);
		Assert.InRange(play.At.y, 3, 4.5f);
		Assert.InRange(play.At.x, 2.3f, 2.7f);
	}

	[Fact]
	public void PlayerSlidesDownWallAndJumpsOffIt()
	{
		var play = new Play("   #", "   #", "   #", "   #", "E  #", "####");
		play.Run(2);
		play.Hold(30, KeyCode.RightArrow);
		play.Hold(30, KeyCode.RightArrow, KeyCode.UpArrow);
		float y = play.At.y;
		play.Hold(10, KeyCode.RightArrow);
		// Ten frames against the wall lose only 0.01 to 0.2 in height, a slow slide rather than a
		// fall.
		Assert.InRange(y - play.At.y, 0.01f, 0.2f);

		// Pressing away from the wall with UpArrow gains height and moves back past x 2.5.
		play.Hold(10, KeyCode.LeftArrow, KeyCode.UpArrow);
		Assert.True(play.At.y > y);
		Assert.True(play.At.x < 2.5f);
	}

	[Fact]
	public void PlayerJumpsUpThroughPlatformAndLandsOnIt()
	{
		var play = new Play("E==", "###");
		play.Run(2);
		play.Hold(8, KeyCode.RightArrow);
		play.Hold(5, KeyCode.UpArrow);
		play.Run(80);
		// The platforms share the entrance row; landing at y 3 means the player rose through a
		// platform cell and now stands on its top.
		Assert.Equal(3, play.At.y, 3);
		Assert.True(play.Player.GetComponent<CharacterController2D>().IsGrounded);
	}

	[Fact]
	public void ContactDamageHurtsAndKnocksBackOnlyTheLiving()
	{
		// Spikes sit at x 3; walking into them lifts the player and pushes it back before x 2.6.
		var play = new Play("E  ^  ", "######");
		play.Run(2);
		Player player = play.Player;
		play.Hold(40, KeyCode.RightArrow);
		Assert.True(play.At.y > 2.5f);
		Assert.True(play.At.x < 2.6f);

		// With layer 0 the same player survives and walks past the spikes beyond x 4.
		player.gameObject.layer = 0;
		player.SendMessage("ReceiveDamage", new Damage(1, DamageType.Physical));
		play.Run(40);
		play.Hold(30, KeyCode.RightArrow);
		Assert.Same(player, play.Player);
		Assert.True(play.At.x > 4);
	}

	[Fact]
	public void CrateIsPushedOneCell()
	{
		var play = new Play("E c #", "#####");
		play.Run(2);
		play.Hold(60, KeyCode.RightArrow);
		// The crate starts at x 2 with a wall at x 4, so one push moves it exactly one cell.
		Assert.Equal(3, play.Map.GetTile(2, 2).transform.position.x, 3);
	}

	[Fact]
	public void OnWalkTileFallsUnderThePlayer()
	{
		var play = new Play("E  ", "##c");
		// The prefab is changed and the level loaded again, so the crate in the floor row at (2,
		// 1) is rebuilt with the new fall settings.
		var tile = play.Scene.Prefabs["Crate"].GetComponent<MovableTile>();
		tile._Condition = MovableTile.FallCondition.OnWalk;
		tile._Trigger = GameScene.PlayerMask;
		play.Map.Load("level");
		play.Run(30);
		Transform crate = play.Map.GetTile(2, 1).transform;
		// The crate holds its place until the player walks onto it, then drops below 0.5.
		Assert.Equal(1, crate.position.y);
		play.Hold(25, KeyCode.RightArrow);
		play.Run(20);
		Assert.True(crate.position.y < 0.5f);
	}

	[Fact]
	public void AlwaysTileFallsOnceItsDelayIsOver()
	{
		var play = new Play("c");
		play.Scene.Prefabs["Crate"].GetComponent<MovableTile>()._Condition = MovableTile.FallCondition.Always;
		play.Map.Load("level");
		play.Run(30);
		Assert.True(play.Map.GetTile(0, 1).transform.position.y < 0.5f);
	}

	[Fact]
	public void HammerRisesToCeilingAndComesDown()
	{
		// Rows from the top put the ceiling at y 5, the hammer at y 2 and the floor at y 1; it
		// rises to 4, right under the ceiling, then returns to 2.
		var play = new Play("#", " ", " ", "M", "#");
		Transform hammer = play.Map.GetTile(0, 2).transform;
		play.Run(25);
		Assert.Equal(4, hammer.position.y, 3);
		play.Run(7);
		Assert.Equal(2, hammer.position.y, 3);
	}

	[Fact]
	public void WalkerTurnsAtLedges()
	{
		var play = new Play(" w ", "###");
		Transform walker = play.Map.GetActor(1, 2).transform;
		// The speed is reset to the value a new patrol component starts with.
		walker.GetComponent<MovementPatternPatrol>()._Speed = new MovementPatternPatrol()._Speed;
		float left = 9, right = 0;
		for (int i = 0; i < 300; i++)
		{
			play.Run(1);
			left = Math.Min(left, walker.position.x);
			right = Math.Max(right, walker.position.x);
		}
		// Over 300 frames the walker reaches both end cells of the three-wide floor and never
		// drops below y 2.
		Assert.InRange(left, 0, 1);
		Assert.InRange(right, 2, 3);
		Assert.Equal(2, walker.position.y, 3);
	}

	[Fact]
	public void ControllerStopsFlushAgainstBoxesOnEverySide()
	{
		var play = new Play("#####", "#E  #", "#####");
		play.Run(2);
		var controller = play.Player.GetComponent<CharacterController2D>();
		// Move is called directly, without frames, so each check shows where a single move stops.
		controller.Move(new Vector3(5, 0, 0));
		Assert.True(controller.collisionState._Right);
		Assert.Equal(3.6f, play.At.x, 3);
		controller.Move(new Vector3(-5, 0, 0));
		Assert.True(controller.collisionState._Left);
		Assert.Equal(1.4f, play.At.x, 3);
		controller.Move(new Vector3(0, 5, 0));
		Assert.True(controller.collisionState._Above);
		// The ceiling row starts at y 3, so stopping at 2.05 gives a player 0.95 tall from its
		// feet at y.
		Assert.Equal(2.05f, play.At.y, 3);
		controller.Move(new Vector3(0, -5, 0));
		Assert.True(controller.collisionState._Below);
		Assert.Equal(2, play.At.y, 3);
	}
}
