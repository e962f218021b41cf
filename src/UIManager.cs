/*
 * A MonoBehaviour whose Start and Update are empty, so it does nothing.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {

	#region Monobehaviours

	void Start() { }
	
	void Update() { }

	#endregion

}
