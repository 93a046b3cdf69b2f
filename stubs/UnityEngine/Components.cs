// Stand-in for the Unity engine's built-in components (colliders, rigidbody, camera, renderers, audio,
// particles) and GUI, Gizmos and WWW: a plain stand-in with no output device, written from the game's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		/// <summary>
		/// Here a new collider is a trigger by default, unlike Unity, where isTrigger starts false.
		/// </summary>
		public bool isTrigger = true;
		/// <summary>
		/// A plain Collider here has a zero-size box at its transform's position, unlike Unity,
		/// which gives the world bounds of the collider's own shape.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
		public Vector3 ClosestPointOnBounds(Vector3 p)
		{
			Bounds b = bounds;
			Vector3 min = b.min, max = b.max;
			return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		/// <summary>The world box around the transformed corners (a 180° turn about y mirrors x).</summary>
		public override Bounds bounds
		{
			get
			{
				Matrix4x4 m = transform.localToWorldMatrix;
				Vector3 h = size * 0.5f;
				var b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(m.MultiplyPoint3x4(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
				return b;
			}
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic, useGravity = true;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public Vector3 velocity;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		/// <summary>The nearest enabled box of the mask's layers that the ray enters within distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			// Each collider is tested as its axis-aligned world bounds, so a rotated box is hit
			// anywhere in the larger box around it, unlike Unity, which tests the rotated shape.
			foreach (Collider c in Engine.Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				float tmin = 0f, tmax = distance;
				bool miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++)
				{
					float o = ray.origin[axis], d = ray.direction[axis], lo = b.min[axis], hi = b.max[axis];
					if (Mathf.Abs(d) < 1e-8f) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					tmin = Mathf.Max(tmin, t1); tmax = Mathf.Min(tmax, t2);
					miss = tmin > tmax;
				}
				if (!miss && tmin < best) { best = tmin; hit = new RaycastHit { collider = c, point = ray.GetPoint(tmin), distance = tmin }; }
			}
			return hit.collider != null;
		}
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, ~0); }
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// A new camera is orthographic here, unlike Unity, where it starts as a perspective
		/// camera.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float depth;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.SceneObjects())
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.camera != null && go.camera.enabled) return go.camera;
				return null;
			}
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
				c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
				((p.y - c.y) / (2f * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
		}
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), Vector3.forward); }
	}

	public static class GeometryUtility
	{
		/// <summary>The six planes of an orthographic camera's box, normals pointing inwards.</summary>
		public static Plane[] CalculateFrustumPlanes(Camera cam)
		{
			Vector3 c = cam.transform.position;
			// The box always has the orthographic shape, with near and far planes fixed at 0.3 and
			// 1000 ahead of the camera, unlike Unity, which uses the camera's own clip planes and
			// projection.
			float w = cam.orthographicSize * cam.aspect, h = cam.orthographicSize;
			return new[]
			{
				new Plane(Vector3.right, c + Vector3.left * w), new Plane(Vector3.left, c + Vector3.right * w),
				new Plane(Vector3.up, c + Vector3.down * h), new Plane(Vector3.down, c + Vector3.up * h),
				new Plane(Vector3.forward, c + Vector3.forward * 0.3f), new Plane(Vector3.back, c + Vector3.forward * 1000f),
			};
		}
		/// <summary>True unless the box lies wholly outside one plane.</summary>
		public static bool TestPlanesAABB(Plane[] planes, Bounds b)
		{
			foreach (Plane p in planes)
			{
				Vector3 far = new Vector3(p.normal.x >= 0 ? b.max.x : b.min.x, p.normal.y >= 0 ? b.max.y : b.min.y, p.normal.z >= 0 ? b.max.z : b.min.z);
				if (p.GetDistanceToPoint(far) < 0) return false;
			}
			return true;
		}
	}

	public class Material
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : Color.white; }
		public void SetColor(string name, Color c) { colors[name] = c; }
		internal Material Copy()
		{
			var m = new Material();
			foreach (var kv in colors) m.colors[kv.Key] = kv.Value;
			return m;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder, sortingLayerID;
		public string sortingLayerName = "Default";
		/// <summary>The drawn size in local units (1×1 when the host gives none).</summary>
		public Vector2 localSize = Vector2.one;
		Material mat;
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
		/// <summary>
		/// Both properties give the same instance here, unlike Unity, where material hands the
		/// renderer a copy of the shared material.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { mat = value; } }
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(localSize.x * s.x), Mathf.Abs(localSize.y * s.y), 0f));
			}
		}
		public bool isVisible { get { Camera c = Camera.main; return c != null && GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(c), bounds); } }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	/// <summary>No sound is made: a clip counts as playing for its length (real time); the host can read what played.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		float startedAt = -1f;
		readonly List<(AudioClip clip, float scale, float at)> shots = new List<(AudioClip, float, float)>();
		/// <summary>Every clip started, with its volume; the host's screen lists those still sounding.</summary>
		public static Action<AudioSource, AudioClip, float> Played;
		/// <summary>What sounds now, with its volume: the clip while it plays, and each one-shot for its length.</summary>
		public List<(AudioClip clip, float volume)> Sounding()
		{
			shots.RemoveAll(s => Time.realtimeSinceStartup - s.at >= s.clip.length);
			var list = shots.ConvertAll(s => (s.clip, volume * s.scale));
			if (isPlaying) list.Insert(0, (clip, volume));
			return list;
		}
		public bool isPlaying
		{
			get { return startedAt >= 0f && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length); }
		}
		/// <summary>
		/// Setting time is ignored, unlike Unity, which moves playback to that position.
		/// </summary>
		public float time { get { return isPlaying ? (Time.realtimeSinceStartup - startedAt) % Mathf.Max(clip.length, 1e-3f) : 0f; } set { } }
		public void Play() { startedAt = Time.realtimeSinceStartup; Played?.Invoke(this, clip, volume); }
		/// <summary>
		/// The delay is ignored and the clip starts at once, unlike Unity.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void Stop() { startedAt = -1f; }
		/// <summary>
		/// Pause forgets the position as Stop does, unlike Unity, where playback later resumes from
		/// where it paused.
		/// </summary>
		public void Pause() { startedAt = -1f; }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		public void PlayOneShot(AudioClip c, float volumeScale)
		{
			shots.Add((c, volumeScale, Time.realtimeSinceStartup));
			Played?.Invoke(this, c, volume * volumeScale);
		}
	}

	public class ParticleSystem : Component
	{
		public struct Particle { public Vector3 position; public float lifetime; }
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// The count is 1 whenever the system plays and emits, unlike Unity, which counts the live
		/// particles.
		/// </summary>
		public int particleCount { get { return isPlaying && enableEmission ? 1 : 0; } }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public int GetParticles(Particle[] particles)
		{
			int n = Math.Min(particles.Length, particleCount);
			for (int i = 0; i < n; i++) particles[i] = new Particle { position = transform.position, lifetime = 1f };
			return n;
		}
	}

	/// <summary>Immediate-mode GUI: a button is true once when a tap of this frame falls in its rectangle (top-left origin).</summary>
	public static class GUI
	{
		static List<string> drawing = new List<string>();
		/// <summary>What the last frame drew: labels and buttons with their rectangles.</summary>
		public static IReadOnlyList<string> Drawn { get; private set; } = new List<string>();
		public static bool Button(Rect r, string text)
		{
			drawing.Add("button " + Fmt(r) + " \"" + text + "\"");
			if (!Input.GetMouseButtonDown(0)) return false;
			Vector3 m = Input.mousePosition;
			return r.Contains(new Vector2(m.x, Screen.height - m.y));
		}
		public static void Label(Rect r, string text) { drawing.Add("label " + Fmt(r) + " \"" + text + "\""); }
		static string Fmt(Rect r) { return "(" + r.x + ", " + r.y + ", " + r.width + ", " + r.height + ")"; }
		internal static void BeginFrame() { drawing = new List<string>(); }
		internal static void EndFrame() { Drawn = drawing; }
		internal static void Reset() { drawing = new List<string>(); Drawn = drawing; }
	}

	/// <summary>Editor drawing: does nothing here.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawCube(Vector3 c, Vector3 s) { }
		public static void DrawWireCube(Vector3 c, Vector3 s) { }
		public static void DrawSphere(Vector3 c, float r) { }
		public static void DrawWireSphere(Vector3 c, float r) { }
	}

	/// <summary>
	/// A web request sent to the stand-in server at the address of the setting GAME_SERVER (same path and query),
	/// finished before the constructor returns; with no setting it ends at once with an error. Nothing leaves this machine.
	/// </summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		public bool isDone { get; private set; }
		public string error { get; private set; }
		public string text { get; private set; } = "";
		public string url { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			isDone = true;
			string server = Application.ServerAddress;
			if (string.IsNullOrEmpty(server)) { error = "Cannot resolve destination host"; return; }
			try
			{
				var u = new Uri(url);
				var get = new HttpRequestMessage(HttpMethod.Get, server.TrimEnd('/') + u.PathAndQuery);
				get.Headers.ConnectionClose = true;
				HttpResponseMessage r = client.SendAsync(get).GetAwaiter().GetResult();
				text = r.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (!r.IsSuccessStatusCode) error = ((int)r.StatusCode) + " " + r.ReasonPhrase;
			}
			catch (Exception e) { error = e.Message; }
		}

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
	}
}
