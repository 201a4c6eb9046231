/*
 * Adds a child named "Bounds" on the "Outside" layer whose EdgeCollider2D copies this
 * PolygonCollider2D's outline as a wall. The child sits at local zero, so the copied points line
 * up.
 */
using UnityEngine;

/**
 * Bounds for the scene.
 */
public class LevelBounds : MonoBehaviour {
	public PhysicsMaterial2D physicMat;	// bound's physics

	void Start () {
		GameObject obj = new GameObject ("Bounds");					// a new game object
		PolygonCollider2D polygon = GetComponent<PolygonCollider2D>();
		EdgeCollider2D edgeC = obj.AddComponent<EdgeCollider2D>();	// with an edge collider
		edgeC.points = polygon.points;								// same points
		obj.transform.parent = this.transform;						// parent
		obj.layer = LayerMask.NameToLayer("Outside");				// set layer
		obj.transform.localPosition = Vector3.zero;					// calculates local position
		edgeC.sharedMaterial = this.physicMat;						// sets physics
	}
}
