// Stand-in for the Unity engine: objects, game objects, components and the built-in components that
// the scripts use. Nothing is drawn or played; each keeps the state that a person would see.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	/// <summary>
	/// Models the object tree in memory. Each GameObject holds its components in a list whose first
	/// entry is its Transform, and unparented transforms are the scene roots that Engine walks.
	/// Destroyed objects are flagged and dropped from their lists, and the bool conversion reads
	/// that flag.
	/// </summary>
	public class Object {
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		string ownName;
		public virtual string name { get => ownName; set => ownName = value; }
		public static implicit operator bool(Object o) => o is not null && !o.destroyed;

		internal Object copy() {
			var o = (Object)MemberwiseClone();
			o.id = ++nextId;
			return o;
		}

		public static GameObject Instantiate(GameObject original) =>
			Engine.instantiate(original, original.transform.position, original.transform.rotation);
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
			Engine.instantiate(original, position, rotation);
		public static void Destroy(Object obj, float t = 0) => Engine.destroy(obj, t);
		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object =>
			Engine.live().SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public int layer;
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get; }

		public GameObject(string name, params Type[] components) {
			this.name = name;
			transform = attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
			Engine.roots.Add(transform);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// No OnEnable or OnDisable message is sent here or anywhere else in this stub, unlike
		/// Unity; activating only sends Awake to scripts that are not yet awake.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
			if (value && Engine.isLive(this)) {
				Engine.awake(this);
			}
		}

		internal T attach<T>(T component) where T : Component {
			component.go = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component, new() {
			var component = attach(new T());
			if (Engine.isLive(this)) {
				Engine.awake(this);
			}
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		internal virtual void cloned() { }

		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() =>
			Engine.tree(go).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		public T GetComponentInParent<T>() {
			for (var t = transform; t != null; t = t.parent) {
				var found = t.GetComponent<T>();
				if (found != null) {
					return found;
				}
			}
			return default;
		}
	}

	/// <summary>Position is the parent's position plus localPosition; parents' rotation and scale are not applied.</summary>
	public class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion rotation { get; set; } = Quaternion.identity;

		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		public Transform parent {
			get => parentTransform;
			set {
				var world = position;
				if (parentTransform == null) {
					Engine.roots.Remove(this);
				} else {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value == null) {
					Engine.roots.Add(this);
				} else {
					value.children.Add(this);
				}
				position = world;
			}
		}

		/// <summary>
		/// Matches only a direct child's name, unlike Unity, which also accepts a path such as
		/// "a/b".
		/// </summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta { get; set; }
	}

	public class Behaviour : Component {
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		internal override void cloned() => awoken = started = false;
		public void StartCoroutine(IEnumerator routine) => Engine.startCoroutine(this, routine);
	}

	public class Animator : Behaviour {
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1;
		internal override void cloned() => parameters = new Dictionary<string, object>(parameters);
		public void SetBool(string name, bool value) => parameters[name] = value;
		public void SetInteger(string name, int value) => parameters[name] = value;
		public void SetTrigger(string name) => parameters[name] = true;
		public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
		public int GetInteger(string name) => parameters.TryGetValue(name, out var v) ? (int)v : 0;
	}

	public class AudioClip : Object {
		public float length { get; set; }
	}

	/// <summary>Plays for its clip's length; with no clip, until stopped.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		float? startTime;
		public bool isPlaying => startTime != null && (clip == null || Time.time < startTime + clip.length);
		public void Play() => startTime = Time.time;
		public void Stop() => startTime = null;
	}

	public class ParticleSystem : Component {
		public float duration = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true after the duration, unlike Unity, where a non-looping system stops
		/// once its particles are gone.
		/// </summary>
		public void Play() => isPlaying = true;
	}

	public class SpriteRenderer : Behaviour {
		public Color color = Color.white;
	}

	public class Canvas : Behaviour { }

	/// <summary>Orthographic, centred on its position, over a screen of ScreenWidth by ScreenHeight pixels.</summary>
	public class Camera : Behaviour {
		public const float ScreenWidth = 800, ScreenHeight = 600;
		public float orthographicSize = 5;
		/// <summary>
		/// Omits Unity's check that the camera is enabled.
		/// </summary>
		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float unit = 2 * orthographicSize / ScreenHeight;
			return new Vector3(transform.position.x + (p.x - ScreenWidth / 2) * unit, transform.position.y + (p.y - ScreenHeight / 2) * unit, p.z);
		}
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour {
		public float fillAmount = 1;
	}

	public class Text : Behaviour {
		public string text;
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name { get; internal set; }
	}

	public static class SceneManager {
		public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
		public static void LoadScene(string name) => Engine.loadScene(name);
	}
}
