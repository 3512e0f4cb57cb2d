/*
 * Makes this object follow m_origin each frame at the origin's position, scaled per axis and then
 * offset, in Update or LateUpdate as m_updateType picks; a nonzero m_dampen eases toward that
 * point instead of snapping.
 */
using UnityEngine;

public class TransformRelative : MonoBehaviour
{
    public enum eUpdateType
    {
        UPDATE,
        LATE_UPDATE
    }
    [SerializeField] private eUpdateType m_updateType = eUpdateType.LATE_UPDATE;
    [SerializeField] private GameObject m_origin;
    [SerializeField] [Range(0f, 2f)] private float m_multiplierX = 1f;
    [SerializeField] [Range(0f, 2f)] private float m_multiplierY = 1f;
    [SerializeField] [Range(0f, 2f)] private float m_multiplierZ = 1f;
    [SerializeField] private bool m_initialOriginOffset;
    [SerializeField] [Range(-80f, 80f)] private float m_offsetX;
    [SerializeField] [Range(-80f, 80f)] private float m_offsetY;
    [SerializeField] [Range(-80f, 80f)] private float m_offsetZ;
    [SerializeField] [Range(0f, 5f)] private float m_dampen;

    private void Awake()
    {
        
    }

    // Use this for initialization
    void Start()
    {
        // Replaces the inspector offsets with the starting gap; with multipliers of 1 the target
        // then equals the current position, so nothing jumps on the first frame.
        if (m_initialOriginOffset == true)
        {
            m_offsetX = transform.position.x - m_origin.transform.position.x;
            m_offsetY = transform.position.y - m_origin.transform.position.y;
            m_offsetZ = transform.position.z - m_origin.transform.position.z;
        }
    }

    // Update is called once per frame
    void Update ()
    {
        if (m_updateType == eUpdateType.UPDATE)
        {
            UpdateTransform();
        }
    }

    private void LateUpdate()
    {
        if (m_updateType == eUpdateType.LATE_UPDATE)
        {
            UpdateTransform();
        }
    }

    private void UpdateTransform()
    {
        if (m_origin != null)
        {
            Vector3 position = m_origin.transform.position;
            position.x = (position.x * m_multiplierX) + m_offsetX;
            position.y = (position.y * m_multiplierY) + m_offsetY;
            position.z = (position.z * m_multiplierZ) + m_offsetZ;

            // Fraction of the remaining distance covered each frame: m_dampen 5 at 60 frames per
            // second moves about 8 percent, and Lerp clamps factors above 1 to a snap.
            float t = (m_dampen == 0f) ? 1f : (m_dampen * Time.deltaTime);
            position = (m_dampen == 0f) ? position : Vector3.Lerp(transform.position, position, t);

            transform.position = position;
        }
    }
}
