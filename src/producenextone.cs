/*
 * Spawns nextprefab at the prefab's own stored position on Start, and again each time nextone is
 * called.
 */
using UnityEngine;

public class producenextone : MonoBehaviour 
{

	public GameObject nextprefab;
	public Vector3 posi;

     void Start()
	 {

	 Instantiate(nextprefab);
	 
	 }
	  void nextone()
		
		{
		
		Instantiate(nextprefab);
		
		}
}
