using UnityEngine;
using System.Collections;

public class Melee : MonoBehaviour, IWeapon {



	int _ammo;
	int _clipAmmo;
	bool _isReloading;
	public int _ClipSize;
	public float _ReloadDelay;
	public float _TriggerDelay;
	public GameObject _PrimaryAttack;

	float _lastTrigger = 0;

	void Start () {
		_clipAmmo = _ClipSize;
	}
	

	void Update () {
	
	}

	public bool IsReloading {
		get{ return _isReloading; }
	}

	public float ReloadDelay {
		get{ return _ReloadDelay; }
	}

	public float TriggerDelay {
		get{ return _TriggerDelay; }
	}

	/// <summary>
	/// Fires only when more than TriggerDelay seconds have passed since the last shot, no reload is
	/// running and the clip is not empty.
	/// </summary>
	public void Trigger(){

		//Check if it's time to trigger again
		if(_lastTrigger+TriggerDelay< Time.time && !IsReloading &&  ClipAmmo>0){
			//It's time! Shoot like bitch!
			_lastTrigger = Time.time;
			Instantiate(_PrimaryAttack, transform.position, transform.rotation);
		}
	}

	public int ClipSize {
		get{ return _ClipSize; }
	}

	public int ClipAmmo {
		get{ return _clipAmmo; }
	}

	public int Ammo {
		get{ return _ammo; }
	}

	public void Reload(){
		//Reload and block the gun 
		//Also calculate amount of ammo needed
		_isReloading = true;
		StartCoroutine(Delay(ReloadDelay));

		int needed = ClipSize - ClipAmmo;
	
		//No need to reload
		if(needed == 0){
			_isReloading = false;
			return;
		}
		
		//We'll get as much ammo as possible
		if(_ammo > 0){
			// Moves only what the reserve holds: with clip size 10, clip ammo 3 and reserve 4,
			// needed is 7 but 4 move, leaving reserve 0 and clip ammo 7.
			int gotammo = Mathf.Clamp(needed,0,_ammo);
			_ammo -= gotammo;
			_clipAmmo += gotammo;
		}
		
		//End reloading
		_isReloading = false;
	}

	IEnumerator Delay(float delay){
		yield return new WaitForSeconds(delay);
	}
}
