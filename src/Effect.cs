using UnityEngine;

public class Effect : MonoBehaviour {

	public float _Lifetime = 1.0f;

	// Use this for initialization
	void Start () {
        // Destroys the whole object _Lifetime seconds after Start, one second by default.
        Destroy(gameObject, _Lifetime);        
	}
	
}
