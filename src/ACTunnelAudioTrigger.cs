/*
 * Only holds an inspector trigger flag, true by default.
 */
using UnityEngine;

public class ACTunnelAudioTrigger : MonoBehaviour
{
	public bool IsTrigger=true;
}
