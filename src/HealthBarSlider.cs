/*
 * Shows health as the fill fraction of a UISlider; for example, 30 of 120 gives 0.25.
 */
using UnityEngine;

[RequireComponent (typeof(UISlider))]
public class HealthBarSlider : MonoBehaviour {

	private UISlider healthUISlider;

	// Use this for initialization
	public void Start () {
		healthUISlider = gameObject.GetComponent<UISlider>();
	}

	public void SetHealth(int health, int maxHealth)
	{
		healthUISlider.sliderValue = (health * 1.0f) / (maxHealth * 1.0f);
	}
}
