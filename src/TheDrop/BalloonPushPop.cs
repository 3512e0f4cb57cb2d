/*
 * Remembers its parent Target, then detaches from it. Once that Target is gone, it drops its hinge
 * and switches to ragdoll, one time only.
 */
using UnityEngine;

namespace TheDrop
{
    public class BalloonPushPop : MonoBehaviour
    {
        protected Target m_Target;
        protected DropRagDoll m_RagDoll;
        protected HingeJoint m_Joint;
        protected bool m_Dropped = false;

        void Start()
        {
            m_Target = this.GetComponentInParent<Target>();
            m_RagDoll = this.GetComponent<DropRagDoll>();
            m_Joint = this.GetComponent<HingeJoint>();

            // Unparenting after the lookup means destroying the Target leaves this object alive.
            this.transform.parent = null;
        }

        void Update()
        {
            // Unity's null check also reports a destroyed Target as null.
            if (m_Target == null && !m_Dropped)
            {
                m_Dropped = true;
                Destroy(m_Joint);
                this.transform.parent = null;
                m_RagDoll.EnableRagdoll();
            }
        }
    }
}
