/*
 * Points a compass arrow every frame toward the nearest pond not yet revitalized, by straight-line
 * distance from the player. The compass hides when no such pond remains. The pond list is gathered
 * once in Start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PondNavigationArrow : MonoBehaviour {
  public RectTransform parentCompas;

  Pond[] allPonds;
  Player player;
  Vector2 worldPos;
  Image image;

  void Start() {
    player = GameManager.Instance.Player;
		allPonds = GameObject.FindObjectsOfType<Pond>();
    worldPos = Camera.main.ScreenToWorldPoint(transform.position);
    image = GetComponent<Image>();
  }

  void Update() {   
    var nearestPond = getNearestPond();
    if (nearestPond != null) {
      applyRot(nearestPond);
    } else {
      parentCompas.gameObject.SetActive(false);
    }
  }

  Pond getNearestPond() {
    Pond nearestPond = null;
    var nearestDistance = float.MaxValue;
    foreach (var pond in allPonds) {
      if (!pond.Revitalized) {
        var distance = Vector2.Distance(player.transform.position, pond.transform.position);
        if (distance < nearestDistance) {
          nearestDistance = distance;
          nearestPond = pond;
        }
      }
    }
    return nearestPond;
  }

  void applyRot(Pond pond) {
    // Converts the arrow's screen position to world space so the heading runs between two world
    // points.
    var heading = pond.transform.position - Camera.main.ScreenToWorldPoint(transform.position);
    heading.Normalize();
    float angle = Mathf.Atan2(heading.y, heading.x) * Mathf.Rad2Deg;
    // Subtracting 90 degrees lines up the arrow's local up axis, not its right axis, with the
    // heading. A heading of (1,0) gives a -90 rotation.
    transform.rotation = Quaternion.Euler(0, 0, angle - 90);
  }
}
