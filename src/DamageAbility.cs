/*
 * Trigger on an enemy's child object that hurts the player by the parent Enemy's damage each time
 * the player enters it.
 */
using UnityEngine;

/**
 * Exclusive class used by the enemy. With this class DamageAbility can hit the player.
 */
public class DamageAbility : MonoBehaviour {
    private float damage;       // damage the player will take when it collides with the daemon

    void Awake() {
		this.damage = GetComponentInParent<Enemy>().damage;		// gets damage of enemy
    }

    private void OnTriggerEnter2D(Collider2D collider) {
		if (collider.tag == "Player") {	// if player collidea with enemy
            // Hits once per entry; staying inside deals no further damage.
            GameManager.Instance.Player.reduceHealth(this.damage);
        }
    }
}
