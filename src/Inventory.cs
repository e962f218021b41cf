/*
 * Counts key blocks that enter its trigger and removes them; UseKey spends one, or returns false
 * when none are held.
 */
using UnityEngine;

public class Inventory : MonoBehaviour
{
	public int Ammo;

	private int _keys;

	void OnTriggerEnter2D(Collider2D c)
	{
		Block block = c.GetComponent<Block>();
		if (block != null && block.Type == PlatformType.Key)
		{
			_keys++;
			block.Remove();
		}
	}

	public bool UseKey()
	{
		if (_keys < 1)
			return false;
		_keys--;
		return true;
	}
}
