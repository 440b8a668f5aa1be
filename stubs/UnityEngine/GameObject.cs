// Stand-in for the engine's GameObject: components, activation with OnEnable/OnDisable, lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool keepOnLoad;
		internal bool prefab;

		public string tag = "Untagged";


		public GameObject(string name) : this(name, true) {
			Host.Awaken(this);
		}

		internal GameObject(string name, bool raw) {
			this.name = name;
			Host.Add(this);
			AddComponentRaw(typeof(Transform));
		}

		public Transform transform {
			get { return (Transform)components[0]; }
		}

		public bool activeSelf {
			get { return activeSelfField; }
		}

		public bool activeInHierarchy {
			get {
				for (Transform t = transform; t != null; t = t.parentField) {
					if (!t.gameObject.activeSelfField) {
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// True for a prefab and everything under it: no messages, not found by the Find calls.
		/// </summary>
		internal bool IsPrefab {
			get {
				for (Transform t = transform; t != null; t = t.parentField) {
					if (t.gameObject.prefab) {
						return true;
					}
				}
				return false;
			}
		}

		internal bool Live {
			get { return !destroyed && !IsPrefab && activeInHierarchy; }
		}

		public void SetActive(bool value) {
			if (value == activeSelfField) {
				return;
			}
			List<GameObject> before = new List<GameObject>();
			Collect(transform, before);
			List<bool> was = before.ConvertAll(g => g.activeInHierarchy);
			activeSelfField = value;
			for (int i = 0; i < before.Count; i++) {
				if (was[i] != before[i].activeInHierarchy) {
					Host.Activated(before[i], !was[i]);
				}
			}
		}

		static void Collect(Transform t, List<GameObject> into) {
			into.Add(t.gameObject);
			foreach (Transform child in t.children.ToArray()) {
				Collect(child, into);
			}
		}

		internal Component AddComponentRaw(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectField = this;
			c.name = name;
			components.Add(c);
			Host.Add(c);
			return c;
		}

		public Component AddComponent(Type type) {
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(require.type) == null) {
					AddComponent(require.type);
				}
			}
			Component c = AddComponentRaw(type);
			Host.Awaken(c);
			return c;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(string className) {
			return AddComponent(Host.TypeNamed(className));
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (!c.destroyed && type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>() where T : Component {
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(string type) {
			return GetComponent(Host.TypeNamed(type));
		}

		public T[] GetComponents<T>() where T : Component {
			return components.FindAll(c => !c.destroyed && c is T).ConvertAll(c => (T)c).ToArray();
		}

		public Component GetComponentInChildren(Type type) {
			Component[] all = GetComponentsInChildren(type);
			return all.Length > 0 ? all[0] : null;
		}

		public T GetComponentInChildren<T>() where T : Component {
			return (T)GetComponentInChildren(typeof(T));
		}

		/// <summary>
		/// Self first, then the children depth first; inactive objects are skipped.
		/// </summary>
		public Component[] GetComponentsInChildren(Type type) {
			List<Component> found = new List<Component>();
			Gather(transform, type, found);
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component {
			return Array.ConvertAll(GetComponentsInChildren(typeof(T)), c => (T)c);
		}

		static void Gather(Transform t, Type type, List<Component> found) {
			if (!t.gameObject.activeSelfField || t.gameObject.destroyed) {
				return;
			}
			foreach (Component c in t.gameObject.components) {
				if (!c.destroyed && type.IsInstanceOfType(c)) {
					found.Add(c);
				}
			}
			foreach (Transform child in t.children) {
				Gather(child, type, found);
			}
		}

		public void SendMessage(string methodName) {
			SendMessage(methodName, null);
		}

		/// <summary>
		/// A message that no behaviour here has a method for is dropped silently in this stub,
		/// unlike Unity, which by default logs an error that it has no receiver.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			if (Live) {
				foreach (Component c in components.ToArray()) {
					if (c is MonoBehaviour m && !m.destroyed) {
						Host.Send(m, methodName, value);
					}
				}
			}
		}

		/// <summary>
		/// The name is compared whole in this stub; Unity also reads a name with slashes as a path
		/// down the hierarchy, which this stub does not.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject g in Host.LiveObjects()) {
				if (g.name == name) {
					return g;
				}
			}
			return null;
		}

		/// <summary>
		/// Any tag, defined or not, gives the first live match or null in this stub, unlike Unity,
		/// which throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindWithTag(string tag) {
			foreach (GameObject g in Host.LiveObjects()) {
				if (g.tag == tag) {
					return g;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return FindWithTag(tag);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
	}
}
