/*
 * Replays the level by reloading the active scene when handlePlayAgain is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class VictoryPanel : MonoBehaviour {

  public void handlePlayAgain() {
    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
  }
}
