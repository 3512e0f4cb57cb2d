/*
 * Spins the object about its own up axis at speed degrees per second, scaled by frame time.
 */
using UnityEngine;

public class Spin360 : MonoBehaviour
{
    private void Update()
    {
        transform.Rotate(Vector3.up, speed * Time.deltaTime);
    }
    public float speed = 10.0f;
}
