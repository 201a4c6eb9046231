// Stand-in for the PolyNav navigation asset, written from its callers: a map that holds obstacles,
// obstacles whose area is their object's collider, and agents that walk straight to their destination.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PolyNav2D : MonoBehaviour {
	internal readonly List<PolyNavObstacle> obstacles = new List<PolyNavObstacle>();

	public void AddObstacle(PolyNavObstacle obstacle) {
		obstacles.Add(obstacle);
	}

	public void RemoveObstacle(PolyNavObstacle obstacle) {
		obstacles.Remove(obstacle);
	}
}

public class PolyNavObstacle : MonoBehaviour {
	public enum ShapeType { Box }
	public ShapeType shapeType;
}

/// <summary>Each Update moves its transform toward the destination, at most maxSpeed * deltaTime, and takes no step into an obstacle.</summary>
public class PolyNavAgent : MonoBehaviour {
	public float maxSpeed = 3;
	private Vector2? destination;

	public void SetDestination(Vector2 goal) {
		destination = goal;
	}

	public void Stop() {
		destination = null;
	}

	void Update() {
		if (destination == null) {
			return;
		}
		Vector2 position = transform.position;
		var toGoal = destination.Value - position;
		float step = maxSpeed * Time.deltaTime;
		var next = toGoal.magnitude <= step ? destination.Value : position + toGoal * (step / toGoal.magnitude);
		var map = FindObjectOfType<PolyNav2D>();
		if (map && map.obstacles.Any(o => o && o.GetComponent<Collider2D>().OverlapPoint(next))) {
			return;
		}
		transform.position = new Vector3(next.x, next.y, transform.position.z);
		if (next == destination.Value) {
			destination = null;
		}
	}
}
