/*
 * Only holds inspector values: a trigger flag and a minimum speed defaulting to 45.
 */
using UnityEngine;

public class ACRagdollTrigger : MonoBehaviour
{
	public bool IsTrigger=true;
	public float MinSpeed=45.0f;
}
