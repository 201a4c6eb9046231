/*
 * Draws the player's dash cooldown as a radial fill every frame, and flashes a highlight image for
 * 0.3 seconds when asked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DashAbilityPanel : MonoBehaviour {

  public Image cooldownImage;
  public Image highlightImage;
  Player player;

  void Start () {
    player = GameManager.Instance.Player;
  }

  void Update() {
    // A zero DashStartTime gives an empty fill. Otherwise the fill falls from 1 to 0 over
    // dashCooldown: 0.5 s into a 2 s cooldown gives 0.75.
    cooldownImage.fillAmount = player.DashStartTime == 0 ? 0 : 1 - Mathf.Min(1, (Time.time - player.DashStartTime) / player.dashCooldown);
  }

  public void highlightWithDelay() {
    highlightImage.enabled = true;
    StartCoroutine(hideHighlightWithDelay());
  }

  IEnumerator hideHighlightWithDelay() {
    yield return new WaitForSeconds(0.3f);
    highlightImage.enabled = false;
  }
}
