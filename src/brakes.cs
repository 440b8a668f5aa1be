using UnityEngine;

public class brakes : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Light goes white while Fire1 is positive.
		if(Input.GetAxis ("Fire1") * -1.0f < 0.0f)
			renderer.material.color = Color.white;
		else
			renderer.material.color = Color.gray;
	}
}
