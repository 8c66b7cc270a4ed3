// Host side of the Unity stand-in (UnityEngine): what the engine does between the scripts. It keeps the
// scene's objects, builds a scene with the host's builder, and steps frames in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Engine
	{
		public const float step = 0.02f;
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static readonly List<string> log = new List<string>(), shown = new List<string>(), gui = new List<string>();
		public static bool quit;
		public static int loads;
		internal static List<GameObject> all = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> doomed = new List<Object>();
		internal static Dictionary<string, (int frames, bool down)> held = new Dictionary<string, (int, bool)>();
		internal static string nextScene, guiClick;
		internal static bool building;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static List<GameObject> Live() { return all.Where(g => g.activeInHierarchy).ToList(); }

		/// <summary>Any object of the scene by name, active or not.</summary>
		public static GameObject Named(string name) { return all.FirstOrDefault(g => g.name == name); }
		public static IEnumerable<T> Visible<T>() where T : class { return Live().SelectMany(g => g.components.OfType<T>()); }

		/// <summary>Ends every object, kept ones too, and loads the scene: a new start of the program.</summary>
		public static void Start(string scene)
		{
			foreach (var g in all.ToList()) Kill(g);
			coroutines.Clear(); doomed.Clear(); held.Clear(); log.Clear(); shown.Clear(); gui.Clear();
			quit = false;
			Time.timeScale = AudioListener.volume = 1;
			Time.time = 0;
			nextScene = scene;
			Flush();
		}

		/// <summary>Takes a built object out of the scene, to be instantiated later.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.inScene = false;
			all.Remove(go);
			foreach (var c in go.transform.children) Prefab(c.gameObject);
			return go;
		}

		public static void Hold(string key, int frames) { held[key] = (frames, true); }
		public static void GuiClick(string label) { guiClick = label; }

		public static bool Click(string name)
		{
			var button = Visible<Button>().FirstOrDefault(b => b.name == name && b.interactable);
			if (button == null) return false;
			EventSystems.EventSystem.current.currentSelectedGameObject = button.gameObject;
			Try(() => button.onClick.Invoke());
			return true;
		}

		public static void Step()
		{
			// Frames are fixed: deltaTime is 0.02 scaled by timeScale, and realtimeSinceStartup
			// gains 0.02 a frame whatever the clock says, unlike Unity, where both follow real
			// time.
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += step;
			foreach (var c in Live().SelectMany(g => g.components).ToList())
				if (c.awoken && !c.started && !c.destroyed)
				{
					c.started = true;
					if (Call(c, "Start") is IEnumerator e) ((MonoBehaviour)c).StartCoroutine(e);
				}
			Each("Update");
			// Physics runs once a frame, after Update, and no FixedUpdate or LateUpdate is called.
			// Unity steps physics in its fixed-rate loop before Update.
			Physics.Step(Time.deltaTime);
			foreach (var c in coroutines.ToList())
				if (c.owner.destroyed || c.owner.gameObject.destroyed) c.done = true;
				else if (!c.done) c.Step();
			coroutines.RemoveAll(c => c.done);
			gui.Clear();
			// OnGUI is called once a frame here; Unity can call it several times a frame, once per
			// GUI event.
			Each("OnGUI");
			guiClick = null;
			foreach (var a in Visible<AudioSource>()) a.Advance(step);
			foreach (var k in held.Keys.ToList()) held[k] = (held[k].frames - 1, false);
			foreach (var k in held.Where(h => h.Value.frames <= 0).Select(h => h.Key).ToList()) held.Remove(k);
			Flush();
		}

		static void Each(string method)
		{
			foreach (var c in Live().SelectMany(g => g.components).ToList())
				if (c.started && c.gameObject.activeInHierarchy) Call(c, method);
		}

		static void Flush()
		{
			foreach (var o in doomed.ToList())
				if (o is GameObject g) Kill(g);
				else { var c = (Component)o; End(c); c.gameObject.components.Remove(c); }
			doomed.Clear();
			if (nextScene == null) return;
			string name = nextScene;
			nextScene = null;
			foreach (var g in all.ToList()) if (!g.transform.root.gameObject.keep) Kill(g);
			Physics.touching.Clear();
			Physics.ignored.Clear();
			Application.loadedLevelName = name;
			loads++;
			building = true;
			scenes[name]();
			building = false;
			foreach (var g in all.ToList()) if (g.activeInHierarchy) Wake(g, false);
		}

		static void Kill(GameObject g)
		{
			if (g.destroyed) return;
			foreach (var c in g.transform.children.ToList()) Kill(c.gameObject);
			g.destroyed = true;
			foreach (var c in g.components) End(c);
			all.Remove(g);
			g.transform.parent?.children.Remove(g.transform);
		}

		/// <summary>OnDestroy, for a component that has had Awake, then it is gone.</summary>
		static void End(Component c)
		{
			if (c.awoken) Call(c, "OnDestroy");
			c.destroyed = true;
		}

		internal static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, active = src.active };
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.parent = parent;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (var c in src.components.Where(c => !(c is Transform)))
			{
				var k = c.Copy();
				k.gameObject = go;
				go.components.Add(k);
				map[c] = k;
			}
			foreach (var c in src.transform.children.ToList()) CloneTree(c.gameObject, go.transform, map);
			return go;
		}

		/// <summary>Awake and OnEnable for components that have had none; with enable, OnEnable again for the rest and the children.</summary>
		internal static void Wake(GameObject go, bool enable)
		{
			if (!go.activeInHierarchy) return;
			foreach (var c in go.components.ToList())
				if (!c.awoken) Awake(c);
				else if (enable) Call(c, "OnEnable");
			if (enable) foreach (var c in go.transform.children.ToList()) Wake(c.gameObject, true);
		}

		internal static void Awake(Component c)
		{
			c.awoken = true;
			Call(c, "Awake");
			Call(c, "OnEnable");
		}

		internal static object Call(Component c, string name, params object[] args)
		{
			var key = (c.GetType(), name);
			if (!methods.TryGetValue(key, out var m))
				methods[key] = m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			object result = null;
			if (m != null) Try(() => result = m.Invoke(c, m.GetParameters().Length == 0 ? null : args));
			return result;
		}

		/// <summary>As in Unity, a script's exception is logged and the frame goes on.</summary>
		internal static bool Try(Action action)
		{
			try { action(); return true; }
			catch (Exception e)
			{
				var x = e is TargetInvocationException t ? t.InnerException : e;
				Debug.Log("Exception: " + x);
				shown.Add("error " + x.GetType().Name + ": " + x.Message);
				return false;
			}
		}
	}
}
