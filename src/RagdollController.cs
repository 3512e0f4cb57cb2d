/*
 * Switches a character from animated to physics-driven. Ragdoll stops the Animator, makes the root
 * body kinematic and disables the colliders on this object. It then simulates every rigidbody
 * under m_RagdollRoot with its collider on, and pushes the ragdoll root. The components are cached
 * in Start, so Ragdoll needs Start to have run first.
 */
using UnityEngine;

public class RagdollController : MonoBehaviour
{
    [SerializeField] private Rigidbody m_RagdollRoot;

    private bool m_IsRagdoll;

    private Rigidbody m_Rigidbody;
    private Animator m_Animator;
    private Rigidbody[] m_RagdollJoints;
    private Collider[] m_BaseColliders;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Animator = GetComponentInChildren<Animator>();
        m_BaseColliders = GetComponents<Collider>();
        // GetComponentsInChildren also returns m_RagdollRoot's own rigidbody, so the root is made
        // non-kinematic as well.
        m_RagdollJoints = m_RagdollRoot.GetComponentsInChildren<Rigidbody>();
    }

    public void Ragdoll()
    {
        // A zero force applied at the origin adds no push.
        Ragdoll(Vector3.zero, Vector3.zero);
    }

    public void Ragdoll(Vector3 force, Vector3 position, ForceMode forceMode = ForceMode.Impulse)
    {
        if (m_Animator != null)
            m_Animator.enabled = false;

        m_Rigidbody.isKinematic = true;

        foreach (Collider collider in m_BaseColliders)
            collider.enabled = false;

        foreach (Rigidbody joint in m_RagdollJoints)
        {
            joint.isKinematic = false;
            joint.GetComponent<Collider>().enabled = true;
        }

        // The force is applied at a world position, so a hit away from the centre also adds spin.
        m_RagdollRoot.AddForceAtPosition(force, position, forceMode);
    }
}
