/*
 * Enemy variant that retargets every frame to whichever is nearest, the player or any enemy in
 * GameManager's list. It starts hidden and idle unless activeFromStart is set. A player entering
 * its trigger shows the sprite and sets active, which Enemy.Update needs before it moves or
 * shoots. HurtsEnemies is turned on here.
 */
using System.Linq;
using UnityEngine;

/**
 * The CommonEnemy daemon is the default daemon. Characteristics:
 *     -CommonEnemy daemons target the closest between the player and the other enemies.
 *     -CommonEnemy daemons hurt other enemies, too.
 *     -CommonEnemy daemons stay hidden until the player reaches them, unless they are active from start.
 */
public class CommonEnemy : Enemy {
	public bool activeFromStart;    // if active = true from start of scene

	private void Start () {
		base.Start ();		// inherit superclasse start

        if (activeFromStart) {
			this.activate ();
        }
        else {
            this.active = false;	// if not active from start, enemy is deactivated from start
        }

		this.HurtsEnemies = true;	// enemy hurts both player and other enemies
	}
	
	protected override void Update () {
		// The target is chosen before base.Update, so movement and attack use this frame's target.
		this.getClosestTarget ();	// chooses between player or other enemies (the closest)
		base.Update ();				// inherit superclass update
	}

	// compares distances between player and all existing enemies and set the closest as target
    private void getClosestTarget() {
		this.Target = GameManager.Instance.Player;		// first, target is player
		float playerDist = Vector2.Distance(this.getPosition(), this.Target.getPosition());	// gets distance between player and enemy

		// compares with all other enemies
		foreach (Enemy et in GameManager.Instance.Enemies.Where(e => e != this)) {
			float dist = Vector2.Distance(this.getPosition(), et.getPosition());	// calculates distance
            
			// The comparison is strict, so on a tie the earlier choice stays and the player wins
			// ties.
			if (playerDist > dist) {	// if enemy is closer, choose it as target
                playerDist = dist;
                this.Target = et;		// sets target
            }
        }
    }

	private void OnTriggerEnter2D(Collider2D collider) {
		// Only the first player contact activates the enemy; later contacts do nothing.
		if (Helper.isColliding(collider, Helper.LAYER_PLAYER) && !this.active) {	// when player collides with the enemy, activates it
			this.activate();
        }
    }

	private void activate() {
        this.active = true;						// enemy is active
        this.GetComponent<SpriteRenderer>().enabled = true;	// enemy sprite is visible
	}
}
