/*
 * Drives a UISlider as a bonus meter that fills from points and, while full, pulses its foreground
 * between full and half-bright blue.
 */
using UnityEngine;

[RequireComponent (typeof(UISlider))]
public class BonusBarSlider : MonoBehaviour {

	private UISlider bonusUISlider;

	private UISlicedSprite foreground;

	private float colorLevel = 1.0f;

	private float colorDirection = -2.0f / 5.0f;

	// Use this for initialization
	public void Start () {
		bonusUISlider = gameObject.GetComponent<UISlider>();
		foreground = bonusUISlider.foreground.GetComponent<UISlicedSprite>();
	}
	
	public bool AddPoints(int points)
	{
		// A full bar refuses more points and returns false, so true comes back only from the call
		// that fills it.
		if (bonusUISlider.sliderValue == 1.0f) return false;
		
		// Each point is 1/200 of the bar; 50 points at 0.9 gives 1.15, clamped to 1.0, returning
		// true.
		bonusUISlider.sliderValue = Mathf.Clamp01(bonusUISlider.sliderValue + (points / 200.0f));
		return (bonusUISlider.sliderValue == 1.0f);
	}

	public void ResetPoints()
	{
		bonusUISlider.sliderValue = 0.0f;
	}

	public void FixedUpdate () {
		if (bonusUISlider.sliderValue == 1.0f) {
			colorLevel = colorLevel + colorDirection * Time.deltaTime;
			if (colorLevel < 0.5f) {
				colorLevel = 0.5f;
				colorDirection = -colorDirection;
			} else if (colorLevel > 1) {
				colorLevel = 1.0f;
				colorDirection = -colorDirection;
			}
			foreground.color = new Color(0, 0, colorLevel);
		} else {
			foreground.color = Color.blue;
		}
	}
}
