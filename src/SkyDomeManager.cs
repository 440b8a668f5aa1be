/*
 * Builds a hemispherical sky dome mesh with inward normals and keeps it horizontally centred on
 * the object tagged player, or once on the main camera if none exists. The mesh is built at Start
 * and rebuilt when radius changes. Each vertex row holds two separately mapped half rings.
 */
using UnityEngine;

public class SkyDomeManager :MonoBehaviour
{

	float lastRadius;
	public float radius;
	public int divisionsAround;
	public int divisionsUp;
	bool centered = false;
		
	
	public void Start()
	{
		CalculateDome();
		lastRadius = radius;
	}
	
	public void Update()
	{
		
		// The player is searched for every frame; only x and z follow, so the dome keeps its
		// height.
		GameObject player = GameObject.FindGameObjectWithTag("player");
		if(player != null)
		{
			transform.position = new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z);

		}
		else if(!centered)
		{
			transform.position = new Vector3(Camera.main.transform.position.x, transform.position.y, Camera.main.transform.position.z);
			centered = true;
		}
			
		
		if (lastRadius != radius)
		{
			CalculateDome();
			lastRadius = radius;
		}
	}
	
	public void CalculateDome()
	{
		// Rounds divisionsAround down to an even number, e.g. 7 becomes 6 and 6 stays 6.
		divisionsAround = (divisionsAround | 1 ) - 1;
		
		// Each row stores two half rings of halfDiv+1 vertices; 6 around and 4 up gives 8 per row,
		// 32 in total.
		Vector3[] vertices = new Vector3[divisionsUp * (divisionsAround + 2)];
		Vector3[] normals = new Vector3[vertices.Length];
		Vector2[] uv = new Vector2[vertices.Length];
		
		float farOver = 1f/256f;
		float nearOver = 1 - farOver;
		
		int halfDiv = divisionsAround/2;
		
		int q = 0;
		for (int k = 0; k < divisionsUp; k++)
		{
			for (int j = 0; j < (halfDiv + 1); j++)
			{
				// lat runs from 0 at the zenith to pi/2 at the horizon; divisionsUp must be at
				// least 2.
				float lat = (Mathf.PI/2) * k/ (divisionsUp - 1);
				float lon = Mathf.PI * j / halfDiv;
				
				Vector3 position = new Vector3(Mathf.Sin(lat) * Mathf.Cos(lon), Mathf.Cos(lat), Mathf.Sin(lat) * Mathf.Sin(lon));
				
				vertices[q] = position * radius;
				normals[q] = -position;
				// The top row maps to v=0.5 and the horizon to v=0; the second half ring mirrors
				// this into 0.5 to 1.
				uv[q] = new Vector2(Mathf.Lerp(farOver, nearOver, (1f * j)/halfDiv),0.5f - 0.5f * k/(divisionsUp - 1f));
				q++;
			}
			
			for (int j = 0; j < (halfDiv + 1); j++)
			{
				float lat = (Mathf.PI/2) * k/ (divisionsUp - 1);
				float lon = Mathf.PI + Mathf.PI * j / halfDiv;
				
				Vector3 position = new Vector3(Mathf.Sin(lat) * Mathf.Cos(lon), Mathf.Cos(lat), Mathf.Sin(lat) * Mathf.Sin(lon));
				
				vertices[q] = position * radius;
				normals[q] = -position;
				uv[q] = new Vector2(Mathf.Lerp(nearOver, farOver, (1f * j)/halfDiv),0.5f + 0.5f * k/(divisionsUp - 1f));				
				
				q++;
			}

		}
		
		int[] triangles = new int[(divisionsUp-1) * (divisionsAround + 1) * 6];
		
		int ti = 0;
		int vi = 0;
		
		for (int k = 0; k < (divisionsUp - 1); k++)
		{
			int thisRow = vi;
			int nextRow = thisRow + (divisionsAround + 2);
			
			int thisRowNext = thisRow + 1;
			int nextRowNext = nextRow + 1;
			
			for (int i2 = 0; i2 < halfDiv; i2++)
			{
				triangles[ti++] = thisRow;
				triangles[ti++] = nextRow;
				triangles[ti++] = nextRowNext;
				
				triangles[ti++] = nextRowNext;
				triangles[ti++] = thisRowNext;
				triangles[ti++] = thisRow;

				thisRow++;
				nextRow++;
				nextRowNext++;
				thisRowNext++;	
			}
			
			// Skips from the last vertex of the first half ring to the first of the second, so no
			// quad bridges the two halves.
			thisRow++;
			nextRow++;
			nextRowNext++;
			thisRowNext++;
			
			for (int i2 = 0; i2 < halfDiv; i2++)
			{
				triangles[ti++] = thisRow;
				triangles[ti++] = nextRow;
				triangles[ti++] = nextRowNext;
				
				triangles[ti++] = nextRowNext;
				triangles[ti++] = thisRowNext;
				triangles[ti++] = thisRow;

				thisRow++;
				nextRow++;
				nextRowNext++;
				thisRowNext++;	
			}
			
			vi += (divisionsAround + 2);
		}

		MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));
		
		// Vertices are set before triangles so the indices refer to the new vertex array.
		filter.mesh.vertices = vertices;
		filter.mesh.normals = normals;
		filter.mesh.uv = uv;
		filter.mesh.triangles = triangles;
	}
	

}
