using UnityEngine;
using System.Collections;

// Attach this script as a parent to some game objects. The script
// will then combine the meshes at startup. This is useful as an optimization.
// Meshes are grouped by material; if more than one material is used,
// one child object holding a combined mesh is created per material.

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {	
	public bool generateTriangleStrips = true;

	void Start() {
			// gets an array of all meshfilter components that are attached to a game object that is a child of attached game object
		Component[] filters = GetComponentsInChildren(typeof(MeshFilter));
		// Taken once. Every instance is moved into this object's local space, so the combined mesh
		// sits under this transform.
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		Hashtable materialToMesh = new Hashtable ();

		// loops through the count of filters
		for (int i=0;i<filters.Length;i++) {
				// resets filter to Unity's MeshFilter component type which is needed for other functions such as sharedMesh etc
			MeshFilter filter = (MeshFilter)filters[i];
				// gets the renderer attached to the same GameObject as the filter
			Renderer curRenderer = filters[i].renderer;
				// creates a base struct of type MeshCombineUtility.MeshInstance () and calls it combine
			MeshCombineUtility.MeshInstance combine = new MeshCombineUtility.MeshInstance ();

				// this sets combine to an instance of the mesh that is attached to the sharedMesh of the target filter
			combine.mesh = filter.sharedMesh;
			
				// we ignore meshfilters that don't have an enabled renderer or a mesh
			if (curRenderer != null && curRenderer.enabled && combine.mesh != null) {
				
					// meshes inside the mesh filters are in their own coordinate space, so
					// all the submeshes must be transformed by their own localToWorld and the parent's worldToLocal
				combine.transform = myTransform * filters[i].transform.localToWorldMatrix;
					// grab the materials from the renderer of the filter
				Material[] materials = curRenderer.sharedMaterials;
					// because meshes can share their combined sizes between multiple materials, this is the essential sorting mechanic going on here
				for (int m=0;m<materials.Length;m++) {
					
					
					
					// Materials beyond the submesh count reuse the last submesh. With 3 materials
					// on a 2-submesh mesh the indices are 0, 1, 1.
					combine.subMeshIndex = System.Math.Min (m, combine.mesh.subMeshCount - 1);

						// since each mesh can have multiple materials assigned to it, this if else statement is designed to keep meshes in alignment with their materials
					ArrayList combines = (ArrayList)materialToMesh[materials[m]];
					if (combines != null) {
							//since we are using MeshInstance struct data, we need to add it to the list for final combining
						combines.Add (combine);
						
						
					} else {
						combines = new ArrayList();
							//create a MeshInstance struct representing a set of base information for the mesh combiner utility
						combines.Add (combine);
							//keep it in alignment with its own material using a hash table
						materialToMesh.Add (materials[m], combines);}}
						
				// this disables a mesh in a mesh filter's renderer
					// is is important that this is called on the mesh filter's renderer, and not referencing a parent's renderer
				curRenderer.enabled = false;
			}
		}

		// one combined mesh is built for each material
		foreach (DictionaryEntry de in materialToMesh) {
				//read the list of mesh instances collected for this material
			ArrayList elements = (ArrayList)de.Value;
				//convert the list to an array for the mesh combiner utility
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
				//this checks whether only a single material is used
			if (materialToMesh.Count == 1) {
					// a single material: the combined mesh goes on this game object
				if (GetComponent(typeof(MeshFilter)) == null) {
						//add a mesh filter component in preparation for combining
					gameObject.AddComponent(typeof(MeshFilter));}
				if (!GetComponent("MeshRenderer")) {
					gameObject.AddComponent("MeshRenderer");}
				MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine (instances, generateTriangleStrips);
				renderer.material = (Material)de.Key;
				renderer.enabled = true;
			} else {
					// several materials: the combined mesh goes on a new child object
				GameObject go = new GameObject("Combined mesh");
				// Identity local transform, because the instances are already in this object's
				// local space.
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;
				go.AddComponent(typeof(MeshFilter));
				go.AddComponent("MeshRenderer");
				go.renderer.material = (Material)de.Key;
					//set current mesh filter to go
				MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine (instances, generateTriangleStrips);
				}
			
		}
	}
}
