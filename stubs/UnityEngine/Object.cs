// Stand-in for the engine's Object: names, destroyed-is-null comparison, Instantiate, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// Implemented by an engine component whose copy must not share mutable state with its
	/// original; called on the copy after the fields are copied.
	/// </summary>
	internal interface ICopyHook {
		void AfterCopy(Component original);
	}

	public class Object {
		public string name { get; set; }
		internal bool destroyed;

		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return other is Object o ? this == o : other == null && !this;
		}

		public override int GetHashCode() {
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString() {
			// Gives the bare type name, as "Car (Rigidbody)", where Unity gives the namespaced
			// one, as "Car (UnityEngine.Rigidbody)".
			return name + " (" + GetType().Name + ")";
		}

		public static Object Instantiate(Object original) {
			Transform t = TransformOf(original);
			return Copy(original, t.position, t.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Copy(original, position, rotation);
		}

		public static void Destroy(Object obj) {
			Destroy(obj, 0);
		}

		public static void Destroy(Object obj, float t) {
			if (obj) {
				Host.Destroy(obj, t);
			}
		}

		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go) {
				go.transform.root.gameObject.keepOnLoad = true;
			}
		}

		public static Object FindObjectOfType(Type type) {
			foreach (Component c in Host.Live<Component>()) {
				if (type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		static Transform TransformOf(Object original) {
			return original is GameObject g ? g.transform : ((Component)original).transform;
		}

		/// <summary>
		/// Copies the whole hierarchy under the passed object; references that point inside it are
		/// pointed at the copy.
		/// </summary>
		static Object Copy(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyObject(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component from && !(from is Transform)) {
					CopyFields(from, (Component)pair.Value, map);
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Host.Awaken(copy);
			return map[original];
		}

		static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			// Each copy keeps its source's name unchanged, unlike Unity, which adds "(Clone)" to
			// the name of the top copied object.
			GameObject copy = new GameObject(source.name, true);
			map[source] = copy;
			copy.tag = source.tag;
			copy.activeSelfField = source.activeSelf;
			Transform from = source.transform, to = copy.transform;
			map[from] = to;
			to.parentField = parent;
			if (parent != null) {
				parent.children.Add(to);
			}
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			foreach (Component c in source.components) {
				if (!(c is Transform)) {
					map[c] = copy.AddComponentRaw(c.GetType());
				}
			}
			foreach (Transform child in from.children.ToArray()) {
				CopyObject(child.gameObject, to, map);
			}
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			bool engine = from.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Game scripts' fields are chosen by access alone, so a private
					// [SerializeField] field is not copied and a public [NonSerialized] one is,
					// unlike Unity, which copies serialized fields only.
					if (engine || f.IsPublic) {
						f.SetValue(to, CopyValue(f.GetValue(from), map));
					}
				}
			}
			if (from is Behaviour b) {
				((Behaviour)to).enabledField = b.enabledField;
			}
			if (to is ICopyHook hook) {
				hook.AfterCopy(from);
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map) {
			if (value is Object o) {
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			}
			if (value is Array array) {
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) {
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) {
					copy.Add(CopyValue(item, map));
				}
				return copy;
			}
			// Any other reference, such as an instance of a serializable class, ends up shared
			// between original and copy here, whereas Unity gives the copy its own new instance.
			return value;
		}
	}
}
