/*
 * Adds an AudioSource in Start, set from the clip, volume and loop fields; PlayAudio and StopAudio
 * only work after Start has run.
 */
using UnityEngine;

public class ACAudioTrigger : MonoBehaviour
{
	public bool IsTrigger=true, LoopUntilExit=false;
	public float volume=1.0f;
	public AudioClip soundEffect;

	private AudioSource soundSource;
	
	public void Start()
	{
		soundSource = gameObject.AddComponent("AudioSource") as AudioSource;
		soundSource.loop = LoopUntilExit;
		soundSource.clip = soundEffect;
		soundSource.volume = volume;
	}

	public void PlayAudio()
	{
		soundSource.Play ();
	}
	public void StopAudio()
	{
		soundSource.Stop ();
	}
}
