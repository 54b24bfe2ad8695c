// Stand-in for the Unity engine's player loop, run headless: the registry of scenes and
// Resources paths, the object lifecycle (Awake/OnEnable/Start/Update), Invoke and coroutines,
// Instantiate with references remapped, trigger messages, animation events, deferred Destroy
// and LoadLevel. The host (play/ or a test) registers the game's content and calls Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// Scene loads destroy every registered object, with no exception for DontDestroyOnLoad, unlike
	/// Unity, where such objects survive a level load.
	/// </summary>
	public static class Engine {
		class InvokeEntry {
			public MonoBehaviour owner;
			public string method;
			public float due;
			public float rate;
			public long seq;
			public bool cancelled;
		}

		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<Object>> resourceBuilders = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> resourceCache = new Dictionary<string, Object>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		static List<GameObject> objects = new List<GameObject>();
		static List<Component> components = new List<Component>();
		static List<InvokeEntry> invokes = new List<InvokeEntry>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		static long invokeSeq;
		static int objectOrder;
		static int prefabDepth;
		static string pendingLevel;

		internal static bool building;
		internal static Vector2 mouse;
		internal static bool[] buttons = new bool[3], buttonsBefore = new bool[3];
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		/// <summary>Scripts' exceptions caught and logged, as Unity's console shows them.</summary>
		public static int exceptionCount;
		/// <summary>Every line given to Debug.Log since the last Reset.</summary>
		public static readonly List<string> log = new List<string>();
		public static bool echo = true;
		public static string prefsPath = "playerprefs.txt";
		/// <summary>Plug-ins' per-frame work, run after triggers on unscaled time.</summary>
		public static event Action pluginUpdate;

		// ---- registration ----
		public static void RegisterScene (string name, Action build) {
			if(!sceneBuilders.ContainsKey(name)) sceneOrder.Add(name);
			sceneBuilders[name] = build;
		}

		public static void RegisterResource (string path, Func<Object> build) { resourceBuilders[path] = build; }

		internal static bool HasScene (string name) {
			if(sceneBuilders.ContainsKey(name)) return true;
			Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			return false;
		}
		internal static string SceneName (int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null; }

		internal static Object LoadResource (string path) {
			Object cached;
			if(resourceCache.TryGetValue(path, out cached) && cached) return cached;
			Func<Object> build;
			if(!resourceBuilders.TryGetValue(path, out build)) return null;
			prefabDepth++;
			try { cached = build(); }
			finally { prefabDepth--; }
			if(cached != null && cached.name == "") cached.name = path.Substring(path.LastIndexOf('/') + 1);
			resourceCache[path] = cached;
			return cached;
		}

		// ---- state ----
		public static void Reset () {
			ClearScene();
			resourceCache.Clear();
			pendingLevel = null;
			building = false;
			exceptionCount = 0;
			log.Clear();
			Time.Reset();
			mouse = Vector2.zero;
			buttons = new bool[3];
			buttonsBefore = new bool[3];
			keysDown.Clear();
			Application.loadedLevelName = "";
			PlayerPrefs.Forget();
		}

		// the scene's objects go, and with them their invokes, coroutines and contacts
		static void ClearScene () {
			foreach(GameObject go in objects) DestroyNow(go);
			objects = new List<GameObject>();
			components = new List<Component>();
			invokes = new List<InvokeEntry>();
			coroutines = new List<Coroutine>();
			pendingDestroys = new List<KeyValuePair<Object, float>>();
			touching = new HashSet<Tuple<Collider, Collider>>();
		}

		public static IEnumerable<GameObject> SceneObjects () {
			foreach(GameObject go in objects.ToArray())
				if(!go.destroyed) yield return go;
		}

		/// <summary>Live components of type T on the scene's objects, in creation order.</summary>
		public static List<T> FindAll<T> () where T : Component {
			List<T> found = new List<T>();
			foreach(Component c in components.ToArray())
				if(!c.destroyed && c is T && !c.go.destroyed) found.Add((T)c);
			return found;
		}

		internal static void Register (GameObject go) {
			go.order = objectOrder++;
			go.inScene = prefabDepth == 0;
			if(go.inScene) objects.Add(go);
		}

		internal static void Added (Component c) {
			if(!c.go.inScene) return;
			components.Add(c);
			if(!building && c.go.active) Wake(c);
		}

		internal static void Wake (Component c) {
			if(c.awake || c.destroyed) return;
			c.awake = true;
			c.EngineAwake();
			Send(c, "Awake");
			Behaviour b = c as Behaviour;
			if(b != null && b.enabled && !c.destroyed) Send(c, "OnEnable");
		}

		internal static void Activated (GameObject go) {
			foreach(Component c in go.components.ToArray()) {
				if(!c.awake) Wake(c);
				else if(c is Behaviour && ((Behaviour)c).enabled) Send(c, "OnEnable");
			}
		}

		// ---- input, fed by the host ----
		/// <summary>Pointer position in screen pixels from the top left, as the start's commands give it.</summary>
		public static void SetMouse (float x, float yFromTop) { mouse = new Vector2(x, Screen.height - yFromTop); }
		public static void SetButton (int button, bool down) { buttons[button] = down; }
		public static void PressKey (KeyCode key) { keysDown.Add(key); }

		// ---- scenes ----
		public static void LoadScene (string name) {
			if(!HasScene(name)) return;
			ClearScene();
			Application.loadedLevelName = name;
			Time.timeSinceLevelLoad = 0;
			building = true;
			try { sceneBuilders[name](); }
			finally { building = false; }
			foreach(Component c in components.ToArray())
				if(c.go.active) Wake(c);
		}

		internal static void RequestLevel (string name) {
			if(HasScene(name)) pendingLevel = name;
		}

		// ---- the frame ----
		public static void Run (float seconds, float step) {
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / step));
			for(int i = 0; i < frames; i++) Frame(step);
		}

		public static void Frame (float dt) {
			Time.Advance(dt);
			for(int i = 0; i < 3; i++) {
				Input.down[i] = buttons[i] && !buttonsBefore[i];
				Input.up[i] = !buttons[i] && buttonsBefore[i];
			}

			foreach(Component c in components.ToArray()) {
				MonoBehaviour m = c as MonoBehaviour;
				if(m == null || m.started || !Live(m) || !m.enabled || !m.awake) continue;
				m.started = true;
				IEnumerator routine = Send(m, "Start") as IEnumerator;
				if(routine != null) StartCoroutine(m, routine, "Start");
			}
			foreach(Component c in components.ToArray()) {
				MonoBehaviour m = c as MonoBehaviour;
				if(m != null && m.started && Live(m) && m.enabled) Send(m, "Update");
			}

			RunInvokes();
			RunCoroutines();
			RunTriggers();
			if(pluginUpdate != null) Guard(pluginUpdate);
			foreach(Animation a in FindAll<Animation>())
				if(a.go.active && a.enabled) a.Advance(Time.deltaTime);

			foreach(KeyValuePair<Object, float> d in pendingDestroys.ToArray()) {
				if(d.Value > Time.time) continue;
				pendingDestroys.Remove(d);
				DestroyNow(d.Key);
			}
			components.RemoveAll(c => c.destroyed);
			objects.RemoveAll(g => g.destroyed);

			Array.Copy(buttons, buttonsBefore, 3);
			keysDown.Clear();

			if(pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
		}

		static bool Live (Component c) { return !c.destroyed && !c.go.destroyed && c.go.active; }

		// ---- messages ----
		static MethodInfo FindMethod (Type type, string name, int args) {
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo found;
			if(methods.TryGetValue(key, out found)) return found;
			for(Type t = type; t != null && found == null; t = t.BaseType)
				foreach(MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if(mi.Name == name && mi.GetParameters().Length == args) { found = mi; break; }
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a script's message by name; an exception is logged and counted, as Unity does.</summary>
		public static object Send (Component target, string name, params object[] args) {
			MethodInfo mi = FindMethod(target.GetType(), name, args.Length);
			if(mi == null) return null;
			try {
				return mi.Invoke(target, args.Length == 0 ? null : args);
			} catch(TargetInvocationException e) {
				LogException(e.InnerException);
			}
			return null;
		}

		internal static void SendMessage (GameObject go, string name, params object[] args) {
			foreach(Component c in go.components.ToArray())
				if(c is MonoBehaviour && !c.destroyed) Send(c, name, args);
		}

		public static void Guard (Action action) {
			try { action(); }
			catch(Exception e) { LogException(e); }
		}

		internal static void LogException (Exception e) {
			exceptionCount++;
			Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// ---- Invoke ----
		internal static void AddInvoke (MonoBehaviour owner, string method, float time, float rate) {
			invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, rate = rate, seq = invokeSeq++ });
		}

		internal static void CancelInvoke (MonoBehaviour owner, string method) {
			foreach(InvokeEntry e in invokes)
				if(e.owner == owner && (method == null || e.method == method)) e.cancelled = true;
		}

		internal static bool IsInvoking (MonoBehaviour owner, string method) {
			foreach(InvokeEntry e in invokes)
				if(!e.cancelled && ReferenceEquals(e.owner, owner) && e.method == method) return true;
			return false;
		}

		static void RunInvokes () {
			for(int guard = 0; guard < 100000; guard++) {
				InvokeEntry next = null;
				foreach(InvokeEntry e in invokes) {
					if(e.cancelled || e.due > Time.time) continue;
					if(next == null || e.due < next.due || e.due == next.due && e.seq < next.seq) next = e;
				}
				if(next == null) break;
				if(!next.owner) { next.cancelled = true; }
				else {
					if(next.rate > 0) next.due += next.rate;
					else next.cancelled = true;
					Send(next.owner, next.method);
				}
				invokes.RemoveAll(e => e.cancelled);
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine, string name) {
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = name };
			if(routine == null) { c.done = true; return c; }
			Step(c);
			if(!c.done) coroutines.Add(c);
			return c;
		}

		internal static void StopCoroutine (MonoBehaviour owner, string name) {
			foreach(Coroutine c in coroutines)
				if(c.owner == owner && c.methodName == name) c.done = true;
		}

		static void Step (Coroutine c) {
			bool more;
			try { more = c.routine.MoveNext(); }
			catch(Exception e) { LogException(e); more = false; }
			if(!more) { c.done = true; return; }
			if(c.done) return;
			object y = c.routine.Current;
			c.waitFrame = Time.frameCount + 1;
			c.waitUntil = 0;
			// Only WaitForSeconds adds a timed wait; any other yielded value, such as a nested
			// coroutine, resumes on the next frame here, whereas Unity waits for a yielded
			// coroutine to finish.
			if(y is WaitForSeconds) c.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
		}

		static void RunCoroutines () {
			foreach(Coroutine c in coroutines.ToArray()) {
				if(c.done || !c.owner) continue;
				if(Time.frameCount < c.waitFrame || Time.time < c.waitUntil) continue;
				Step(c);
			}
			coroutines.RemoveAll(c => c.done || !c.owner);
		}

		// ---- triggers ----
		static void RunTriggers () {
			List<Collider> all = new List<Collider>();
			foreach(Collider c in FindAll<Collider>())
				if(c.go.active && c.enabled) all.Add(c);
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			foreach(Collider t in all) {
				if(!t.isTrigger) continue;
				foreach(Collider o in all) {
					if(o.go == t.go || o.isTrigger && o.go.order < t.go.order) continue;
					// Overlap is tested only on axis-aligned bounds, and no Rigidbody is required,
					// unlike Unity, which tests the colliders' actual shapes and sends trigger
					// messages only when one of the pair has a Rigidbody.
					if(t.bounds.Intersects(o.bounds)) now.Add(Tuple.Create(t, o));
				}
			}
			foreach(Tuple<Collider, Collider> p in now)
				if(!touching.Contains(p)) Touch(p, "OnTriggerEnter");
			foreach(Tuple<Collider, Collider> p in touching)
				if(!now.Contains(p) && p.Item1 && p.Item2 && p.Item1.go.active && p.Item2.go.active) Touch(p, "OnTriggerExit");
			touching = now;
		}

		static void Touch (Tuple<Collider, Collider> p, string message) {
			SendMessage(p.Item1.go, message, p.Item2);
			SendMessage(p.Item2.go, message, p.Item1);
		}

		// ---- Destroy ----
		internal static void ScheduleDestroy (Object obj, float t) {
			if(!obj) return;
			pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void DestroyNow (Object obj) {
			if(obj == null) return;
			GameObject go = obj as GameObject;
			if(go != null) {
				foreach(Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				// The components are only marked destroyed, and no OnDisable or OnDestroy message
				// is sent, unlike Unity, which sends both to the scripts of a destroyed active
				// object.
				foreach(Component c in go.components) c.destroyed = true;
				if(go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				go.destroyed = true;
				return;
			}
			Component comp = obj as Component;
			if(comp is Transform) { DestroyNow(comp.go); return; }
			if(comp != null) comp.go.components.Remove(comp);
			obj.destroyed = true;
		}

		// ---- Instantiate ----
		internal static Object Clone (Object original) {
			GameObject source = original is Component ? ((Component)original).go : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> made = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(source.transform, null, map, made);
			root.name = source.name + "(Clone)";
			foreach(KeyValuePair<Component, Component> p in made) {
				CopyFields(map, p.Key, p.Value);
				p.Value.go.components.Add(p.Value);
			}
			foreach(KeyValuePair<Component, Component> p in made)
				if(p.Value.go.inScene) components.Add(p.Value);
			if(!building && root.inScene)
				foreach(KeyValuePair<Component, Component> p in made)
					if(p.Value.go.active) Wake(p.Value);
			return map[original];
		}

		static GameObject CloneTree (Transform src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> made) {
			GameObject g = new GameObject(src.go.name);
			g.layer = src.go.layer;
			g.transform.localPosition = src.localPosition;
			g.transform.localRotation = src.localRotation;
			g.transform.localScale = src.localScale;
			if(parent != null) g.transform.SetParentLocal(parent);
			g.SetActiveQuiet(src.go.active);
			map[src.go] = g;
			map[src] = g.transform;
			foreach(Component c in src.go.components) {
				if(c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = g;
				map[c] = copy;
				made.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach(Transform child in src.children.ToArray()) CloneTree(child, g.transform, map, made);
			return g;
		}

		static void CopyFields (Dictionary<Object, Object> map, Component src, Component copy) {
			bool engineType = copy.GetType().Assembly == typeof(Engine).Assembly;
			for(Type t = copy.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Private fields of script types are skipped even when marked with
					// SerializeField, unlike Unity, which copies them on Instantiate.
					if(!engineType && !f.IsPublic) continue;
					if(f.GetCustomAttribute<NonSerializedAttribute>() != null || f.IsInitOnly) continue;
					if(engineType || Serializable(f.FieldType)) f.SetValue(copy, Remap(map, f.GetValue(src)));
				}
			}
			Behaviour b = copy as Behaviour;
			if(b != null) b.SetEnabledQuiet(((Behaviour)src).enabled);
		}

		static bool Serializable (Type t) {
			if(t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if(t.IsArray) return Serializable(t.GetElementType());
			if(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			// Any non-generic struct counts as copyable, and a plain class field is never copied,
			// so a clone keeps its constructor's value there; Unity copies a custom struct or
			// class only when it is marked Serializable, and then copies it deeply.
			return t.IsValueType && !t.IsGenericType;
		}

		static object Remap (Dictionary<Object, Object> map, object value) {
			Object o = value as Object;
			if(o != null) {
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Array array = value as Array;
			if(array != null) {
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for(int i = 0; i < array.Length; i++) copy.SetValue(Remap(map, array.GetValue(i)), i);
				return copy;
			}
			IList list = value as IList;
			if(list != null && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach(object item in list) copy.Add(Remap(map, item));
				return copy;
			}
			return value;
		}
	}
}
