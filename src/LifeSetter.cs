/*
 * Shows the first totalLives icons in extraLives and hides the rest.
 */
using UnityEngine;

public class LifeSetter : MonoBehaviour
{
	public GameObject[] extraLives;

	public void SetLives(int totalLives) {
		for (int i = 0; i < extraLives.Length; i++) {
			extraLives[i].SetActive(i < totalLives);
		}
	}
}
