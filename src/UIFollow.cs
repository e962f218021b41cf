/*
 * Each frame places this object at the main camera's screen projection of Target.
 */
using UnityEngine;

public class UIFollow : MonoBehaviour {

	#region Properties

	public GameObject Target;

	#endregion

	#region Monobehaviours

	void Update() {
		transform.position = Camera.main.WorldToScreenPoint(Target.transform.position);
	}

	#endregion

}
