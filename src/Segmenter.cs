/*
 * Holds a single inspector-editable float, Tripoints.
 */
using UnityEngine;

public class Segmenter : MonoBehaviour {
    public float Tripoints;

}
