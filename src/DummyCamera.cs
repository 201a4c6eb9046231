/*
 * Eases toward the target's x and y each frame, keeping its own z; at 60 fps with alignSpeed 20 it
 * closes a third of the gap.
 */
using UnityEngine;

public class DummyCamera : MonoBehaviour {
	public Transform target;	// hero
	public float alignSpeed = 20f;

	void Update () {
		// smoth movement to the player
		transform.position = Vector3.Lerp(transform.position, new Vector3(target.position.x, target.position.y, transform.position.z), Time.deltaTime * alignSpeed);
	}
}
