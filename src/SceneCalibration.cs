/*
 * Lets a player realign the board: when button 1 is pressed, the main camera's horizontal heading
 * is measured against the SceneConfiguration's current world rotation, and the world yaw is
 * snapped to a multiple of m_angleLimiter. The sibling SceneConfiguration is fetched and the input
 * subscription made in Awake, so the calibration path depends on Awake having run; the
 * subscription is removed in OnDestroy. A static helper also converts a rotation matrix into a
 * quaternion.
 */
using UnityEngine;
using Uno;
using System.Collections;
using TiltFive;

[RequireComponent(typeof(SceneConfiguration))]
public class SceneCalibration : MonoBehaviour
{
    [SerializeField] private bool m_debug;
    [SerializeField] private Vector3 m_originForward = Vector3.forward;
    [SerializeField] [Range(0, 180)] private float m_angleLimiter = 90f;

    [SerializeField] private TMPro.TextMeshPro m_textMeshPro;
    [SerializeField] private GameObject m_arrow;

    private SceneConfiguration m_configuration;

    private Vector3 cameraForward
    {
        get
        {
            // The view's forward flattened onto the board, so only its yaw is measured.
            return Vector3.ProjectOnPlane(Camera.main.transform.forward, Vector3.up);
        }
    }

    private Quaternion cameraToBoardOrientation
    {
        get
        {
            // Undoes the configured world rotation from the camera's yaw, so the result is the
            // camera heading in the board's own frame.
            return Quaternion.LookRotation(cameraForward) * Quaternion.Inverse(Quaternion.Euler(m_configuration.m_worldRotation));
        }
    }

    private float cameraToBoardAngle
    {
        get
        {
            // Unity reports this in the range 0 to 360 degrees.
            return cameraToBoardOrientation.eulerAngles.y;
        }
    }

    void Awake()
    {
        m_configuration = GetComponent<SceneConfiguration>();
        SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
    }

    private void OnDestroy()
    {
        SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
    }

    // Use this for initialization
    IEnumerator Start ()
    {
        yield return null;
	}

    // Update is called once per frame
    private void LateUpdate () {
	}

    private void Calibrate()
    {

        // Rounds the heading up to the next step: with a limiter of 90 and a heading of 100, 100 /
        // 90 = 1.11, ceil gives 2, so the angle is 180; a heading of exactly 0 stays 0.
        float angle = Mathf.Ceil(cameraToBoardAngle / m_angleLimiter) * m_angleLimiter;

        // Only yaw is written; the x and z of the world rotation are kept.
        m_configuration.m_worldRotation.y = -angle;
    }

    void OnInputEvent(InputEvent inputEvent)
    {
        if (inputEvent.id == InputEvent.eID.BUTTON_1)
        {
            if (InputControl.cast<Button>(inputEvent.control).state == Button.eState.PRESSED)
            {
                Calibrate();
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        DrawDebug();
    }

    private void OnDrawGizmos()
    {
        // Outside selection, debug drawing only runs when m_debug is set.
        if (m_debug)
        {
            DrawDebug();
        }
    }

    private void DrawDebug()
    {
        if (Application.isPlaying)
        {
            
        }
        else
        {
            
        }
    }
    public static Quaternion QuaternionFromMatrix(Matrix4x4 m)
    {
        Quaternion q = new Quaternion();
        // Each component's magnitude comes from the matrix diagonal; Max(0, ...) keeps rounding
        // error from feeding a negative value into Sqrt.
        q.w = Mathf.Sqrt(Mathf.Max(0, 1 + m[0, 0] + m[1, 1] + m[2, 2])) / 2;
        q.x = Mathf.Sqrt(Mathf.Max(0, 1 + m[0, 0] - m[1, 1] - m[2, 2])) / 2;
        q.y = Mathf.Sqrt(Mathf.Max(0, 1 - m[0, 0] + m[1, 1] - m[2, 2])) / 2;
        q.z = Mathf.Sqrt(Mathf.Max(0, 1 - m[0, 0] - m[1, 1] + m[2, 2])) / 2;
        // Signs come from the off-diagonal differences; Mathf.Sign returns 1 for 0, so a zero
        // difference leaves the component positive.
        q.x *= Mathf.Sign(q.x * (m[2, 1] - m[1, 2]));
        q.y *= Mathf.Sign(q.y * (m[0, 2] - m[2, 0]));
        q.z *= Mathf.Sign(q.z * (m[1, 0] - m[0, 1]));
        return q;
    }
}
