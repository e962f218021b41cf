/*
 * Knocks back and damages Player-tagged objects on contact, then spawns an impact effect; contact
 * comes either from a physics trigger or from a CharacterController2D trigger event.
 */
using UnityEngine;

public class DamageOnContact : MonoBehaviour {

	public float _Damage;
    public DamageType _Type;
	public GameObject _ImpactFX;
    public Vector2 _Knockback;

    private CharacterController2D _controller;

    void OnDisable()
    {
        _controller = GetComponent<CharacterController2D>();
        if (_controller != null)
            _controller.onTriggerEnterEvent -= Impact;
    }

    /// <summary>
    /// Subscribing on enable and unsubscribing on disable keeps a disabled object from reacting and
    /// avoids duplicate handlers.
    /// </summary>
    void OnEnable()
    {
        _controller = GetComponent<CharacterController2D>();
        if (_controller != null)
            _controller.onTriggerEnterEvent += Impact;
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        Impact(c);
    }

	void Impact(Collider2D c)
	{
        // Player-tagged objects on layer 0 are ignored.
        if (c.gameObject.tag == "Player" && c.gameObject.layer != 0)
        {
            c.SendMessage("Knockback", _Knockback);
            c.SendMessage("ReceiveDamage", new Damage(_Damage, _Type));
            Instantiate(_ImpactFX, transform.position, Quaternion.identity);
        }
	}
}
