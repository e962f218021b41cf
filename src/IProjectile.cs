/*
 * Declares the read-only speed, life and damage values a projectile exposes.
 */
using UnityEngine;

public interface IProjectile {
	float Speed { get; }
	float Life { get; }
	float Damage { get; }
}
