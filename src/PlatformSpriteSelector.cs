/*
 * Chooses a platform block's sprite from which of its 3x3 neighbours are Earth, Stone, Platform or
 * Ladder, and sets the edge collider to match. UpdateSprite builds the neighbour pattern, and
 * SelectSprite maps it to a sprite by testing BlockType patterns in turn. A random top decoration
 * is shown only when neighbour index 1 is empty.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(SpriteRenderer))]
public class PlatformSpriteSelector : BaseSelector
{
    public SpriteRenderer _topDeco;
    
    public Sprite PlatformA;
	public Sprite PlatformB;
	public Sprite PlatformLeftEnd;
	public Sprite PlatformRightEnd;
    public Sprite Column;
    public Sprite ColumnCapital;
    
    public Sprite TopDecoA;
    public Sprite TopDecoB;
		
	public override void UpdateSprite()
	{
		Block[] neighbours = MapManager.Instance.Get3x3((int)transform.position.x, (int)transform.position.y);
		
		bool[] pattern = new bool[neighbours.Length];
        for (int i = 0; i < neighbours.Length; i++)
        {
			// A neighbour counts as present only if it is Earth, Stone, Platform or Ladder. Empty
			// cells and other block types count as false.
			pattern[i] = neighbours[i] != null &&
						 ((neighbours[i].Type == PlatformType.Earth ||
						   neighbours[i].Type == PlatformType.Stone ||
						   neighbours[i].Type == PlatformType.Platform) ||
						   neighbours[i].Type == PlatformType.Ladder);
		}
		
		_renderer.sprite = SelectSprite(pattern);
        
        if (!pattern[1])
        {
            _topDeco.sprite = RandomSelectWeight(2f, TopDecoA, TopDecoB);
            _topDeco.enabled = true;
        }
        else {
            _topDeco.enabled = false;
        }
	}

	private Sprite SelectSprite(bool[] pattern) {
        // The collider is enabled first, and only the final fallback to Column disables it, so
        // every matched pattern keeps collision.
        EdgeCollider2D _collider = GetComponent<EdgeCollider2D>();
        _collider.enabled = true;
        
        
		// Patterns are tested in order and the first match wins, so earlier entries take
		// precedence wherever patterns overlap.
		if (BlockType.Compare(pattern, BlockType.Floor))
			return RandomSelectWeight(2f, ColumnCapital);
        
		if (BlockType.Compare(pattern, BlockType.FloorLeftEnd))
			return RandomSelectWeight(2f, ColumnCapital);
		
		if (BlockType.Compare(pattern, BlockType.FloorRightEnd))
			return RandomSelectWeight(2f, ColumnCapital);
        
        if (BlockType.Compare(pattern, BlockType.LeftFloorEndCorner))
			return RandomSelectWeight(2f, ColumnCapital);
        
        if (BlockType.Compare(pattern, BlockType.RightFloorEndCorner))
			return RandomSelectWeight(2f, ColumnCapital);
		
		if (BlockType.Compare(pattern, BlockType.FloorCorners))
			return ColumnCapital;
		
		if (BlockType.Compare(pattern, BlockType.LeftFloorCorner))
			return ColumnCapital;
        
        if (BlockType.Compare(pattern, BlockType.RightFloorCorner))
			return ColumnCapital;
		
        if (BlockType.Compare(pattern, BlockType.ColumnCapital))
			return ColumnCapital;
		
		if (BlockType.Compare(pattern, BlockType.Ground))
			return ColumnCapital;
		
		if (BlockType.Compare(pattern, BlockType.GroundAllCorners))
			return ColumnCapital;
        
        if (BlockType.Compare(pattern, BlockType.Platform))
			return RandomSelectWeight(2f, PlatformB);
        
		if (BlockType.Compare(pattern, BlockType.Box))
			return RandomSelectWeight(2f, PlatformA);
			
		// The right-end pattern maps to the PlatformLeftEnd sprite, and the left-end pattern to
		// PlatformRightEnd.
		if (BlockType.Compare(pattern, BlockType.PlatformRightEnd))
			return PlatformLeftEnd;
		
		if (BlockType.Compare(pattern, BlockType.PlatformLeftEnd))
			return PlatformRightEnd;
		
        _collider.enabled = false;
		return Column;
	}
}
