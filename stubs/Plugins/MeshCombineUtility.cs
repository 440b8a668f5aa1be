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
	public static Mesh Combine(MeshInstance[] combines, bool generateStrips) {
		int vertexCount = 0;
		int triangleCount = 0;
		foreach (MeshInstance combine in combines) {
			if (combine.mesh == null) continue;
			vertexCount += combine.mesh.vertexCount;
			if (HasSubMesh(combine)) triangleCount += combine.mesh.GetTriangles(combine.subMeshIndex).Length;
		}

		Vector3[] vertices = new Vector3[vertexCount];
		Vector3[] normals = new Vector3[vertexCount];
		Vector2[] uv = new Vector2[vertexCount];
		int[] triangles = new int[triangleCount];
		int vertexOffset = 0;
		int triangleOffset = 0;

		foreach (MeshInstance combine in combines) {
			if (combine.mesh == null) continue;
			Vector3[] meshVertices = combine.mesh.vertices;
			Vector3[] meshNormals = combine.mesh.normals;
			Vector2[] meshUv = combine.mesh.uv;
			for (int i = 0; i < meshVertices.Length; i++) {
				vertices[vertexOffset + i] = combine.transform.MultiplyPoint(meshVertices[i]);
				if (i < meshNormals.Length) normals[vertexOffset + i] = combine.transform.MultiplyVector(meshNormals[i]).normalized;
				if (i < meshUv.Length) uv[vertexOffset + i] = meshUv[i];
			}
			if (HasSubMesh(combine)) {
				int[] meshTriangles = combine.mesh.GetTriangles(combine.subMeshIndex);
				for (int i = 0; i < meshTriangles.Length; i++) {
					triangles[triangleOffset + i] = meshTriangles[i] + vertexOffset;
				}
				triangleOffset += meshTriangles.Length;
			}
			vertexOffset += meshVertices.Length;
		}

		Mesh mesh = new Mesh();
		mesh.name = "Combined Mesh";
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.uv = uv;
		mesh.triangles = triangles;
		return mesh;
	}

	private static bool HasSubMesh(MeshInstance combine) {
		return combine.subMeshIndex >= 0 && combine.subMeshIndex < combine.mesh.subMeshCount;
	}
}
