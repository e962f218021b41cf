using UnityEngine;

public class UIFollow : MonoBehaviour {

	#region Properties

	public GameObject Target;

	#endregion

	#region Monobehaviours

	void Update() { }

	#endregion

}
