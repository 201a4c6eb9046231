/*
 * Test enemy that steers a PolyNavAgent toward the DummyPlayer found at Start, re-setting the
 * destination every frame.
 */
using UnityEngine;

public class DummyEnemy : MonoBehaviour {
	public Transform endPoint;		// destination point

	private PolyNavAgent navAgent;					// navAgent
	private DummyPlayer playerRef;					// gets reference to player

	void Start() {
		this.navAgent = GetComponent<PolyNavAgent>();
		// Overwritten on the first Update by the player's position.
		this.navAgent.SetDestination (this.endPoint.position);	// sets destination
		this.playerRef = FindObjectOfType<DummyPlayer> ();
	}

	void Update(){
		this.navAgent.SetDestination (this.playerRef.transform.position);	// sets player position as target
	}
}
