/*
 * Serializable pair of a prefab and its spawn point, editable in the inspector.
 */
using UnityEngine;

/**
 * Class to easily create a particle system with many children on editor
 */
[System.Serializable]
public class Particle {
    public GameObject prefab;
    public Transform point;
}
