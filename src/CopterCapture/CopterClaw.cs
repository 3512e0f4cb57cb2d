/*
 * Grabs and drops objects for one copter. TriggerEvent opens the box trigger for 0.2 s, and a bomb
 * or pop entering it while the claw is free is made kinematic, stripped of its collider and
 * parented at the lower hook by cClawCapture. It also sets the copter's m_Captured flag, which
 * DockClaw reads to choose Occupied. DropTarget later unparents the object, throws it down with
 * part of the claw's horizontal velocity, and a second later frees the claw and arms a bomb with a
 * new explosion ID and this player's index. Picking up a laser bomb also locks the copter's
 * trigger for three seconds through m_ClawCooldownOver.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using CopterCapture;

namespace CopterCapture
{
    public class CopterClaw : MonoBehaviour
    {
        [SerializeField]
        protected Transform m_HookedPositionA; //above
        [SerializeField]
        protected Transform m_HookedPositionB; //below
        /// <summary>
        /// The claw's x and z velocity are divided by this, so the default of 2 passes on half.
        /// </summary>
        [SerializeField]
        protected float m_CopterVelTransferFactor = 2;
        [SerializeField]
        protected CopterController m_Copter;
        [SerializeField]
        protected Animator m_CopterAnimator;
        [SerializeField]
        protected bool m_OnlyBombs = false;

        protected BoxCollider m_Collider;
        protected GameObject m_CapturedObject = null;
        protected AudioSource m_Audio;
        /// <summary>
        /// True from the moment of capture until one second after a drop, so only one object is
        /// held at a time.
        /// </summary>
        protected bool m_Occupied;
        /// <summary>
        /// Post-incremented on each bomb drop, so this claw's drops get IDs 0, 1, 2 and so on.
        /// </summary>
        protected int m_ExplosionIDCounter = 0;
        public TiltFive.PlayerIndex playerIndex;
        protected Vector3 m_HooksClosed = new Vector3(30, 0, 0);

        void Start()
        {
            m_Collider = GetComponent<BoxCollider>();
            // Disabled at start so nothing can be grabbed until TriggerEvent opens it.
            m_Collider.enabled = false;
        }

        /// <summary>
        /// Time pickups are ignored; only one bomb (or, unless m_OnlyBombs, one pop) can be held
        /// while m_Occupied is set.
        /// </summary>
        void OnTriggerEnter(Collider col)
        {

        if (col.gameObject.GetComponent<AddTime>() != null)
            {
                //do nothing
            }
           
            else if ((col.gameObject.GetComponent<Bomb>() != null || !m_OnlyBombs && col.gameObject.GetComponent<PushPopController>() != null) && !m_Occupied)
            {
                m_Copter.m_ClawPickupHelpDisplay = false;
                Uno.SignalManager.Instance.EmitSignal("HelpStop02");
                m_Copter.EnableBombDropHelp();

                if (col.gameObject.GetComponent<BombMover>() != null)
                    col.gameObject.GetComponent<BombMover>().m_IsMoving = false;

                if (col.gameObject.GetComponent<PushPopController>() != null)
                    col.gameObject.GetComponent<PushPopController>().Captured();

                // Set at once so a second object entering in the same 0.2 s window is refused.
                m_Occupied = true;
                var tf = col.transform;
                m_CapturedObject = col.gameObject;

                StartCoroutine(cClawCapture(tf, m_HookedPositionB));
                Uno.AudioManager.Instance.PlaySound3D("SE_ClawCapture");

                //ensure the player must wait for the laserbomb's disabled period to end before loading another bomb
                if (col.gameObject.GetComponent<Bomb>() != null && col.gameObject.GetComponent<Bomb>().m_BombType == Bomb.BombType.LaserBomb)
                {
                    // Cleared here and restored by cClawCooldown after 3 s; the copter's Ready
                    // state will not launch the claw until then.
                    m_Copter.m_ClawCooldownOver = false;

                    StartCoroutine(cClawCooldown());
                }
            }
        }

        IEnumerator cClawCooldown()
        {
            yield return new WaitForSeconds(3);
            m_Copter.m_ClawCooldownOver = true;
        }

        /// <summary>
        /// Called by the copter when the dropped claw reaches the bottom. It also resets IsBomb,
        /// which CloseHooks sets again on capture.
        /// </summary>
        public void TriggerEvent()
        {
            m_CopterAnimator.SetTrigger("Grab");
            m_CopterAnimator.SetBool("IsBomb", false);

            StartCoroutine(cTriggerEvent());
        }

        /// <summary>
        /// The trigger is live for only 0.2 s, so only objects reached at the bottom of the drop
        /// can be caught.
        /// </summary>
        IEnumerator cTriggerEvent()
        {
            m_Collider.enabled = true;
            yield return new WaitForSeconds(0.2f);
            m_Collider.enabled = false;
        }

        void CloseHooks()
        {
            m_CopterAnimator.SetBool("IsBomb", true);
            m_CopterAnimator.ResetTrigger("Release");
        }

        void Openhooks()
        {
            m_CopterAnimator.SetTrigger("Release");
            m_Copter.m_ClawDropHelpDisplay = false;
        }

        public void DropTarget()
        {
            StartCoroutine(cDropTarget());
        }


        /// <summary>
        /// Resets only the animation and state flags; the held object's parenting and
        /// m_CapturedObject are left as they are.
        /// </summary>
        public void ReleaseBombOnExplode()
        {
            m_CopterAnimator.SetTrigger("Release");
            m_Copter.m_ClawState = CopterController.eState.Ready;
            m_Occupied= false;
            m_Copter.m_Captured = false;
           
        }

        IEnumerator cDropTarget()
        {
            Openhooks();
            Uno.AudioManager.Instance.PlaySound3D("SE_ClawRelease");
            Uno.AudioManager.Instance.PlaySoundChannel("BombzAway_Commentary_BombDropped", Uno.AudioManager.eChannel.VO, Uno.AudioManager.ePriority.LOW, 40f);

            if (m_CapturedObject != null)
            {
                // Kinematics are turned off before the impulse so that AddForce has an effect.
                m_CapturedObject.GetComponent<Rigidbody>().isKinematic = false;

                //pass part of the claw's velocity on to the dropped object
                Vector3 bombDropVelocity = new Vector3(GetComponent<Rigidbody>().velocity.x / m_CopterVelTransferFactor, -5f, GetComponent<Rigidbody>().velocity.z / m_CopterVelTransferFactor);
                m_CapturedObject.GetComponent<Rigidbody>().AddForce(bombDropVelocity, ForceMode.Impulse);

                m_CapturedObject.transform.parent = null;
                
                
                // The collider, disabled during capture, is turned back on so the object can reach
                // triggers such as a BombTarget again.
                m_CapturedObject.gameObject.GetComponent<Collider>().enabled = true;
            }

            // During this second m_Occupied is still true, so the claw cannot grab again.
            yield return new WaitForSeconds(1);

            m_Occupied = false;
            m_Copter.m_Captured = false;
            m_Copter.m_ClawState = CopterController.eState.Ready;

            if (m_CapturedObject != null)
            {
                if (m_CapturedObject.GetComponent<PushPopController>() != null)
                {
                    m_CapturedObject.GetComponent<PushPopController>().Released();
                }

                if (m_CapturedObject.gameObject.GetComponent<Bomb>() != null)
                {
                    m_CapturedObject.gameObject.GetComponent<Bomb>().m_Captured = false;
                    // Marked Primed and given this claw's next ID and player so that target hits
                    // and pop kills are credited to this drop.
                    m_CapturedObject.gameObject.GetComponent<Bomb>().m_BombState = Bomb.eState.Primed;
                    m_CapturedObject.gameObject.GetComponent<Bomb>().SetExplosionID(m_ExplosionIDCounter++);
                    m_CapturedObject.gameObject.GetComponent<Bomb>().playerNumber = playerIndex;
                }
            }
        }

        IEnumerator cClawCapture(Transform target, Transform hookedPosition)
        {
            // Clears any leftover Grab trigger so the grab animation does not replay.
            m_CopterAnimator.ResetTrigger("Grab");

            CloseHooks();
            m_Copter.m_Captured = true;

            if (target != null)
            {
                target.GetComponent<Rigidbody>().isKinematic = true;
                if (target.gameObject.GetComponent<Bomb>() != null)
                {
                    target.gameObject.GetComponent<Bomb>().m_Captured = true;
                    // The holder is credited from pickup, so a held laser bomb's kills are its.
                    target.gameObject.GetComponent<Bomb>().playerNumber = playerIndex;
                }


                // The collider is disabled and the object parented at the hook, so it rides with
                // the claw without colliding with it.
                target.gameObject.GetComponent<Collider>().enabled= false;
                target.position = hookedPosition.position;
                target.rotation = hookedPosition.rotation;
                target.SetParent(transform);


                // The laser is enabled a tenth of a second after the object has been seated on the
                // hook.
                yield return new WaitForSeconds(0.1f);

                if (m_CapturedObject != null && m_CapturedObject.GetComponent<Bomb>() != null)
                {
                    m_CapturedObject.GetComponent<Bomb>().EnableLaserOnPickup();
                }
            }
        }
    }
}
