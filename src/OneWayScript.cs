using UnityEngine;

[RequireComponent(typeof(EdgeCollider2D))]
public class OneWayScript : MonoBehaviour {
	
	private EdgeCollider2D _collider;
	private Block _block;
	
	// Use this for initialization
	void Start () {
		// Only EdgeCollider2D is required; _block stays null when no Block is attached.
		_collider = GetComponent<EdgeCollider2D>();
		_block = GetComponent<Block>();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
