// Stand-in for Unity's engine: transforms with parents, and screen-space rect transforms. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps a tree of parent and child transforms and works out world position and rotation from
	/// the local values up the parent chain.
	/// </summary>
	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		public Vector3 position
		{
			// This stub leaves the parent's scale out of the world position, unlike Unity, which
			// applies it.
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Transform parent { get { return _parent; } set { SetParent(value); } }
		public Transform Find(string name) { return children.Find(c => c.name == name); }

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			if (_parent != null) _parent.children.Remove(this);
			_parent = parent;
			if (parent != null) parent.children.Add(this);
			if (worldPositionStays)
			{
				position = p;
				rotation = r;
			}
			Engine.Refresh(gameObject);
		}
	}

	/// <summary>A UI element: its position is in screen pixels, <see cref="sizeDelta"/> its size around it.</summary>
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public static class RectTransformUtility
	{
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
		{
			Vector3 p = rect.position;
			return Mathf.Abs(screenPoint.x - p.x) <= rect.sizeDelta.x / 2 && Mathf.Abs(screenPoint.y - p.y) <= rect.sizeDelta.y / 2;
		}
	}
}
