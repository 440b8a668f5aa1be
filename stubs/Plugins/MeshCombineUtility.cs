// Stand-in for the standard assets' MeshCombineUtility: joins mesh instances into one mesh.
using UnityEngine;

public class MeshCombineUtility {

	public struct MeshInstance {
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	// Vertices and normals are moved by each instance's matrix; its sub-mesh's triangles are
	// re-indexed past the vertices before it. generateStrips makes no difference here.
	public static Mesh Combine(MeshInstance[] instances, bool generateStrips) {
		int vertexCount = 0;
		int triangleCount = 0;
		foreach (MeshInstance instance in instances) {
			if (instance.mesh == null) continue;
			vertexCount += instance.mesh.vertexCount;
			if (HasSubMesh(instance)) triangleCount += instance.mesh.GetTriangles(instance.subMeshIndex).Length;
		}

		Vector3[] vertices = new Vector3[vertexCount];
		Vector3[] normals = new Vector3[vertexCount];
		Vector2[] uv = new Vector2[vertexCount];
		int[] triangles = new int[triangleCount];
		int vertexOffset = 0;
		int triangleOffset = 0;

		foreach (MeshInstance instance in instances) {
			if (instance.mesh == null) continue;
			Vector3[] meshVertices = instance.mesh.vertices;
			Vector3[] meshNormals = instance.mesh.normals;
			Vector2[] meshUv = instance.mesh.uv;
			for (int i = 0; i < meshVertices.Length; i++) {
				vertices[vertexOffset + i] = instance.transform.MultiplyPoint(meshVertices[i]);
				if (i < meshNormals.Length) normals[vertexOffset + i] = instance.transform.MultiplyVector(meshNormals[i]).normalized;
				if (i < meshUv.Length) uv[vertexOffset + i] = meshUv[i];
			}
			if (HasSubMesh(instance)) {
				int[] meshTriangles = instance.mesh.GetTriangles(instance.subMeshIndex);
				for (int i = 0; i < meshTriangles.Length; i++) {
					triangles[triangleOffset + i] = meshTriangles[i] + vertexOffset;
				}
				triangleOffset += meshTriangles.Length;
			}
			vertexOffset += meshVertices.Length;
		}

		// Only positions, normals and the first UV set go into the new mesh in this stub, while
		// the standard assets' MeshCombineUtility also carries tangents, colours and the second UV
		// set across.
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.uv = uv;
		mesh.triangles = triangles;
		return mesh;
	}

	private static bool HasSubMesh(MeshInstance instance) {
		return instance.subMeshIndex >= 0 && instance.subMeshIndex < instance.mesh.subMeshCount;
	}
}
