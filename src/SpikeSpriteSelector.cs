/*
 * Picks one of four spike sprites based on which neighboring cells are Earth or Stone.
 * UpdateSprite reads the blocks around the object's int-truncated position from MapManager and
 * marks each one solid or open. SelectSprite then tries the top, bottom, left and right spike
 * shapes in that order, returning the first match or Error when none fits.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SpikeSpriteSelector : BaseSelector {

	#region Sprite Definitions

	public Sprite _Top, _Bottom, _Left, _Right;

	#endregion

	public float deviationBase = 2.0f;

	public override void UpdateSprite() {

		Block[] neighbors = MapManager.Instance.Get3x3((int)transform.position.x, (int)transform.position.y);
		bool[] pattern = new bool[neighbors.Length];

		for (int i=0; i<neighbors.Length; i++) {
			pattern[i] = (neighbors[i] != null && (neighbors[i].Type == PlatformType.Earth || neighbors[i].Type == PlatformType.Stone));
		}

		_renderer.sprite = SelectSprite(pattern);
	}

	private Sprite SelectSprite(bool[] pattern) {
		if (BlockType.Compare(pattern, BlockType.TopSpikes))
			return _Top;
		else if (BlockType.Compare(pattern, BlockType.BottomSpikes))
			return _Bottom;
		else if (BlockType.Compare(pattern, BlockType.LeftSpikes))
			return _Left;
		else if (BlockType.Compare(pattern, BlockType.RightSpikes))
			return _Right;
		return Error;
	}
}
