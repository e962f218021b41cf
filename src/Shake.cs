/*
 * StartShake, reached via SendMessage, sets a shake strength. Each physics step then puts the main
 * camera at a random x/y offset of that size and decays the strength by _Decay per second, clamped
 * to 1.
 */
using UnityEngine;
using System;

public class Shake : MonoBehaviour {
	private float _shakeAmount;
	
	public float _Decay;
	
	void StartShake(float amount) {
		_shakeAmount = amount;
	}
	
	void FixedUpdate() {
		
		if (_shakeAmount > 0) {
			Vector3 shake3 = UnityEngine.Random.insideUnitSphere * _shakeAmount;
			shake3.z = Camera.main.transform.localPosition.z;
			
			Camera.main.transform.localPosition = shake3;
			
			_shakeAmount = Mathf.Clamp(_shakeAmount - (Time.fixedDeltaTime * _Decay), 0f, 1.0f);
			
		} else {
			_shakeAmount = 0;
		}
	}
}
