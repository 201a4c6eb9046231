/*
 * Hazard area that, while active and a character stays inside, takes damage off that character
 * each time more than damageInterval has passed since the last hit.
 */
using UnityEngine;

/**
 * Enviroment hazzard area that periodically hurts the target while it stays in it.
 */
public class DamageAreaEH : EnviroHazzard {
	public float damage = 1f;				// damage of target
	public float damageInterval = 0.3f;		// delay between hit

	private float lastDamageTime;			// last timestamp

	// handle when the target stays in the area
    protected override void handleStayCollision(Character target) {
        base.handleStayCollision(target);

		// if player or enemy is immersed and the damage interval has elapsed
		if (Time.time > this.lastDamageTime + this.damageInterval) {
			this.applyDamage(target);
        }
    }

	// damages target
    private void applyDamage(Character target) {
		target.reduceHealth(this.damage);	// reduce hp
		this.lastDamageTime = Time.time;	// updates last timestamp
    }
}
