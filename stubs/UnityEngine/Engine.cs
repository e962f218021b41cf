// Stand-in for Unity's engine: the scene, prefabs, Instantiate, messages and the frame loop that the start and the tests drive. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<GameObject, float>> Destroys = new List<KeyValuePair<GameObject, float>>();
		static readonly Dictionary<Tuple<Type, string, int>, MethodInfo> _methods = new Dictionary<Tuple<Type, string, int>, MethodInfo>();
		internal static int Frame;
		static bool _copying;

		/// <summary>The keys and mouse buttons held down in the coming frames.</summary>
		public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();

		/// <summary>A GameObject held as a prefab: none of its messages run and physics doesn't see it; Instantiate gives a live copy.</summary>
		public static GameObject Prefab(string name, params Type[] components)
		{
			var go = new GameObject(name, components.Where(t => t == typeof(RectTransform)).ToArray()) { _prefab = true };
			foreach (Type t in components.Where(t => t != typeof(RectTransform)))
				go.AddComponent(t);
			return go;
		}

		/// <summary>Runs one frame: pending Starts, FixedUpdate, the physics step, Update, particles, due coroutines and invokes, due destroys.</summary>
		public static void Step()
		{
			foreach (MonoBehaviour m in Running<MonoBehaviour>().Where(m => !m._started))
			{
				m._started = true;
				Call(m, "Start");
			}
			foreach (MonoBehaviour m in Running<MonoBehaviour>().Where(m => m._started))
				Call(m, "FixedUpdate");
			Physics2D.Step();
			foreach (MonoBehaviour m in Running<MonoBehaviour>().Where(m => m._started))
				Call(m, "Update");
			foreach (ParticleSystem p in Running<ParticleSystem>())
				p.Simulate();
			foreach (MonoBehaviour m in Running<MonoBehaviour>())
				m.Tick();
			foreach (var d in Destroys.Where(d => d.Value <= Time.time).ToList())
			{
				Destroys.Remove(d);
				DestroyNow(d.Key);
			}
			Input.LastFrame = new HashSet<KeyCode>(Keys);
			Time.time += Time.deltaTime;
			Frame++;
		}

		/// <summary>Clears the scene, time and input.</summary>
		public static void Reset()
		{
			Objects.Clear();
			Destroys.Clear();
			Keys.Clear();
			Input.LastFrame.Clear();
			Input.mousePosition = Vector3.zero;
			Physics2D.Reset();
			Time.time = 0;
			Frame = 0;
		}

		static IEnumerable<T> Running<T>() where T : Component
		{
			return Objects.ToList().SelectMany(g => g.components.OfType<T>()).ToList().Where(c => c._running);
		}

		static IEnumerable<GameObject> Tree(GameObject root)
		{
			return new[] { root }.Concat(root.transform.children.ToList().SelectMany(t => Tree(t.gameObject)));
		}

		/// <summary>Calls a message method of that name taking these arguments, where the component's class has one; false where not.</summary>
		internal static bool Call(Component c, string name, object[] args)
		{
			var key = Tuple.Create(c.GetType(), name, args.Length);
			if (!_methods.TryGetValue(key, out MethodInfo method))
			{
				for (Type t = c.GetType(); method == null && typeof(MonoBehaviour).IsAssignableFrom(t) && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
				_methods[key] = method;
			}
			if (method == null)
				return false;
			try { method.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
			catch (ArgumentException e) { Debug.LogError(e.Message); }
			return true;
		}

		internal static bool Call(Component c, string name) { return Call(c, name, new object[0]); }

		/// <summary>Awakes what has become live, and sends OnEnable or OnDisable where a component starts or stops running.</summary>
		internal static void Refresh(GameObject root)
		{
			if (_copying)
				return;
			foreach (GameObject go in Tree(root).ToList())
				foreach (Component c in go.components.ToList())
				{
					bool live = go.Live && go.activeInHierarchy;
					if (live && !c._awoken)
					{
						c._awoken = true;
						Call(c, "Awake");
					}
					bool running = live && (!(c is Behaviour) || ((Behaviour)c).enabled);
					if (running != c._running)
					{
						c._running = running;
						Call(c, running ? "OnEnable" : "OnDisable");
					}
				}
		}

		static void DestroyNow(GameObject go)
		{
			if (go._destroyed)
				return;
			List<GameObject> tree = Tree(go).ToList();
			foreach (GameObject g in tree)
				g._destroyed = true;
			Refresh(go);
			foreach (Component c in tree.SelectMany(g => g.components).Where(c => c._awoken).ToList())
				Call(c, "OnDestroy");
			go.transform.SetParent(null);
			Objects.RemoveAll(tree.Contains);
		}

		/// <summary>Copies the original's object with its children and components, pointing references into its hierarchy at the copy.</summary>
		internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			_copying = true;
			GameObject copy = CopyTree(source, map);
			_copying = false;
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (t.Assembly == typeof(Engine).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField)))
							CopyField(f, pair.Key, pair.Value, map);
			Refresh(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			Transform from = source.transform;
			var go = new GameObject(source.name, from is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]) { tag = source.tag, layer = source.layer, _active = source._active };
			map[source] = go;
			map[from] = go.transform;
			go.transform.localPosition = from.localPosition;
			go.transform.localRotation = from.localRotation;
			go.transform.localScale = from.localScale;
			if (from is RectTransform)
				((RectTransform)go.transform).sizeDelta = ((RectTransform)from).sizeDelta;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				var n = (Component)Activator.CreateInstance(c.GetType());
				go.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in from.children)
			{
				GameObject copy = CopyTree(child.gameObject, map);
				copy.transform.SetParent(go.transform, false);
			}
			return go;
		}

		/// <summary>Copies values, and references to objects, mapped into the copy; other kinds of field keep the new component's own.</summary>
		static void CopyField(FieldInfo f, Object from, Object to, Dictionary<Object, Object> map)
		{
			object value = f.GetValue(from);
			Type type = f.FieldType;
			Type element = type.IsArray ? type.GetElementType() : type;
			if (!(element.IsValueType || element == typeof(string) || typeof(Object).IsAssignableFrom(element)) || typeof(Delegate).IsAssignableFrom(type))
				return;
			if (value is Array)
			{
				var array = (Array)((Array)value).Clone();
				for (int i = 0; i < array.Length; i++)
					array.SetValue(Mapped(array.GetValue(i), map), i);
				value = array;
			}
			f.SetValue(to, Mapped(value, map));
		}

		static object Mapped(object value, Dictionary<Object, Object> map)
		{
			return value is Object && map.TryGetValue((Object)value, out Object copy) ? copy : value;
		}
	}
}
