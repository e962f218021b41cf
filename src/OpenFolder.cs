/*
 * Opens the persistent data folder through a file URL.
 */
using UnityEngine;

public class OpenFolder : MonoBehaviour {
    public void Open() {
        Application.OpenURL("file://" + Application.persistentDataPath);
    }
}
