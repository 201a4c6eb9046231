/*
 * Base for hazard areas. Unity's trigger callbacks are filtered and passed to virtual enter, stay
 * and exit hooks that subclasses override; init lets a subclass set up after Start has read the
 * player. The hazard does nothing until the player first touches its trigger, which sets active
 * and shows its sprite. Only the player layer reaches the hooks, plus the enemy layer when
 * applyToEnemies is set. restore fades the corrupted sprite out and a detached restoreObject in,
 * then destroys this object after restoreTime. With no restoreObject it destroys this object at
 * once.
 */
using UnityEngine;

/**
 * The enviroment hazzards are the traps that surprises the player. Theirs acts depends on their types.
 * 
 *   - Damage areas hurts the target who collides with it.
 *   - Popper spikes periodically appears in their respective locations.
 *   - Slowdown areas reduces own target speed.
 * 
 * Target of the environment hazzards also can be other enemies.
 */
public class EnviroHazzard : MonoBehaviour {
	public GameObject restoreObject;			// restored object
	public bool activeFromStart = true;			// if the enviroment is active from start, by default
	public bool applyToEnemies = false;			// condiiton if the enemies will be affected by this enviroment

    protected Player player;					// player's reference
    /// <summary>
    /// Starts false; only activate sets it.
    /// </summary>
    protected bool active;                  // condiiton if different characters will be affected by this enviroment

    private float startRestorationTime;		// starting the restoration timestamp
    private bool restoring = false;			// is restoring?
    private bool restored = false;			// is restored?
    public SpriteRenderer corruptedSR;		// corrupted sprite
    private SpriteRenderer restoredSR;		// restored sprite
	/// <summary>
	/// Length in seconds of the restoration fade, and also the destroy delay used in restore.
	/// </summary>
	private float restoreTime = 1f;			// timelapse from restauration starts to ends


	protected virtual void handleEnterCollision(Character target) { }	// handle entering of player in enviroment if the classes needs it

	protected virtual void handleStayCollision(Character target) { }	// handle immergion of player in enviroment if the classes needs it

	protected virtual void handleExitCollision(Character target) { }	// handle exiting of player in enviroment if the classes needs it

	protected virtual void init() { } // handle initialization for enviroment objects if the classes needs it

	private void Start() {
		this.player = GameManager.Instance.Player;	// gets player reference
		this.restoredSR = this.restoreObject ? this.restoreObject.GetComponent<SpriteRenderer>() : null;	// gets restored sprite

		// Runs after player is set, so a subclass init can use it.
		this.init();	// initializate if the classes needs it
	}
	
	// updates sprites
	private void Update() {
		// check if they have been restored (fade)
		if (this.restoring) {
			// Fraction of the fade done: 0.25 s in with restoreTime 1 gives corrupted alpha 0.75
			// and restored alpha 0.25.
			float timeSinceStarted = (Time.time - this.startRestorationTime) / this.restoreTime;
			
			Color corruptedColor = this.corruptedSR.color;
			corruptedColor.a = 1f - timeSinceStarted;
			this.corruptedSR.color = corruptedColor;
			
			Color restoredColor = this.restoredSR.color;
			restoredColor.a = timeSinceStarted;
			this.restoredSR.color = restoredColor;
			
			// The fade ends once the fraction reaches 1.
			if (timeSinceStarted >= 1f) {
				this.restoring = false;
				this.restored = true;
			}
		}
	}

	// initializates elements that the class affects
    private void activate() {
        this.active = true;
        this.GetComponent<SpriteRenderer>().enabled = true;
	}

	// handle entering of target in enviroment
    private void OnTriggerEnter2D(Collider2D collider) {
        // when player is near
        if (Helper.isColliding(collider, Helper.LAYER_PLAYER) && !this.active) {
            this.activate();
        }

        if (this.active && this.collides(collider)) {
            this.handleEnterCollision(collider.GetComponent<Character>());
        }
    }

	// handle immergion of target in enviroment
    private void OnTriggerStay2D(Collider2D collider) {
        if (this.active && this.collides(collider)) {
            this.handleStayCollision(collider.GetComponent<Character>());
        }
    }

	// handle exiting of target in enviroment
    private void OnTriggerExit2D(Collider2D collider) {
        if (this.active && this.collides(collider)) {
            this.handleExitCollision(collider.GetComponent<Character>());
        }
    }

	// returns a condition depends on the classes type
    private bool collides(Collider2D collider) {
        // The enemy layer counts only when applyToEnemies is set.
        return Helper.isColliding(collider, Helper.LAYER_PLAYER) || (this.applyToEnemies ? Helper.isColliding(collider, Helper.LAYER_ENEMY) : false);
    }

	// activates restoration with restoreObject and/or destroying this instance
    public void restore() {
        if (this.restoreObject) {							// only if it's a restorable asset (pop-up spikes are not restoreable)
            // Detaching keeps the restored object alive when this object is destroyed.
            this.restoreObject.transform.parent = null;		// restoreable object belongs to this gameObject, so when the father dies, the restoreable object keep alive
            this.restoring = true;							// pop-up spike starts fading restoration
            this.startRestorationTime = Time.time;

           	// restoring was set above, so Update keeps fading until this object is destroyed after
           	// restoreTime.
           	Destroy(this.gameObject, this.restoreTime);		// this instance died, but the restoration object keep alive during this.restoreTime
        }
        else {
            Destroy(this.gameObject);		// no restoration object -> destroy this enviroment
        }
    }
}
