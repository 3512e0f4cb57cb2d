/*
 * Instantiates a prefab when this object hits or overlaps something, except when a player munition
 * meets another player munition or the player. A collision must be hard enough and places the
 * prefab at the first contact, facing along its normal. A trigger overlap spawns at this object's
 * own pose with no impact test.
 */
using UnityEngine;


namespace Uno
{
    [RequireComponent(typeof(Collider))]
    public class SpawnOnCollide : MonoBehaviour
    {
        [SerializeField] protected GameObject m_spawnPrefab;
        [SerializeField] protected float m_requiredImpact;


        private void OnCollisionEnter(Collision col)
        {
            if (col.gameObject.CompareTag("PlayerMunition") && CompareTag("PlayerMunition")) return;
            if (col.gameObject.CompareTag("Player") && CompareTag("PlayerMunition")) return;

            // Only the part of the relative velocity along the contact normal counts. For example,
            // (3,4,0) against normal (0,1,0) gives 4, which spawns only if m_requiredImpact is
            // below 4.
            float forceMagnitude = Vector3.Project(col.relativeVelocity, col.contacts[0].normal).magnitude;
            Vector3 pos = col.contacts[0].point;
            Quaternion rot = Quaternion.LookRotation(col.contacts[0].normal);

            if (forceMagnitude > m_requiredImpact)
            {
                Instantiate(m_spawnPrefab, pos, rot);
            }
        }

        private void OnTriggerEnter(Collider col)
        {
            if (col.gameObject.CompareTag("PlayerMunition") && CompareTag("PlayerMunition")) return;
            if (col.gameObject.CompareTag("Player") && CompareTag("PlayerMunition")) return;

            Instantiate(m_spawnPrefab, transform.position, transform.rotation);
        }
    }
}
