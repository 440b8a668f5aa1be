// Stand-in for the engine's Component and Behaviour: lookups and shortcuts through the GameObject.
using System;

namespace UnityEngine {

	public class Component : Object {
		internal GameObject gameObjectField;

		public GameObject gameObject {
			get { return gameObjectField; }
		}

		public Transform transform {
			get { return gameObjectField.transform; }
		}

		public Component GetComponent(Type type) { return gameObjectField.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObjectField.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObjectField.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return gameObjectField.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return gameObjectField.GetComponentsInChildren(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObjectField.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName) { gameObjectField.SendMessage(methodName); }

		public Renderer renderer { get { return gameObjectField.renderer; } }
		public Rigidbody rigidbody { get { return gameObjectField.rigidbody; } }
		public Collider collider { get { return gameObjectField.collider; } }
		public Animation animation { get { return gameObjectField.animation; } }
		public AudioSource audio { get { return gameObjectField.audio; } }
	}

	public class Behaviour : Component {
		internal bool enabledField = true;

		/// <summary>
		/// On a live MonoBehaviour a change sends OnEnable or OnDisable.
		/// </summary>
		public bool enabled {
			get { return enabledField; }
			set {
				if (value == enabledField) {
					return;
				}
				enabledField = value;
				if (this is MonoBehaviour m && gameObjectField.Live && m.awoken) {
					Host.Send(m, value ? "OnEnable" : "OnDisable", null);
				}
			}
		}
	}
}
