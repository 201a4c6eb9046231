/*
 * Test player moved with WASD by stepping its transform. A step is kept only if the new point lies
 * on the "moveArea" layer and not on the "obstacle" layer. It can drop TrailObstacle copies every
 * 0.1 s. applyDamage shows the game over panel once, when hp first reaches zero.
 */
using UnityEngine;

/**
 * The class represents the player
 */
public class DummyPlayer : MonoBehaviour {
	public TrailObstacle trailObstacle;				// obstacle of the player (trail)
	public bool generateTrail = false;					// if true, player generates trail obstacles
	public float speed = 5f;							// speed of player
	public float hp = 20f;								// hp of player has only 20 for test
    /// <summary>
    /// Copy of the starting hp, taken in Awake.
    /// </summary>
    public float TotalHp;								// aunxiliar value, total hp
	private bool isAlive = true;						// if player is alive or dead

    private float lastTrailTime = 0f;					// last trail's timestamp
    private float trailObstacleGenerationRate = 0.1f;	// control when generate next trail

	void Awake() {
		// gets max hp
        this.TotalHp = this.hp;
	}

	// check if player is dead or not
	public void applyDamage(float dmg) {
		this.hp -= dmg;
		// The isAlive check makes the game over panel show only once.
		if (this.isAlive && this.hp <= 0) {
			this.handleDeath();
        }
	}
		
    private void handleDeath() {
        this.isAlive = false;               // lock movements and controls
		CanvasManager.Instance.showGameOverPanel();		// show gameover panel
    }

	void Update() {	
		if (this.hp <= 0) {	// if hp <= 0 (death), do not exec any action
			return;
		}

		// generate trails depending on generation rate
		if (this.generateTrail && Time.time > this.lastTrailTime + trailObstacleGenerationRate) {
			Instantiate(this.trailObstacle.gameObject, this.transform.position, Quaternion.identity);	// create an instance of trail
			this.lastTrailTime = Time.time;		// sets last time trail has been generated
		}

		// controls input
		if (Input.GetKey(KeyCode.W)) {		// move up
			this.moveDirection(Vector2.up);
		}

		if (Input.GetKey(KeyCode.S)) {		// move down
			this.moveDirection(Vector2.down);
		}

		if (Input.GetKey(KeyCode.A)) {		// move left
			this.moveDirection(Vector2.left);
		}

		if (Input.GetKey(KeyCode.D)) {		// move right
			this.moveDirection(Vector2.right);
		}
	}

	// moves dummy player
	private void moveDirection(Vector2 dir) {
		Vector2 newPosition = this.transform.position + (Vector3)dir * this.speed * Time.deltaTime;		// calculates new position
		// Turns the layer index into a one-bit mask: index 8 gives 256.
		int layerMask = 1 << LayerMask.NameToLayer("moveArea");		// bitwise operation for setting layerMask
		// checks new position
		if (Physics2D.OverlapPoint(newPosition, layerMask) && !Physics2D.OverlapPoint(newPosition, 1 << LayerMask.NameToLayer("obstacle"))) {
			this.transform.position = newPosition;
		}
	}
}
