/*
 * Activates the first totalNitros of nitros and deactivates the rest.
 */
using UnityEngine;

public class NitroSetter : MonoBehaviour
{
	public GameObject[] nitros;
	
	public void SetNitros(int totalNitros)
	{
		for (int i = 0; i < nitros.Length; ++i)
		{
			// Zero or negative hides every one; counts past the length show all.
			nitros[i].SetActive(i < totalNitros);
		}
	}
}
