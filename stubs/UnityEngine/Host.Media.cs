// The host side of the animation and GUI stand-ins: it advances animations each frame, gives GUI.Button the host's click, and keeps what the last OnGUI pass drew.
using System.Collections.Generic;

namespace UnityEngine {

	public static partial class Host {
		static Vector2? pendingClick;
		static Vector2? click;

		/// <summary>
		/// The text of every GUI.Label and GUI.Button drawn in the last OnGUI pass, in order; a
		/// texture label or button gives its texture's name.
		/// </summary>
		public static List<string> Labels { get; } = new List<string>();

		/// <summary>The textures GUI.DrawTexture drew in the last OnGUI pass, in order.</summary>
		public static List<Texture> Textures { get; } = new List<Texture>();

		/// <summary>
		/// A click at a point in GUI coordinates (pixels, y down) for the next frame's OnGUI pass:
		/// the first GUI.Button there whose rect (after GUI.matrix) holds it returns true.
		/// </summary>
		public static void ClickAt(Vector2 guiPoint) {
			pendingClick = guiPoint;
		}

		/// <summary>
		/// Gives the object's Animation (added when missing) a clip of that name and length. The first
		/// clip becomes the default one that Play() plays.
		/// </summary>
		public static AnimationState AddClip(GameObject go, string name, float length, WrapMode mode = WrapMode.Once) {
			Animation anim = go.GetComponent<Animation>();
			if (anim == null) {
				anim = go.AddComponent<Animation>();
			}
			return AddClip(anim, name, length, mode);
		}

		public static AnimationState AddClip(Animation anim, string name, float length, WrapMode mode = WrapMode.Once) {
			AnimationClip clip = new AnimationClip(name, length, mode);
			anim.AddClip(clip, name);
			if (anim.clip == null) {
				anim.clip = clip;
			}
			return anim[name];
		}

		internal static void Drew(string text) {
			if (text != null) {
				Labels.Add(text);
			}
		}

		internal static void Drew(Texture image) {
			if (image != null) {
				Labels.Add(image.name ?? "");
			}
		}

		/// <summary>
		/// True when this pass's click is inside the rect's corners moved by GUI.matrix (their
		/// bounding box); the click is then used, so no later button gets it.
		/// </summary>
		internal static bool TakeClick(Rect r) {
			if (click == null) {
				return false;
			}
			Matrix4x4 m = GUI.matrix;
			Vector3[] corners = {
				m.MultiplyPoint(new Vector3(r.xMin, r.yMin, 0f)), m.MultiplyPoint(new Vector3(r.xMax, r.yMin, 0f)),
				m.MultiplyPoint(new Vector3(r.xMin, r.yMax, 0f)), m.MultiplyPoint(new Vector3(r.xMax, r.yMax, 0f))
			};
			float xMin = corners[0].x, xMax = corners[0].x, yMin = corners[0].y, yMax = corners[0].y;
			foreach (Vector3 c in corners) {
				xMin = Mathf.Min(xMin, c.x);
				xMax = Mathf.Max(xMax, c.x);
				yMin = Mathf.Min(yMin, c.y);
				yMax = Mathf.Max(yMax, c.y);
			}
			Vector2 p = click.Value;
			if (p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax) {
				click = null;
				return true;
			}
			return false;
		}

		static partial void TickAnimation(float dt) {
			foreach (Animation anim in Live<Animation>()) {
				if (anim.enabled) {
					anim.Tick(dt);
				}
			}
		}

		static partial void BeginGUI() {
			Labels.Clear();
			Textures.Clear();
			click = pendingClick;
			pendingClick = null;
		}

		static partial void BeforeOnGUI() {
			GUI.Reset();
		}

		static partial void EndGUI() {
			click = null;
		}

		static partial void ResetMedia() {
			Labels.Clear();
			Textures.Clear();
			click = null;
			pendingClick = null;
			GUI.Reset();
		}
	}
}
