/*
 * Hooks this button's click so that it saves the level through MapManager under the name typed in
 * TargetText.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class SaveLevelByName : MonoBehaviour {
	
	public Text TargetText;
	
	private Button _targetButton;
	
	void Start () {
		if (TargetText == null)
		{
			Debug.LogError("Target missing.");
		}

		_targetButton = GetComponent<Button>();
		_targetButton.onClick.AddListener(CallSave);
	}
	
	void CallSave () {
		MapManager.Instance.Save(TargetText.text);
	}
}
