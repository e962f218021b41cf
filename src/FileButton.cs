/*
 * Copies a label's text into an input field each time the watched button is clicked, through a
 * listener that Start attaches.
 */
using UnityEngine;
using UnityEngine.UI;

public class FileButton : MonoBehaviour
{
    public InputField TargetInputField;
    public Text SourceFilename;
    public Button ObservedButton;

    // Use this for initialization
    void Start()
    {
        ObservedButton.onClick.AddListener(SetFilename);
    }

    void SetFilename()
    {
        TargetInputField.text = SourceFilename.text;
    }
}
