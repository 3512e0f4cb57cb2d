/*
 * Flies a helicopter from the right Tilt Five controller's stick. Awake subscribes to the
 * StartGame and GameOver signals, and OnDestroy unsubscribes from them. Update reads the stick,
 * picks a hover force and places the ground dust. While the state is Flying, it also yaws the
 * chopper, tilts the body mesh and sets the pitch of the rotor sound from the stick. FixedUpdate
 * pushes the body up in every state except Pickup, and while Flying it adds stick-driven
 * acceleration. EndGame ends control and makes the body kinematic.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using Uno;

namespace Uno.Chopper
{
    public class StickRelativeControls : MonoBehaviour
    {

        [SerializeField] private GameObject m_ChopperBody;
        [SerializeField] private ParticleSystem m_GroundDust;
        /// <summary>
        /// The fraction of the stick angle, in degrees, applied as yaw on each frame.
        /// </summary>
        [SerializeField, Range(0f, 1f)] private float m_RotateRate = 0.01f;
        [SerializeField, Range(0f, 20f)] private float m_ForwardForce = 5f;
        [SerializeField] protected LayerMask m_GroundMask;
        [SerializeField] private string m_sfx;

        private Rigidbody m_rigidBody;
        private Transform m_transform;
        private float m_rotation = 0.0f;
        public Vector2 axis;
        private float m_magnitude;
        private float m_DeltaAngle;

        protected float m_MaxBodyRotationZ = 35.0f;
        protected float m_MaxBodyRotationX = 15.0f;
        protected float m_BodyRotationZ = 0.0f;
        protected float m_BodyRotationX = 0.0f;
        protected float currentBodyRotZ;
        protected float currentBodyRotX;

        /// <summary>
        /// x is the lower limit and y the upper limit of the hover band around the starting height.
        /// </summary>
        protected Vector2 m_YBounds;
        /// <summary>
        /// Stays 0 until the height first leaves the band. Inside the band it keeps its last value.
        /// </summary>
        protected float m_UpForce;

        [HideInInspector] public enum eState
        {
            NotReady,
            Flying,
            Pickup
        }

        protected bool m_Pickup = false;
        [HideInInspector] public eState m_ChopperState;

        private PlaySoundResult m_sfxHandle;

        public bool m_GameTime = false;

        void Awake()
        {
            // Subscribed in Awake, so the handlers are in place before Start runs.
            SignalManager.Instance.SubscribeToSignal("StartGame", GameStart);
            SignalManager.Instance.SubscribeToSignal("GameOver", EndGame);
        }

        // Start is called before the first frame update
        void Start()
        {
            GameStart();

            m_transform = gameObject.transform;
            m_rigidBody = GetComponent<Rigidbody>();

            // A band of ±0.3 units. For example, a start at y = 5 gives 4.7 to 5.3.
            m_YBounds.x = transform.position.y - 0.3f;
            m_YBounds.y = transform.position.y + 0.3f;

            // This overrides the Flying state set by GameStart above. m_GameTime stays true, but
            // flying waits for the StartGame signal.
            m_ChopperState  = eState.NotReady;
        }

        void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("StartGame", GameStart);
            SignalManager.Instance.UnsubscribeToSignal("GameOver", EndGame);
        }

        void GameStart()
        {
            m_GameTime      = true;
            m_ChopperState  = eState.Flying;
        }

        // Update is called once per frame
        void Update()
        {
            // Input, hover force and dust run on every frame, even before the game starts and
            // after it ends.
            OnInputEvent();
            GetUpForce();
            GroundDustUpdate();

            if (m_GameTime)
            {
                switch (m_ChopperState)
                {
                    case eState.Flying:
                        if (m_Pickup)
                            m_Pickup = false;

                        // The stick's angle from straight ahead (degrees, right positive) turns the
                        // chopper by m_RotateRate of it each frame, e.g. 0.9 degrees at full right.
                        m_rotation = Mathf.Atan2(axis.x, axis.y) * Mathf.Rad2Deg;
                        // Yaw about the chopper's own up axis. An angle of 90 degrees times 0.01
                        // gives 0.9 degrees per frame.
                        m_transform.Rotate(0f, m_rotation * m_RotateRate, 0f);
                        BodyRotation();

                        // The rotor sound starts on the first flying frame and follows the chopper.
                        if (m_sfxHandle == null)
                            m_sfxHandle = AudioManager.Instance.PlaySound3DFollow(m_sfx, transform);
                        //Set the pitch for the SFX
                        float newPitch = Mathf.Lerp(0.8f, 1.0f, m_magnitude);
                        // m_magnitude is 0 inside the 0.15 dead zone and maps 0 to 0.8 and 1 to
                        // 1.0, so half tilt gives 0.9. Lerp clamps any input above 1.
                        m_sfxHandle.ActingVariation.VarAudio.pitch = newPitch;
                        break;
                    case eState.Pickup:
                        if (!m_Pickup)
                            m_Pickup = true;
                        break;
                }
            }

            
        }

        // FixedUpdate is called once per phys timeframe
        void FixedUpdate()
        {
            // The lift is skipped only in Pickup. It still applies before the game starts.
            if (m_ChopperState != eState.Pickup)
            {
                //Up force added per pysics timeframe
                m_rigidBody.AddForce(0, m_UpForce, 0);
            }
            if (m_GameTime)
            {
                switch (m_ChopperState)
                {
                    case eState.Flying:
                        // Acceleration mode ignores mass and works in local axes, x sideways and z
                        // forward. Full forward stick gives 5 units/s² forward.
                        m_rigidBody.AddRelativeForce(new Vector3(axis.x * m_ForwardForce, 0f, axis.y * m_ForwardForce), ForceMode.Acceleration);
                        break;
                }
            }
        }

        private void OnInputEvent()
        {
            if (TiltFive.Input.TryGetStickTilt(out var stickTilt, TiltFive.ControllerIndex.Right, TiltFive.PlayerIndex.One) && stickTilt.magnitude > 0.15f)
            {
                // Tilts of 0.15 or less are zeroed, and that also zeroes m_magnitude.
                axis = stickTilt;
            }
            else
            {
                axis = new Vector2(0f, 0f);
            }
            m_magnitude = axis.magnitude;
        }

        private void BodyRotation()
        {
            //Horiz Rotation handling
            if (Mathf.Abs(m_rotation) > 5.0f)
            {
                // While the stick angle is over 5 degrees, roll grows by that angle per second. At
                // 90 degrees it reaches the 35-degree clamp in under half a second.
                m_BodyRotationZ += 1.0f * m_rotation * Time.deltaTime;
            }
            else
            {
                // Eases back to 0 over about 0.35 s. currentBodyRotZ carries the damping velocity
                // from frame to frame.
                m_BodyRotationZ = Mathf.SmoothDamp(m_BodyRotationZ, 0.0f, ref currentBodyRotZ, 0.35f);
            }

            //Forward Rotation handling
            if (m_magnitude > 0.0f)
            {
                // Any tilt, including stick back, pitches forward at 10 degrees per second at full
                // tilt, reaching 15 degrees after 1.5 s.
                m_BodyRotationX += 10 * m_magnitude * Time.deltaTime;
            }
            else
            {
                m_BodyRotationX = Mathf.SmoothDamp(m_BodyRotationX, 0.0f, ref currentBodyRotX, 0.4f);
            }

            // Negated, so a rightward (positive) stick angle gives a negative Z rotation.
            float z = -m_BodyRotationZ;
            float x = m_BodyRotationX;

            m_ChopperBody.transform.localRotation = Quaternion.Euler(x, 0, z);

            //Clamp the body rotations
            m_BodyRotationZ = Mathf.Clamp(m_BodyRotationZ, -m_MaxBodyRotationZ, m_MaxBodyRotationZ);
            m_BodyRotationX = Mathf.Clamp(m_BodyRotationX, -m_MaxBodyRotationX, m_MaxBodyRotationX);
        }

        private void GetUpForce()
        {
            float height = transform.position.y;

            if (height < m_YBounds.x)
            {
                // A new random lift is picked on every frame while the chopper is below or above
                // the band.
                m_UpForce = Random.Range(2.0f, 4.0f);
            }
            else if (height > m_YBounds.y)
            {
                m_UpForce = Random.Range(0.5f, 1f);
            }
        }

        private void GroundDustUpdate()
        {
            RaycastHit hit;
            // Casts along the chopper's own down axis for up to 13 units. The dust follows the hit
            // point while the ray hits ground and stops when it does not.
            if (Physics.Raycast(transform.position, -transform.up, out hit, 13f, m_GroundMask))
            {
                m_GroundDust.transform.position = hit.point;
                m_GroundDust.Play();
            }
            else
            {
                m_GroundDust.Stop();
            }
        }

        private void EndGame()
        {
            m_GameTime              = false;
            // A kinematic body ignores the forces FixedUpdate keeps adding.
            m_rigidBody.isKinematic = true;
        }
    }
}
