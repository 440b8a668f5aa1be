// Stand-in for the engine's Renderer, MeshRenderer, SkinnedMeshRenderer, Material, Texture, Texture2D, Mesh, MeshFilter, Camera, Light, ParticleSystem and Gizmos: data only, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine {

	/// <summary>
	/// As in the engine, reading material or materials gives this renderer its own copy of each
	/// shared material once; sharedMaterial(s) never copy. A renderer with no material gets a new
	/// default one when material(s) is read.
	/// </summary>
	public class Renderer : Component, ICopyHook {
		public bool enabled = true;
		Material[] mats = new Material[0];
		bool[] owned = new bool[0];

		public Material sharedMaterial {
			get { return mats.Length > 0 ? mats[0] : null; }
		}

		public Material[] sharedMaterials {
			get { return (Material[])mats.Clone(); }
			set {
				mats = value != null ? (Material[])value.Clone() : new Material[0];
				owned = new bool[mats.Length];
			}
		}

		public Material material {
			get {
				Own(0);
				return mats[0];
			}
			set { SetSlot(0, value); }
		}

		public Material[] materials {
			get {
				Own(0);
				for (int i = 1; i < mats.Length; i++) {
					Own(i);
				}
				return (Material[])mats.Clone();
			}
		}

		void Grow(int count) {
			if (mats.Length < count) {
				System.Array.Resize(ref mats, count);
				System.Array.Resize(ref owned, count);
			}
		}

		void SetSlot(int i, Material m) {
			Grow(i + 1);
			mats[i] = m;
			owned[i] = false;
		}

		void Own(int i) {
			Grow(i + 1);
			if (!owned[i]) {
				mats[i] = mats[i] != null ? new Material(mats[i]) { name = mats[i].name + " (Instance)" } : new Material();
				owned[i] = true;
			}
		}

		// A copy shares the original's materials until it reads material(s) and gets its own.
		void ICopyHook.AfterCopy(Component original) {
			owned = new bool[mats.Length];
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class SkinnedMeshRenderer : Renderer {
	}

	public class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material() {
			name = "Default-Material";
		}

		public Material(Material source) {
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) {
			offsets[propertyName] = offset;
		}

		public Vector2 GetTextureOffset(string propertyName) {
			Vector2 offset;
			return offsets.TryGetValue(propertyName, out offset) ? offset : Vector2.zero;
		}
	}

	public class Texture : Object {
		int widthField;
		int heightField;

		internal Texture(int width, int height) {
			widthField = width;
			heightField = height;
		}

		public int width { get { return widthField; } }
		public int height { get { return heightField; } }
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) : base(width, height) {
		}
	}

	/// <summary>
	/// Plain arrays, copied in and out as in the engine. Triangles are kept per sub-mesh;
	/// `triangles` reads all of them and setting it leaves one sub-mesh.
	/// </summary>
	public class Mesh : Object {
		Vector3[] verts = new Vector3[0];
		Vector3[] norms = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		List<int[]> subMeshes = new List<int[]> { new int[0] };

		public Mesh() {
			name = "";
		}

		internal Mesh(Mesh source) {
			name = source.name + " Instance";
			verts = source.verts;
			norms = source.norms;
			uvs = source.uvs;
			subMeshes = new List<int[]>(source.subMeshes);
		}

		public Vector3[] vertices {
			get { return (Vector3[])verts.Clone(); }
			set { verts = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		}

		public int vertexCount { get { return verts.Length; } }

		public Vector3[] normals {
			get { return (Vector3[])norms.Clone(); }
			set { norms = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		}

		public Vector2[] uv {
			get { return (Vector2[])uvs.Clone(); }
			set { uvs = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
		}

		public int[] triangles {
			get {
				List<int> all = new List<int>();
				foreach (int[] t in subMeshes) {
					all.AddRange(t);
				}
				return all.ToArray();
			}
			set { subMeshes = new List<int[]> { value != null ? (int[])value.Clone() : new int[0] }; }
		}

		public int subMeshCount {
			get { return subMeshes.Count; }
			set {
				while (subMeshes.Count < value) {
					subMeshes.Add(new int[0]);
				}
				if (value >= 0 && subMeshes.Count > value) {
					subMeshes.RemoveRange(value, subMeshes.Count - value);
				}
			}
		}

		public int[] GetTriangles(int submesh) {
			return (int[])subMeshes[submesh].Clone();
		}

		public void SetTriangles(int[] triangles, int submesh) {
			if (submesh >= subMeshes.Count) {
				subMeshCount = submesh + 1;
			}
			subMeshes[submesh] = triangles != null ? (int[])triangles.Clone() : new int[0];
		}
	}

	/// <summary>
	/// Reading mesh gives this filter its own copy of the shared mesh once (a new empty mesh when
	/// there is none); setting mesh makes that mesh this filter's own.
	/// </summary>
	public class MeshFilter : Component, ICopyHook {
		Mesh shared;
		bool owned;

		public Mesh sharedMesh {
			get { return shared; }
			set {
				shared = value;
				owned = false;
			}
		}

		public Mesh mesh {
			get {
				if (!owned || shared == null) {
					shared = shared != null ? new Mesh(shared) : new Mesh();
					owned = true;
				}
				return shared;
			}
			set {
				shared = value;
				owned = true;
			}
		}

		void ICopyHook.AfterCopy(Component original) {
			owned = false;
		}
	}

	public class Camera : Behaviour {
		/// <summary>The first enabled camera on a live, active object tagged MainCamera.</summary>
		public static Camera main {
			get {
				foreach (Camera c in Host.Live<Camera>()) {
					if (c.enabled && c.gameObject.tag == "MainCamera") {
						return c;
					}
				}
				return null;
			}
		}
	}

	public class Light : Behaviour {
	}

	/// <summary>No particles: Play does nothing. Loops by default, as in the engine.</summary>
	public class ParticleSystem : Component {
		public bool loop = true;

		public void Play() {
		}
	}

	/// <summary>Editor drawing: does nothing.</summary>
	public static class Gizmos {
		public static Color color;

		public static void DrawSphere(Vector3 center, float radius) {
		}

		public static void DrawWireSphere(Vector3 center, float radius) {
		}
	}
}
