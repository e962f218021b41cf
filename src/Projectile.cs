/*
 * Moves along its right axis each physics step and linecasts from the previous position to the new
 * one, so fast shots still hit thin colliders. On a hit it raises OnHitEvent, sends Knockback and
 * ReceiveDamage to the collider, spawns ImpactFX and destroys itself. It also expires after _Life
 * seconds.
 */
using UnityEngine;
using System;

public class Projectile : MonoBehaviour {
	public DamageType _Type;
	public LayerMask _HitLayers;
	public float _Speed;
	public float _Life;
	public float _Damage;
	public Vector2 _Knockback;
	public GameObject _ImpactFX;
	
	private Vector3 _lastFramePos;
	private float _birth;

    public event Action<RaycastHit2D> OnHitEvent;

	void FixedUpdate() {
		transform.position += transform.right * _Speed * Time.fixedDeltaTime;
			
		if (Time.time > _birth + _Life) {
			Destroy(gameObject);
		}
		
		RaycastHit2D hit = Physics2D.Linecast(_lastFramePos, transform.position, _HitLayers);
			
		if (hit.collider != null) {
            if (OnHitEvent != null) OnHitEvent(hit);
			Impact(hit);
		}
			
		_lastFramePos = transform.position;
	}
	
	void Start () {
		// This is a global Physics2D setting, so it affects every raycast in the game.
		Physics2D.raycastsStartInColliders = false;
		_lastFramePos = transform.position;
		_birth = Time.time;
	}
	
	// On impact
	void Impact(RaycastHit2D hit) {
		Debug.Log("Impact on " + hit.collider.gameObject);
		
		Camera.main.SendMessage("StartShake", 0.25f);
		
		hit.collider.SendMessage("Knockback", _Knockback, SendMessageOptions.DontRequireReceiver);
		hit.collider.SendMessage("ReceiveDamage", new Damage(_Damage,_Type), SendMessageOptions.DontRequireReceiver);
		
		Instantiate(_ImpactFX, hit.point, Quaternion.identity);
		
		Destroy(gameObject);
	}
}
