using UnityEngine;

/// <summary>
/// Sits on the player's bike and plays its looping tunnel sound while the bike is in a tunnel.
/// </summary>
public class SoundController : MonoBehaviour {

	public AudioSource tunnelAudio; // looping sound played while in a tunnel

	public void SetTunnelAudio(bool inTunnel) {
		if(inTunnel) {
			tunnelAudio.loop = true;
			tunnelAudio.Play();
		} else {
			tunnelAudio.Stop();
		}
	}
}
