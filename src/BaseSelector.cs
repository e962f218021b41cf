using UnityEngine;

// Chooses a block's sprite from the blocks around it
public abstract class BaseSelector : MonoBehaviour
{
	public Sprite Error;

	protected SpriteRenderer _renderer
	{
		get { return GetComponent<SpriteRenderer>(); }
	}

	public abstract void UpdateSprite();

	// each sprite deviationBase times less likely than the one before it
	protected Sprite RandomSelectWeight(float deviationBase, params Sprite[] sprites)
	{
		float total = 0, weight = 1;
		foreach (Sprite sprite in sprites)
		{
			total += weight;
			weight /= deviationBase;
		}

		float pick = Random.Range(0f, total);
		weight = 1;
		foreach (Sprite sprite in sprites)
		{
			if (pick < weight)
				return sprite;
			pick -= weight;
			weight /= deviationBase;
		}
		return sprites[sprites.Length - 1];
	}
}
