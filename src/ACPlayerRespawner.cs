/*
 * Waits a fixed real-time delay after a crash, then passes the old player transform to the ranking
 * script, respawns through SmoothFollowNew and carries over the nitro count. Finally it destroys
 * the old player, bike and ragdoll. ACPlayer fills its fields and calls PlayCrashSound right after
 * adding it.
 */
using UnityEngine;

public class ACPlayerRespawner : MonoBehaviour
{
	public Transform oldTransform;
	
	public GameObject bike;
	public GameObject ragdoll;
	public GameObject bikeBody;
	public GameObject ragdollBody;
	
	public float totalSeconds;
	public int nitroCount;
	
	public AudioClip bikeCrashClip;
	public AudioClip bodyCrashClip;
	private AudioSource bikeSource;
	private AudioSource bodySource;

	private float startTime;
	private bool isRespawned;
	
	private ranking rankScript;
	
	public void Start()
	{
		rankScript = GameObject.Find("LevelControl").GetComponent<ranking>();
		// Real time is unaffected by Time.timeScale, so the delay also runs while paused.
		startTime = Time.realtimeSinceStartup;
	}
	
	public void PlayCrashSound()
	{
		bikeSource = bikeBody.AddComponent<AudioSource>();
		bikeSource.loop = true;
		bikeSource.clip = bikeCrashClip;
		bikeSource.Play();
		
		bodySource = ragdollBody.AddComponent<AudioSource>();
		bodySource.loop = true;
		bodySource.clip = bodyCrashClip;
		bodySource.Play();
	}
	
	public void Update()
	{
		if(!isRespawned)
		{
			// locate checkpoint
			if(Time.realtimeSinceStartup - startTime > totalSeconds)
			{
				// Set first so the respawn happens once.
				isRespawned = true;
				rankScript.GetCheckpointTransform(oldTransform);
				
				//respawn player at last checkpoint
				SmoothFollowNew sf = Camera.main.GetComponentInChildren<SmoothFollowNew>();
				
				GameObject newPlayerBike = sf.RespawnPlayer(oldTransform);
				newPlayerBike.GetComponent<Car>().SetNitro(nitroCount);
				
				Destroy(oldTransform.gameObject);
				Destroy(bike);
				Destroy(ragdoll);
			}
		}
	}
}
