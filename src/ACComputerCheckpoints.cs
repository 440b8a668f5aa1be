using UnityEngine;

public class ACComputerCheckpoints : MonoBehaviour {
	//Waypoint triggers
	int checkpoints;
	int lap = 0;
	int waypointLength = 20;
	
	public void OnTriggerEnter(Collider other){
		// The lap guard decides which renamed cube counts, so each cube is counted once per lap
		// and renamed for the next lap's match.
		if("Cube" == other.gameObject.name && lap == 0){
			other.gameObject.name = "Cube1";
			checkpoints++;
		}
		else if("Cube1" == other.gameObject.name && lap == 1){
			other.gameObject.name = "Cube2";
			checkpoints++;
		}
		else if("Cube2" == other.gameObject.name && lap == 2){
			other.gameObject.name = "Cube3";
			checkpoints++;
		}
		else if("Cube3" == other.gameObject.name && lap == 3){
			other.gameObject.name = "Cube4";
			checkpoints++;
		}
		// Both tests must hold, so all 20 checkpoints are needed before the lap advances and the
		// count resets to zero.
		if(checkpoints >= waypointLength && checkpoints >= 20){
			checkpoints = 0;
			lap++;
		}		
	
	}
}
