// Stand-in for NGUI's UISlider: a value from 0 to 1 and the foreground widget that shows it.
using UnityEngine;

public class UISlider : MonoBehaviour {

	public Transform foreground;

	private float fill = 1f;

	// Full until set; kept between 0 and 1.
	public float sliderValue {
		get { return fill; }
		set { fill = Mathf.Clamp01(value); }
	}
}
