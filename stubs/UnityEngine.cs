// Stand-in for the Unity engine (not rebuilt): a plain object, frame, physics and scene loop that lets the game's scripts run.
// The host program registers scene builders in Engine.scenes and calls Engine.Step() once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Engine.CloneTree(source, map);
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) Engine.CopyFields(pair.Key, pair.Value, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			copy.transform.localRotation = source.transform.rotation;
			copy.transform.localScale = source.transform.localScale;
			if (copy.activeSelf) Engine.Activate(copy);
			return map[original];
		}
		public static void Destroy(Object obj) { if (obj != null) Engine.toDestroy.Add(obj); }
		public static void DestroyImmediate(Object obj) { if (obj != null) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj) { Engine.kept.Add(obj as GameObject ?? ((Component)obj).gameObject); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool activeFlag = true;
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}
		internal void Attach(Component c) { c.go = this; components.Add(c); }

		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy { get { return activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeFlag = value;
			Engine.HierarchyChanged(this, was);
		}
		internal void SetActiveQuiet(bool value) { activeFlag = value; }

		public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			Attach(c);
			if (activeInHierarchy && !Engine.loading) Engine.Wake(c);
			return c;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		internal virtual void EngineEnable() { }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (value == enabledFlag) return;
				enabledFlag = value;
				if (awoken && go.activeInHierarchy) Engine.Enable(this, value);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int frame;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); } }
		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				bool was = go.activeInHierarchy;
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				SetParentQuiet(value);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(ps.x == 0 ? s.x : s.x / ps.x, ps.y == 0 ? s.y : s.y / ps.y, ps.z == 0 ? s.z : s.z / ps.z);
				Engine.HierarchyChanged(go, was);
			}
		}
		internal void SetParentQuiet(Transform value)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
		}
		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int index) { return children[index]; }
		public void SetSiblingIndex(int index)
		{
			if (parentTransform == null) return;
			parentTransform.children.Remove(this);
			parentTransform.children.Insert(Math.Min(index, parentTransform.children.Count), this);
		}

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 point)
		{
			Vector3 dir = point - position;
			if (dir.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(dir, Vector3.up);
		}
		public void Rotate(Vector3 axis, float angle) { localRot = localRot * Quaternion.AngleAxis(angle, axis); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z), t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			double h = angle * Math.PI / 360;
			float s = (float)Math.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
		}
		public static Quaternion Euler(Vector3 e) { return AngleAxis(e.y, Vector3.up) * AngleAxis(e.x, Vector3.right) * AngleAxis(e.z, Vector3.forward); }
		public static Quaternion Euler(float x, float y, float z) { return Euler(new Vector3(x, y, z)); }
		public Vector3 eulerAngles
		{
			get
			{
				double ex = Math.Asin(Math.Max(-1, Math.Min(1, 2 * (w * x - y * z))));
				double ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				double ez = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				Func<double, float> deg = r => (float)((r * 180 / Math.PI + 360) % 360);
				return new Vector3(deg(ex), deg(ey), deg(ez));
			}
		}
		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			Vector3 f = forward.normalized, r = Vector3.Cross(up, f);
			if (r.sqrMagnitude < 1e-8f) r = Vector3.Cross(Vector3.forward, f);
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			float t = r.x + u.y + f.z, s;
			if (t > 0) { s = (float)Math.Sqrt(t + 1) * 2; return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s); }
			if (r.x > u.y && r.x > f.z) { s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2; return new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s); }
			if (u.y > f.z) { s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2; return new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s); }
			s = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
			return new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, 0.25f * s, (r.y - u.x) / s);
		}
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
		/// <summary>
		/// Picks one of 1,000,001 evenly spaced values with both ends included, unlike Unity, whose
		/// result is not limited to that grid.
		/// </summary>
		public static float Range(float min, float max) { return min + random.Next(1000001) / 1000000f * (max - min); }
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1f;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1920 by 1080 here, unlike Unity, where these report the real screen or window
		/// size.
		/// </summary>
		public static int width = 1920, height = 1080;
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Prints exactly like Log, with no error marking, unlike Unity, which records it at error
		/// level.
		/// </summary>
		public static void LogError(object message) { Log(message); }
	}

	public enum SystemLanguage { English, Korean }

	public static class Application
	{
		public static string loadedLevelName = "";
		public static void LoadLevel(string name) { Engine.pendingScene = name; }
		public static void Quit() { Engine.quitRequested = true; Engine.Print("quit"); }
		/// <summary>
		/// Only prints the address, unlike Unity, which opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("open " + url); }
		public static SystemLanguage systemLanguage
		{
			// Reads only the LANG environment variable and knows just Korean and English, unlike
			// Unity, which asks the operating system.
			get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ko") ? SystemLanguage.Korean : SystemLanguage.English; }
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for this run, unlike Unity, which stores them on the device
		/// between runs.
		/// </summary>
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static T Get<T>(string key, T defaultValue) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public Vector2 position;
		public int fingerId;
	}

	// The host sets these before a frame; the key and the mouse button are down for that frame only.
	public static class Input
	{
		public static List<Touch> touches = new List<Touch>();
		public static Vector3 mousePosition;
		public static bool mouseDown;
		public static List<KeyCode> keysDown = new List<KeyCode>();
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		/// <summary>
		/// Any button other than 0 always reads as not pressed here, unlike Unity, which tracks
		/// each mouse button.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}

	public class Material : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class WWW
	{
		public Texture2D texture;
		public string error;
		public WWW(string url)
		{
			Uri uri;
			// Only an absolute file URL of an existing file succeeds, at once, and its texture has
			// a name but no pixels; any other address gives an error, unlike Unity, which
			// downloads in the background.
			if (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile && File.Exists(uri.LocalPath))
				texture = new Texture2D { name = Path.GetFileName(uri.LocalPath) };
			else error = "cannot load " + url;
		}
		public void Dispose() { }
	}

	/// <summary>
	/// A plain field, unlike Unity, where reading material makes and returns a copy for this
	/// renderer.
	/// </summary>
	public class Renderer : Component { public Material material; }
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public enum WrapMode { Default, Once, Loop }

	// Every clip lasts one second.
	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		string clip;
		float startTime;
		public bool isPlaying { get { return clip != null && (wrapMode != WrapMode.Once || Time.time - startTime < 1f); } }
		public bool IsPlaying(string name) { return isPlaying && clip == name; }
		public void Play(string name) { clip = name; startTime = Time.time; }
		/// <summary>
		/// Switches at once; fadeLength is ignored, unlike Unity, which blends the clips over that
		/// time.
		/// </summary>
		public void CrossFade(string name, float fadeLength = 0.3f) { Play(name); }
	}

	// Plays its one-second clip when it becomes active; the phone's speaker is a printed line.
	public class AudioSource : Behaviour
	{
		float startTime = float.MinValue;
		public bool isPlaying { get { return enabled && go.activeInHierarchy && Time.time - startTime < 1f; } }
		internal override void EngineEnable() { startTime = Time.time; Engine.Print("sound " + go.name); }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		float aspect { get { return (float)Screen.width / Screen.height; } }
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			// Always an orthographic projection, unlike Unity, where a perspective camera also
			// divides by depth.
			return new Vector3(l.x / (2 * orthographicSize * aspect) + 0.5f, l.y / (2 * orthographicSize) + 0.5f, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 l = new Vector3((p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, (p.y / Screen.height - 0.5f) * 2 * orthographicSize, 0);
			return new Ray(transform.position + transform.rotation * l, transform.forward);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public struct ContactPoint { public Vector3 point; }

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	// A sphere of radius (times the largest world scale) around its object.
	public class Collider : Component
	{
		public float radius = 0.5f;
		public bool enabled = true;
		internal float worldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
	}

	public static class LayerMask
	{
		static Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };
		public static int NameToLayer(string name)
		{
			int layer;
			// An unknown name is given the next free number, from 8 up, unlike Unity, which
			// returns -1 for a layer that is not defined.
			if (!layers.TryGetValue(name, out layer)) layers[name] = layer = layers.Count + 7;
			return layer;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance);
			hit = hits.OrderBy(h => h.distance).FirstOrDefault();
			return hits.Length > 0;
		}
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Engine.Colliders())
			{
				Vector3 oc = ray.origin - c.transform.position;
				float b = Vector3.Dot(oc, ray.direction), r = c.worldRadius, disc = b * b - (oc.sqrMagnitude - r * r);
				if (disc < 0) continue;
				float t = -b - (float)Math.Sqrt(disc);
				// A ray that starts inside a sphere hits its far side here, unlike Unity, where a
				// ray does not hit a collider it starts inside.
				if (t < 0) t = -b + (float)Math.Sqrt(disc);
				if (t >= 0 && t <= maxDistance) hits.Add(new RaycastHit { collider = c, point = ray.origin + ray.direction * t, distance = t });
			}
			return hits.ToArray();
		}
	}

	public struct NavMeshHit { public Vector3 position; }

	// The ground is flat at y = 0 and walkable everywhere.
	public static class NavMesh
	{
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			// maxDistance and areaMask are ignored and it always succeeds, unlike Unity, which
			// fails when no walkable point is near.
			hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
			return true;
		}
	}

	// Walks to its destination in a straight line at its speed, keeping its height.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		Vector3 target;
		bool path;
		public bool hasPath { get { return path; } }
		public bool Warp(Vector3 position) { transform.position = position; path = false; return true; }
		public bool SetDestination(Vector3 position) { target = position; path = true; return true; }
		public void ResetPath() { path = false; }
		/// <summary>
		/// Clears the path so hasPath turns false, unlike Unity's Stop, which halts the agent but
		/// keeps its path.
		/// </summary>
		public void Stop() { path = false; }
		internal void Move()
		{
			if (!path) return;
			Vector3 p = transform.position, to = new Vector3(target.x - p.x, 0, target.z - p.z);
			float step = speed * Time.deltaTime;
			// Moves at full speed with no acceleration or braking, unlike Unity's agent, and
			// arrives exactly on the target.
			if (to.magnitude <= step) { path = false; transform.position = new Vector3(target.x, p.y, target.z); return; }
			transform.rotation = Quaternion.LookRotation(to, Vector3.up);
			transform.position = p + to.normalized * step;
		}
	}

	// The frame loop, the scenes and the object registry of this stand-in.
	public static class Engine
	{
		public static float frameStep = 1f / 30f;
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static List<string> printed = new List<string>();
		public static Action<string> output = Console.WriteLine;
		public static bool quitRequested;
		internal static string pendingScene;
		internal static bool loading;
		internal static int frame;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static HashSet<GameObject> kept = new HashSet<GameObject>();
		internal static List<Object> toDestroy = new List<Object>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed); } }
		public static void Print(string line) { printed.Add(line); if (output != null) output(line); }

		public static void LoadScene(string name)
		{
			pendingScene = null;
			foreach (GameObject g in objects.ToList())
				if (!g.destroyed && g.transform.parent == null && !kept.Contains(g)) DestroyNow(g);
			Application.loadedLevelName = name;
			loading = true;
			scenes[name]();
			loading = false;
			Print("scene " + name);
			foreach (GameObject g in objects.ToList()) if (g.transform.parent == null && g.activeSelf && !kept.Contains(g)) Activate(g);
		}

		// Forgets every object, kept ones too, and the time: a fresh start of the game.
		public static void Reset()
		{
			kept.Clear();
			pendingScene = null;
			foreach (GameObject g in objects.ToList()) if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
			objects.Clear(); toDestroy.Clear(); coroutines.Clear(); touching.Clear(); printed.Clear();
			Time.time = 0; Time.timeScale = 1f; frame = 0; quitRequested = false;
			Input.touches.Clear(); Input.keysDown.Clear(); Input.mouseDown = false;
			Social.Active = new Social.Local();
		}

		public static void Step()
		{
			frame++;
			// Every frame lasts a fixed frameStep of game time, 1/30 s by default, times
			// timeScale, unlike Unity, where deltaTime follows the real time between frames.
			Time.deltaTime = frameStep * Time.timeScale;
			Time.time += Time.deltaTime;
			var all = Behaviours().ToList();
			foreach (MonoBehaviour b in all.OfType<MonoBehaviour>())
				if (!b.started && Runs(b)) { b.started = true; IEnumerator e = Send(b, "Start") as IEnumerator; if (e != null) StartCoroutine(b, e); }
			foreach (Behaviour b in all)
			{
				if (!Runs(b)) continue;
				if (b is MonoBehaviour && b.started) Send(b, "Update");
				else if (b is NavMeshAgent) ((NavMeshAgent)b).Move();
			}
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; coroutines.Remove(c); }
				else if (Ready(c)) Advance(c);
			}
			// Collisions are tested once a frame, after Update and coroutines, unlike Unity, whose
			// physics runs in its own fixed steps before Update.
			Collide();
			foreach (Object o in toDestroy.ToList()) if (!o.destroyed) DestroyNow(o);
			toDestroy.Clear();
			Input.keysDown.Clear();
			Input.mouseDown = false;
			if (pendingScene != null) LoadScene(pendingScene);
		}

		static bool Runs(Behaviour b) { return !b.destroyed && b.awoken && b.enabled && b.go.activeInHierarchy; }
		static IEnumerable<Behaviour> Behaviours() { return Objects.SelectMany(o => o.components.OfType<Behaviour>()); }
		internal static IEnumerable<Collider> Colliders()
		{
			return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed);
		}

		internal static object Send(Component c, string message, params object[] args)
		{
			if (!(c is MonoBehaviour)) return null;
			var key = (c.GetType(), message, args.Length);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = c.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
				methods[key] = m;
			}
			if (m == null) return null;
			try { return m.Invoke(c, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
		}
		static void Report(Exception e) { Print("exception " + e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim()); }

		internal static void Wake(Component c)
		{
			if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled && !c.destroyed) Enable(b, true);
		}
		internal static void Enable(Behaviour b, bool on)
		{
			if (on) b.EngineEnable();
			Send(b, on ? "OnEnable" : "OnDisable");
		}
		internal static void Activate(GameObject g)
		{
			foreach (Component c in g.components.ToList()) Wake(c);
			foreach (Transform t in g.transform.children.ToList()) if (t.go.activeSelf) Activate(t.go);
		}
		static void Deactivate(GameObject g)
		{
			foreach (Behaviour b in g.components.OfType<Behaviour>().ToList()) if (b.awoken && b.enabled) Enable(b, false);
			foreach (Transform t in g.transform.children.ToList()) if (t.go.activeSelf) Deactivate(t.go);
		}
		internal static void HierarchyChanged(GameObject g, bool was)
		{
			bool now = g.activeInHierarchy;
			if (loading) return;
			if (now && !was) Activate(g);
			else if (was && !now) Deactivate(g);
		}

		internal static void DestroyNow(Object o)
		{
			GameObject g = o as GameObject;
			if (g == null)
			{
				Component c = (Component)o;
				Behaviour b = c as Behaviour;
				if (b != null && b.awoken && b.enabled && c.go.activeInHierarchy) Enable(b, false);
				if (c.awoken) Send(c, "OnDestroy");
				c.destroyed = true;
				c.go.components.Remove(c);
				return;
			}
			foreach (Transform t in g.transform.children.ToList()) DestroyNow(t.go);
			bool active = g.activeInHierarchy;
			foreach (Component c in g.components.ToList())
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.awoken && b.enabled && active) Enable(b, false);
				if (c.awoken) Send(c, "OnDestroy");
				c.destroyed = true;
			}
			g.transform.SetParentQuiet(null);
			g.destroyed = true;
			objects.Remove(g);
			kept.Remove(g);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			if (!owner.go.activeInHierarchy) { c.done = true; return c; }
			Advance(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}
		static bool Ready(Coroutine c)
		{
			if (c.wait is Coroutine) return ((Coroutine)c.wait).done;
			if (c.wait is WaitForSeconds) return Time.time + 1e-4f >= ((WaitForSeconds)c.wait).seconds;
			return frame > c.frame;
		}
		static void Advance(Coroutine c)
		{
			while (true)
			{
				bool more;
				try { more = c.stack.Peek().MoveNext(); }
				catch (Exception e) { Report(e); more = false; c.stack.Clear(); }
				if (!more)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); return; }
					continue;
				}
				object y = c.stack.Peek().Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				WaitForSeconds w = y as WaitForSeconds;
				c.wait = w == null ? y : new WaitForSeconds(Time.time + w.seconds);
				c.frame = frame;
				return;
			}
		}

		// Two active colliders that begin to overlap send OnCollisionEnter to the scripts on both objects.
		static void Collide()
		{
			var list = Colliders().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < list.Count; i++)
				for (int j = i + 1; j < list.Count; j++)
				{
					Collider a = list[i], b = list[j];
					// No Rigidbody is needed and layers are ignored, unlike Unity; objects in one
					// parent chain never collide, and an overlap sends OnCollisionEnter only on
					// the frame it begins.
					if (Related(a.transform, b.transform) || Vector3.Distance(a.transform.position, b.transform.position) >= a.worldRadius + b.worldRadius) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					Vector3 point = (a.transform.position + b.transform.position) / 2;
					Hit(a, b, point);
					Hit(b, a, point);
				}
			touching = now;
		}
		static bool Related(Transform a, Transform b)
		{
			for (Transform t = a; t != null; t = t.parent) if (t == b) return true;
			for (Transform t = b; t != null; t = t.parent) if (t == a) return true;
			return false;
		}
		static void Hit(Collider self, Collider other, Vector3 point)
		{
			if (self.destroyed || other.destroyed) return;
			var collision = new Collision { gameObject = other.go, contacts = new[] { new ContactPoint { point = point } } };
			foreach (MonoBehaviour m in self.go.components.OfType<MonoBehaviour>().ToList()) if (!m.destroyed) Send(m, "OnCollisionEnter", collision);
		}

		// Instantiate's copy: the hierarchy with new components, fields copied as Unity's serializer does.
		internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { layer = source.layer };
			copy.SetActiveQuiet(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				var clone = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(clone);
				map[c] = clone;
			}
			foreach (Transform t in source.transform.children)
			{
				GameObject child = CloneTree(t.go, map);
				child.transform.SetParentQuiet(copy.transform);
			}
			return copy;
		}
		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour) ((Behaviour)to).enabledFlag = ((Behaviour)from).enabledFlag;
			for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					object v;
					if (Copy(f.GetValue(from), map, out v)) f.SetValue(to, v);
				}
		}
		static bool Copy(object value, Dictionary<Object, Object> map, out object result)
		{
			result = value;
			Object o = value as Object;
			if (value == null || value is string || value.GetType().IsValueType) return true;
			if (o != null) { Object mapped; if (map.TryGetValue(o, out mapped)) result = mapped; return true; }
			if (value is Delegate) return false;
			Array array = value as Array;
			if (array != null)
			{
				Array a = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) { object v; Copy(array.GetValue(i), map, out v); a.SetValue(v, i); }
				result = a;
				return true;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) { object v; Copy(item, map, out v); list.Add(v); }
				result = list;
				return true;
			}
			if (type.IsGenericType || (type.Attributes & TypeAttributes.Serializable) == 0) return false;
			result = Activator.CreateInstance(type, true);
			CopyFields(value, result, map);
			return true;
		}
	}

	public static class Social
	{
		// Until a game activates another: the engine's own local platform, where nobody is signed in and every call answers no.
		public static SocialPlatforms.ISocialPlatform Active = new Local();
		internal class Local : SocialPlatforms.ISocialPlatform, SocialPlatforms.ILocalUser
		{
			public SocialPlatforms.ILocalUser localUser { get { return this; } }
			public bool authenticated { get { return false; } }
			public string userName { get { return ""; } }
			public string id { get { return ""; } }
			public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
			public void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
			public void LoadUsers(string[] userIDs, Action<SocialPlatforms.IUserProfile[]> callback) { if (callback != null) callback(new SocialPlatforms.IUserProfile[0]); }
			public void ShowAchievementsUI() { }
			public void ShowLeaderboardUI() { }
		}
		public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void LoadUsers(string[] userIDs, Action<SocialPlatforms.IUserProfile[]> callback) { Active.LoadUsers(userIDs, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile { string userName { get; } string id { get; } }
	public interface ILocalUser : IUserProfile { bool authenticated { get; } void Authenticate(Action<bool> callback); }
	public interface IScore { string leaderboardID { get; } string userID { get; } long value { get; } int rank { get; } DateTime date { get; } }
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}
