/*
 * Each frame, derives a flat forward and right direction from the camera toward the spawned avatar
 * and passes them to MarbleMovement.SetBasis. Awake fills any unassigned references from this
 * object or its children. Update does nothing until PlayerController has spawned an avatar, and
 * then caches it.
 */
using UnityEngine;

/// <summary>
/// Caches the directional vectors of the player's camera each frame, transforming
/// them onto the ground plane.
/// </summary>
public class CameraBasis : MonoBehaviour
{
    public PlayerController m_PlayerController;
    public MarbleMovement m_MarbleMovement;
    public PlayerCamera m_PlayerCamera;

    private GameObject m_AvatarObject;
    private Vector3 m_Forward;
    private Vector3 m_Right;

    private void Awake()
    {
        if (m_PlayerController == null)
            m_PlayerController = GetComponent<PlayerController>();

        if (m_MarbleMovement == null)
            m_MarbleMovement = GetComponent<MarbleMovement>();

        if (m_PlayerCamera == null)
        {
            // Passing true includes inactive children, and the first camera found is used; if
            // there is none, the field stays null.
            PlayerCamera[] pc = GetComponentsInChildren<PlayerCamera>(true);
            if (pc.Length > 0)
                m_PlayerCamera = pc[0];
        }
    }

    private void Update()
    {
        if (!CacheAvatarObject())
            return;

        // Example: a camera at (0,5,-10) and an avatar at the origin give (0,-5,10), which is
        // flattened to (0,0,10) and normalized to a forward of (0,0,1).
        Vector3   mpos = m_AvatarObject.transform.position - m_PlayerCamera.GetCameraPosition();
        mpos.y = 0f;
        m_Forward = mpos.normalized;
        // Cross(up, forward) with forward (0,0,1) gives (1,0,0), a right vector on the ground
        // plane in Unity's left-handed axes.
        m_Right = Vector3.Cross(Vector3.up, m_Forward).normalized;

        m_MarbleMovement.SetBasis(m_Forward, m_Right);
    }

    /// <summary>
    /// Returns true once an avatar is cached; the avatar is read from PlayerController again only
    /// while the cached reference is null.
    /// </summary>
    private bool CacheAvatarObject()
    {
        if (m_AvatarObject != null)
            return true;

        m_AvatarObject = m_PlayerController.m_SpawnedAvatarObject;
        return m_AvatarObject != null;
    }

    private void OnDrawGizmos()
    {
        if (m_AvatarObject == null)
            return;

        Color c = Gizmos.color;
        Gizmos.color = Color.blue;
        // The forward line is blue and its length is scaled by the avatar's z scale; the right
        // line is red and scaled by its x scale; the previous gizmo colour is then restored.
        Gizmos.DrawLine(m_AvatarObject.transform.position, m_AvatarObject.transform.position + m_Forward * m_AvatarObject.transform.localScale.z);
        Gizmos.color = Color.red;
        Gizmos.DrawLine(m_AvatarObject.transform.position, m_AvatarObject.transform.position + m_Right * m_AvatarObject.transform.localScale.x);
        Gizmos.color = c;
    }
}
