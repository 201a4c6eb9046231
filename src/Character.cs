/*
 * Base behaviour for the player and enemies. It holds health, a speed rolled once per object,
 * death effects and a per-frame movement hook. Awake rolls Speed and caches components, Start
 * copies the max health into CurrentHealth, and Update calls the subclass's handleMovement. Damage
 * goes through reduceHealth, which calls handleDeath once, when health first drops to zero or
 * below. Subclasses extend handleDeath and read deathDelay after the base call.
 */
using System;
using UnityEngine;

public abstract class Character : MonoBehaviour {
	private const float MIN_HURT_INTERVAL = 0.8f;

	public Transform feetPoint;				// foot starts at his foot point
	public float health;					// character's health amount change if it suffers damage
	public Vector2 speedRange;				// speed range (random)

    public float CurrentHealth { get; set; }// current health, gradually reduces by enemy hero attacks, if health <= 0 death
    public float Speed { get; private set; }// speed
    /// <summary>
    /// DefaultSpeed keeps the rolled speed, so slowdowns can scale from it and later return to it
    /// after setSpeed has changed Speed.
    /// </summary>
    public float DefaultSpeed { get; private set; }
	public bool Dead { get; protected set; }// if is dead, dead = true

    protected Animator animator;			// animator for player and enemies
	public AudioSource deathAudio;			// audio if dead
    public AudioSource hurtAudio;			// sound if hurt
	public ParticleSystem deathParticle;	// particles if dead
    /// <summary>
    /// Set by handleDeath; subclasses read it only after calling the base handleDeath.
    /// </summary>
    protected float deathDelay;             // wait 0.2f for destroy the object in case that the character has audio or particle colliders

    private float lastHurtTime;
    private Collider2D thisCollider;		// collider of current object

	
	private void Awake() {
		// Rolled once per object: a speedRange of (2, 4) gives any value from 2 to 4.
		this.Speed = UnityEngine.Random.Range(this.speedRange.x, this.speedRange.y);	// sets random between the speed range
        this.DefaultSpeed = this.Speed;
		this.animator = GetComponent<Animator>();
        this.thisCollider = GetComponent<Collider2D>();
	}

	// Use this for initialization
	protected void Start () {
        this.CurrentHealth = this.health;
	}
	
	// Update is called once per frame
    protected virtual void Update () {
		this.handleMovement();
	}

    public abstract void handleMovement();

	/// <summary>
	/// Distances for targeting, shooting and detection are measured from the feet point, not from
	/// the transform origin.
	/// </summary>
	public Vector2 getPosition() {
        return this.feetPoint.position;
	}

	public virtual void setSpeed(float speed) {
		this.Speed = speed;
	}

    public void reduceHealth(float damage) {
        this.CurrentHealth -= damage;	// reduce hp

        // The !Dead check keeps handleDeath from running again when hits arrive after death.
        if (this.CurrentHealth <= 0 && !Dead) {		// if hp is 0 or lower
            this.handleDeath();	// character death
        }

		// if character hurted, play hurt audio
        if (this.hurtAudio && !this.Dead && Time.time > lastHurtTime + MIN_HURT_INTERVAL) {
            this.hurtAudio.Play();
            lastHurtTime = Time.time;
        }
    }

    public void restoreHealth(float restoredHp) {
        // Capped at max health: with health 100, current 90 and 20 restored, the result is 100.
        this.CurrentHealth = Mathf.Min(this.health, this.CurrentHealth + restoredHp);	// add hp
    }

    public virtual void handleDeath() {
        this.thisCollider.enabled = false;	// avoid further damage
		this.Dead = true;						// stop all the movements and damages

		// play audio or particle effect (if set)
        if (this.deathAudio) {
            this.deathAudio.Play();
        }

        if (this.deathParticle) {
            this.deathParticle.Play();
        }

        // check which effect waits more
        float delayAudio = this.deathAudio ? this.deathAudio.clip.length : 0;
        float delayParticle = this.deathParticle ? this.deathParticle.duration : 0;
        this.deathDelay = Mathf.Max(delayAudio, delayParticle);
    }
}
