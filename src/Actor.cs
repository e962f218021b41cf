/*
 * Registers itself in MapManager's actor grid at its position cast to int, frees that cell on
 * destroy only if it still holds it, and dies once damage brings durability to zero or below.
 */
using UnityEngine;

public class Actor : MonoBehaviour
{
	public ActorType Type;
	public float Durability = 1;

	private int _x;
	private int _y;

	public float CurrentDurability { get; private set; }

	void Awake()
	{
		CurrentDurability = Durability;
		_x = (int)transform.position.x;
		_y = (int)transform.position.y;
		MapManager.Instance.SetActor(_x, _y, this);
	}

	void OnDestroy()
	{
		if (MapManager.Instance.GetActor(_x, _y) == this)
			MapManager.Instance.SetActor(_x, _y, null);
	}

	void ReceiveDamage(Damage damage)
	{
		CurrentDurability -= damage.Amount;
		if (CurrentDurability <= 0)
			Destroy(gameObject);
	}
}
