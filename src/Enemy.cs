/*
 * Enemy that walks toward its Target through a PolyNavAgent when the target is within
 * detectionRange. Unless cannotCastProjectiles is set, it fires the shot prefab when within
 * shootRange and off cooldown. Start randomizes the attack stats and copies Speed into the agent.
 * Update acts only while active and while CurrentHealth is above zero. On death the enemy leaves
 * GameManager's list, calls respawn on the Spawn linked by init (if any), stops, plays its death
 * trigger and is destroyed after deathDelay.
 */
using System;
using UnityEngine;

/**
 * The Enemy daemon that follows and attacks its target.
 */
public class Enemy : Character {
	public AudioSource movementAudio;		// sound on movement

	[Header("Attack")]
    public AudioSource shotAudio;		// sound on shot
    public float damage;				// damage by shot
    public float cooldown;				// cooldown between shots
    public float shotSpeed;				// shot speed
    public float maxShotDistance;		// maximum distance a shot can perform
    public float shootRange;			// distance to attack the player
    public float detectionRange;		// distance to detect the player (follow him)
    public bool cannotCastProjectiles;	// if is true, enemy does not generate projectiles

    public Vector2 animSpeedRange = new Vector2(0.9f, 1.1f);	// velocity range of animations

	private float lastAttackTime;		// last time enemy performed an attack

	/// <summary>
	/// Movement and attacks in Update run only while this is true; subclasses can set it false.
	/// </summary>
	protected bool active = false;			// if is active or not, set to true on start
	private Spawn relatedSpawn;				// related spawn
	private PolyNavAgent navAgent;			// to move the enemy character

	public Character Target { get; set; }			// target in CommonEnemy because may be player or another enemy
	public bool HurtsEnemies { get; protected set; }// decides if an enemy needs to destroy other enemies too.

    protected void Start() {
		base.Start ();		// inherit superclass start

        this.active = true;
		// enemies attack in a random time interval
        this.cooldown *= UnityEngine.Random.Range(0.8f, 1.2f);
        this.shotSpeed *= UnityEngine.Random.Range(0.8f, 1.2f);
        this.shootRange *= UnityEngine.Random.Range(0.8f, 1.2f);
        this.maxShotDistance *= UnityEngine.Random.Range(0.8f, 1.2f);

		this.Target = GameManager.Instance.Player;			// enemy looks the player as default
        // Speed was already rolled in Character.Awake, so the agent gets that same value.
        this.navAgent = GetComponent<PolyNavAgent>();		// to move the enemy character
		this.navAgent.maxSpeed = this.Speed;				// set speed to navAgent
        this.animator.speed = UnityEngine.Random.Range(this.animSpeedRange.x, this.animSpeedRange.y);		// set random animation speed

        // execute audio delayed
		StartCoroutine(Helper.soundWithDelay(this.movementAudio, UnityEngine.Random.Range(0f, 0.5f)));
    }

    public void init(Spawn spawn) {
        this.relatedSpawn = spawn;
    }

	// checks movement and attack of the enemy
    protected override void Update() {
        if (this.active && this.isAlive()) {	// only if enemy is active and alive, check movement and attack
            base.Update();

            if (!this.cannotCastProjectiles) {
                this.handleAttack();	// execute attack
            }
        }
    }

    // checks for enemy attack
    public void handleAttack() {
		// Measured between the two feet points.
		bool isInRange = Vector2.Distance(this.getPosition(), this.Target.getPosition()) <= this.shootRange;	// if enemy is closer than his shootRange

        // A lastAttackTime of 0 means no attack yet, so the first in-range frame fires at once.
        // After that, with cooldown 2, the next shot waits until more than 2 s after
        // lastAttackTime.
        bool cooldownCheck = this.lastAttackTime == 0 || Time.time > (this.lastAttackTime + this.cooldown);	// enough time has elapsed since his last attack

		if (isInRange && cooldownCheck) {
			this.attack();		// attacks
        }
    }

    // executes an attack
    private void attack() {
        this.shotAudio.Play();		// plays attack sound
        this.lastAttackTime = Time.time;

		// generate projectile
        GameObject shotObj = Instantiate(GameManager.Instance.shotPrefab, transform.position, Quaternion.identity);
		shotObj.name = "shotInstance";
		shotObj.GetComponent<Shot> ().init(this);	// initializate projectile
    }

	// set speed to enemy and to navAgent
    public override void setSpeed(float speed) {
        base.setSpeed(speed);
        // Keeps the agent's max speed in step; otherwise a slowdown would change Speed but not the
        // agent's movement.
        this.navAgent.maxSpeed = speed;
    }

    public override void handleDeath() {
        base.handleDeath();

        GameManager.Instance.removeDeadEnemy(this);	// notifies to gameManager if it's a new death
        if (this.relatedSpawn) {	// if wants to respawn, relatedSpawn will be initialized
            this.relatedSpawn.respawn(true);
        }

        this.navAgent.Stop();	// ensure that enemy stops moving
        this.animator.SetTrigger("dead");   // do death animation
        
        // deathDelay is computed in base.handleDeath above, so this call must come after it.
        Destroy(this.gameObject, this.deathDelay);		// destroy with a delay, so other harmless objects like particles, sounds or enviroment hazzards have time to disappear
    }

    public override void handleMovement() {
        // enemy moves near the target (detectionRange)	to attack
		if (this.isAlive() && Vector2.Distance(this.getPosition(), Target.getPosition()) <= this.detectionRange) {
            this.navAgent.SetDestination(Target.getPosition());		// enemy follows its target
            handleMovementAnimations();
		}
    }

	// handles where the enemy is facing
    private void handleMovementAnimations() {
		// handle if enemy must move facing front or up
		this.animator.SetBool ("front", Target.getPosition ().y < this.transform.position.y);
		// handle if enemy must look to left or right
        bool lookLeft = Target.getPosition().x < this.transform.position.x;
        Vector2 localScale = this.transform.localScale;
        // Uses a positive x scale when the target is to the left and a negative one otherwise,
        // keeping the magnitude.
        localScale.x = lookLeft ? Mathf.Abs(localScale.x) : -Mathf.Abs(localScale.x);
        this.transform.localScale = localScale;
    }

    private bool isAlive() {
        return this.CurrentHealth > 0;
    }

	public void deactivate() {
		this.active = false;
	}
}
