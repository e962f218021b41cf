/*
 * On each click, the required Button asks MapManager to load the level named by TargetText's
 * current text.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class LoadLevelByName : MonoBehaviour
{
    public Text TargetText;
    Button _targetButton;
    void Start()
    {
        if (TargetText == null)
        {
            Debug.LogError("Target missing.");
        }

        _targetButton = GetComponent<Button>();

        _targetButton.onClick.AddListener(CallLoad);
    }

    void CallLoad()
    {
        // The text is read at click time, so changes made after Start take effect.
        MapManager.Instance.Load(TargetText.text);
    }
}
