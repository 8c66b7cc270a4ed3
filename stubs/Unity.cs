// Stand-in for the Unity 4.6 engine (UnityEngine): not the engine, only the members that src/ calls,
// kept to Unity's own rules (objects, lifecycle, frames, coroutines, time, input, scene loading, plain
// physics, audio, logging, maths). Engine is the host's side: it builds scenes, steps frames and reads state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public class SerializeField : Attribute { }
	public class MissingReferenceException : Exception { public MissingReferenceException(string message) : base(message) { } }

	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;
		static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object b && this == b; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			var src = original as GameObject ?? ((Component)original).gameObject;
			var root = Engine.CloneTree(src, null, map);
			root.name = src.name + "(Clone)";
			root.transform.position = position;
			root.transform.rotation = rotation;
			foreach (var k in map.Values.OfType<Component>().Where(k => !(k is Transform)))
				for (var t = k.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(k) is Object o && map.TryGetValue(o, out var r)) f.SetValue(k, r);
			foreach (var go in map.Values.OfType<GameObject>()) Engine.Wake(go, false);
			return map[original];
		}
		public static void Destroy(Object o) { if (o) Engine.doomed.Add(o); }
		public static void DontDestroyOnLoad(Object o) { (o as GameObject ?? ((Component)o).gameObject).transform.root.gameObject.keep = true; }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true, keep, inScene = true;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.all.Add(this);
		}
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && inScene && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy && !Engine.building) Engine.Wake(this, true);
		}
		public bool CompareTag(string t) { return tag == t; }
		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>() where T : class
		{
			if (!activeInHierarchy) return null;
			return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		}
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			if (!Engine.building && activeInHierarchy) Engine.Awake(c);
			return c;
		}
		public void SendMessage(string method, object value = null)
		{
			foreach (var c in components.ToList()) Engine.Call(c, method, value == null ? new object[0] : new[] { value });
		}
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(g => g.name == name); }
		public static GameObject FindWithTag(string tag) { return Engine.Live().FirstOrDefault(g => g.tag == tag); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, started;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public void SendMessage(string method, object value = null) { gameObject.SendMessage(method, value); }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }
		internal Component Copy() { var c = (Component)MemberwiseClone(); c.awoken = c.started = false; return c; }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { routine = routine, owner = this };
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		object wait;
		internal void Step()
		{
			if (wait is WaitForSeconds w && Time.time < w.until || wait is Coroutine c && !c.done || wait is WWW www && !www.isDone) return;
			if (!Engine.Try(() => done = !routine.MoveNext()) || done) { done = true; return; }
			wait = routine.Current;
			if (wait is WaitForSeconds s) s.until = Time.time + s.seconds;
		}
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds, until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		Transform p;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		public Transform parent
		{
			get { return p; }
			set { var pos = position; var rot = rotation; p?.children.Remove(this); p = value; value?.children.Add(this); position = pos; rotation = rot; }
		}
		public Transform root { get { return p == null ? this : p.root; } }
		public Vector3 position
		{
			// Unlike Unity, the parent's scale is left out: world position is the parent's
			// position plus its rotation applied to localPosition, so at local x 1 under a parent
			// scaled by 2 a child sits 1 unit away here, not 2.
			get { return p == null ? localPosition : p.position + p.rotation * localPosition; }
			set { localPosition = p == null ? value : Quaternion.Inverse(p.rotation) * (value - p.position); }
		}
		public Quaternion rotation
		{
			get { return p == null ? localRotation : p.rotation * localRotation; }
			set { localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
		}
		internal Vector3 lossyScale { get { var s = p == null ? Vector3.one : p.lossyScale; return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z); } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }
		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
		internal N.Vector3 N { get { return new N.Vector3(x, y, z); } }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		internal float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
		public float magnitude { get { return N.Length(); } }
		public Vector3 normalized { get { return magnitude > 1e-5f ? this / magnitude : zero; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.N + b.N); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.N - b.N); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.N * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.N / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).N.LengthSquared() < 9.99999944E-11f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && this == v; }
		public override int GetHashCode() { return N.GetHashCode(); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			var d = target - current;
			float m = d.magnitude;
			return m <= maxDistanceDelta || m == 0 ? target : current + d / m * maxDistanceDelta;
		}
	}

	public struct Quaternion
	{
		internal N.Quaternion q;
		Quaternion(N.Quaternion q) { this.q = q; }
		public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }
		public static Quaternion Euler(float x, float y, float z)
		{
			const float r = MathF.PI / 180;
			return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * r, x * r, z * r));
		}
		public static Quaternion Inverse(Quaternion a) { return new Quaternion(N.Quaternion.Inverse(a.q)); }
		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.q * b.q); }
		public static Vector3 operator *(Quaternion a, Vector3 v) { return new Vector3(N.Vector3.Transform(v.N, a.q)); }
		internal static Quaternion AngleAxis(float radians, Vector3 axis) { return new Quaternion(N.Quaternion.CreateFromAxisAngle(axis.normalized.N, radians)); }
		public static Quaternion LookRotation(Vector3 forward)
		{
			var f = forward.normalized.N;
			if (f == N.Vector3.Zero) return identity;
			var right = N.Vector3.Normalize(N.Vector3.Cross(N.Vector3.UnitY, f));
			if (float.IsNaN(right.X)) right = N.Vector3.UnitX;
			var up = N.Vector3.Cross(f, right);
			var m = new N.Matrix4x4(right.X, right.Y, right.Z, 0, up.X, up.Y, up.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1);
			return new Quaternion(N.Quaternion.Normalize(N.Quaternion.CreateFromRotationMatrix(m)));
		}
		public Vector3 eulerAngles
		{
			get
			{
				Vector3 f = this * Vector3.forward, u = this * Vector3.up, r = this * new Vector3(1, 0, 0);
				Func<double, float> deg = a => (float)((a * 180 / Math.PI + 360) % 360);
				return new Vector3(deg(Math.Asin(Math.Clamp(-f.y, -1, 1))), deg(Math.Atan2(f.x, f.z)), deg(Math.Atan2(r.y, u.y)));
			}
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color Lerp(Color a, Color b, float t) { return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t); }
	}

	public static class Mathf
	{
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
	}

	public static class Random
	{
		internal static System.Random rng = new System.Random();
		public static int Range(int min, int max) { return rng.Next(min, max); }
		/// <summary>
		/// Unlike Unity, whose float Range can return max itself, NextDouble stays below 1, so the
		/// result never reaches max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1;
	}

	public enum KeyCode { F, S }
	public static class Input
	{
		public static bool GetKey(string name) { return Engine.held.ContainsKey(name); }
		public static bool GetKey(KeyCode key) { return GetKey(key.ToString().ToLower()); }
		public static bool GetKeyDown(string name) { return Engine.held.TryGetValue(name, out var h) && h.down; }
	}

	public static class Debug
	{
		/// <summary>
		/// Unlike Unity, nothing goes to a console: messages are kept as strings in Engine.log, and
		/// only the newest 500 stay.
		/// </summary>
		public static void Log(object message) { Engine.log.Add(message + ""); if (Engine.log.Count > 500) Engine.log.RemoveAt(0); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static string persistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA") ?? "data";
		public static void LoadLevel(string name) { Engine.nextScene = name; }
		/// <summary>
		/// Unlike Unity, which closes the player, this only sets Engine.quit for the host to read.
		/// </summary>
		public static void Quit() { Engine.quit = true; }
		/// <summary>
		/// No browser opens here, unlike Unity: the call only adds "opened " and the url to
		/// Engine.shown.
		/// </summary>
		public static void OpenURL(string url) { Engine.shown.Add("opened " + url); }
	}

	/// <summary>
	/// Every clip lasts 1 second unless length is set, whereas a Unity clip's length comes from its
	/// audio data.
	/// </summary>
	public class AudioClip : Object { public float length = 1; }
	public class AudioListener { public static float volume = 1; }
	public class AudioSource : Behaviour
	{
		public float pitch = 1, volume = 1, time;
		public bool isPlaying { get; private set; }
		float oneShotLeft;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; time = 0; oneShotLeft = 0; }
		/// <summary>
		/// volumeScale is ignored here, while Unity scales the shot's loudness by it.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { isPlaying = true; oneShotLeft = clip.length; }
		internal void Advance(float dt)
		{
			if (!isPlaying) return;
			time += dt * pitch;
			if (oneShotLeft > 0 && (oneShotLeft -= dt) <= 0) Stop();
		}
	}

	public class Texture : Object { public int width, height; }
	public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }
	public class Sprite : Object { }
}
