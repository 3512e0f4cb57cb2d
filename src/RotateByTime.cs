/*
 * Turns the object at transformRotation degrees per second on each axis by setting absolute Euler
 * angles from Time.time.
 */
using UnityEngine;

public class RotateByTime : MonoBehaviour
{
    public Vector3 transformRotation;
    private Vector3 tempRotation;

    void FixedUpdate()
    {
        tempRotation = transformRotation * Time.time;
        transform.eulerAngles = tempRotation;
    }
}
