/*
 * Applies a one-time radial impulse to the rigidbodies within m_Radius on the layers in
 * m_LayerMask. After m_DamageDelay it damages each of those bodies that still exists and has a
 * Health component whose HP is not zero. The whole sequence runs once from the Start coroutine,
 * and the editor gizmo draws the same radius.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Uno;

public class Explosion : MonoBehaviour
{
    // Publicly exposed variables
    [SerializeField]
    protected float m_Radius;

    [SerializeField]
    protected float m_ExplosionForce;

    [SerializeField]
    protected float m_DamageDelay;

    [SerializeField]
    protected int m_Damage;

    [SerializeField]
    protected LayerMask m_LayerMask;

    // Use this for initialization
    IEnumerator Start()
    {
        yield return null;

        Collider[] colliders = Physics.OverlapSphere( transform.position, m_Radius, m_LayerMask );
        List<Rigidbody> rigidbodies = new List<Rigidbody>();
        foreach ( Collider c in colliders )
        {
            // Several colliders can share one rigidbody, so each body is collected once and
            // receives the force only once.
            if ( c.attachedRigidbody != null && !rigidbodies.Contains( c.attachedRigidbody ) )
            {
                rigidbodies.Add( c.attachedRigidbody );
            }
        }
        foreach ( Rigidbody r in rigidbodies )
        {
            r.AddExplosionForce( m_ExplosionForce, transform.position, m_Radius, 1.0f, ForceMode.Impulse );
        }

        yield return new WaitForSeconds( m_DamageDelay );

        foreach ( Rigidbody r in rigidbodies )
        {
            // A body destroyed during the delay compares equal to null under Unity's object
            // comparison and is skipped.
            if ( r != null )
            {
                var health = r.GetComponent<Health>();
                if ( health != null && health.HP != 0)
                {
                    health.Damage( m_Damage, gameObject );
                }
            }
        }
    }

    void OnDrawGizmos()
    {
        // Radius of explosion
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, m_Radius);
    }
}
