/*
 * Slows a character staying in the area to speedSlowdown times its DefaultSpeed and sets it back
 * on exit. The activated set applies the slowdown once per stay of each target, not every physics
 * step. A default speed of 4 with factor 0.5 gives 2.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 * Enviroment hazzzard area that reduces the speed of the player or enemies depending of the enviroment.
 */
public class SlowdownEH : EnviroHazzard {
    public float speedSlowdown = 0.5f;		// depends on the type of slowdown area
    private float startTime;				// timestamp existing if theres slowdown
    private HashSet<Character> activated = new HashSet<Character>();	// targets already slowed in this stay

	// handle playet on slowdown
    protected override void handleStayCollision(Character target) {
        base.handleStayCollision(target);

        // slow down only if it's not activated yet for this target
        if (this.activated.Add(target)) {
            this.startSlowDown(target);
        }
    }

	// handle playet exiting slowdown
    protected override void handleExitCollision(Character target) {
        base.handleExitCollision(target);
        this.stopSlowDown(target);
    }

	// Reduce target's speed
    private void startSlowDown(Character target) {
        this.startTime = Time.time;
        target.setSpeed(target.DefaultSpeed * this.speedSlowdown);

        Debug.Log("Target speed was reduced to " + target.Speed + " from " + this.gameObject.name);
    }

	// Resets target to their original spedd
    private void stopSlowDown(Character target) {
        // Restores DefaultSpeed rather than the speed the target had on entry, and re-arms the
        // area for this target.
        target.setSpeed(target.DefaultSpeed);
        this.activated.Remove(target);
    }
}
