/*
 * Plays a named 3D sound through AudioManager when a collision is hard enough along its contact
 * normal or, if m_PlayOnTrigger is set, when a Rigidbody enters this trigger fast enough. m_Follow
 * chooses between the follow call and the one-shot call, both given this transform.
 */
using Uno;
using UnityEngine;

namespace Framework
{
    [RequireComponent(typeof(Collider))]
    public class PlaySoundOnCollide : MonoBehaviour
    {
        [SerializeField] protected string m_soundName;
        [SerializeField] protected float m_RequiredImpact;
        [SerializeField] protected float m_Volume = 1f;
        [SerializeField] protected bool m_Follow;
        [SerializeField] protected bool m_PlayOnTrigger;

        private void OnCollisionEnter( Collision col)
        {
            // Only the speed along the first contact normal counts, so glancing hits register
            // less: relative velocity (3,4,0) against normal (0,1,0) gives 4.
            var impact = Vector3.Project( col.relativeVelocity, col.contacts[ 0 ].normal );
            if( impact.magnitude > m_RequiredImpact )
            {
                PlaySound();
            }
        }

        void OnTriggerEnter( Collider col )
        {
            if( m_PlayOnTrigger )
            {
                var rigidBody = col.gameObject.GetComponent<Rigidbody>();
                if( rigidBody )
                {
                    // Triggers use the entering body's whole speed rather than relative speed, and
                    // this test passes at exactly the threshold where the collision test needs
                    // more.
                    if( rigidBody.velocity.magnitude >= m_RequiredImpact )
                    {
                        PlaySound();
                    }

                }
            }
        }

        void PlaySound()
        {
            if (m_Follow)
            {
                AudioManager.Instance.PlaySound3DFollow(m_soundName, transform, m_Volume);
            }
            else
            {
                AudioManager.Instance.PlaySound3DOneShot(m_soundName, transform, m_Volume);
            }

        }
    }
}
