/*
 * Gives other scripts one shared access point, set in Awake, for switching the scene's UI panels:
 * it shows the game-over and victory panels, hides the start panel and flashes the dash indicator.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasManager : MonoBehaviour {

  public static CanvasManager Instance;
  public GameOverPanel gameOverPanel;
  public VictoryPanel victoryPanel;
  public DashAbilityPanel dashAbilityPanel;
  public RectTransform startGamePanel;

	void Awake () {
    Instance = this;
	}

  public void showGameOverPanel() {
    gameOverPanel.gameObject.SetActive(true);
  }

  public void showVictoryPanel() {
    victoryPanel.gameObject.SetActive(true);
  }

  public void blinkDashAbilityPanel() {
    dashAbilityPanel.highlightWithDelay();
  }

  public void hideStartGamePanel() {
    startGamePanel.gameObject.SetActive(false);
  }
}
