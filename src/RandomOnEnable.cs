/*
 * On each enable, activates one random array object and deactivates all the others.
 */
using UnityEngine;

public class RandomOnEnable : MonoBehaviour {
	
	public GameObject[] gameObjs;
	
	public void OnEnable() {
		
		int index = Random.Range(0, gameObjs.Length);
		
		for (int i = 0; i < gameObjs.Length; i++) {
			gameObjs[i].SetActive(i == index);
		}
	}
}
