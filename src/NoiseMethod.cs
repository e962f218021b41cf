/*
 * Types a noise function of point and frequency, and lists four noise kinds.
 */
using UnityEngine;

public delegate NoiseSample NoiseMethod(Vector3 point, float frequency);

public enum NoiseMethodType {
	Value, Perlin, SimplexValue, Simplex
}
