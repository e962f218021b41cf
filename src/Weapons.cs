using UnityEngine;

public class Weapons : MonoBehaviour {

	public Ranged _RangedWeapon;
	public Melee _MeleeWeapon;
	public Inventory _Inventory;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		// Shoot
		if (Input.GetKeyDown(KeyCode.X) || Input.GetKeyDown(KeyCode.Space)) {
			// Fires once per key press; holding the key does not repeat.
			_RangedWeapon.Trigger();
		}

		// Reload
		if (Input.GetKeyUp(KeyCode.R)) {
			// Reload runs on key release.
			_RangedWeapon.Reload();
		}
	}
}
