// Stand-in for NGUI's UIAnchor: keeps a widget at a screen edge; nothing to do without a screen.
using UnityEngine;

public class UIAnchor : MonoBehaviour {
}
