using UnityEngine;

public class OpenFolder : MonoBehaviour {
    public void Open() {
    }
}
