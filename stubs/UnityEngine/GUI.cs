// Stand-in for the engine's immediate-mode GUI (GUI, GUIUtility, GUIStyle, GUISkin) and GUIText / GUITexture: nothing is drawn; the host reads what was drawn and gives the click.
namespace UnityEngine {

	public static class GUI {
		static GUISkin defaultSkin = new GUISkin();
		static GUISkin current;

		/// <summary>Applied to every rect; reset to identity before each OnGUI call.</summary>
		public static Matrix4x4 matrix = Matrix4x4.identity;

		/// <summary>Never null: setting null gives the default skin back.</summary>
		public static GUISkin skin {
			get { return current ?? defaultSkin; }
			set { current = value; }
		}

		/// <summary>True when the host's click of this pass falls in the rect; the click is then used up.</summary>
		public static bool Button(Rect position, string text) {
			Host.Drew(text);
			return Host.TakeClick(position);
		}

		public static bool Button(Rect position, Texture image) {
			Host.Drew(image);
			return Host.TakeClick(position);
		}

		public static void Label(Rect position, string text) {
			Host.Drew(text);
		}

		public static void Label(Rect position, string text, GUIStyle style) {
			Host.Drew(text);
		}

		public static void Label(Rect position, Texture image) {
			Host.Drew(image);
		}

		public static void DrawTexture(Rect position, Texture image) {
			Host.Textures.Add(image);
		}

		internal static void Reset() {
			matrix = Matrix4x4.identity;
			current = null;
		}
	}

	public static class GUIUtility {
		/// <summary>Rotates later GUI drawing by angle degrees (clockwise on screen) about pivot.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) {
			Vector3 pivot = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.identity, Vector3.one)
				* Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0f, 0f, angle), Vector3.one)
				* Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one)
				* GUI.matrix;
		}
	}

	public class GUIStyle {
	}

	/// <summary>An asset (a ScriptableObject in the engine); holds nothing here.</summary>
	public class GUISkin : Object {
	}

	public class GUIText : Behaviour {
		public string text;
	}

	public class GUITexture : Behaviour {
		public Texture texture;
		public Rect pixelInset;

		/// <summary>
		/// The transform's x and y are fractions of the screen; the inset is added in pixels.
		/// </summary>
		public Rect GetScreenRect() {
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
	}
}
