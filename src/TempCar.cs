/*
 * Counts Nitro pickups and, after a three-second start delay, lets each nitro press spend one on a
 * boost, keeping ACAttack's nitro state and the input's nitro texture in step.
 */
using UnityEngine;

public class TempCar : MonoBehaviour {
	private ACInput input;
	
	
	public float nitroBoost = 0.5f;
	public float nitroTime = 3f;
	
	private float nitro = 0;
	
	private int nitroCount = 0;
	
	bool inNitro;
	
	ACAttack attack;
	public void OnTriggerEnter(Collider other)
	{
	  if(other.gameObject.name == ("Nitro"))
	  {		
		
		nitroCount ++;
		input.EnableNitroTex(true);
	  }
	}
		float preRaceTime;
	public void Start()
	{
	  input = FindObjectOfType(typeof(ACInput)) as ACInput;
	  attack = GetComponentInChildren<ACAttack>();
	  
	  // Start delay in seconds, counted down in Update before driving begins.
	  preRaceTime = 3;
	}
	
	public void Update()
	{
	  preRaceTime -= Time.deltaTime;
	  if(preRaceTime < 0)
	  {
	   preRaceTime = 0;
	   attack.SetActive(true); 
	  }
	
	  // Nothing below runs until the delay has been clamped to zero.
	  if(preRaceTime != 0)
	   return;  	
	  
	  if(nitro > 0)
	  {
		// nitro starts at nitroBoost and loses nitroBoost/nitroTime per second, so it empties
		// after nitroTime seconds, 3 by default.
		nitro = Mathf.Max( nitro - nitroBoost*(Time.deltaTime/nitroTime),0 );
		if(nitro == 0) 
		{
		  GetComponentInChildren<ACAttack>().SetInNitro(false);
		  inNitro = false;
		}
	  }
		
	  if(input.GetNitro() && nitroCount > 0)
	  {
		nitro = nitroBoost;
		GetComponentInChildren<ACAttack>().SetInNitro(true);
		nitroCount--;
		inNitro = true;
		if(nitroCount == 0){
			input.EnableNitroTex(false);
		}
	  }
	}
	
	public bool IsInNitro()
	{
	  return inNitro; 	
	}
}
