using UnityEngine;

public class carselection : MonoBehaviour
{
	public Transform mainmenu;
	public Transform[] bikeTargets;
	public Transform[] levelTargets;
	public Transform loading;
	public Transform target;
	public float smooth;
	public int whichcar=1;
	public int whichlevel=1;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;	
	
	
	public void Start ()
		{
			// Time.timeScale persists across scene loads; the damping below scales with
			// Time.deltaTime and would freeze at 0.
			Time.timeScale = 1;
			
		}
	static bool goCam=false;
		public void Update() {

		if (goCam)
		{

		// Changes per frame, so the speed depends on frame rate: out to about 15 at 0.04 while
		// goCam is set, otherwise back to about 10 at 0.02.
		if (distance < 15)
			{
			distance+=0.04f;
			}
			}

			else
			{
			if (distance >10)
				{
				distance +=-0.02f;
				}
			}
			
			
		
	}

    /// <summary>
    /// Runs in LateUpdate so the camera follows the target after it has moved this frame.
    /// </summary>
    public void LateUpdate ()
		{
		//if camera not attached to target then return
		if (!target){
			return;
		}
		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		// Puts the camera distance units behind the target along the damped yaw: yaw 90 and
		// distance 10 give the target position minus (10, 0, 0).
		transform.position -= currentRotation * Vector3.forward * distance;

		// Set the height of the camera
		transform.position = new Vector3 (transform.position.x,currentHeight,transform.position.z);
		
		// Always look at the target
		transform.LookAt (target);
	}	
	
		//main menu camera target
		public void setmainmenu() {
		target = this.mainmenu;
	}
		//loadingscreen camera target
		public void setLoading () {
			
		target = this.loading;
	}

	//bike selector camera target
		public void carselections () {
		
		int arrayLength = this.bikeTargets.Length;
					
						
					
						// whichcar counts from 1 and wraps both ways: with 4 targets, 5 becomes 1
						// and 0 becomes 4. At least one target is needed.
						if (whichcar > arrayLength) {
							whichcar = 1;
						} 
						else if (whichcar < 1) {
							whichcar = arrayLength;
						}

						target = bikeTargets [whichcar - 1];
					
				
				
					


	}
	//level selection camera targets
	//set how many targets are needed in the inspector (eg. if you require 5 targets set 5)
	//and then attach them in the properties.
	public void levelselections() {
		int arrayLength = levelTargets.Length;
		// Same wrap as bike selection: whichlevel counts from 1 and needs a non-empty
		// levelTargets.
		if (whichlevel > arrayLength) {
			whichlevel = 1;
		} 
		else if (whichlevel < 1) {
			whichlevel = arrayLength;
		}
		target = levelTargets [whichlevel - 1];
	}
}
