using UnityEngine;

public class Cursor : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The int cast truncates toward zero, so 2.7 becomes 2 and -2.7 becomes -2. Depth stays 1.
        transform.position = new Vector3((int)transform.position.x, (int)transform.position.y, 1);
        
	}
}
