/*
 * Registers itself with MapManager as the player and removes itself once it drops below y=1. It
 * loses durability from ReceiveDamage messages, and when durability runs out it tips over and is
 * removed. Pressing Q destroys everything in the map.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	private bool _wasOutsideLastFrame = false;

	public GameObject _RemoveFX;
	
	private float _currentDurability;
	public float _Durability;
	
	// Use this for initialization
	void Awake()
	{
		MapManager.Instance.Player = this;
		_currentDurability = _Durability;
	}
	
	// Update is called once per frame
	void Update()
	{
		// After the first removal the player is pinned to y=0 every frame, and the flag stops
		// Remove from firing again.
		if (_wasOutsideLastFrame) {
			transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		}

		if (transform.position.y < 1 && !_wasOutsideLastFrame) {
			_wasOutsideLastFrame = true;
			Remove();
		}


		// restart
		if (Input.GetKeyDown(KeyCode.Q)) {
			MapManager.Instance.DestroyAll();
		}

	}
	
	private void ReceiveDamage(Damage damage) {
		if (_currentDurability > 0) {
			_currentDurability -= damage.Amount;
		}

		if (_currentDurability <= 0) {
			transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 90.0f));
			transform.position += Vector3.up;
			gameObject.layer = 0;
			gameObject.SendMessage("Cooldown", 2.0f);
			Remove();
		}
	}

	public void Remove() {
		if (_RemoveFX != null)
			Instantiate(_RemoveFX, transform.position + new Vector3(0.5f, 0.5f, -0.5f),Quaternion.identity);

		MapManager.Instance.RemovePlayer();
	}
	
	void OnDestroy()
	{
		MapManager.Instance.Player = null;
	}
}
