/*
 * Scales the health bar every frame to the player's current share of maximum health. On request,
 * it widens the whole panel to match a changed maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class HpPanel : MonoBehaviour {
  public RectTransform hpBar;
  private float defaultHpBarWidth;
  private Player player;

  private float defaultPlayerHp;

  void Start () {
    defaultHpBarWidth = hpBar.sizeDelta.x;
    player = GameManager.Instance.Player;
    defaultPlayerHp = player.health;
    rectTransform = GetComponent<RectTransform>();
  }

  bool resizing = false;
  float startResizingTime;
  float resizingDuration = 1f;
  float targetWidth;
  RectTransform rectTransform;

  void Update () {
    Vector2 sizeDelta = hpBar.sizeDelta;
    sizeDelta.x = defaultHpBarWidth * (player.CurrentHealth / player.health);
    hpBar.sizeDelta = sizeDelta;
    if (resizing && Time.time > startResizingTime + resizingDuration) {
      // This branch runs only after resizingDuration has passed, so the lerp factor is above 1 and
      // Mathf.Lerp clamps the result to targetWidth. Updating the baselines makes later resizes
      // scale from the new width.
      float width = Mathf.Lerp(defaultHpBarWidth, targetWidth, (Time.time - startResizingTime) / resizingDuration);
      rectTransform.sizeDelta = new Vector2(width, rectTransform.sizeDelta.y);
      resizing = false;
      defaultPlayerHp = player.health;
      defaultHpBarWidth = targetWidth;
    }
  }

  public void resizeHpPanel() {
    // Keeps the width per health point constant: 200 / 100 = 2, so raising maximum health to 110
    // targets a width of 220.
    var playerHpPerSegment = defaultHpBarWidth / defaultPlayerHp;
    targetWidth = playerHpPerSegment * player.health;
    startResizingTime = Time.time;
    resizing = true;
  }
}
