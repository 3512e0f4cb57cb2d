/*
 * Moves a floating character that can join a chain. Touching an object tagged Ball attaches it and
 * takes a chain offset from that ball's PushPopChainController. From then on, Update eases the
 * character toward that offset behind the ball and draws a tether line between them. When the
 * ball's parent PopController sets m_LandFollowers, the character is pushed forward and plays its
 * landing animation instead. Trigger input from SignalManager starts a spin while held, and near a
 * planet the body is kept upright relative to the planet's centre.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Uno;

namespace SpaceFling
{
	public class FloatingPushPopController : MonoBehaviour
	{
        [SerializeField]
        public float m_MinDist = 1f;
        [SerializeField]
        private bool m_MoveCamera;
        [SerializeField]
        private float m_CameraSpeed;

        /// <summary>
        /// The ball being trailed; it is set on the first Ball contact and cleared by DetachSpring.
        /// </summary>
        protected GameObject m_WhomToTrail;

        /// <summary>
        /// Overwritten on attach by the offset the chain hands out, so the Inspector value matters
        /// only before that.
        /// </summary>
        [SerializeField]
        private Vector2 m_OffsetXY;

        /// <summary>
        /// Prevents a second Ball contact from attaching again or claiming another chain slot.
        /// </summary>
        bool m_attached = false; 
        Vector3 endPosition = new Vector3();
        private LineRenderer m_TetherVFX;

        protected bool m_IsSpinning = false;
        /// <summary>
        /// property to check if the character is currently spinning or not.
        /// </summary>
        public bool IsSpinning
        {
            
            get {
            return m_IsSpinning;
                }
        }

        public GameObject CurrentPlanet { get; set; }

        /// <summary>
        /// Tracks whether the trigger is held, as reported by OnInputEvent.
        /// </summary>
        protected bool m_TriggerPressed = false;
        void Start()
        {
            SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", this.OnInputEvent);
            m_TetherVFX = GetComponentInChildren<LineRenderer>();
        }

        void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", this.OnInputEvent);
        }

        // Update is called once per frame
        void Update()
        {
            // This is the look at option
            if (CurrentPlanet != null)
            {
                AlignBody();
            }

            if (m_WhomToTrail != null)
            {
                
                
                // Expects the trailed ball to have a parent with a PopController.
                if (m_WhomToTrail.transform.parent.GetComponent<PopController>().m_LandFollowers == true)
                {
                    GetComponent<Rigidbody>().AddForce(transform.forward, ForceMode.Impulse);

                    GetComponent<TheDrop.AnimController>().SetAnim("FlyLand");

                    m_TetherVFX.enabled = false;
                }
                else
                {
                    // The target point sits m_OffsetXY.x to the ball's right, m_OffsetXY.y above
                    // it and one unit behind it. An offset of (0.5, 0.2) from a ball at the origin
                    // facing +Z gives (0.5, 0.2, -1).
                    endPosition = m_WhomToTrail.transform.position + (m_WhomToTrail.transform.right * m_OffsetXY.x) + (m_WhomToTrail.transform.forward * -1) + (m_WhomToTrail.transform.up * (m_OffsetXY.y));

                    transform.forward = m_WhomToTrail.transform.parent.forward;
                    // Lerping by deltaTime times m_CameraSpeed closes part of the gap each frame;
                    // speed 6 at 60 fps covers about a tenth of the remaining distance.
                    transform.position = Vector3.Lerp(transform.position, endPosition, Time.deltaTime * m_CameraSpeed);
                    if (!m_IsSpinning)
                    {
                        GetComponent<TheDrop.AnimController>().SetAnim("FlyIdle");
                    }

                    m_TetherVFX.enabled = true;
                    // The tether runs from the ball (point 0) to this character (point 1) and is
                    // refreshed every frame.
                    m_TetherVFX.SetPosition(1, transform.position);
                    m_TetherVFX.SetPosition(0, m_WhomToTrail.transform.position);
                }

                


                // A spin starts only on a frame where the trigger is held, spinning is allowed and
                // no spin is running. m_CanSpin stays false until the trigger is released, so one
                // hold gives one spin.
                if (m_TriggerPressed && m_CanSpin == true && !m_IsSpinning)
                {
                    m_IsSpinning = true;

                    GetComponent<TheDrop.AnimController>().SetAnim("FlySpin");

                    m_CanSpin = false;
                }
                if (!m_TriggerPressed)
                {
                    m_IsSpinning = false;
                    m_CanSpin = true;
                }
            }
            else
            {
                // Off the chain and away from a planet, the float animation plays.
                if (CurrentPlanet == null)
                {
                    GetComponent<TheDrop.AnimController>().SetAnim("FlyFloat");
                }
                m_TetherVFX.enabled = false;
            }
        }

        protected bool m_CanSpin = true;
        IEnumerator OnSpinComplete()
        {
            yield return new WaitForSeconds(.8f);
            m_IsSpinning = false;
            StartCoroutine(cCoolDownSpin());
        }

        IEnumerator cCoolDownSpin()
        {
            yield return new WaitForSeconds(.2f);
            m_CanSpin = true;
        }

        /// <summary>
        /// Dropping the trailed ball sends Update to the unattached branch, so the hit animation
        /// set here gives way to FlyFloat on the next frame unless a planet is set.
        /// </summary>
        public void DetachSpring()
        {
            GetComponent<TheDrop.AnimController>().SetAnim("FlyHit");

            m_WhomToTrail = null;
        }
        void OnTriggerEnter(Collider i_col)
        {
            if (i_col.transform.tag == "Ball" && !m_attached)
            {
                m_attached = true;
                m_WhomToTrail = i_col.transform.gameObject;
                m_OffsetXY = i_col.transform.gameObject.GetComponent<PushPopChainController>().ChainNewPushPop();

                AudioManager.Instance.PlaySound("SE_PickupPushPop", 2);
            }
        }

        private void AlignBody()
        {
            Debug.DrawLine(CurrentPlanet.transform.position, transform.position);

            // up points from the planet's centre to the body. The forward built from up and the
            // current right keeps the body's feet toward the planet and keeps its heading around
            // it.
            Vector3 up = transform.position - CurrentPlanet.transform.position;
            transform.rotation = Quaternion.LookRotation(Vector3.Cross(up, -transform.right), up);
        }

        private void OnInputEvent(InputEvent inputEvent)
        {
            // Only trigger events are read; the flag is true while the button reports HELD and
            // false for any other state.
            if(inputEvent.id == InputEvent.eID.BUTTON_TRIGGER) m_TriggerPressed = InputControl.cast<TriggerButton>(inputEvent.control).state == Button.eState.HELD;
        }
    }

}
