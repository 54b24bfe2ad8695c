// Stand-in for the Unity engine's built-in components and assets: cameras (screen <-> world),
// colliders and raycasts, renderers and materials (state kept, nothing drawn), lights,
// animations with named clips and events, audio sources and clips (nothing sounds).
using System.Collections.Generic;

namespace UnityEngine {

	public class Camera : Behaviour {
		public bool orthographic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float depth;

		public static Camera main {
			get {
				// Unity returns the first enabled camera tagged MainCamera. Here a GameObject
				// named "Main Camera" is looked up first, and otherwise any active, enabled camera
				// is taken, whatever its tag.
				GameObject go = GameObject.Find("Main Camera");
				if(go && go.camera) return go.camera;
				foreach(Camera c in Engine.FindAll<Camera>())
					if(c.gameObject.active && c.enabled) return c;
				return null;
			}
		}

		float aspect { get { return (float)Screen.width / Screen.height; } }

		// the direction through a screen point; for a perspective camera its forward length is 1
		Vector3 Through (Vector3 screen, out Vector3 offset) {
			float nx = screen.x / Screen.width * 2 - 1, ny = screen.y / Screen.height * 2 - 1;
			Transform t = transform;
			if(orthographic) {
				offset = t.right * (nx * orthographicSize * aspect) + t.up * (ny * orthographicSize);
				return t.forward;
			}
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			offset = Vector3.zero;
			return t.forward + t.right * (nx * h * aspect) + t.up * (ny * h);
		}

		public Ray ScreenPointToRay (Vector3 position) {
			Vector3 offset;
			Vector3 dir = Through(position, out offset);
			return new Ray(transform.position + offset + dir * nearClipPlane, dir);
		}

		public Vector3 ScreenToWorldPoint (Vector3 position) {
			Vector3 offset;
			Vector3 dir = Through(position, out offset);
			return transform.position + offset + dir * position.z;
		}

		public Vector3 WorldToScreenPoint (Vector3 p) {
			Transform t = transform;
			Vector3 d = p - t.position;
			float z = Vector3.Dot(d, t.forward);
			float x = Vector3.Dot(d, t.right), y = Vector3.Dot(d, t.up);
			float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
			return new Vector3((x / (h * aspect) + 1) * 0.5f * Screen.width, (y / h + 1) * 0.5f * Screen.height, z);
		}
	}

	public class Light : Behaviour {
		public float intensity = 1;
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;

		protected virtual Vector3 LocalExtents { get { return Vector3.zero; } }

		public Bounds bounds {
			get {
				Transform t = transform;
				Vector3 e = Vector3.Scale(LocalExtents, t.lossyScale);
				Quaternion r = t.rotation;
				Vector3 ext = Abs(r * new Vector3(e.x, 0, 0)) + Abs(r * new Vector3(0, e.y, 0)) + Abs(r * new Vector3(0, 0, e.z));
				return new Bounds(t.TransformPoint(center), ext * 2);
			}
		}

		static Vector3 Abs (Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }

		public Vector3 ClosestPointOnBounds (Vector3 position) { return bounds.ClosestPoint(position); }

		internal virtual bool Raycast (Ray ray, out float distance) { distance = 0; return false; }
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;

		float WorldRadius {
			get {
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		protected override Vector3 LocalExtents {
			get {
				Vector3 s = transform.lossyScale;
				float r = WorldRadius;
				return new Vector3(Div(r, s.x), Div(r, s.y), Div(r, s.z));
			}
		}

		static float Div (float a, float b) { return b == 0 ? 0 : a / Mathf.Abs(b); }

		internal override bool Raycast (Ray ray, out float distance) {
			Vector3 oc = ray.origin - transform.TransformPoint(center);
			float r = WorldRadius;
			float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - r * r;
			float disc = b * b - c;
			distance = 0;
			if(disc < 0) return false;
			float sq = Mathf.Sqrt(disc);
			distance = -b - sq;
			// A ray that starts inside the sphere hits its far side at -b + sq here, whereas
			// Unity's raycast does not report a collider the ray starts inside.
			if(distance < 0) distance = -b + sq;
			return distance >= 0;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;

		protected override Vector3 LocalExtents { get { return size * 0.5f; } }

		internal override bool Raycast (Ray ray, out float distance) {
			Transform t = transform;
			Quaternion inv = Quaternion.Inverse(t.rotation);
			Vector3 s = t.lossyScale;
			Vector3 o = inv * (ray.origin - t.TransformPoint(center));
			Vector3 d = inv * ray.direction;
			Vector3 e = Vector3.Scale(size * 0.5f, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			float near = float.MinValue, far = float.MaxValue;
			distance = 0;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, es = { e.x, e.y, e.z };
			for(int i = 0; i < 3; i++) {
				if(Mathf.Abs(ds[i]) < 1e-8f) {
					if(os[i] < -es[i] || os[i] > es[i]) return false;
					continue;
				}
				float a = (-es[i] - os[i]) / ds[i], b = (es[i] - os[i]) / ds[i];
				near = Mathf.Max(near, Mathf.Min(a, b));
				far = Mathf.Min(far, Mathf.Max(a, b));
			}
			if(near > far || far < 0) return false;
			distance = near >= 0 ? near : far;
			return true;
		}
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;
	}

	public static class Physics {
		const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast (Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast (Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast (Ray ray, out RaycastHit hit, float distance, int layerMask) {
			hit = new RaycastHit();
			bool found = false;
			// Only SphereCollider and BoxCollider can be hit here, since the base Collider.Raycast
			// always misses.
			foreach(Collider c in Engine.FindAll<Collider>()) {
				float d;
				if(!c.enabled || !c.gameObject.active || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if(!c.Raycast(ray, out d) || d > distance || found && d >= hit.distance) continue;
				hit.collider = c;
				hit.distance = d;
				found = true;
			}
			return found;
		}
	}

	public static class LayerMask {
		static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "" };
		/// <summary>
		/// Unity gives -1 for a name that is not a defined layer. Here such a name, or "", is
		/// appended and its new index is returned, so the first unknown name gets 8.
		/// </summary>
		public static int NameToLayer (string name) {
			int i = layers.IndexOf(name);
			if(i >= 0 && name != "") return i;
			layers.Add(name);
			return layers.Count - 1;
		}
	}

	public class Shader : Object {
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public static Shader Find (string name) {
			Shader s;
			if(!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Texture2D : Object { }

	public class Material : Object {
		public Color color = Color.white;
		public Shader shader;
		public Vector2 mainTextureOffset = Vector2.zero;
		public Vector2 mainTextureScale = Vector2.one;
		internal Renderer owner;
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material () { }
		public Material (Material source) {
			name = source.name;
			color = source.color;
			shader = source.shader;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
			foreach(KeyValuePair<string, float> kv in source.floats) floats[kv.Key] = kv.Value;
		}

		/// <summary>
		/// The property name is ignored and both setters always change the main texture, unlike
		/// Unity, which sets the named property.
		/// </summary>
		public void SetTextureOffset (string property, Vector2 offset) { mainTextureOffset = offset; }
		public void SetTextureScale (string property, Vector2 scale) { mainTextureScale = scale; }
		public void SetFloat (string property, float value) { floats[property] = value; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		Material shared;

		public Material sharedMaterial {
			get { return shared; }
			set { shared = value; }
		}

		// Unity gives each renderer its own copy of the material on first use
		public Material material {
			get {
				if(shared == null || shared.owner != this) {
					shared = shared == null ? new Material() : new Material(shared);
					shared.owner = this;
				}
				return shared;
			}
			set { shared = value; }
		}
	}

	public class LineRenderer : Renderer {
		public Vector3[] positions = new Vector3[0];

		/// <summary>
		/// The widths are dropped here, while Unity stores them on the renderer.
		/// </summary>
		public void SetWidth (float start, float end) { }
		public void SetVertexCount (int count) { System.Array.Resize(ref positions, count); }
		public void SetPosition (int index, Vector3 position) { positions[index] = position; }
	}

	public class TrailRenderer : Renderer { }

	public sealed class AnimationEvent {
		public string functionName;
		public float time;
	}

	public class AnimationClip : Object {
		public float length = 1;
		public bool loop;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent (AnimationEvent e) { events.Add(e); }
	}

	public class Animation : Behaviour {
		public AnimationClip clip;
		public bool playAutomatically = true;
		public List<AnimationClip> clips = new List<AnimationClip>();
		public AnimationClip playing;
		public float time;

		public void AddClip (AnimationClip c, string newName) {
			c.name = newName;
			clips.Add(c);
			if(clip == null) clip = c;
		}

		internal override void EngineAwake () {
			if(playAutomatically && clip != null) Play();
		}

		AnimationClip Named (string clipName) {
			foreach(AnimationClip c in clips)
				if(c.name == clipName) return c;
			return null;
		}

		public bool Play () { return Begin(clip); }
		public bool Play (string clipName) { return Begin(Named(clipName)); }
		/// <summary>
		/// The clip switches at once with no blending, and the overload below ignores fadeLength.
		/// </summary>
		public void CrossFade (string clipName) { if(playing == null || playing.name != clipName) Begin(Named(clipName)); }
		public void CrossFade (string clipName, float fadeLength) { CrossFade(clipName); }
		public void Stop () { playing = null; }
		public bool IsPlaying (string clipName) { return playing != null && playing.name == clipName; }

		bool Begin (AnimationClip c) {
			if(c == null) return false;
			playing = c;
			time = 0;
			return true;
		}

		internal void Advance (float dt) {
			if(playing == null) return;
			AnimationClip c = playing;
			float before = time;
			time += dt;
			foreach(AnimationEvent e in c.events.ToArray())
				if(e.time > before && e.time <= time || e.time == 0 && before == 0) Engine.SendMessage(gameObject, e.functionName);
			if(time < c.length) return;
			if(c.loop) time -= c.length;
			else if(playing == c) playing = null;
		}
	}

	public class AudioClip : Object {
		public float length = 1;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool playOnAwake = true;
		public bool isPlaying;

		/// <summary>
		/// isPlaying turns true for any clip and stays true past the clip's length, unlike Unity,
		/// where it goes false when a clip that does not loop ends.
		/// </summary>
		public void Play () { isPlaying = clip != null; }
		public void Pause () { isPlaying = false; }

		// as Unity: a "One shot audio" object plays the clip and goes when it ends
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1); }
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position, float volume) {
			if(clip == null) return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Object.Destroy(go, clip.length);
		}
	}
}
