/*
 * Handles the character's collisions by tag. Each handled hit plays a hit clip and marks the
 * character detached, which also tells DropControls when no BalloonPushPop is attached. The first
 * ground, target or untagged contact starts a coroutine that waits the ragdoll time, makes the
 * rigidbody kinematic and copies GameController's global scroll speed into Scroller. Ground
 * landings add particles, missed-target commentary and a gasp. Other landings turn the character
 * and play land and celebrate animations. Tags not listed are ignored entirely.
 */
using Uno;
using UnityEngine;
using System.Collections;
using DG.Tweening;
using TiltFive;
    
namespace TheDrop
{
    public class CollisionHandler : MonoBehaviour
    {
        
        /// <summary>
        /// Seconds the body stays dynamic after the first landing before it is made kinematic.
        /// </summary>
        [SerializeField]
        protected float m_RagdollTime;
        [SerializeField]
        protected ParticleSystem m_HitParticles;
        [SerializeField]
        protected ParticleSystem m_LandingParticles;
        public PlayerIndex playerIndex;
        /// <summary>
        /// First contact point of the most recent handled collision; particles spawn there.
        /// </summary>
        public Vector3 m_HitPosition;
        protected AudioSource m_Audio;
        [SerializeField]
        protected AudioClip[] m_HitClip;

        protected GameController m_Controller;
        protected DropControls m_DropControls;
        protected AnimController m_AnimController;

        /// <summary>
        /// Once either landing flag is set, no further landing coroutine starts, so only the first
        /// landing counts.
        /// </summary>
        [HideInInspector]
        public bool m_OnGround = false;

        [HideInInspector]
        public bool m_OnTarget = false;

        /// <summary>
        /// Ensures Detach changes DropControls' state only on the first hit.
        /// </summary>
        protected bool m_Detached = false;

        [SerializeField]
        private AudioManager.ePriority SoundPriority;
        [SerializeField]
        private float Importance = 100f;
        [SerializeField]
        private string SoundGroup;
        [SerializeField]
        private float WaitTimeVO = 1f;

        /// <summary>
        /// DropControls is optional; GameController is found by search and read when a landing
        /// coroutine finishes.
        /// </summary>
        void Start()
        {
            if (this.GetComponent<AudioSource>() != null)
            {
                m_Audio = this.GetComponent<AudioSource>();
            }
            else
            {
                Debug.LogError("No audio source found on object");
            }

            if (this.GetComponent<DropControls>() != null)
            {
                m_DropControls = this.GetComponent<DropControls>();
            }

            m_AnimController = this.GetComponent<AnimController>();

            m_Controller = FindObjectOfType<GameController>();
        }

        private void OnCollisionEnter(Collision col)
        {
            m_HitPosition = col.contacts[0].point;

            switch (col.transform.tag)
            {
                case "Ground":
                    {
                        PlayAudio(0);

                        if (!m_Detached)
                        {
                            Detach();
                        }

                        if (!m_OnGround && !m_OnTarget)
                        {
                            StartCoroutine(cGroundHit(m_RagdollTime, m_HitPosition));
                        }
                    }
                    break;

                case "Prop":
                    {
                        PlayAudio(0);
                        // This break exits the whole switch, the same outcome as the else branch.
                        if (m_Detached)
                        {
                            break;
                        }
                        else
                        {
                            Detach();
                        }
                    }
                    break;

                case "Target":
                    {
                        PlayAudio(0);
                        Uno.AudioManager.Instance.PlaySound3D("Pop_Ooof", transform, 1f);
                        if (!m_Detached)
                        {
                            Detach();
                        }

                        if (!m_OnGround && !m_OnTarget)
                        {
                            StartCoroutine(cTargetHit(m_RagdollTime, m_HitPosition));
                        }
                    }
                    break;
                
                // Untagged hits count as a target landing, adding hit particles that are destroyed
                // after 0.5 s.
                case "Untagged":
                    {
                        PlayAudio(0);
                        if (!m_Detached)
                        {
                            Detach();
                        }
                           
                        GameObject splash = Instantiate(m_HitParticles, m_HitPosition, this.transform.rotation).gameObject;
                        Destroy(splash, 0.5f);

                        if (!m_OnGround && !m_OnTarget)
                        {
                            StartCoroutine(cTargetHit(m_RagdollTime, m_HitPosition));
                        }
                    }
                    break;
            }
        }

        //Slows character momentum and gives allowance for target contact
        private IEnumerator cGroundHit(float bounceTime, Vector3 colHit)
        {
            // Set before the first yield, so contacts during the bounce window cannot start a
            // second landing.
            m_OnGround = true;

            //spawn landing particles
            GameObject splash = Instantiate(m_LandingParticles, m_HitPosition, Quaternion.Euler(-90f, 0, 0)).gameObject;
            Destroy(splash, 2f);

            // Commentary goes through the VO channel using this component's serialized priority,
            // importance and wait time.
            Uno.AudioManager.Instance.PlaySoundChannel( 
                "TheDrop_Commentary_MissedTarget",
                AudioManager.eChannel.VO,
                SoundPriority,
                Importance,
                WaitTimeVO );

            StaticFunctions.EventCall("AU_Gasp", 0.3f, 0f);

            yield return new WaitForSeconds(bounceTime);

            if (m_DropControls != null)
            { 
                // OnGround makes DropControls stop all per-frame work and force application.
                m_DropControls.m_DropState = DropControls.eState.OnGround;
                this.GetComponent<Rigidbody>().isKinematic = true;
            }
            else
            {
                this.GetComponent<Rigidbody>().isKinematic = true;
            }

            this.GetComponent<Scroller>().m_ScrollSpeed = m_Controller.m_GlobalScrollSpeed;
        }

        /// <summary>
        /// Same timing as cGroundHit without particles or commentary, ending with the landing
        /// animation sequence.
        /// </summary>
        private IEnumerator cTargetHit(float bounceTime, Vector3 colHit)
        {
            m_OnTarget = true;

            yield return new WaitForSeconds(bounceTime);

            if (m_DropControls != null)
            {
                m_DropControls.m_DropState = DropControls.eState.OnGround;
                this.GetComponent<Rigidbody>().isKinematic = true;
                StartCoroutine(cLanding());
            }
            else
            {
                this.GetComponent<Rigidbody>().isKinematic = true;
                StartCoroutine(cLanding());
            }

            this.GetComponent<Scroller>().m_ScrollSpeed = m_Controller.m_GlobalScrollSpeed;
        }

        private void PropHit(GameObject col)
        {

        }

        /// <summary>
        /// Characters with a BalloonPushPop keep their DropControls state; m_Detached is set either
        /// way so later hits skip this.
        /// </summary>
        private void Detach()
        {
            if( m_DropControls != null && this.GetComponent<BalloonPushPop>() == null )
            {
                m_DropControls.m_DropState = DropControls.eState.Detached;
            }

            m_Detached = true;
        }

        /// <summary>
        /// Skips playing while a clip is still running, so rapid hits do not restart it; the index
        /// must be valid for m_HitClip.
        /// </summary>
        private void PlayAudio(int soundIndex)
        {
            if(!m_Audio.isPlaying)
            {
                m_Audio.clip = m_HitClip[soundIndex];
                m_Audio.Play();
            }
        }

        /// <summary>
        /// Turns to 180 degrees yaw over 0.3 s, plays Land at 0.2 s and Celebrate at 0.5 s.
        /// </summary>
        private IEnumerator cLanding()
        {
            this.transform.DOLocalRotate(new Vector3(0, 180, 0), 0.3f);

            yield return new WaitForSeconds(0.2f);
            m_AnimController.SetAnim("Land");
            yield return new WaitForSeconds(0.3f);
            m_AnimController.SetAnim("Celebrate");
            Uno.AudioManager.Instance.PlaySound3D("Pop_LandedTarget", transform, 1f);
        }
    }
}
