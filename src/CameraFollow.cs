using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chases the target only after it drifts too far away, then keeps easing toward a point behind it
/// at the look target's height.
/// </summary>
public class CameraFollow : MonoBehaviour {
    [SerializeField] private float m_MaxCameraSpeed = 10.0f;

    // The thing we're following
    [SerializeField] private GameObject whomToFollow;

    // The thing the camera is looking at
    [SerializeField] private GameObject whomToLook;

    // For interpolating the speed of the camera
    [SerializeField] private float m_CameraSpeed;

    [SerializeField] private Material m_SceneSkybox;

    private bool        m_MoveCamera = false;
    private float       m_MinDist, m_MaxDist;
    private Vector3     cameraOffset;

    public bool CameraMove {
        set { m_MoveCamera = value; }
    }

    private void Awake() {
        
    }

    // Store the offset and distance
    private void Start() {
        cameraOffset = this.transform.position;

        cameraOffset -= whomToFollow.transform.position;

        // Store the distance to be maintained between the camera and the followee
        m_MinDist = Vector3.Distance( whomToFollow.transform.position, this.transform.position );
        // The chase threshold is 1.5 times the starting distance. If the camera starts 4 units
        // away, the chase begins past 6.
        m_MaxDist = 1.5f * m_MinDist;

    }

    // Update is called once per frame
    private void Update() {
        // Nothing here clears m_MoveCamera, so after the first trigger the camera follows every
        // frame unless CameraMove sets it false.
        if(Vector3.Distance(whomToFollow.transform.position, this.transform.position) > m_MaxDist && m_MoveCamera == false) {
            m_CameraSpeed = m_MaxCameraSpeed;
            m_MoveCamera = true;
        }
        // Linearly interpolate the camera to a new position
        if (m_MoveCamera) {
            // The goal is m_MinDist behind the followee along its forward. With speed 10 at 60
            // fps, about 0.17 of the gap closes per frame.
            Vector3 lerpedPosition = Vector3.Lerp(transform.position, whomToFollow.transform.position - m_MinDist * whomToFollow.transform.forward, Time.deltaTime * m_CameraSpeed );

            // Height comes from the look target rather than the lerp, so it snaps at once.
            transform.position = new Vector3(lerpedPosition.x, whomToLook.transform.position.y, lerpedPosition.z);
        } 

        // Update Rotation so it looks directly ahead towards the whale
        transform.rotation = Quaternion.LookRotation( whomToLook.transform.position - transform.position );
    }

    public void StartSpeedBoost() {

    }

    public void EndSpeedBoost() {

    }

    private void LateUpdate() {

    }

    IEnumerator cTransitionSpeedValue(float i_StartValue, float i_EndValue, float i_Duration) {

        float time = 0;
        while (time / i_Duration < 1) {
            yield return null;
            time += Time.deltaTime;
        }
    }

    // So I could see the world position it is looking at
    private void OnDrawGizmos() {
        Gizmos.DrawRay(this.transform.position, Vector3.forward * 1000);
    }
}
