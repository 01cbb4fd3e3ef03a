/*
 * Rotates the object about Z by a random angle once at start.
 */
using UnityEngine;

public class RandomRotation : MonoBehaviour
{
    void Start()
    {
        transform.Rotate(new Vector3(0, 0, UnityEngine.Random.Range(0f, 360f)));
    }
}
