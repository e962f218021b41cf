// Stand-in for Unity's engine: objects, game objects and components, written for this game's scripts. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int _next;
		internal readonly int _id = ++_next;
		public virtual string name { get; set; }
		internal virtual bool Alive { get { return true; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || !a.Alive, bNull = b is null || !b.Alive;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		/// <summary>
		/// This stub returns only the name, whereas Unity's Object.ToString also appends the type
		/// name in parentheses.
		/// </summary>
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Engine.Clone(original, position, rotation);
		}

		/// <summary>Destroys a GameObject at the end of the frame in which <paramref name="t"/> seconds have passed.</summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			// A Component passed here is ignored in this stub, unlike Unity, which removes just
			// that component; only GameObjects are queued.
			if (obj is GameObject)
				Engine.Destroys.Add(new KeyValuePair<GameObject, float>((GameObject)obj, Time.time + t));
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool _active = true, _prefab, _destroyed;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Engine.Objects.Add(this);
			transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			Attach(transform);
			foreach (Type t in components)
				if (t != typeof(RectTransform))
					AddComponent(t);
		}

		internal override bool Alive { get { return !_destroyed; } }
		internal bool Live { get { return !_destroyed && !InPrefab; } }
		bool InPrefab { get { return _prefab || transform.parent != null && transform.parent.gameObject.InPrefab; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			_active = value;
			Engine.Refresh(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in r.Types)
					if (GetComponent(t) == null)
						AddComponent(t);
			var c = (Component)Activator.CreateInstance(type);
			Attach(c);
			Engine.Refresh(this);
			return c;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.gameObject.GetComponent<T>() != null)
					return t.gameObject.GetComponent<T>();
			return default(T);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (Live && activeInHierarchy)
				foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList())
					received |= Engine.Call(m, methodName, new[] { value }) || Engine.Call(m, methodName, new object[0]);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			return Engine.Objects.FirstOrDefault(g => g.tag == tag && g.Live && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		internal bool _awoken, _started, _running;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal override bool Alive { get { return gameObject.Alive; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			gameObject.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; if (gameObject != null) Engine.Refresh(gameObject); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		class Routine { public IEnumerator Steps; public float At; public int Frame; }
		class Repeat { public string Method; public float At, Rate; }
		readonly List<Routine> _routines = new List<Routine>();
		readonly List<Repeat> _repeats = new List<Repeat>();

		public void StartCoroutine(IEnumerator routine)
		{
			var r = new Routine { Steps = routine };
			_routines.Add(r);
			Advance(r);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			_repeats.Add(new Repeat { Method = methodName, At = Time.time + time, Rate = repeatRate });
		}

		void Advance(Routine r)
		{
			bool more = false;
			try { more = r.Steps.MoveNext(); }
			catch (Exception e) { Debug.LogError(e); }
			if (!more)
			{
				_routines.Remove(r);
				return;
			}
			var wait = r.Steps.Current as WaitForSeconds;
			r.At = wait != null ? Time.time + wait.Seconds : 0;
			r.Frame = Engine.Frame;
		}

		internal void Tick()
		{
			foreach (Routine r in _routines.ToList())
				if (r.Frame < Engine.Frame && Time.time >= r.At)
					Advance(r);
			foreach (Repeat r in _repeats.Where(r => Time.time >= r.At).ToList())
			{
				r.At += r.Rate;
				Engine.Call(this, r.Method);
			}
		}
	}

	public class WaitForSeconds
	{
		internal readonly float Seconds;
		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type[] Types;
		public RequireComponent(params Type[] types) { Types = types; }
	}

	public class ExecuteInEditMode : Attribute { }
	public class SerializeField : Attribute { }
	public abstract class PropertyAttribute : Attribute { }
}
