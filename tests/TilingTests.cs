/*
 * Checks how blocks pick their sprites and colliders from their neighbours, through whole scenes
 * and through BlockType.Compare on neighbour patterns. The last test tries every possible
 * eight-neighbour pattern against every shape and requires that each pattern fits exactly one
 * shape and that every shape is fitted by some pattern.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class TilingTests
{
	[Fact]
	public void SquareOfEarthGetsGroundFloorAndCorners()
	{
		var play = new Play();
		play.Button("Earth");
		// A filled 3 by 3 of earth, from (4, 4) to (6, 6), gives ground in the centre, floor on
		// the top middle and end pieces on the corners.
		for (int x = 4; x <= 6; x++)
			for (int y = 4; y <= 6; y++)
				play.Click(x, y);
		Assert.Matches("Ground[ABCD]", play.Sprite(5, 5));
		Assert.Matches("Floor[AB]", play.Sprite(5, 6));
		Assert.Equal("FloorLeftEnd", play.Sprite(4, 6));
		Assert.Equal("FloorRightEnd", play.Sprite(6, 6));
		Assert.Equal("CeilingLeftEnd", play.Sprite(4, 4));
		Assert.Equal("CeilingRightEnd", play.Sprite(6, 4));

		// Once the cell above is cleared, the centre has an open top and becomes floor.
		play.Click(5, 6, KeyCode.Mouse1);
		Assert.Matches("Floor[AB]", play.Sprite(5, 5));
	}

	[Fact]
	public void PlatformRowGetsEndsAndOnlyTopsCollide()
	{
		var play = new Play("===", " = ");
		string[] ends = { "PlatformLeftEnd", "PlatformRightEnd" };
		Assert.Contains(play.Sprite(0, 2), ends);
		Assert.Contains(play.Sprite(2, 2), ends);
		Assert.NotEqual(play.Sprite(0, 2), play.Sprite(2, 2));
		Assert.Equal("Column", play.Sprite(1, 1));
		// Only the top row's platform edge collides; the column under it does not.
		Assert.True(play.Map.GetTile(1, 2).GetComponent<EdgeCollider2D>().enabled);
		Assert.False(play.Map.GetTile(1, 1).GetComponent<EdgeCollider2D>().enabled);
	}

	[Fact]
	public void SpikeOnFloorPointsUp()
	{
		var play = new Play("^", "#");
		Assert.Equal("_Top", play.Sprite(0, 2));
	}

	[Fact]
	public void StoneJoinsOnlyStone()
	{
		var play = new Play("SSS", "   ", "#S#");
		// The top middle stone has stone only to its left and right; the lower stone is a box
		// because the earth beside it does not join.
		Assert.Matches("Platform[AB]", play.Sprite(1, 3));
		Assert.Equal("Box", play.Sprite(1, 1));
	}

	[Fact]
	public void CornerCountsOnlyBesideTwoFilledSides()
	{
		// Index 0 is the top-left neighbour and index 1 the one above, so a filled top-left beside
		// an empty top still counts as plain floor.
		bool[] floorWithTopLeft = { true, false, false, true, true, true, true, true };
		Assert.True(BlockType.Compare(floorWithTopLeft, BlockType.Floor));
		bool[] groundWithoutTopLeft = { false, true, true, true, true, true, true, true };
		Assert.False(BlockType.Compare(groundWithoutTopLeft, BlockType.Ground));
		Assert.True(BlockType.Compare(groundWithoutTopLeft, BlockType.GroundTopLeftCorner));
	}

	[Fact]
	public void EveryPatternFitsExactlyOneOfTheShapes()
	{
		string[] shapes = typeof(BlockType).GetFields().Where(f => !f.Name.EndsWith("Spikes")).Select(f => (string)f.GetValue(null)).ToArray();
		Assert.Equal(47, shapes.Length);
		// Bit i of p becomes pattern index i, so p = 5 sets indices 0 and 2 and leaves the rest
		// false.
		var fitted = Enumerable.Range(0, 256)
			.Select(p => Enumerable.Range(0, 8).Select(i => (p >> i & 1) == 1).ToArray())
			.Select(pattern => shapes.Where(s => BlockType.Compare(pattern, s)).ToArray()).ToArray();
		Assert.All(fitted, fits => Assert.Single(fits));
		// All 47 shapes are used, so no shape is left without a pattern.
		Assert.Equal(47, fitted.Select(fits => fits[0]).Distinct().Count());
	}
}
