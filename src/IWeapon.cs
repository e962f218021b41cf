/*
 * Declares a weapon's firing, reloading, ammo counts, delays and reloading state.
 */
using UnityEngine;

public interface IWeapon {
	void Trigger();
	void Reload();
	int Ammo { get; }
	int ClipAmmo { get; }
	int ClipSize { get; }
	float ReloadDelay { get; }
	float TriggerDelay { get; }
	bool IsReloading { get; }
}
