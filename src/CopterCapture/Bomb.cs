/*
 * A bomb runs as a state machine driven from Update. Outside code sets its state through
 * Initialize, EnableLaserOnPickup or the public m_BombState field. Primed runs one-time entry
 * effects, then PrimedUpdate each frame: this counts m_Timer down from m_Lifetime, flashes red in
 * the last 4 seconds and, for laser bombs, box-casts downward to disarm targets and knock back
 * pushpops. When the timer runs out or a qualifying collision happens, the state becomes Exploded
 * and Update starts the Explode coroutine once. Explode applies type-specific effects to
 * everything in an overlap sphere, frees the holding claw, plays effects and destroys the bomb.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Uno;
using TiltFive;

namespace CopterCapture
{


    /// <summary>
    /// The implementation of the bomb.
    /// </summary>
    public class Bomb : MonoBehaviour
    {
        #region Types
        // changing these may change which bomb the game looks for on prefab bombs!
        public enum BombType
        {
            Bomb,           // regular bombz
            LaserBomb,      // handheld punchforce bomb
            MeatBomb,       // brainbomb
        }

        // onboarding now changes these!! careful!
        [HideInInspector]
        public enum eState
        {
            /// <summary>
            /// Update does no per-frame work for Inert or InTarget. Any state other than Inert
            /// stops the BombMover each frame.
            /// </summary>
            Inert,
            Primed, // this is where the primed state is used as the laser fire state 
            Exploded,
            InTarget
        }
        #endregion //! Types

        #region Variables
        /// <summary>
        /// Seconds of countdown once primed, copied into m_Timer in Start. With 10, flashing begins
        /// after 6 seconds primed (timer at 4) and the bomb explodes after 10.
        /// </summary>
        [SerializeField]
        protected float m_Lifetime = 10.0f;
        /// <summary>
        /// Serves as the OverlapSphere radius and as the AddExplosionForce radius. The force and
        /// up-force below are applied only by regular bombs.
        /// </summary>
        [SerializeField]
        protected float m_ExplosionRadius = 10.0f;
        [SerializeField]
        protected float m_ExplosionForce = 10.0f;
        [SerializeField]
        protected float m_ExplosionUpForce = 10.0f;
        [SerializeField]
        public BombType m_BombType;
        [SerializeField]
        protected MeshRenderer m_RedFlash;
        [SerializeField]
        protected ParticleSystem m_Explosion;
        [SerializeField]
        protected ParticleSystem m_FuseParticles;
        [SerializeField]
        protected ParticleSystem m_LaserParticles;

        /// <summary>
        /// Filters both the laser box-cast and the explosion overlap. A collider outside the mask
        /// is never affected and never counts against a miss.
        /// </summary>
        [SerializeField]
        protected LayerMask m_LayerMask;

        [SerializeField]
        protected GameObject m_NormalBombState;

        [SerializeField]
        protected GameObject m_ExplodedState;

        /// <summary>
        /// When assigned, Play() is used for the bomb's sound instead of the AudioSourceManager.
        /// </summary>
        [SerializeField]
        protected AudioClip m_audio;

        protected AudioSourceManager m_ExplosionAudio;

        /// <summary>
        /// Read by Explode. When true, m_Claw must already have been set by EnableLaserOnPickup.
        /// </summary>
        [HideInInspector]
        public bool m_Captured = false;

        protected CopterClaw m_Claw;
        protected BombMover m_Mover;

        /// <summary>
        /// m_Timer counts down while primed. m_FlashTimer only grows once m_Timer is at or below 4.
        /// m_FlashDelay shrinks after every flash toggle.
        /// </summary>
        protected float m_Timer;
        protected float m_FlashTimer;
        protected float m_FlashDelay = .4f;
        protected float m_FlashPitch = 1;
        protected bool m_Flash = false;
        /// <summary>
        /// m_Exploded and m_Primed make each state's entry actions run once, even though the state
        /// stays set across many frames.
        /// </summary>
        protected bool m_Exploded = false;
        protected bool m_Primed;
        protected PushPopSpawner m_PushpopManager;

        /// <summary>
        /// Passed to BombExplosionTracker.AddExplosion once for each pushpop a regular bomb knocks
        /// away.
        /// </summary>
        [HideInInspector]
        public int m_ExplosionID;
        public PlayerIndex playerNumber;
        [HideInInspector]
        public bool TriggersTarget = false;

        [HideInInspector]
        public eState m_BombState= eState.Inert;
        #endregion //! Variables


        #region Monobehaviour Functions

        void Start()
        {

            m_ExplosionAudio = GetComponent<AudioSourceManager>();
            // A bomb without a BombMover leaves m_Mover null. Update reads it once the state
            // leaves Inert.
            if (GetComponent<BombMover>() != null)
            {
                m_Mover = GetComponent<BombMover>();
            }

            m_Timer = m_Lifetime;

            if (this.m_BombType == BombType.MeatBomb)

            {
                m_PushpopManager = FindObjectOfType<PushPopSpawner>();
            }

            // Only regular bombs set TriggersTarget here; other types keep false unless it is set
            // from outside.
            if (m_BombType == BombType.Bomb)
            {
                TriggersTarget = true;
            }
        }

        /// <summary>
        /// Sets the state directly, so a bomb spawned as Primed starts its countdown on the next
        /// Update. Any non-Inert state also makes the rigidbody dynamic so physics moves it at
        /// once.
        /// </summary>
        public void Initialize(eState state)
        {
            m_BombState = state;
            if (state != eState.Inert)
            {
                // if it is not inert, we want to activate it on spawn, so the rigidbody is turned on.
                GetComponent<Rigidbody>().isKinematic = false;
            }
        }

        void Update()
        {
            switch (m_BombState)
            {
                case eState.Primed:
                    // Entry actions: fuse particles for every type; for laser bombs also the sound
                    // and the "StartLaser" animator trigger, since laser bombs skip the sound in
                    // Explode.
                    if (!m_Primed)
                    {

                        m_FuseParticles.Play();

                        if (m_BombType == BombType.LaserBomb)
                        {
                            if (m_audio != null)
                            {
                                Play();
                            }
                            else
                            {
                                m_ExplosionAudio.Play();
                            }

                            GetComponent<Animator>().SetTrigger("StartLaser");
                        }

                        m_Primed = true;                     

                    }
                    PrimedUpdate();

                    break;
                    
                case eState.Exploded:
                    // Exploded persists until the object is destroyed, so the flag keeps the
                    // coroutine from starting again each frame.
                    if (!m_Exploded)
                    {
                        StartCoroutine(Explode());
                        m_Exploded = true;
                    }
                    break;

                case eState.Inert:
                    break;

                case eState.InTarget:
                    break;
            }

            // Clears the BombMover's m_IsMoving every frame the bomb is not Inert, halting its
            // conveyor movement.
            if (m_BombState != eState.Inert)
            {
                if (m_Mover.m_IsMoving)
                {
                    m_Mover.m_IsMoving = false;
                }

            }
        }

        public void EnableLaserOnPickup()
        {
            // Called by the claw that has just picked this bomb up, with the bomb under it.
            m_Claw = GetComponentInParent<CopterClaw>();
            if (m_BombType == BombType.LaserBomb)
            {
                // Only laser bombs arm on pickup: cLaserStart waits 1 second and then sets Primed,
                // which starts the countdown and the laser sweep.
                StartCoroutine(cLaserStart());
            }
            

        }

        IEnumerator cLaserStart ()
        {
            yield return new WaitForSeconds(1);
            m_BombState = eState.Primed;
        }

        void OnCollisionEnter(Collision col)
        {

            // explodes on hitting a pushpop, or on hitting a time bonus while primed
            if (col.gameObject.GetComponent<PushPopController>() != null || col.gameObject.GetComponent<AddTime>() != null && m_BombState == eState.Primed)
            {
                // Because && binds tighter than ||, the Primed check applies only to the AddTime
                // test. A pushpop collision sets Exploded from any state, Inert included.
                m_BombState = eState.Exploded;
            }

        }

        #endregion //! Monobehaviour Functions

        #region Protected Functions

        /// <summary>
        /// Runs every frame while Primed, after the entry actions in Update.
        /// </summary>
        private void PrimedUpdate()
        {
            // Countdown till explosion.
            m_Timer -= Time.deltaTime;
            // Flashing is tied to the last 4 seconds. With m_Lifetime 10, m_FlashTimer starts
            // growing 6 seconds after priming.
            if (m_Timer <= 4)
            {
                m_FlashTimer += Time.deltaTime;
                
            }

            if (m_Timer <= 0)
            {
                m_BombState = Bomb.eState.Exploded;
            }

            if (m_BombType == BombType.LaserBomb)
            {
                // This commentary request is made every frame the laser is active; the
                // AudioManager decides whether it actually plays.
                AudioManager.Instance.PlaySoundChannel("BombzAway_Commentary_LaserBomb", AudioManager.eChannel.VO, AudioManager.ePriority.LOW, 30.0f, 0f);
                
                if (m_LaserParticles != null)
                {
                    if ( (!m_LaserParticles.isPlaying))
                    {
                        m_LaserParticles.Play();
                    }
                }

                // Then we cast a ray from the laser bomb.
                RaycastHit hit;
                // Sweeps a 3-unit cube (half-extents 1.5) up to 15 units along the bomb's down
                // direction and handles only the first collider hit.
                if (Physics.BoxCast(this.transform.position, new Vector3(1.5f,1.5f,1.5f), -this.transform.up, out hit, Quaternion.identity, 15.0f, m_LayerMask))
                {

                    if (hit.transform.gameObject.GetComponent<BombTarget>() != null)
                    {
                        hit.transform.gameObject.GetComponent<BombTarget>().DisarmTarget();
                    }
                    // If a rigidbody is detected, this prepares the character to be pushed back in this case.
                    if (hit.transform.gameObject.GetComponent<Rigidbody>() != null)
                    {
                        Rigidbody rb = hit.transform.gameObject.GetComponent<Rigidbody>();
                        NavMeshAgent nma = rb.GetComponent<NavMeshAgent>();

                        // A time pickup hit by the laser is exploded rather than pushed. Any other
                        // rigidbody hit is treated as a pushpop: its NavMeshAgent is turned off so
                        // physics can move it, and Explodered is called with true.
                        if (rb.gameObject.GetComponent<AddTime>() != null)
                        {
                            rb.gameObject.GetComponent<AddTime>().Exploded();
                        }
                        else
                        {
                            if (nma != null)
                            {
                                nma.enabled = false;
                            }
                            rb.isKinematic = false;
                            rb.transform.GetComponent<PushPopController>().Explodered(true,playerNumber);

                        }
     
                    }
                }
            }
            // Runs on every primed frame, but shows nothing until m_FlashTimer has grown in the
            // last 4 seconds.
            RedFlash();
        }

        public void SetExplosionID(int i_ID)
        {
            m_ExplosionID = i_ID;

        }

        protected IEnumerator Explode()
        {

            if (this.m_BombType == BombType.Bomb)
            {
                // Only regular bombs wait 0.2 seconds before reporting to BombExplosionTracker and
                // applying their effects.
                yield return new WaitForSeconds(0.2f);
                BombExplosionTracker.s_Instance.BombExploded();
            }

            // Meat bomb is a special case, once it explodes the pushpops head towards it.
            if (m_BombType == BombType.MeatBomb)
            {
                // Freezes the meat bomb where it exploded; pushpops are sent to its position
                // below, and it stays for 4 seconds before removal.
                GetComponent<Rigidbody>().isKinematic = true;

            }

            // Swaps the intact model for the exploded one; this needs m_NormalBombState to be set
            // whenever m_ExplodedState is.
            if (m_ExplodedState != null)
            {
                m_NormalBombState.SetActive(false);
                m_ExplodedState.SetActive(true);

            }

            // updated to allow detection of multiple targets
            Collider[] colliders = Physics.OverlapSphere(this.transform.position, m_ExplosionRadius, m_LayerMask);
            // For each collider: regular bombs explode time pickups, every type calls
            // ExplodeTarget on a BombTarget, and a rigidbody with a NavMeshAgent is pulled in by a
            // meat bomb or blasted by a regular bomb. Laser bombs apply only the BombTarget step
            // here.
            for (int num = 0; num < colliders.Length; num++)
            {
                // check for TIMEZ
                if ((colliders[num].gameObject).GetComponent<AddTime>() != null && this.m_BombType == BombType.Bomb)
                {
                    (colliders[num].gameObject).GetComponent<AddTime>().Exploded();
                } 
                // check for target
                if ((colliders[num].gameObject).GetComponent<BombTarget>() != null)
                {
                    (colliders[num].gameObject).GetComponent<BombTarget>().ExplodeTarget(gameObject);
                }

                Rigidbody rb = colliders[num].GetComponent<Rigidbody>();

                if (rb)
                {
                    NavMeshAgent nma = rb.GetComponent<NavMeshAgent>();
                    if (nma)
                    {
                        if (this.m_BombType == BombType.MeatBomb)
                        {
                            rb.transform.GetComponent<PushPopController>().MoveToPoint(this.transform.position);
                            
                            AudioManager.Instance.PlaySoundChannel("BombzAway_Commentary_BrainBomb", AudioManager.eChannel.VO, AudioManager.ePriority.LOW, 30.0f, 0f);
                        }
                        if (this.m_BombType == BombType.Bomb)
                        {
                            nma.enabled = false;
                            rb.isKinematic = false;
                            // Adds a fixed impulse of 1 toward world -z on top of the radial
                            // blast.
                            rb.AddExplosionForce(m_ExplosionForce, this.transform.position, m_ExplosionRadius, m_ExplosionUpForce);
                            rb.AddForce(new Vector3(0, 0, -1), ForceMode.Impulse);
                            rb.transform.GetComponent<PushPopController>().Explodered(false,playerNumber);
                            BombExplosionTracker.s_Instance.AddExplosion(m_ExplosionID);

                            AudioManager.Instance.PlaySoundChannel("BombzAway_Commentary_PushPopsBombed", AudioManager.eChannel.VO, AudioManager.ePriority.LOW, 30.0f, 0f);


                        }
                    }
                }
            }

            // check for zero colliders, means no targets hit for target missed response
            if (colliders.Length == 0 && this.m_BombType == BombType.Bomb)
            {
                // The count covers every collider in the mask, so a miss is reported only when
                // nothing in the mask lies within the radius.
                Uno.SignalManager.Instance.EmitSignal("TargetMissed");

                AudioManager.Instance.PlaySoundChannel("BombzAway_Commentary_BombExplodesWOHittingPushPops", AudioManager.eChannel.VO, AudioManager.ePriority.LOW, 100.0f, 0f);

                AudioManager.Instance.PlaySoundChannel("Episodes_AudienceVO_SingleBoo", AudioManager.eChannel.AUDIENCE, AudioManager.ePriority.LOW, 100.0f, 0f);

            }

            if (m_Captured == true)
            {
                // A held bomb must be released from the claw that picked it up before it is
                // destroyed; laser bombs use a separate release call.
                if (m_BombType == BombType.LaserBomb)
                {
                    m_Claw.ReleaseBombOnExplode();
                }
                else
                { 
                    m_Claw.DropTarget();
                }

            }

            // The explosion particles are detached so they survive the bomb's destruction; they
            // are removed 3 seconds later.
            m_Explosion.transform.parent = null;
            m_Explosion.Play();
            // Laser bombs already played their sound on priming, so only the other types play one
            // here.
            if (m_BombType != BombType.LaserBomb)
            {
                if (m_audio != null)
                {
                    Play();
                }

                else
                {
                    m_ExplosionAudio.Play();
                }
            }
            Destroy(m_Explosion.gameObject, 3.0f);

            // A meat bomb lingers for 4 seconds; the other types are destroyed at the end of this
            // frame.
            if (m_BombType == BombType.MeatBomb)
            {
                Destroy(this.gameObject, 4.0f);
            }
            else
            {
                Destroy(this.gameObject);
            }
        }

        /// <summary>
        /// Looks up the object tagged "AudioSource" before anything else. If the bomb has its own
        /// AudioSource, that source plays its assigned clip and m_audio is ignored; otherwise
        /// m_audio plays as a one-shot on the tagged source.
        /// </summary>
        public void Play()
        {
            AudioSource audio = GameObject.FindGameObjectWithTag("AudioSource").GetComponent<AudioSource>();
            if(GetComponent<AudioSource>() != null)
            {
                GetComponent<AudioSource>().Play();
                return;
            }
            audio.PlayOneShot(m_audio);
        }

       

        /// <summary>
        /// Toggles m_Flash each time m_FlashTimer reaches m_FlashDelay, then cuts the delay by
        /// 0.025: 0.4, 0.375, 0.35 and so on. After 16 toggles (0.4 × 16 − 0.025 × 120 = 3.4
        /// seconds) the delay reaches 0, and from then on the flash toggles every frame.
        /// </summary>
        protected void RedFlash()
        {
            // Flashing red
            if (m_FlashTimer >= m_FlashDelay)
            {
                m_Flash = !m_Flash;
                m_FlashTimer = 0;
                m_FlashDelay -= 0.025f;

            }

            if (m_Flash == true)
            {
                if (m_RedFlash != null)
                {
                    m_RedFlash.enabled = true;
                }

                // While the flash is on, the sound is requested every frame, and its pitch rises
                // by 0.01 per frame.
                AudioManager.Instance.PlaySound("SE_FlashAudio", 1f, m_FlashPitch, 0);
                m_FlashPitch += 0.01f;
            }
            else
            {
                if (m_RedFlash != null)
                {
                    m_RedFlash.enabled = false;
                }
                

            }
        }


        #endregion //! Protected Functions
    }
}
