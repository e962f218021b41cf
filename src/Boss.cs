using UnityEngine;

/// <summary>
/// RequireComponent guarantees an Actor, so the lookup in Start always finds one.
/// </summary>
[RequireComponent(typeof(Actor))]
public class Boss : MonoBehaviour {

    private Actor _boss;

	// Use this for initialization
	void Start () {
        _boss = GetComponent<Actor>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
