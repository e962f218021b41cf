/*
 * Activates a given tool GameObject on Select; Start and Update do nothing.
 */
using UnityEngine;

public class ToolManager : MonoBehaviour {

	#region Monobehaviours

	void Start() { }

	public void Select(GameObject Tool) {
		Tool.SetActive(true);
	}

	void Update() { }

	#endregion

}
