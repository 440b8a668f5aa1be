/*
 * Applies the chosen graphics quality, then switches from the current menu object to the next one.
 */
using UnityEngine;

public class SetQuality : MonoBehaviour {

	public GameObject currentObject, nextObject;

	public ACQuality quality;

	public void OnClick() {
		switch(quality) {
		case ACQuality.HIGH:
			// The saved value differs from the engine level: HIGH sets level 4 and stores 3,
			// MEDIUM sets 3 and stores 2, LOW sets 0 and stores 1.
			QualitySettings.SetQualityLevel(4);
			PlayerPrefs.SetInt("Quality", 3);
			break;
		case ACQuality.MEDIUM:
			QualitySettings.SetQualityLevel(3);
			PlayerPrefs.SetInt("Quality", 2);
			break;
		case ACQuality.LOW:
			QualitySettings.SetQualityLevel(0);
			PlayerPrefs.SetInt("Quality", 1);
			break;
		default:
			break;
		}

		// The screen switch runs for every case, including the default that changes no settings.
		nextObject.SetActive(true);
		currentObject.SetActive(false);
	}

	public enum ACQuality {
		HIGH,
		MEDIUM,
		LOW
	}
}
