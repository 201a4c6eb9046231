/*
 * Spins the object about its own z axis at rotationSpeed degrees per second, and forces its x
 * scale negative whenever the parent's x scale is negative.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {

  public float rotationSpeed = 50;
  
  void Update () {
    transform.RotateAround(transform.position, new Vector3(0, 0, 1), rotationSpeed * Time.deltaTime);
    float x = transform.parent.localScale.x < 0 ? -Mathf.Abs(transform.localScale.x) : transform.localScale.x;
    var v = (Vector2)transform.localScale;
    v.x = x;
    transform.localScale = v;
  }
}
