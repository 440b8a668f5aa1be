// Stand-in for the engine's Input: axes, buttons, keys, tilt and touches are what the host sets.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	// Only the key the scripts ask for; GetKey looks it up by its name.
	public enum KeyCode {
		R
	}

	// Only the phase the scripts test for; the host gives each touch its phase.
	public enum TouchPhase {
		Moved
	}

	public struct Touch {
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input {
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> held = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		static HashSet<string> heldBefore = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		static HashSet<string> down = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		static HashSet<string> up = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		public static Vector3 acceleration;
		/// <summary>The touches of the coming frame; the host fills them and they are cleared after it.</summary>
		public static List<Touch> touches = new List<Touch>();

		internal static void Reset() {
			axes.Clear();
			held.Clear();
			heldBefore.Clear();
			down.Clear();
			up.Clear();
			touches.Clear();
			acceleration = Vector3.zero;
		}

		/// <summary>Host: sets an axis until it is set again.</summary>
		public static void SetAxis(string axisName, float value) {
			axes[axisName] = value;
		}

		/// <summary>Host: holds or releases a button or key (by its name, such as "Pause" or "escape").</summary>
		public static void Hold(string name, bool pressed) {
			if (pressed) {
				held.Add(name);
			} else {
				held.Remove(name);
			}
		}

		internal static void BeginFrame() {
			down = new HashSet<string>(held, StringComparer.OrdinalIgnoreCase);
			down.ExceptWith(heldBefore);
			up = new HashSet<string>(heldBefore, StringComparer.OrdinalIgnoreCase);
			up.ExceptWith(held);
			heldBefore = new HashSet<string>(held, StringComparer.OrdinalIgnoreCase);
		}

		internal static void EndFrame() {
			touches.Clear();
		}

		public static float GetAxis(string axisName) {
			return axes.TryGetValue(axisName, out float v) ? v : 0;
		}

		public static bool GetButton(string buttonName) {
			return held.Contains(buttonName);
		}

		public static bool GetButtonDown(string buttonName) {
			return down.Contains(buttonName);
		}

		public static bool GetKey(KeyCode key) {
			return held.Contains(key.ToString());
		}

		public static bool GetKeyDown(string name) {
			return down.Contains(name);
		}

		public static bool GetKeyUp(string name) {
			return up.Contains(name);
		}

		public static int touchCount {
			get { return touches.Count; }
		}

		public static Touch GetTouch(int index) {
			return touches[index];
		}
	}
}
