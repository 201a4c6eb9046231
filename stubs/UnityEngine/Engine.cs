// Stand-in for the Unity engine: the runner that the host calls. It holds the scene, builds scenes
// that the host registers, copies prefabs, sends the script messages by name and steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Keeps the whole scene in static state. Registered builders make scenes, unparented
	/// transforms are the roots that every search walks, and script messages are found by name
	/// through reflection and cached per type.
	/// </summary>
	public static class Engine {
		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public float until;
		}

		internal static readonly List<Transform> roots = new List<Transform>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool loading, inFrame;
		static string nextScene;
		internal static string sceneName;
		static int frameCount;

		/// <summary>Lists a scene as Unity's build settings do: its name and how it is built.</summary>
		public static void AddScene(string name, Action build) => scenes[name] = build;

		/// <summary>Takes an object out of the scene: it becomes an asset that only Instantiate copies.</summary>
		public static void MakePrefab(GameObject asset) => roots.Remove(asset.transform);

		internal static IEnumerable<GameObject> tree(GameObject g) =>
			new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => tree(c.gameObject)));

		internal static IEnumerable<GameObject> live() =>
			roots.ToList().SelectMany(r => tree(r.gameObject)).Where(g => g.activeInHierarchy);

		internal static bool isLive(GameObject g) {
			var t = g.transform;
			while (t.parent != null) {
				t = t.parent;
			}
			return !loading && roots.Contains(t);
		}

		internal static void awake(GameObject g) {
			foreach (var b in tree(g).Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList()) {
				if (!b.awoken) {
					b.awoken = true;
					send(b, "Awake");
				}
			}
		}

		internal static void send(MonoBehaviour b, string message, params object[] args) {
			var key = (b.GetType(), message);
			if (!methods.TryGetValue(key, out var method)) {
				for (var t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					method = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				}
				methods[key] = method;
			}
			try {
				method?.Invoke(b, args.Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				// As in Unity, a script's exception is logged and the frame goes on.
				Console.Error.WriteLine(e.InnerException);
			}
		}

		/// <summary>Sends a message to the enabled, started scripts of an object.</summary>
		internal static void sendAll(GameObject g, string message, params object[] args) {
			foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) {
				if (b && b.enabled && b.started && g.activeInHierarchy) {
					send(b, message, args);
				}
			}
		}

		internal static GameObject instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			var copy = clone(original, null, map);
			foreach (var c in map.Values.OfType<Component>()) {
				for (var t = c.GetType(); t != typeof(Object); t = t.BaseType) {
					foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mapped)) {
							f.SetValue(c, mapped);
						}
					}
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (isLive(copy)) {
				awake(copy);
			}
			return copy;
		}

		static GameObject clone(GameObject g, Transform parent, Dictionary<Object, Object> map) {
			// A copy keeps its original's name, unlike Unity, which adds "(Clone)" to the name of
			// an instantiated object.
			var copy = new GameObject(g.name, g.transform.GetType()) { layer = g.layer, tag = g.tag, activeSelf = g.activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = g.transform.localPosition;
			copy.transform.localScale = g.transform.localScale;
			copy.transform.rotation = g.transform.rotation;
			if (g.transform is RectTransform rect) {
				((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
			}
			map[g] = copy;
			map[g.transform] = copy.transform;
			foreach (var c in g.components.Skip(1)) {
				var cc = (Component)c.copy();
				cc.cloned();
				map[c] = copy.attach(cc);
			}
			foreach (var child in g.transform.children) {
				clone(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		internal static void destroy(Object obj, float t) => doomed.Add((obj, Time.time + t));

		static void destroyNow(Object obj) {
			if (obj is Component c) {
				c.destroyed = true;
				c.go.components.Remove(c);
			} else if (obj is GameObject g && !g.destroyed) {
				foreach (var o in tree(g).ToList()) {
					o.destroyed = true;
					o.components.ForEach(k => k.destroyed = true);
				}
				if (g.transform.parent == null) {
					roots.Remove(g.transform);
				} else {
					g.transform.parent.children.Remove(g.transform);
				}
			}
		}

		internal static void startCoroutine(MonoBehaviour owner, IEnumerator body) {
			var routine = new Routine { owner = owner, body = body };
			routines.Add(routine);
			resume(routine);
		}

		static void resume(Routine r) {
			if (!r.body.MoveNext()) {
				routines.Remove(r);
				return;
			}
			r.frame = frameCount;
			r.until = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		internal static void loadScene(string name) {
			if (inFrame) {
				nextScene = name;
				return;
			}
			foreach (var r in roots.ToList()) {
				destroyNow(r.gameObject);
			}
			routines.Clear();
			doomed.Clear();
			Physics2D.touching.Clear();
			sceneName = name;
			loading = true;
			// A name that was never registered throws KeyNotFoundException here, unlike Unity,
			// which logs an error and loads nothing.
			scenes[name]();
			loading = false;
			foreach (var r in roots.ToList()) {
				awake(r.gameObject);
			}
		}

		static List<MonoBehaviour> scripts() =>
			live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList();

		static void callAll(string message) {
			foreach (var b in scripts()) {
				if (b && b.enabled && b.started && b.gameObject.activeInHierarchy) {
					send(b, message);
				}
			}
		}

		/// <summary>One frame: Starts, FixedUpdate, the physics step, Update, coroutines, destroys due, a scene load asked for.</summary>
		public static void Frame() {
			frameCount++;
			// Time.time is the frame count times the fixed 0.02-second deltaTime, unlike Unity's
			// measured frame times; after 50 frames it is 1.
			Time.time = (float)(frameCount * (double)Time.deltaTime);
			Input.beginFrame();
			inFrame = true;
			List<MonoBehaviour> pending;
			while ((pending = scripts().Where(b => b.enabled && !b.started).ToList()).Count > 0) {
				foreach (var b in pending.Where(b => b && b.enabled && !b.started)) {
					b.started = true;
					send(b, "Start");
				}
			}
			callAll("FixedUpdate");
			Physics2D.step();
			callAll("Update");
			foreach (var r in routines.ToList()) {
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) {
					routines.Remove(r);
				} else if (r.frame < frameCount && Time.time >= r.until) {
					resume(r);
				}
			}
			foreach (var d in doomed.Where(d => d.at <= Time.time).ToList()) {
				doomed.Remove(d);
				destroyNow(d.obj);
			}
			inFrame = false;
			if (nextScene != null) {
				var name = nextScene;
				nextScene = null;
				loadScene(name);
			}
		}
	}
}
