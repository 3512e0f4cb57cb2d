/*
 * Spawns an optional effect where the pad is when a collider enters its trigger, and pushes each
 * overlapping rigidbody along the pad's forward axis on every physics step it stays inside.
 */
using UnityEngine;

public class BoostPad : MonoBehaviour
{
    public float m_ForceMagnitude;
    public GameObject m_FxBoostPrefab;

    void OnTriggerEnter(Collider c)
    {
        if (m_FxBoostPrefab != null)
        {
            GameObject fx = Instantiate(m_FxBoostPrefab, transform.position, transform.rotation);
        }
    }

    void OnTriggerStay(Collider c)
    {
        // With ForceMode.Force, mass and the time step are taken into account, so the push builds
        // up over the time spent on the pad.
        Vector3 force = (transform.forward * m_ForceMagnitude);
        c.GetComponent<Rigidbody>().AddForce(force, ForceMode.Force);
    }
}
