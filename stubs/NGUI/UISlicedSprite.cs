// Stand-in for NGUI's UISlicedSprite: a sprite widget with a tint colour.
using UnityEngine;

public class UISlicedSprite : MonoBehaviour {

	public Color color = Color.white;
}
