// Stand-in for NGUI's UISlider: a value from 0 to 1 and the foreground widget that shows it.
using UnityEngine;

public class UISlider : MonoBehaviour {

	public Transform foreground;

	private float rawValue = 1f;

	// Kept between 0 and 1, as NGUI does.
	public float sliderValue {
		get { return rawValue; }
		set { rawValue = Mathf.Clamp01(value); }
	}
}
