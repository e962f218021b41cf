/*
 * Gives a block one of four sprite variants, chosen by RandomSelectWeight with deviationBase as
 * its weight argument.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class RandomSpriteSelector : BaseSelector
{
    public Sprite _SpriteNormal;
    public Sprite _SpriteLess;
    public Sprite _SpriteLesser;
    public Sprite _SpriteLeast;

    public float  deviationBase = 2f;

    public override void UpdateSprite()
    {
        Block[] neighbours = MapManager.Instance.Get3x3((int)transform.position.x, (int)transform.position.y);
        
        bool[] pattern = new bool[neighbours.Length];
        for (int i = 0; i < neighbours.Length; i++)
        {
            pattern[i] = neighbours[i] != null;
        }
        
        _renderer.sprite = SelectSprite(new bool[] { true });
    }

    private Sprite SelectSprite(bool[] pattern)
    {
        // The variants are passed in the order Normal, Less, Lesser, Least.
        return RandomSelectWeight(deviationBase, _SpriteNormal, _SpriteLess, _SpriteLesser, _SpriteLeast);
    }
}
