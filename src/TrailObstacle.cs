/*
 * Registers this object's obstacle with the scene's PolyNav2D on creation, then unregisters it and
 * destroys the object once lifeTime seconds have passed.
 */
using UnityEngine;

public class TrailObstacle : MonoBehaviour {

	private float startTime;
	public float lifeTime = 5f;

	void Awake() {
		FindObjectOfType<PolyNav2D>().AddObstacle(GetComponent<PolyNavObstacle>());
		startTime = Time.time;
	}

	void Update(){
		if (Time.time>startTime+lifeTime) {
			FindObjectOfType<PolyNav2D>().RemoveObstacle(GetComponent<PolyNavObstacle>());
			Destroy(gameObject);
		}
	}
}
