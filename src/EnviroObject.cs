/*
 * Decoration with "corrupted" and "restored" child sprites. The first player contact starts a
 * restoreTime-long cross-fade from one to the other and tells GameManager once that an object was
 * repaired. The restoring and restored flags keep later contacts from restarting it.
 */
using UnityEngine;

/**
 * Enviroment assets are decoratives objects that enrich the enviroment at the restoration time.
 */
public class EnviroObject : MonoBehaviour {
	private float startRestorationTime;			// starting of restauration
    private bool restoring = false;				// if the restoration has started
    private bool restored = false;				// if the restoration has finished
    private SpriteRenderer corruptedSR;			// corrupted sprite
    private SpriteRenderer restoredSR;			// restored sprite
	private float restoreTime = 1f;				// elapsed time from start till finish

	void Awake() {
		// gets sprites
        this.corruptedSR = this.transform.Find ("corrupted").GetComponent<SpriteRenderer> ();
        this.restoredSR = this.transform.Find ("restored").GetComponent<SpriteRenderer> ();
	}

	// restauration starts
	private void OnTriggerEnter2D(Collider2D collider) {
		if (!this.restored && !this.restoring && collider.tag == "Player") {
			this.restore();
		}
	}

	// update sprites depending on the restauration
	private void Update() {
		// check if they have been restored (fade)
		if (this.restoring) {
			// Example: 0.5 s in with restoreTime 1 sets both alphas to 0.5.
			float timeSinceStarted = (Time.time - this.startRestorationTime) / this.restoreTime;

			Color corruptedColor = this.corruptedSR.color;
			corruptedColor.a = 1f - timeSinceStarted;
			this.corruptedSR.color = corruptedColor;

			Color restoredColor = this.restoredSR.color;
			restoredColor.a = timeSinceStarted;
			this.restoredSR.color = restoredColor;

			if (timeSinceStarted >= 1f) {
				this.restoring = false;
				this.restored = true;
			}
		}
	}

	// start restauration
	private void restore() {
		this.restoring = true;
		this.startRestorationTime = Time.time;

		// plot achievment
		GameManager.Instance.notifyObjectRepaired();
    }
}
