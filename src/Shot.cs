/*
 * Moves an enemy's projectile in a straight line from where init was called toward the target's
 * position at that moment. It travels maxShotDistance over maxShotDistance / shotSpeed seconds,
 * then destroys itself. A trigger hit on the player deals the attacker's damage and destroys the
 * shot; hits on enemies count only when the attacker hurts enemies, and the attacker itself is
 * never hit.
 */
using UnityEngine;

public class Shot : MonoBehaviour {

  Enemy attacker;

  float startTime;
  Vector2 startPosition;
  Vector2 endPosition;
  float duration;

  public void init(Enemy attacker) {
    this.attacker = attacker;
    startTime = Time.time;
    duration = attacker.maxShotDistance / attacker.shotSpeed;
    endPosition = getEndPosition();
  }

  Vector2 getEndPosition() {
    startPosition = transform.position;
    var angle = getAngle(startPosition, attacker.Target.getPosition());
    var q = Quaternion.AngleAxis(angle, Vector3.forward);
    return startPosition + (Vector2)(q * (Vector3)Vector2.right * attacker.maxShotDistance);
  }

  float getAngle(Vector2 vec1, Vector2 vec2) {
    var delta = vec2 - vec1;
    // Vector2.Angle has no sign, so the sign comes from whether the target lies below the shot. A
    // target straight below gives -90 degrees.
    var mul = vec2.y < vec1.y ? -1 : 1;
    return Vector2.Angle(Vector2.right, delta) * mul;
  }

  void Update () {
    var finished = (Time.time - startTime) / duration;
    if (finished >= 1) {
      dispose();
    } else {
      transform.position = Vector2.Lerp(startPosition, endPosition, finished);
    }
  }

  void OnTriggerEnter2D(Collider2D collider) {
    var character = collider.GetComponent<Character>();
    var isOtherThanAttacker = !character || character != attacker;
    var isCollidingEnemyOrPlayer = Helper.isColliding(collider, Helper.LAYER_PLAYER) ||
      (attacker.HurtsEnemies ? Helper.isColliding(collider, Helper.LAYER_ENEMY) : false);
    if (isOtherThanAttacker && isCollidingEnemyOrPlayer) {
      applyDamage(collider.GetComponent<Character>());
      dispose();
    }
  }

  void applyDamage(Character target) {
    target.reduceHealth(attacker.damage);
  }

  void dispose() {
    Object.Destroy(gameObject);
  }
}
