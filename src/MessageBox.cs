using UnityEngine;
using UnityEngine.UI;

public class MessageBox : MonoBehaviour {

	Text _textBox; //Textbox
	float _lastMessage;

	void Start () {
		//Link the textbox
		_textBox = GetComponent<Text>();
	}
	

	void Update () {
		//If the message has been around long enough,
		if(_lastMessage+1 < Time.time){
			_textBox.text = "";
		}
	}

	public void ShowMessage(string txt){

		//Message function. 1 second display
		_textBox.text = txt;
		// Restarts the one-second timer, so a newer message stays a full second.
		_lastMessage = Time.time;
	}
}
