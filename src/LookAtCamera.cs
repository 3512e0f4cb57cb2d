/*
 * Each frame, eases the object toward a point in front of the camera and turns it to match the
 * camera's orientation.
 */
using UnityEngine;


public class LookAtCamera : MonoBehaviour
{
    public float CameraDistance = 3;
    public Camera Camera2Follow;

    public float smoothTime = .3f;
    private Vector3 velocity = Vector3.zero;

    Transform target;

    void Awake()
    {
        // Camera2Follow must be assigned before Awake runs.
        target = Camera2Follow.transform;
    }
    private void Update()
    {
        // This is the point CameraDistance units ahead of the camera along its forward axis, 3
        // units by default.
        Vector3 pos = target.TransformPoint(new Vector3(0, 0, CameraDistance));
        transform.position = Vector3.SmoothDamp(transform.position, pos, ref velocity, smoothTime);

        transform.LookAt(transform.position + Camera2Follow.transform.rotation * Vector3.forward,
            Camera2Follow.transform.rotation * Vector3.up);

        // Turns at most 35 degrees per second toward the camera's rotation.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, target.rotation, 35 * Time.deltaTime);
       }
}
