using UnityEngine;

public class Block : MonoBehaviour
{
	public PlatformType Type;

	private int _x;
	private int _y;

	void Awake()
	{
		_x = (int)transform.position.x;
		_y = (int)transform.position.y;
		MapManager.Instance.SetTile(_x, _y, this);
	}

	void OnDestroy()
	{
		// the cell may already hold the block that replaced this one
		if (MapManager.Instance.GetTile(_x, _y) == this)
			MapManager.Instance.SetTile(_x, _y, null);
	}

	public void Remove()
	{
		Destroy(gameObject);
	}
}
