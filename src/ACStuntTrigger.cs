/*
 * Component with an empty Start and no data or other behaviour.
 */
using UnityEngine;

public class ACStuntTrigger : MonoBehaviour
{

	public void Start()
	{
	}
}
