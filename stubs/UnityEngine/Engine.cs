// Stand-in for the game engine's player loop (UnityEngine): the host registers scenes in build order and runs
// fixed frames; messages go to the scripts by name, as the engine sends them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame is exactly 1/30 second of real time, and 1/30 times timeScale of game time.
		/// Unity's frame length varies with the actual frame rate instead.
		/// </summary>
		public const float Step = 1f / 30f;
		public static readonly List<string> Log = new List<string>(), Errors = new List<string>(), Labels = new List<string>();
		public static bool Quit;
		internal static event Action Resetting;
		internal static int level;
		internal static float time, realTime, timeScale = 1;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<KeyValuePair<string, bool>> loads = new List<KeyValuePair<string, bool>>();
		static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		static List<Component> waking;

		// Forgets every object, scene, key and timer: each test starts from nothing.
		public static void Reset()
		{
			foreach (GameObject go in objects) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
			objects.Clear(); scenes.Clear(); doomed.Clear(); loads.Clear(); invokes.Clear(); touching.Clear();
			Log.Clear(); Errors.Clear(); Labels.Clear();
			Quit = false; level = 0; time = realTime = 0; timeScale = 1;
			if (Resetting != null) Resetting();
		}

		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static void Start() { LoadNow(scenes[0].Key, false); }
		public static string Scene { get { return scenes[level].Key; } }

		// Marks an object as a prefab: it stays out of the scene until it is instantiated.
		public static GameObject Prefab(GameObject go) { go.prefab = true; return go; }

		// Objects made inside build get Awake and OnEnable once all of them are made and wired.
		public static void Build(Action build)
		{
			List<Component> outer = waking;
			waking = new List<Component>();
			try { build(); }
			finally
			{
				List<Component> made = waking;
				waking = outer;
				foreach (Component c in made) if (!c.awoken && InScene(c.gameObject) && c.gameObject.activeInHierarchy) Wake(c);
			}
		}

		public static void Frames(int n) { for (int i = 0; i < n && !Quit; i++) Frame(); }

		public static void Frame()
		{
			realTime += Step;
			time += Step * timeScale;
			Input.NextFrame();
			Labels.Clear();
			List<Behaviour> fresh;
			while ((fresh = Running().Where(b => !b.started).ToList()).Count > 0)
				foreach (Behaviour b in fresh) { b.started = true; if (Alive(b)) Send(b, "Start"); }
			Triggers();
			Broadcast("Update");
			foreach (var i in invokes.Where(i => i.Item3 <= time).ToList())
			{
				invokes.Remove(i);
				if (!i.Item1.destroyed) Send(i.Item1, i.Item2);
			}
			Broadcast("LateUpdate");
			// OnGUI is called once per frame here. Unity can call it several times a frame, once
			// for each GUI event such as layout and repaint.
			Broadcast("OnGUI");
			EndOfFrame();
		}

		public static void EndOfFrame()
		{
			while (doomed.Count > 0)
			{
				Object o = doomed[0];
				doomed.RemoveAt(0);
				DestroyNow(o);
			}
			while (loads.Count > 0)
			{
				var l = loads[0];
				loads.RemoveAt(0);
				LoadNow(l.Key, l.Value);
			}
		}

		internal static void Load(string name, bool additive) { loads.Add(new KeyValuePair<string, bool>(name, additive)); }

		static void LoadNow(string name, bool additive)
		{
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0) { Debug.Log("Scene '" + name + "' is not in the build: not loaded"); return; }
			Debug.Log("Loading scene " + name + (additive ? " (additive)" : ""));
			if (!additive)
			{
				// The newest go first, and whatever their OnDestroy makes goes too.
				GameObject go;
				while ((go = objects.LastOrDefault(g => g.transform.parent == null && !g.prefab)) != null) DestroyNow(go);
				level = index;
			}
			Build(scenes[index].Value);
		}

		internal static bool InScene(GameObject go) { return !go.destroyed && !go.transform.root.gameObject.prefab; }
		static bool Alive(Behaviour b) { return !b.destroyed && b.enabled && InScene(b.gameObject) && b.gameObject.activeInHierarchy; }
		internal static IEnumerable<T> Live<T>()
		{
			return objects.Where(g => InScene(g) && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
		}
		static List<Behaviour> Running() { return Live<Behaviour>().Where(b => b.enabled && b.awoken).ToList(); }
		static void Broadcast(string message)
		{
			foreach (Behaviour b in Running()) if (Alive(b)) Send(b, message);
		}
		internal static IEnumerable<Transform> Tree(Transform t) { return new[] { t }.Concat(t.children.ToList().SelectMany(Tree)); }

		internal static void Created(GameObject go) { objects.Add(go); }

		internal static void Added(Component c)
		{
			// The serializer leaves a script's arrays, lists and strings empty, never null.
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && typeof(MonoBehaviour).IsAssignableFrom(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(c) != null) continue;
					if (f.FieldType == typeof(string)) f.SetValue(c, "");
					else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
				}
			Arrive(c);
		}

		static void Arrive(Component c)
		{
			if (waking != null) waking.Add(c);
			else if (InScene(c.gameObject) && c.gameObject.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			c.awoken = true;
			Send(c, "Awake");
			if (c is Behaviour && ((Behaviour)c).enabled && !c.destroyed) Send(c, "OnEnable");
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.active == value) return;
			List<Transform> was = Tree(go.transform).Where(t => t.gameObject.activeInHierarchy).ToList();
			go.active = value;
			if (!InScene(go) || waking != null) return;
			foreach (Transform t in Tree(go.transform))
				foreach (Component c in t.gameObject.components.ToList())
				{
					bool on = t.gameObject.activeInHierarchy;
					if (on == was.Contains(t)) continue;
					if (on && !c.awoken) Wake(c);
					else if (c is Behaviour && ((Behaviour)c).enabled && c.awoken) Send(c, on ? "OnEnable" : "OnDisable");
				}
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.enabled == value) return;
			b.SetFlag(value);
			if (b.awoken && InScene(b.gameObject) && b.gameObject.activeInHierarchy) Send(b, value ? "OnEnable" : "OnDisable");
		}

		internal static void Destroy(Object o) { if (!ReferenceEquals(o, null) && !doomed.Contains(o)) doomed.Add(o); }

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			Component only = o as Component;
			GameObject go = only != null ? only.gameObject : (GameObject)o;
			List<Transform> tree = only != null ? new List<Transform> { go.transform } : Tree(go.transform).ToList();
			foreach (Transform t in tree)
				foreach (Component c in t.gameObject.components.ToList())
				{
					if (only != null && c != only) continue;
					if (c.awoken && c is Behaviour && ((Behaviour)c).enabled && t.gameObject.activeInHierarchy) Send(c, "OnDisable");
					if (c.awoken) Send(c, "OnDestroy");
				}
			if (only != null) { go.components.Remove(only); only.destroyed = true; return; }
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			foreach (Transform t in tree)
			{
				t.gameObject.destroyed = true;
				t.gameObject.components.ForEach(c => c.destroyed = true);
				objects.Remove(t.gameObject);
			}
		}

		internal static void Invoke(MonoBehaviour b, string method, float seconds)
		{
			invokes.Add(Tuple.Create(b, method, time + seconds));
		}

		// Copies an object with its children and components; references inside the original lead to the copy.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			Component part = original as Component;
			GameObject source = part != null ? part.gameObject : (GameObject)original;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> made = new List<Component>();
			GameObject copy = CopyTree(source.transform, map, made);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localRotation = rotation ?? source.transform.rotation;
			foreach (Component c in made)
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(c, Remap(f.GetValue(c), map));
			foreach (Component c in made) Arrive(c);
			return (Object)map[original];
		}

		static GameObject CopyTree(Transform source, Dictionary<object, object> map, List<Component> made)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.gameObject.tag;
			go.active = source.gameObject.active;
			go.transform.localPosition = source.localPosition;
			go.transform.localRotation = source.localRotation;
			go.transform.localScale = source.localScale;
			map[source.gameObject] = go;
			map[source] = go.transform;
			foreach (Component c in source.gameObject.components.Where(c => !(c is Transform)))
			{
				Component cc = c.Copy();
				cc.gameObject = go;
				cc.awoken = cc.started = false;
				go.components.Add(cc);
				map[c] = cc;
				made.Add(cc);
			}
			foreach (Transform child in source.children)
			{
				Transform ct = CopyTree(child, map, made).transform;
				ct.SetParentRaw(go.transform);
			}
			return go;
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v is Delegate || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			object found;
			if (v is Object) return map.TryGetValue(v, out found) ? found : v;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) l.Add(Remap(e, map));
				return l;
			}
			if (!v.GetType().IsClass || (v.GetType().Attributes & TypeAttributes.Serializable) == 0 || v.GetType().Namespace != null) return v;
			object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
			foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				f.SetValue(copy, Remap(f.GetValue(copy), map));
			return copy;
		}

		static void Triggers()
		{
			List<Collider> all = Live<Collider>().Where(c => c.enabled).ToList();
			var now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.transform.root == b.transform.root || (!a.isTrigger && !b.isTrigger)) continue;
					if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
					var pair = Tuple.Create(a, b);
					now.Add(pair);
					if (touching.Contains(pair)) continue;
					// Only OnTriggerEnter is ever sent, from a distance test on radius, and
					// neither collider needs a Rigidbody. Unity also sends OnTriggerStay and
					// OnTriggerExit, and needs a Rigidbody on one of the pair.
					a.gameObject.SendMessage("OnTriggerEnter", b);
					if (!b.destroyed) b.gameObject.SendMessage("OnTriggerEnter", a);
				}
			touching = now;
		}

		// Calls a message on one component by name, with or without its argument; an exception is logged
		// and the frame goes on.
		internal static bool Send(Component c, string message, object arg = null)
		{
			var key = Tuple.Create(c.GetType(), message);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			try
			{
				object value = ps.Length == 0 || arg == null || ps[0].ParameterType.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, ps[0].ParameterType);
				m.Invoke(c, ps.Length == 0 ? null : new[] { value });
			}
			catch (Exception e)
			{
				Exception inner = e is TargetInvocationException ? e.InnerException : e;
				string line = inner.GetType().Name + ": " + inner.Message + " (" + c.GetType().Name + "." + message + ")";
				Errors.Add(line);
				Debug.Log("Exception " + line + "\n" + inner.StackTrace);
			}
			return true;
		}
	}
}
