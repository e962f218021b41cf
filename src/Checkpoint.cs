/*
 * When a Player-tagged collider enters this trigger, the object's Block becomes MapManager's
 * checkpoint, game state is saved, and the active sprite and effect are shown if they are set.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {

    private SpriteRenderer _spriteRenderer;

	public Sprite ActiveSprite;
	public GameObject ActiveFX;

	// Use this for initialization
	void Start () {
        _spriteRenderer = GetComponent<SpriteRenderer>();
	}

    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.gameObject.tag == "Player")
        {
            // The checkpoint is assigned before SaveState runs, and it is null if this object has
            // no Block.
            MapManager.Instance.Checkpoint = GetComponent<Block>();
            MapManager.Instance.SaveState();
            if (_spriteRenderer != null)
                _spriteRenderer.sprite = ActiveSprite;
            if (ActiveFX != null)
                Instantiate(ActiveFX, transform.position, Quaternion.identity);
        }
    }
}
