/*
 * Toggles the race overlay between play and pause: pausing shows the pause buttons and hides the
 * anchored inputs, and resuming reverses both.
 */
using UnityEngine;

public class GameOverlayObject : MonoBehaviour
{
	public GameObject overlayBG;
	public PauseButtonsObject pauseButtons;
	public GameObject inputs;
	public UILabel scoreLabel;
	public UILabel timerLabel;
	public UILabel positionLabel;
	public UILabel bonusLabel;

	private UIAnchor[] anchors;

	private bool isPaused = false;

	public void Start()
	{
		// Anchors are gathered once here, so SetPauseMode needs Start to have run first, and
		// anchors that are inactive at this point are never toggled.
		anchors = inputs.GetComponentsInChildren<UIAnchor>();
	}

	public void SetPauseMode(bool isPaused)
	{
		pauseButtons.gameObject.SetActive(isPaused);
		foreach (UIAnchor anchor in anchors) {
			anchor.gameObject.SetActive(!isPaused);
		}
		this.isPaused = isPaused;

		if (isPaused) {
			Globals.ShowTutorial("LevelTutorial", "How To Play", "Hold down the green button to go. The upper-right button brakes, the big red button fights, holding the yellow button does a stunt, and the blue button is nitro.");
		}
	}

	public bool IsPaused()
	{
		return isPaused;
	}
}
