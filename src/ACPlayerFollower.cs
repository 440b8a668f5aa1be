using UnityEngine;

public class ACPlayerFollower : MonoBehaviour {

	public Vector3 offset;

	private GameObject playerObject;

	// Use this for initialization
	public void Start () {
		playerObject = GameObject.FindGameObjectWithTag("player");
	}
	
	// Update is called once per frame
	public void Update () {
		if (playerObject == null) {
			playerObject = GameObject.FindGameObjectWithTag("player");
		}
		if (playerObject != null) {
			gameObject.transform.position = playerObject.transform.position + offset;
		}
	}
}
