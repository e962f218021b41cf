/*
 * Every frame, scales this UI element horizontally by the parent Actor's current durability
 * divided by its full Durability.
 */
using UnityEngine;

public class Healthbar : MonoBehaviour
{

	public Actor Target;

	RectTransform _rectTransform;

	void Start ()
	{
		_rectTransform = GetComponent<RectTransform>();
		Target = GetComponentInParent<Actor>();
	}
	
	void Update ()
	{
		_rectTransform.localScale = new Vector3(Target.CurrentDurability / Target.Durability, 1, 1);
	}
}
