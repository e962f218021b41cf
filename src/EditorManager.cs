/*
 * Shows or hides the editor toolbar and cursor together each time keypad plus is released; the
 * toolbar's hierarchy state decides which way both switch.
 */
using UnityEngine;

public class EditorManager : MonoBehaviour {


    public GameObject Toolbar, Cursor;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyUp(KeyCode.KeypadPlus))
        {
            if (Toolbar.activeInHierarchy)
            {
                Toolbar.SetActive(false);
                this.Cursor.SetActive(false);
            }
            else
            {
                Toolbar.SetActive(true);
                this.Cursor.SetActive(true);
            }
        }
        
	}
}
