// Stand-in for Unity's engine: UI text, input field, button and events, without drawing. Not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> _listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { _listeners.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction call in _listeners.ToArray())
			{
				try { call(); }
				catch (Exception e) { Debug.LogError(e); }
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	/// <summary>Shows what is typed in <see cref="textComponent"/>.</summary>
	public class InputField : Behaviour
	{
		public Text textComponent;
		string _text = "";

		public string text
		{
			get { return _text; }
			set { _text = value; if (textComponent != null) textComponent.text = value; }
		}
	}

	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent();
	}
}
