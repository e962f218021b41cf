/*
 * Clip-based ranged weapon. Trigger fires a projectile only when the trigger delay has passed, no
 * reload is running and ammo remains. Each shot takes one from the parent Inventory, if there is
 * one, and one from the clip. An empty clip starts a coroutine that refills it after ReloadDelay.
 * Without an Inventory, ammo is unlimited and Ammo reports 100.
 */
using UnityEngine;
using System.Collections;

public class Ranged : MonoBehaviour, IWeapon {
    private int _clipAmmo;
    private bool _isReloading = false;

    public int   _ClipSize;
    public float _ReloadDelay;
    public float _TriggerDelay;
    public GameObject _Projectile;
    public GameObject _ShootFX;

    public Inventory _Inventory;
    private GameObject _messageBox;
	
	private float _lastTrigger = 0f;

    void Start() {
        _Inventory = GetComponentInParent<Inventory>();
        _messageBox = GameObject.FindGameObjectWithTag("MessageBox");
        // Start begins with a reload, so the clip is 0 and firing is blocked until the first
        // ReloadDelay has passed.
        Reload();
    }

    public bool IsReloading {
        get { return _isReloading; }
    }

    public float TriggerDelay {
        get { return _TriggerDelay; }
    }

    public float ReloadDelay {
        get { return _ReloadDelay; }
    }

    public void Trigger() {
        Trigger(null);
    }

    public int Ammo {
        get {
            if (_Inventory != null) return _Inventory.Ammo;
                else return 100;
        }
    }
    public void Trigger(GameObject target)
    {
        if (_Inventory != null && _Inventory.Ammo < 1)
            _messageBox.SendMessage("ShowMessage", "NO AMMO", SendMessageOptions.DontRequireReceiver);
    	
		// Example: with TriggerDelay 0.5 and a shot at 2.0 s, the next shot is allowed only after
		// 2.5 s.
		if (_lastTrigger + TriggerDelay < Time.time && !IsReloading)
			if (_Inventory != null && _Inventory.Ammo > 0 || _Inventory == null)
			{
				_lastTrigger = Time.time;
				
				if (_Projectile != null) {
					GameObject prefab = Instantiate(_Projectile, transform.position, transform.rotation) as GameObject;
					
					if (_Inventory != null) _Inventory.Ammo -= 1;
					
					_clipAmmo--;
					
					// The target is passed on only when the spawned projectile has
					// ProjectileHoming; otherwise it is ignored.
					if (target != null && prefab.GetComponent<ProjectileHoming>() != null)
					   prefab.GetComponent<ProjectileHoming>().SetTarget(target);
				}
				
				if (_ShootFX != null) {
					GameObject p = Instantiate(_ShootFX, transform.position, transform.rotation) as GameObject;
				}
			}
        
        if (ClipAmmo < 1) {
            Reload();
        }
    }

    public int ClipSize {
        get { return _ClipSize; }
    }

    public int ClipAmmo { 
        get { return _clipAmmo; }
    }

    public void Reload() {
        StartCoroutine(ReloadWithDelay(ReloadDelay));
    }

    IEnumerator ReloadWithDelay(float delay) {
        _isReloading = true;

        yield return new WaitForSeconds(delay);
		
        _clipAmmo = ClipSize;
        _isReloading = false;
    }
}
