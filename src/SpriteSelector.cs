/*
 * Chooses a terrain tile sprite and its edge decorations from how solid the surrounding map cells
 * are. UpdateSprite asks MapManager for the blocks around the object's position and turns them
 * into a true/false pattern in which only Earth or Stone counts as solid. It hands that pattern to
 * SelectSprite for the body sprite. It then enables a decoration renderer on each open side with a
 * random variant, and hides the renderer on solid sides. Variants are drawn anew on each call, so
 * repeated calls can change how the tile looks.
 */
using UnityEngine;

/// <summary>
/// Unity adds a SpriteRenderer when this component is added, so a renderer is present for the
/// chosen body sprite.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class SpriteSelector : BaseSelector {

	#region Sprite Definitions

	/// <summary>
	/// Child renderers for edge decorations; all four must be assigned, since UpdateSprite sets
	/// each one's enabled flag and would throw on a null.
	/// </summary>
	public SpriteRenderer _leftDeco, _rightDeco, _topDeco, _bottomDeco;
	public Sprite Box;
	/// <summary>
	/// Interchangeable variants for repeating surfaces; SelectSprite passes each group to
	/// RandomSelectWeight, so tiles of the same shape can differ.
	/// </summary>
	public Sprite GroundA, GroundB, GroundC, GroundD;
	public Sprite LeftWallA, LeftWallB;
	public Sprite RightWallA, RightWallB;
	public Sprite FloorA, FloorB;
	public Sprite CeilingA, CeilingB;
	public Sprite ColumnA, ColumnB;
	public Sprite ColumnBase, ColumnCapital;
	public Sprite PlatformA, PlatformB, PlatformLeftEnd, PlatformRightEnd;
	public Sprite CeilingLeftEnd, CeilingRightEnd, FloorLeftEnd, FloorRightEnd;
	public Sprite GroundTopLeftCorner, GroundTopRightCorner, GroundBottomLeftCorner, GroundBottomRightCorner;
	public Sprite GroundLeftCorners, GroundRightCorners, GroundBottomCorners, GroundTopCorners;
	public Sprite GroundLeftDiagonal, GroundRightDiagonal;
	public Sprite GroundAllButTopLeftCorner, GroundAllButTopRightCorner, GroundAllButBottomLeftCorner, GroundAllButBottomRightCorner;
	public Sprite GroundAllCorners;
	public Sprite BottomLeftWallCorner, TopLeftWallCorner, BottomRightWallCorner, TopRightWallCorner;
	public Sprite RightWallCorners, LeftWallCorners;
	public Sprite LeftFloorCorner, RightFloorCorner, LeftFloorEndCorner, RightFloorEndCorner;
	public Sprite FloorCorners;
	public Sprite LeftCeilingCorner, RightCeilingCorner, CeilingCorners, LeftCeilingEndCorner, RightCeilingEndCorner;
	public Sprite TopDecoA, TopDecoB, TopDecoC, TopDecoD, BottomDecoA, BottomDecoB, BottomDecoC, BottomDecoD;
	public Sprite LeftDecoA, LeftDecoB, LeftDecoC, LeftDecoD, RightDecoA, RightDecoB, RightDecoC, RightDecoD;

	#endregion

	/// <summary>
	/// Rebuilds the body sprite and all four decorations from the current map, overwriting whatever
	/// was shown before.
	/// </summary>
	public override void UpdateSprite() {

		// Casting to int truncates toward zero, so x = 3.7 reads column 3 and x = -0.5 reads
		// column 0.
		Block[] neighbors = MapManager.Instance.Get3x3((int)transform.position.x, (int)transform.position.y);
		bool[] pattern = new bool[neighbors.Length];

		for (int i=0; i<neighbors.Length; i++) {
			// A cell counts as solid only if a block exists and is Earth or Stone. A null cell, or
			// any other type such as Spikes or Ladder, counts as open, so terrain draws an edge
			// beside it.
			pattern[i] = (neighbors[i] != null && (neighbors[i].Type == PlatformType.Earth || neighbors[i].Type == PlatformType.Stone));
		}

		_renderer.sprite = SelectSprite(pattern);

		// An open cell at index 1 shows a top decoration, and the pattern must hold at least seven
		// entries for indices up to 6. Example: if the block at index 1 is Stone, the top
		// decoration is hidden.
		if (!pattern[1]) {
			_topDeco.sprite = RandomSelectWeight(2, new Sprite[]{TopDecoA, TopDecoD, TopDecoC, TopDecoD});
			_topDeco.enabled = true;
		}
		else {
			_topDeco.enabled = false;
		}

		// Index 3 controls the left decoration, index 4 the right and index 6 the bottom, each
		// shown only when that cell is open.
		if (!pattern[3]) {
			_leftDeco.sprite = RandomSelectWeight(2, new Sprite[]{LeftDecoA, LeftDecoD, LeftDecoC, LeftDecoD});
			_leftDeco.enabled = true;
		}
		else {
			_leftDeco.enabled = false;
		}
		if (!pattern[4]) {
			_rightDeco.sprite = RandomSelectWeight(2, new Sprite[]{RightDecoA, RightDecoD, RightDecoC, RightDecoD});
			_rightDeco.enabled = true;
		}
		else {
			_rightDeco.enabled = false;
		}
		// Each time a side is open a fresh variant is drawn; a hidden renderer keeps its old
		// sprite but is not drawn.
		if (!pattern[6]) {
			_bottomDeco.sprite = RandomSelectWeight(2, new Sprite[]{BottomDecoA, BottomDecoB, BottomDecoC, BottomDecoD});
			_bottomDeco.enabled = true;
		}
		else {
			_bottomDeco.enabled = false;
		}

	}

	/// <summary>
	/// Tests the pattern against BlockType shapes in a fixed order and returns the sprite of the
	/// first match. A shape earlier in the chain therefore wins over any later one the same pattern
	/// also satisfies. Shapes with variants (ground, walls, floor, ceiling, column, platform) go
	/// through RandomSelectWeight and may change on each call, while all others map to a single
	/// sprite.
	/// </summary>
	private Sprite SelectSprite(bool[] pattern) {
		if (BlockType.Compare(pattern, BlockType.GroundLeftDiagonal))
			return GroundLeftDiagonal;
		else if (BlockType.Compare(pattern, BlockType.GroundRightDiagonal))
			return GroundRightDiagonal;
		else if (BlockType.Compare(pattern, BlockType.GroundLeftCorners))
			return GroundLeftCorners;
		else if (BlockType.Compare(pattern, BlockType.GroundRightCorners))
			return GroundRightCorners;
		else if (BlockType.Compare(pattern, BlockType.GroundBottomCorners))
			return GroundBottomCorners;
		else if (BlockType.Compare(pattern, BlockType.GroundTopCorners))
			return GroundTopCorners;
		else if (BlockType.Compare(pattern, BlockType.GroundTopLeftCorner))
			return GroundTopLeftCorner;
		else if (BlockType.Compare(pattern, BlockType.GroundTopRightCorner))
			return GroundTopRightCorner;
		else if (BlockType.Compare(pattern, BlockType.GroundBottomLeftCorner))
			return GroundBottomLeftCorner;
		else if (BlockType.Compare(pattern, BlockType.GroundBottomRightCorner))
			return GroundBottomRightCorner;
		else if (BlockType.Compare(pattern, BlockType.GroundAllButTopLeftCorner))
			return GroundAllButTopLeftCorner;
		else if (BlockType.Compare(pattern, BlockType.GroundAllButTopRightCorner))
			return GroundAllButTopRightCorner;
		else if (BlockType.Compare(pattern, BlockType.GroundAllButBottomLeftCorner))
			return GroundAllButBottomLeftCorner;
		else if (BlockType.Compare(pattern, BlockType.GroundAllButBottomRightCorner))
			return GroundAllButBottomRightCorner;
		else if (BlockType.Compare(pattern, BlockType.Ground))
			return RandomSelectWeight(2, new Sprite[]{GroundA, GroundB, GroundC, GroundD});
		else if (BlockType.Compare(pattern, BlockType.GroundAllCorners))
			return GroundAllCorners;
		else if (BlockType.Compare(pattern, BlockType.LeftWall))
			return RandomSelectWeight(2, new Sprite[]{LeftWallA, LeftWallB});
		else if (BlockType.Compare(pattern, BlockType.RightWall))
			return RandomSelectWeight(2, new Sprite[]{RightWallA, RightWallB});
		else if (BlockType.Compare(pattern, BlockType.Floor))
			return RandomSelectWeight(2, new Sprite[]{FloorA, FloorB});
		else if (BlockType.Compare(pattern, BlockType.Ceiling))
			return RandomSelectWeight(2, new Sprite[]{CeilingA, CeilingB});
		else if (BlockType.Compare(pattern, BlockType.BottomLeftWallCorner))
			return BottomLeftWallCorner;
		else if (BlockType.Compare(pattern, BlockType.TopLeftWallCorner))
			return TopLeftWallCorner;
		else if (BlockType.Compare(pattern, BlockType.BottomRightWallCorner))
			return BottomRightWallCorner;
		else if (BlockType.Compare(pattern, BlockType.TopRightWallCorner))
			return TopRightWallCorner;
		else if (BlockType.Compare(pattern, BlockType.LeftFloorCorner))
			return LeftFloorCorner;
		else if (BlockType.Compare(pattern, BlockType.LeftCeilingCorner))
			return LeftCeilingCorner;
		else if (BlockType.Compare(pattern, BlockType.RightCeilingCorner))
			return RightCeilingCorner;
		else if (BlockType.Compare(pattern, BlockType.CeilingCorners))
			return CeilingCorners;
		else if (BlockType.Compare(pattern, BlockType.FloorCorners))
			return FloorCorners;
		else if (BlockType.Compare(pattern, BlockType.RightWallCorners))
			return RightWallCorners;
		else if (BlockType.Compare(pattern, BlockType.LeftWallCorners))
			return LeftWallCorners;
		else if (BlockType.Compare(pattern, BlockType.CeilingLeftEnd))
			return CeilingLeftEnd;
		else if (BlockType.Compare(pattern, BlockType.CeilingRightEnd))
			return CeilingRightEnd;
		else if (BlockType.Compare(pattern, BlockType.FloorLeftEnd))
			return FloorLeftEnd;
		else if (BlockType.Compare(pattern, BlockType.FloorRightEnd))
			return FloorRightEnd;
		else if (BlockType.Compare(pattern, BlockType.RightFloorCorner))
			return RightFloorCorner;
		else if (BlockType.Compare(pattern, BlockType.LeftFloorEndCorner))
			return LeftFloorEndCorner;
		else if (BlockType.Compare(pattern, BlockType.RightFloorEndCorner))
			return RightFloorEndCorner;
		else if (BlockType.Compare(pattern, BlockType.LeftCeilingEndCorner))
			return LeftCeilingEndCorner;
		else if (BlockType.Compare(pattern, BlockType.RightCeilingEndCorner))
			return RightCeilingEndCorner;
		else if (BlockType.Compare(pattern, BlockType.Column))
			return RandomSelectWeight(2, new Sprite[]{ColumnA, ColumnB});
		else if (BlockType.Compare(pattern, BlockType.ColumnBase))
			return ColumnBase;
		else if (BlockType.Compare(pattern, BlockType.ColumnCapital))
			return ColumnCapital;
		else if (BlockType.Compare(pattern, BlockType.Platform))
			return RandomSelectWeight(2, new Sprite[]{PlatformA, PlatformB});
		else if (BlockType.Compare(pattern, BlockType.PlatformLeftEnd))
			return PlatformLeftEnd;
		else if (BlockType.Compare(pattern, BlockType.PlatformRightEnd))
			return PlatformRightEnd;
		else if (BlockType.Compare(pattern, BlockType.Box))
			return Box;
		// Reached when the pattern matches none of the shapes above, so the tile shows the Error
		// sprite instead of a terrain piece.
		return Error;
	}
}
