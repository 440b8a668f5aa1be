/*
 * Sets the required UILabel once, at Start, to a career score heading followed by the score from
 * ACPrefsManager.
 */
using UnityEngine;

[RequireComponent (typeof (UILabel))]
public class ScoreLabel : MonoBehaviour {

	private UILabel uiLabel;

	// Use this for initialization
	public void Start () {
		uiLabel = gameObject.GetComponent<UILabel>();
        uiLabel.text = "CAREER SCORE:\\n" + ACPrefsManager.GetScore().ToString();
	}
}
