/*
 * Trigger area handled on every physics step something stays inside. For the player it sets the
 * music fade and footstep surface from Revitalized; when Revitalized, it also kills any living
 * Enemy inside.
 */
using UnityEngine;

/**
 * Areas that set the player's surface and music; revitalized areas kill the enemies that enter them.
 */
public class RevitalizedArea : MonoBehaviour {
	public bool Revitalized = false;		// if it's a revitalized area

	// when a character stays in the area
	private void OnTriggerStay2D(Collider2D collider) {
		if (collider.tag == "Player") {
			// fade music and sets surface of playes
			GameManager.Instance.fadeMainMusic(!this.Revitalized);
			Player player = GameManager.Instance.Player;	// player reference
			player.setSurface (this.Revitalized ? Player.SURFACE.GRASS : Player.SURFACE.SOIL);	// depends on the type of area
		}

		// if it's revitalized area and there's an enemy
		if (this.Revitalized) {
			Enemy enemy = collider.GetComponent<Enemy> ();	// gets reference to enemy
			// The Dead check stops handleDeath from running again on later steps.
			if (enemy && !enemy.Dead) {
				enemy.handleDeath ();	// kills enemy
			}
		}
	}
}
