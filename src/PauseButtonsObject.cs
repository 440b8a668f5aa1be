/*
 * Lays out one shared panel in three modes (pause, game over and win) by toggling four buttons,
 * relabeling them and filling in the score text. isWin records which result screen was shown last,
 * so ShowButtonsOnAd can restore that button set after HideButtonsOnAd has hidden all four.
 * ShowPause leaves isWin as it was.
 */
using UnityEngine;

public class PauseButtonsObject : MonoBehaviour
{
	public ACInputButton leftButton;
	public ACInputButton middleButton;
	public ACInputButton rightButton;
	public ACInputButton musicButton;
	public UILabel headerLabel;
	public UILabel scoreLabel;
	public UILabel highScoreLabel;
	public UILabel careerScoreLabel;
	public UILabel notificationLabel;

	private bool isWin = false;

	public void ShowPause() 
	{
		leftButton.gameObject.SetActive(true);
		middleButton.gameObject.SetActive(true);
		rightButton.gameObject.SetActive(true);
		// The music button shows only on the iPhone player; the score labels are cleared so text
		// from a previous result screen is not left over.
		musicButton.gameObject.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);
		
		leftButton.GetComponentInChildren<UILabel>().text = "MAIN MENU";
		middleButton.GetComponentInChildren<UILabel>().text = "RESTART";
		rightButton.GetComponentInChildren<UILabel>().text = "RESUME";

		headerLabel.text = "PAUSE";
		scoreLabel.text = string.Empty;
		highScoreLabel.text = string.Empty;
		careerScoreLabel.text = string.Empty;
		notificationLabel.text = string.Empty;
	}

	public void ShowGameOver(int score, int highScore, int careerScore)
	{
		leftButton.gameObject.SetActive(true);
		middleButton.gameObject.SetActive(false);
		rightButton.gameObject.SetActive(true);
		musicButton.gameObject.SetActive(false);

		leftButton.GetComponentInChildren<UILabel>().text = "MAIN MENU";
		// Game over puts RESTART on the right button, while the middle button, which reads RESTART
		// when paused, stays hidden.
		rightButton.GetComponentInChildren<UILabel>().text = "RESTART";

		headerLabel.text = "GAME OVER";
		scoreLabel.text = "SCORE: " + score;
		highScoreLabel.text = "HIGH SCORE: " + highScore;
		careerScoreLabel.text = "CAREER SCORE: " + careerScore;
		notificationLabel.text = string.Empty;

		isWin = false;
	}

	public void ShowWin(int score, int highScore, int careerScore, bool beatHighScore, bool unlockedLevel)
	{
		leftButton.gameObject.SetActive(false);
		middleButton.gameObject.SetActive(true);
		rightButton.gameObject.SetActive(false);
		musicButton.gameObject.SetActive(false);

		middleButton.GetComponentInChildren<UILabel>().text = "MAIN MENU";

		headerLabel.text = "RACE COMPLETE";
		scoreLabel.text = "SCORE: " + score;
		highScoreLabel.text = "HIGH SCORE: " + highScore;
		careerScoreLabel.text = "CAREER SCORE: " + careerScore;

		notificationLabel.text = string.Empty;
		// Both notices can appear; the newline puts the unlock line under the high-score line when
		// both flags are true.
		if (beatHighScore) {
			notificationLabel.text += "You got a new high score!\n";
		}
		if (unlockedLevel) {
			notificationLabel.text += "You unlocked a new level!";
		}

		isWin = true;
	}

	public void HideButtonsOnAd()
	{
		leftButton.gameObject.SetActive(false);
		middleButton.gameObject.SetActive(false);
		rightButton.gameObject.SetActive(false);
		musicButton.gameObject.SetActive(false);
	}

	public void ShowButtonsOnAd()
	{
		// isWin comes from the last ShowWin or ShowGameOver; it starts false, so without either
		// call the game-over layout is restored.
		if (isWin) {
			leftButton.gameObject.SetActive(false);
			middleButton.gameObject.SetActive(true);
			rightButton.gameObject.SetActive(false);
			musicButton.gameObject.SetActive(false);
		} else {
			leftButton.gameObject.SetActive(true);
			middleButton.gameObject.SetActive(false);
			rightButton.gameObject.SetActive(true);
			musicButton.gameObject.SetActive(false);
		}
	}
}
