/*
 * Spike that toggles visibility every switchInterval seconds, starting visible from init, and
 * damages a staying target once per visible phase. The first hit clears applyDamage, and it is set
 * again only when the spike hides. With switchInterval 3, that means at most one 5-point hit in
 * each 3 s visible period.
 */
using UnityEngine;

/**
 * Type of enviroment hazzard that periodically appears and hurts the target once per appearance.
 */
public class PopupSpikeEH : EnviroHazzard {
    public float switchInterval = 3f;		// defines the gap between appear and disappear
    public float damage = 5f;				// damage on target

    private bool activated;					// check if popup spike is actived
    private float lastSwitchTime;			// last timestamp of switch
    private SpriteRenderer spriteRenderer;
    private bool applyDamage = true;		// before apply, controls damage logic

    protected override void init() {
        this.spriteRenderer = this.GetComponent<SpriteRenderer>();
        // activated starts false, so the first switch shows the spike and starts the timer.
        this.switchState();
    }

    private void Update() {
		if (Time.time > this.lastSwitchTime + this.switchInterval) {	// apply when change between showing and hiding
			this.switchState();
        }
    }

	// periodically shows or hide
    private void switchState() {
        if (this.activated) {
            this.deactivate();
        }
        else {
            this.activate();
        }
    }

    protected override void handleStayCollision(Character target) {
        base.handleStayCollision(target);

        if (this.activated && this.applyDamage) {
            this.applyDamage = false;
            target.reduceHealth(this.damage);
        }
    }

    private void activate() {
        this.activated = true;
        this.spriteRenderer.enabled = true;
        this.lastSwitchTime = Time.time;
    }
        
    private void deactivate() {
        // Re-arms the hit for the next appearance.
        this.applyDamage = true;
        this.activated = false;
        this.spriteRenderer.enabled = false;
        this.lastSwitchTime = Time.time;
    }
}
