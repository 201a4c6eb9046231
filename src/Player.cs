/*
 * The player character. handleMovement, called from Character.Update, reads keys or axes into four
 * direction flags and may start a dash. FixedUpdate turns those flags into a Rigidbody2D velocity,
 * animation parameters and footstep audio. During a dash the flags are frozen, so the last held
 * direction continues at dashSpeed until DashDuration has passed; dashCooldown must then also pass
 * before another dash. setSurface picks which of the two footstep sources is audible. On death the
 * player triggers game over and disables itself.
 */
using UnityEngine;

/**
 * The player's class.
 */
public class Player : Character {
	public AudioSource grassMovement;	// movement on grass
	public AudioSource soilMovement;	// movement on soil

    [Header("Dash")]
    public float dashDistance;		// distance of dash
    public float dashSpeed;			// speed of dash
    public float dashCooldown;		// cooldown of dash
    public AudioSource dashSound;	// dash audio
    private bool useDash;			// check if player can use dash
    private bool activeDash;		// check if player is doing a dash

	// set which surface accepts: grass or soil
	public enum SURFACE {SOIL, GRASS};
	public SURFACE CurrentSurface { get; private set;}

    public float DashStartTime { get; private set; }	// sets with the time at dash starts
    public float DashDuration { get; private set; }  // distance / speed = duration of dash

	private bool moveUp = false;		// move player up
	private bool moveDown = false;		// move player down
	private bool moveLeft = false;		// move player left
	private bool moveRight = false;		// move player right
	
	private SpriteRenderer spriteRenderer;				// current player sprite
    private Rigidbody2D rigidBody;						// current player rigidbody
    /// <summary>
    /// Last direction actually moved. It keeps the previous facing when the player stops and drives
    /// the sprite flip.
    /// </summary>
    private Vector2 lastNonZeroDir;						// last direction time,
    private Vector2 lastDirection;						// current direction
    public float animationSpeed;						// velocity of movement animation
	

    private void Start() {
        base.Start();

        // For example, dashDistance 4 and dashSpeed 20 give a 0.2 s dash.
        this.DashDuration = this.dashDistance / this.dashSpeed;
        this.spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        this.rigidBody = GetComponent<Rigidbody2D>();
    }

    private void Update() {
        base.Update();

        // Ends the dash once more than DashDuration has passed since DashStartTime.
        if (this.activeDash && Time.time > this.DashStartTime + this.DashDuration) {
            this.stopDash();
        }
            
        // Applies animationSpeed to the Animator every frame, so a changed field value takes
        // effect at once.
        GetComponent<Animator>().speed = this.animationSpeed;
    }

	
	// sets surface on interrevitalized areas
	public void setSurface(SURFACE surface) {
		this.CurrentSurface = surface;		// surface type
		// Both footstep sources play together; the surface only decides which one is heard at
		// volume 0.2 while the other sits at 0.
		this.grassMovement.volume = (surface == SURFACE.GRASS ? 0.2f : 0);	// volume between restored and not restored areas
        this.soilMovement.volume = (surface == SURFACE.SOIL ? 0.2f : 0);
    }

	// controls player's movement
	public override void handleMovement() {
		// the hero cannot move if it is doing dash
        if (!this.activeDash) {
			// movement checks with control pad buttons
			this.moveUp = Input.GetKey(GameManager.Instance.moveUpKey) || Input.GetAxis("Vertical") > 0;
			this.moveDown = Input.GetKey(GameManager.Instance.moveDownKey) || Input.GetAxis ("Vertical") < 0;
			this.moveLeft = Input.GetKey(GameManager.Instance.moveLeftKey) || Input.GetAxis ("Horizontal") < 0;
			this.moveRight = Input.GetKey(GameManager.Instance.moveRightKey) || Input.GetAxis ("Horizontal") > 0;
        }

		// checks if player wants dash and if he can
        this.useDash = Input.GetKey(KeyCode.LeftShift) || Input.GetButton("ButtonA");
        if (this.useDash && this.canExecuteDash()) {
            this.startDash();
        }
    }

	// returns index of player's movement towards the 5 orientations the sprites have
	private int getMoveVariant(Vector2 dir) {
		// Variants: 0 straight up, 1 up diagonal, 2 sideways, 3 down diagonal, 4 straight down.
		// The zero vector matches none and returns -1. Left and right share variant 2 and are told
		// apart by the x scale flip.
		if (dir.y > 0 && dir.x == 0) {
			return 0;
		}
		if (dir.y > 0 && dir.x != 0) {
			return 1;
		}
		if (dir.x != 0 && dir.y == 0) {
			return 2;
		}
		if (dir.y < 0 && dir.x != 0) {
			return 3;
		}
		if (dir.y < 0 && dir.x == 0) {
			return 4;
		}

		return -1;
	}

	// handles movement animations
    private void handleMovementAnimation(Vector2 dir) {
		this.animator.SetBool ("moving", dir != Vector2.zero);		// if is moving
		this.animator.SetInteger ("moveDir", this.getMoveVariant(dir));	// sets animation variant

		// sets local position
        Vector2 localScale = this.spriteRenderer.transform.localScale;
        // lastNonZeroDir still holds the previous step's direction here, because moveDirection
        // updates it after this call. An x of exactly 0 keeps the positive scale.
        localScale.x = this.lastNonZeroDir.x >= 0 ? Mathf.Abs(localScale.x) : -Mathf.Abs(localScale.x);
        this.spriteRenderer.transform.localScale = localScale;
	}

	// only for movemements
    private void FixedUpdate() {
        // Input is read in Update and movement runs in the physics step; the flags carry the input
        // between them.
        this.moveDirection(this.moveUp, this.moveDown, this.moveRight, this.moveLeft);	// move player
    }

	// checks if player could execute a dash
    private bool canExecuteDash() {
        // DashStartTime 0 means no dash yet. Example: with a 0.2 s dash and a 1 s cooldown, a dash
        // started at t=5 allows the next only after t=6.2.
        return !this.activeDash	// only if there is no dash 
        && (this.DashStartTime == 0 || Time.time > this.DashStartTime + this.DashDuration + this.dashCooldown);	// and if it's the first dash or the dash and cooldown have both ended
    }

	// starts a dash
    private void startDash() {
        this.dashSound.Play();				// audio
        this.activeDash = true;				// dash is active
        this.DashStartTime = Time.time;		// dash starts
        CanvasManager.Instance.blinkDashAbilityPanel();		// blink icon for that
    }

	// dash ends
    private void stopDash() {
		this.activeDash = false;
    }

	// calculates direction to move the player's character
    private bool moveDirection(bool up, bool down, bool right, bool left) {
		Vector2 moveDir = Vector2.zero;		// actual player's direction
		float angle = 0f;					// angle works as Player's directions's function parameter (movement animation)

        // combination of utton holds and angles for players
		if (up) {
			// Up wins over down and left over right when both are held. The diagonal angles are
			// not 45 degrees: 26.666 converts below to about (0.894, 0.449).
			angle = left ? 153.334f : right ? 26.666f : 90f;    // top oriented
			moveDir = left ? new Vector2(-1, 1) : right ? new Vector2(1, 1) : Vector2.up;
		} else if (down) {
			angle = left ? 206.666f : right ? -26.666f : 270f;  // down oriented
			moveDir = left ? new Vector2(-1, -1) : right ? new Vector2(1, -1) : Vector2.down;
		} else if (left) {   
			angle = 180f;   // left oriented
			moveDir = Vector2.left;
		} else if (right) {
			angle = 0;      // right oriented
			moveDir = Vector2.right;
		}

		// Receives the raw ±1 vector before conversion, so getMoveVariant sees exact zeros on
		// unpressed axes.
		this.handleMovementAnimation(moveDir);	// checks which player's animation needs to use

		// calculates players trail
		if (moveDir != Vector2.zero) {
			// Replaces the ±1 vector with a unit vector at the angle, so diagonal moves are no
			// faster than straight ones.
			moveDir = new Vector2(Mathf.Cos(Mathf.Deg2Rad * angle), Mathf.Sin(Mathf.Deg2Rad * angle));	// calculates next trail to follow
		}
			
		// player is not moving or has changed direction
		if (this.lastNonZeroDir != moveDir) {
			grassMovement.Stop ();			// closes audios
			soilMovement.Stop();
		}

		// avoids moving the trail if the player is doing a move or a dash while the player is not moving
		if (moveDir != Vector2.zero) {
            this.lastNonZeroDir = moveDir;
        }

		float currentSpeed = this.activeDash ? this.dashSpeed : this.Speed;	// checks which speed it's going to use

		// sets actual player's velocity as default
        this.rigidBody.velocity = moveDir * currentSpeed * Time.fixedDeltaTime * 65;

		// sets player's sound using
		if (moveDir != Vector2.zero) {
			// Only the grass source is checked, since both are always started and stopped
			// together.
			if (!grassMovement.isPlaying) {
				grassMovement.Play ();
                soilMovement.Play();
            } 

		} else {
			grassMovement.Stop ();
            soilMovement.Stop();
		}
            
        return true;
    }

    public override void handleDeath() {
        base.handleDeath();

        GameManager.Instance.handleGameOver();

		// player stops
        this.rigidBody.velocity = Vector2.zero;

        this.GetComponentInChildren<SpriteRenderer>().enabled = false;
		// Disabling the component stops Update and FixedUpdate, so no further input or movement is
		// handled.
		this.enabled = false;	// avoids updates	
	}

    public void increaseHealth(float hp) {
        // Raises the max health permanently before the current health is refilled.
        this.health += hp;		// maximum hp

        // hp is limited between 0 and max hp
        this.CurrentHealth = Mathf.Min(this.health, this.CurrentHealth + hp);

        // resize health bar
        FindObjectOfType<HpPanel>().resizeHpPanel();    
    }
}
