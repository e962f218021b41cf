using UnityEngine;

public class DoorTrigger : MonoBehaviour {

    public Block DoorTile;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void OnTriggerEnter2D(Collider2D col)
    {
        // Colliders without an Inventory are ignored.
        Inventory p = col.GetComponent<Inventory>();
        if (p != null)
        {
            // The tile is removed only when UseKey returns true.
            if(p.UseKey())
            {
                DoorTile.Remove();
            }
        }
    }
}
