/*
 * While the panel is active, any key press reloads the current scene by name, which restarts the
 * game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverPanel : MonoBehaviour {
  
  void Update () {
    if (Input.anyKeyDown) {
      handleRestartGame();
    }
  }

  public void handleRestartGame() {
    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
  }
}
