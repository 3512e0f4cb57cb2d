/*
 * On the first collision with a Player-tagged object, detaches the attachment so it falls freely
 * and is destroyed after one second. It then pushes every nearby rigidbody with an explosion force
 * and destroys itself. m_Exploded blocks a second trigger before Destroy takes effect at the end
 * of the frame.
 */
using UnityEngine;

namespace TheDrop
{
    public class ExplodingObstacle : MonoBehaviour
    {
        [SerializeField]
        protected GameObject m_Attachments;

        [SerializeField]
        protected float m_ExplosionRadius = 4.0f;

        [SerializeField] 
        protected float m_ExplosionForce = 1000.0f;
        
        [SerializeField]
        protected float m_UpwardForce = 10.0f;

        protected bool m_Exploded = false;

        private void OnCollisionEnter(Collision col)
        {
            if (col.gameObject.tag == "Player" && m_Exploded == false)
            {
                m_Exploded = true;
            
                UnparentAttachment();

                Collider[] hitColliders = Physics.OverlapSphere(transform.position, m_ExplosionRadius);
                foreach (Collider col1 in hitColliders)
                {
                    // Rigidbodies on the RagDoll layer are skipped, so ragdoll limbs within the
                    // radius are not thrown by the blast.
                    if (col1.GetComponent<Rigidbody>() != null && col1.gameObject.layer != LayerMask.NameToLayer("RagDoll"))
                    {
                        col1.GetComponent<Rigidbody>().AddExplosionForce(m_ExplosionForce, transform.position, m_ExplosionRadius, m_UpwardForce);
                    }
                }
            
                Destroy(gameObject);
            }
        }

        private void UnparentAttachment()
        {
            m_Attachments.transform.parent = null;
            m_Attachments.GetComponent<Rigidbody>().isKinematic = false;
            Destroy(m_Attachments, 1.0f);
        }


    }//End class
}//End namespace
