/*
 * Reports whether the mouse is over this UI rectangle, so that PlaceTool can ignore clicks on the
 * palette.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class Palette : MonoBehaviour {
	
	private RectTransform _rtrans;
	
	// Use this for initialization
	void Start () {
		_rtrans = GetComponent<RectTransform>();
	}
	
	public bool GetMouseOver()
	{
		return RectTransformUtility.RectangleContainsScreenPoint(_rtrans, Input.mousePosition);
	}
}
