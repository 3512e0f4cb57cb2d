using UnityEngine;
using UnityEngine.Assertions;

namespace Uno {
	/// <summary>
	/// Moves the object by its own sphere sweeps instead of physics, so a fast object cannot pass
	/// through thin colliders between steps.
	/// </summary>
	public class FastMovingObject : MonoBehaviour {

        [SerializeField] LayerMask m_layerMask;
        [SerializeField] float m_castRadius;
        [SerializeField] bool m_stopOnHit;

        Vector3 m_velocity;
        Vector3 m_prevPosition;

        Rigidbody m_rigidbody;

        bool m_moving;

        void Awake() {
            m_rigidbody = GetComponent<Rigidbody>();
        }

        void Start() {
            m_prevPosition = transform.position;
            // The launch velocity is read once, so it must be set before Start; after that the
            // body is kinematic and physics no longer moves it.
            m_velocity = m_rigidbody.velocity;
            m_rigidbody.isKinematic = true;
            m_moving = true;
        }

        void FixedUpdate() {
            // Calculate the position we expect to be in at the end of this frame, ignoring collision
            Vector3 newPosition = m_prevPosition + m_velocity * Time.deltaTime;

            // Calculate direction and distance that we'd like to travel in
            Vector3 destination = newPosition - m_prevPosition;
            Vector3 direction = destination.normalized;
            Ray ray = new Ray(m_prevPosition, direction);
            float distance = destination.magnitude;

            // Sweep across the area we expect to travel in and check if we hit anything.
            RaycastHit hit;
            // The sweep starts from the last position this script set, so moving the transform
            // from elsewhere is overwritten on the next step.
            if (Physics.SphereCast(ray, m_castRadius, out hit, distance, m_layerMask)) {

                // Put ourselves just before the object we hit
                newPosition = m_prevPosition + direction * (hit.distance + m_castRadius);

                if (m_stopOnHit && m_rigidbody) {
                    // A player's shot hitting a player keeps flying, so shots cannot stop on their
                    // shooter.
                    if (!CompareTag("PlayerMunition") || !hit.collider.CompareTag("Player")) {
                        m_moving = false;
                        m_velocity = Vector3.zero;
                    }
                }
            }

            // Teleport to where we want to be
            transform.position = m_prevPosition = newPosition;
        }
    }
}
