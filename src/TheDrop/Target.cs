/*
 * Scores a player who reaches this target, either by passing through its trigger or by landing on
 * it while airborne. Both paths record a landing position, play the hit sound, detach any
 * spline-driven parent and pass the player's index to SetScore. SetScore turns the distance from
 * the target's centre into points, voice lines, a bounce on TargetBounce and particles. Start
 * scales the hit radius once, so every later distance test uses the scaled value.
 */
using UnityEngine;
using SplineKitPro;
using Uno;
using TiltFive;

namespace TheDrop
{
    public class Target : MonoBehaviour
    {
        [SerializeField] protected int m_PointValue;
        [SerializeField] protected PointsText m_PointsTextPrefab;
        [SerializeField] protected float m_Radius = 1f;
        [SerializeField] protected bool m_UseSpline;
        [SerializeField] protected bool m_UseRadius;
        [SerializeField] protected bool m_UseRings;
        /// <summary>
        /// Points for the inner, middle and outer rings (x, y, z), used only when m_UseRings is
        /// set; each is truncated to an int when awarded.
        /// </summary>
        [SerializeField] protected Vector3 m_RingValues;
        /// <summary>
        /// When set, SetScore hides and destroys this target after scoring, whether the landing was
        /// inside the radius or not.
        /// </summary>
        [SerializeField] protected bool m_KillOnCollect;

        [SerializeField] protected bool m_ShowGizmo;

        protected AudioSource m_Audio;
        [SerializeField] protected AudioClip m_TargetHitCip;

        protected ParticleSystem m_Particles;

        [HideInInspector] public bool m_Triggered;
        protected bool m_RadiusDistance;
        /// <summary>
        /// Seconds between hiding the renderer and destroying the object, so the hit particles have
        /// time to play.
        /// </summary>
        protected float m_ParticleDelay = 1f;

        /// <summary>
        /// Point measured against the target centre in SetScore: the player's position for trigger
        /// hits, the first contact point for collisions.
        /// </summary>
        protected Vector3 m_LandingPos;
        protected CollisionHandler m_CollisionInfo;
        /// <summary>
        /// Last player object that scored by collision; further collisions from that same object
        /// are ignored.
        /// </summary>
        protected GameObject m_TriggeringObject;

        protected TargetBounce m_TargetBounce;

        //Sound variables
        [SerializeField] private AudioManager.ePriority SoundPriority;
        [SerializeField] private string SoundGroup;
        [SerializeField] private float Importance = 100;
        [SerializeField] private float WaitTimeVO = 1.0f;

        public SKSplineAnimator m_SplineAnimator;

        private void Awake()
        {
            // Points the parent's spline animator at this object's own animator's spline; this
            // needs a parent with an SKSplineAnimator.
            if (m_UseSpline && m_SplineAnimator != null)
            {
                transform.parent.GetComponent<SKSplineAnimator>().SplineGameObject = m_SplineAnimator.gameObject;
            }

            // GetComponentInChildren also searches this object, so a particle system on the target
            // itself is picked up as well.
            if (GetComponentInChildren<ParticleSystem>() != null)
            {
                m_Particles = GetComponentInChildren<ParticleSystem>();
            }
        }

        void Start()
        {
            if (GetComponent<AudioSource>() != null)
            {
                m_Audio = GetComponent<AudioSource>();
                m_Audio.clip = m_TargetHitCip;
            }

            if(GetComponent<TargetBounce>() != null)
            {
                m_TargetBounce = GetComponent<TargetBounce>();
            }

            // Applied once in Start, and only the x scale counts: a radius of 1 on a target scaled
            // 3 gives a hit radius of 3.
            m_Radius = m_Radius * transform.localScale.x;
        }

        private void OnTriggerEnter(Collider col)
        {
            // Trigger hits have no repeat guard and place no landing marker, unlike the collision
            // path.
            if (col.gameObject.tag == "Player")
            {
                if (col.gameObject.GetComponent<CollisionHandler>() != null)
                {
                    if (m_UseSpline == true)
                    {
                        // Stops the spline movement at once and removes the parent 0.2 seconds
                        // later.
                        transform.parent.GetComponent<SKSplineAnimator>().enabled = false;
                        Destroy(transform.parent.gameObject, 0.2f);
                    }

                    if (m_Audio != null)
                    {
                        m_Audio.Play();
                    }

                    m_LandingPos = col.transform.position;

                    // Use the player's own index when one is assigned so online and local events are tracked properly.
                    if (col.gameObject.GetComponent<CollisionHandler>().playerIndex != PlayerIndex.None)
                    {
                        Debug.Log("Using Player Index for air");
                        Debug.Log(col.gameObject.GetComponent<CollisionHandler>().playerIndex);

                        SetScore(col.gameObject.GetComponent<CollisionHandler>().playerIndex);
                    }

                    // Default to player one
                    else
                    {
                        SetScore(PlayerIndex.One);
                    }
                }
            }



        }

        private void OnCollisionEnter(Collision col)
        {
            // Skips repeated collisions from the player that already scored here.
            if (col.gameObject != m_TriggeringObject || m_TriggeringObject == null)
            {
                if (col.gameObject.tag == "Player")
                {
                    if (col.gameObject.GetComponent<CollisionHandler>() != null)
                    {
                        // Only an airborne player scores, so a player who is already on the ground
                        // and bumps the target is ignored.
                        if (col.gameObject.GetComponent<CollisionHandler>().m_OnGround == false)
                        {
                            m_TriggeringObject = col.gameObject;
                            m_LandingPos = col.contacts[0].point;

                            if (m_Audio != null)
                            {
                                m_Audio.Play();
                            }

                            if (m_UseSpline == true)
                            {
                                transform.parent.GetComponent<SKSplineAnimator>().enabled = false;
                                Destroy(transform.parent.gameObject, 0.2f);
                            }

                            // The player object needs a LandingMarker, because the result of
                            // GetComponent is used without a check.
                            m_TriggeringObject.GetComponent<LandingMarker>().PlaceMarker(m_LandingPos);

                            // Use the player's own index when one is assigned so online and local events are tracked properly.
                            if (m_TriggeringObject.GetComponent<CollisionHandler>().playerIndex != PlayerIndex.None)
                            {
                                Debug.Log("Using Player Index for ground");
                                SetScore(m_TriggeringObject.GetComponent<CollisionHandler>().playerIndex);
                            }

                            // Default to player one
                            else
                            {
                                SetScore(PlayerIndex.One);
                            }
                        }
                    }
                }
            }
        }

        private void SetScore(PlayerIndex playerNumber = PlayerIndex.One)
        {
            if (m_UseRadius)
            {
                float tempDist = Vector3.Distance(transform.position, m_LandingPos);
                // A landing exactly on the radius still counts as a hit.
                if (tempDist <= m_Radius)
                {
                    // Plays VO
                    AudioManager.Instance.PlaySoundChannel("VO_TargetHit", AudioManager.eChannel.VO, SoundPriority, Importance, WaitTimeVO);

                    StaticFunctions.EventCall("AU_Clap", "AU_Cheer");

                    if (m_TargetBounce != null)
                    {
                        m_TargetBounce.OnLanding(m_LandingPos);
                    }

                    if (m_UseRings)
                    {
                        // Rings split the radius into thirds: with a radius of 3, distances below
                        // 0.99 give x, below 1.98 give y, and the rest up to 3 give z; a distance
                        // of 1.5 gives y.
                        float radOne = m_Radius * 0.33f;
                        float radTwo = radOne * 2f;
                        if (tempDist < radOne)
                        {
                            PointsText((int)m_RingValues.x, playerNumber);
                            PlayParticle();
                        }
                        else if (tempDist < radTwo)
                        {
                            PointsText((int)m_RingValues.y, playerNumber);
                            PlayParticle();
                        }
                        else
                        {
                            PointsText((int)m_RingValues.z, playerNumber);
                            PlayParticle();
                        }
                    }
                    else
                    {
                        PointsText(m_PointValue, playerNumber);
                        PlayParticle();
                    }
                }
                else
                {
                    // A miss gives no points and no particles.
                    StaticFunctions.EventCall("VO_MissedTarget");
                }
            }
            else
            {
                // Without the radius test, every hit scores the flat point value.
                StaticFunctions.EventCall("VO_RightOnTarget", "VO_DirectHit", 0.5f);
                PointsText(m_PointValue, playerNumber);
                PlayParticle();
            }

            if (m_KillOnCollect)
            {
                // Needs a Renderer on this object; it is hidden at once while destruction waits
                // for m_ParticleDelay.
                GetComponent<Renderer>().enabled = false;
                Destroy(gameObject, m_ParticleDelay);

                // Also removes the help prompt held by a HelpText on the parent, when there is
                // one.
                if (transform.parent.GetComponent<HelpText>() != null && transform.parent.GetComponent<HelpText>().m_HelpPrefab != null)
                {
                    Destroy(transform.parent.GetComponent<HelpText>().m_HelpPrefab.gameObject);
                }
            }
        }

        private void OnDrawGizmosSelected()
        {
            if (m_ShowGizmo == true)
            {
                Gizmos.color = Color.yellow;
                // Gizmos use world space without the object's scale, so in edit mode this sphere
                // shows the unscaled radius; during play it shows the radius scaled in Start.
                Gizmos.DrawSphere(transform.position, m_Radius);
            }
        }

        private void PointsText(int points, PlayerIndex playerNumber = PlayerIndex.One, ControllerIndex controllerIndex = ControllerIndex.Right)
        {
            // The popup spawns at the target's centre with no rotation, not at the landing point.
            var temp = Instantiate(m_PointsTextPrefab, transform.position, Quaternion.Euler(0, 0, 0));

            temp.Points = points;

            temp.playerIndex = playerNumber;
            temp.controllerIndex = controllerIndex;
        }

        private void PlayParticle()
        {
            if (m_Particles != null)
            {
                m_Particles.Play();
            }
        }
    }
}
