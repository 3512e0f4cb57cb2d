using System.Collections;
using System.Collections.Generic;
using TheDrop;
using TMPro;
using UnityEngine;

namespace TheDrop
{
    /// <summary>
    /// Switches a launched character from its single rigidbody to a ragdoll whose joint rigidbodies
    /// sit under m_RagdollRoot.
    /// </summary>
    public class DropRagDoll : MonoBehaviour
    {
        // This is the root rigidbody of the ragdoll
        [SerializeField]
        public Rigidbody m_RagdollRoot = null;

        //This is the ragdoll mesh you want to eject from the collider
        [SerializeField]
        protected GameObject m_RagdollMesh = null;

        // This is the delay before activating the ragdoll
        [SerializeField]
        protected float m_RagdollDelay;
        
        protected Rigidbody m_Rigidbody;
        protected Rigidbody[] m_RagdollJoints;
        protected Collider m_Collider;

        void Start()
        {
            m_Rigidbody = GetComponent<Rigidbody>();
            m_Collider = GetComponent<Collider>();
            // The joint list is cached once here, so rigidbodies added under the root later are
            // never toggled by either method.
            m_RagdollJoints = m_RagdollRoot.GetComponentsInChildren<Rigidbody>();
        }

        // Call this function to start the ragdoll.  It will check for the delay setting and use a coroutine
        // to start the ragdoll after the delay has elapsed.
        public void EnableRagdoll()
        {
            StartCoroutine(cEnableRagdoll());    
        }

        // Call this function to turn off the ragdoll.
        public void DisableRagdoll()
        {
            // Freezes the outer body too, not just the joints, so the whole character stops being
            // driven by physics.
            m_Rigidbody.isKinematic = true;
            foreach (Rigidbody r in m_RagdollJoints)
            {
                r.isKinematic = true;
                // Every joint must carry a Collider, or this lookup returns null and the loop
                // throws.
                r.GetComponent<Collider>().enabled = false;
            }
        }

        IEnumerator cEnableRagdoll()
        {
            // A zero delay still waits at least one frame before the switch.
            yield return new WaitForSeconds(m_RagdollDelay);
            
            // Get the velocity and angular velocity of the root object from before the switch.
            // This is necessary because the moment we switch to using the ragdollRoot, we lose
            //  all velocity.  To avoid this, we apply the velocity to the new root after enabling.
            Vector3 savedVelocity = m_Rigidbody.velocity;
            Vector3 savedAngularVelocity = m_Rigidbody.angularVelocity;
            
            // Pins this object to the ragdoll mesh body so the two move together once the joints
            // go dynamic.
            gameObject.AddComponent<FixedJoint>();
            GetComponent<FixedJoint>().connectedBody = m_RagdollMesh.GetComponent<Rigidbody>();
            m_RagdollMesh.GetComponent<Rigidbody>().isKinematic = false;
            
            foreach (Rigidbody r in m_RagdollJoints)
            {
                r.isKinematic = false;
                r.GetComponent<Collider>().enabled = true;
            }
            // Restored after the joints are made dynamic, because setting velocity on a kinematic
            // body would not keep it.
            m_RagdollRoot.velocity = savedVelocity;
            m_RagdollRoot.angularVelocity = savedAngularVelocity;
        }
    }//End class

}//End namespace
