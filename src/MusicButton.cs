/*
 * A click handler whose OnClick does nothing when invoked.
 */
using UnityEngine;

public class MusicButton : MonoBehaviour {

	public void OnClick()
	{
	}
}
