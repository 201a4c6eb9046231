using UnityEngine;

public class Mover : MonoBehaviour {

  public float speed;

  void Start () {
    
  }
  
  // Update is called once per frame
  void Update () {
    transform.position += Time.deltaTime * speed * Vector3.right;
  }
}
