// Stand-in for the Unity engine's object model: Object (fake null once destroyed), GameObject,
// Component, Behaviour, MonoBehaviour (Invoke, coroutines) and Transform with a real
// parent/child hierarchy. Unity 3 rules: `active` is the object's own flag.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull (Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool (Object o) { return !IsNull(o); }
		public static bool operator == (Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if(an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }

		public static void Destroy (Object obj) { Destroy(obj, 0); }
		public static void Destroy (Object obj, float t) { Engine.ScheduleDestroy(obj, t); }

		public static Object Instantiate (Object original) {
			if(IsNull(original)) throw new ArgumentException("The thing you want to instantiate is null.");
			return Engine.Clone(original);
		}

		public override string ToString () { return name + " (" + GetType().FullName + ")"; }
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		internal int order;
		bool activeSelf = true;
		public int layer;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject () : this("New Game Object") { }
		public GameObject (string name) {
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.Register(this);
		}

		public bool active {
			get { return activeSelf; }
			set {
				if(activeSelf == value) return;
				activeSelf = value;
				// Activating an object can notify the engine, but deactivating it sends nothing
				// here, unlike Unity, which calls OnDisable on the object's enabled behaviours.
				if(value && inScene && !Engine.building) Engine.Activated(this);
			}
		}

		internal void SetActiveQuiet (bool value) { activeSelf = value; }

		internal void Attach (Component c) {
			c.go = this;
			components.Add(c);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T> () where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent (Type type) {
			foreach(Component c in components)
				if(!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponentInChildren<T> () where T : Component {
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T> () where T : Component {
			List<T> found = new List<T>();
			Collect(transform, found);
			return found.ToArray();
		}

		static void Collect<T> (Transform t, List<T> found) where T : Component {
			if(t.gameObject.active)
				foreach(Component c in t.gameObject.components)
					if(!c.destroyed && c is T) found.Add((T)c);
			foreach(Transform child in t.children.ToArray()) Collect(child, found);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		/// <summary>
		/// Only an exact name match is found here, unlike Unity, which also accepts a
		/// slash-separated hierarchy path such as one starting with "/".
		/// </summary>
		public static GameObject Find (string name) {
			foreach(GameObject go in Engine.SceneObjects())
				if(go.active && go.name == name) return go;
			return null;
		}
	}

	public class Component : Object {
		internal GameObject go;
		internal bool awake;

		internal virtual void EngineAwake () { }

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T> () where T : Component { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T> () where T : Component { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T> () where T : Component { return go.GetComponentsInChildren<T>(); }

		public Renderer renderer { get { return go.renderer; } }
		public Camera camera { get { return go.camera; } }
		public Animation animation { get { return go.animation; } }
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		internal void SetEnabledQuiet (bool value) { isEnabled = value; }

		public bool enabled {
			get { return isEnabled; }
			set {
				// Only switching a behaviour on sends a message (OnEnable); switching it off sends
				// no OnDisable here, unlike Unity, which calls OnDisable.
				if(isEnabled == value) return;
				isEnabled = value;
				if(value && awake && go.active) Engine.Send(this, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void Invoke (string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke () { Engine.CancelInvoke(this, null); }
		public void CancelInvoke (string methodName) { Engine.CancelInvoke(this, methodName); }
		public bool IsInvoking (string methodName) { return Engine.IsInvoking(this, methodName); }

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine (string methodName) {
			return Engine.StartCoroutine(this, (IEnumerator)Engine.Send(this, methodName), methodName);
		}
		public void StopCoroutine (string methodName) { Engine.StopCoroutine(this, methodName); }
	}

	public sealed class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set {
				// The world position and rotation are kept across the change, but localScale is
				// left untouched here, unlike Unity, which also adjusts local scale to keep the
				// world scale.
				Vector3 p = position;
				Quaternion r = rotation;
				if(parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if(value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		internal void SetParentLocal (Transform p) {
			parentTransform = p;
			p.children.Add(this);
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint (Vector3 p) {
			Vector3 v = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return parentTransform == null ? v : parentTransform.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint (Vector3 p) {
			Vector3 v = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
			v = Quaternion.Inverse(localRotation) * (v - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		static float Div (float a, float b) { return b == 0 ? 0 : a / b; }

		// Unity 3: axis in world space, angle in radians
		public void RotateAround (Vector3 axis, float angle) {
			rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;
		}

		// Unity 3: axis in local space, angle in radians
		public void RotateAroundLocal (Vector3 axis, float angle) {
			localRotation = localRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
		}

		public void LookAt (Transform target) { LookAt(target.position); }
		public void LookAt (Vector3 worldPosition) {
			Vector3 d = worldPosition - position;
			if(d != Vector3.zero) rotation = Quaternion.LookRotation(d);
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class HideInInspector : Attribute { }

	public sealed class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal float waitUntil;
		internal int waitFrame;
		internal bool done;
	}
}
