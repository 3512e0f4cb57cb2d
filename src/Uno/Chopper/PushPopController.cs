/*
 * Moves a character to a pickup point on the navmesh and then attaches it to a ladder.
 * CallToRescue stores the ladder, sends the NavMeshAgent to the point and sets the MovingToPickup
 * state. From then on, Update switches the Walk and Idle animations and checks the distance each
 * frame. Once the character is within 10 units, Rescued stops the agent and its collider, parents
 * the character to the ladder's point, plays the Parachute animation and awards points. m_Rescued
 * makes this attach happen only once, and m_Ladder must be set by CallToRescue before Rescued
 * runs.
 */
using UnityEngine;
using TheDrop;
using UnityEngine.AI;

namespace Uno.Chopper
{
    public class PushPopController : MonoBehaviour
    {
        [SerializeField] protected NavMeshAgent m_Nav;
        [SerializeField] protected AudioSource m_AudioMain;
        [SerializeField] protected AudioSource m_AudioSecondary;
        [SerializeField] protected AudioClip m_FootstepsClip;
        [SerializeField] protected AudioClip m_ScreamClip;
        [SerializeField] protected int m_Points = 100;
        [HideInInspector] public enum eState
        {
            NotReady,
            AwaitingPickup,
            MovingToPickup,
            Rescued,
            DroppedOff
        }
        protected Vector3 m_Destination;
        protected bool m_Rescued = false;
        protected bool m_Walking = false;
        protected bool m_MoveReady = true;
        protected LadderController m_Ladder;
        [HideInInspector] public eState m_PopState;

        // Start is called before the first frame update
        void Start()
        {
            m_PopState = eState.NotReady;
        }

        void OnDestroy()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // Only MovingToPickup and Rescued have per-frame work, and every other state leaves
            // the character idle here.
            switch (m_PopState)
            {
                case eState.MovingToPickup:
                    WalkingUpdate();
                    MovingToPickupUpdate();
                    break;
                case eState.Rescued:
                    // When the state is set to Rescued from outside before Rescued() has run, this
                    // attaches the character on the next frame. m_Rescued stops it from repeating.
                    if (!m_Rescued)
                        Rescued();
                    break;
            }
        }

        void WalkingUpdate()
        {
            if (DistToDest(m_Destination) <= 0.5f && !m_MoveReady)
                m_MoveReady = true;
            else
                m_MoveReady = false;

            //Start Running anim
            if (m_Nav.velocity.magnitude > 0.05f && !m_Walking)
            {
                // m_Walking makes the animation change once at each start or stop, not on every
                // frame. The 0.05 speed threshold decides which case applies.
                m_Walking = true;
                GetComponent<AnimController>().SetAnim("Walk");
            }

            //Stop Running anim
            if (m_Nav.velocity.magnitude <= 0.05f && m_Walking)
            {
                m_Walking = false;
                GetComponent<AnimController>().SetAnim("Idle");
            }
        }

        void MovingToPickupUpdate()
        {
            // The pickup fires at 10 units, well before the agent reaches the point given to
            // CallToRescue.
            if (DistToDest(m_Destination) <= 10.0f && !m_Rescued)
            {
                Rescued();
            }
        }

        public void MoveTo(Vector3 point)
        {
            m_Destination = point;
            m_Nav.SetDestination(m_Destination);
        }

        public float DistToDest(Vector3 point)
        {
            return Vector3.Distance(transform.position, point);
        }

        public void Rescued()
        {
            Rigidbody body      = GetComponent<Rigidbody>();

            m_Rescued           = true;
            // With the agent disabled, it no longer drives the transform once the character is
            // re-parented below.
            m_Nav.enabled       = false;

            // Needs m_Ladder from CallToRescue. The returned transform is the point the character
            // rides on.
            Transform parentPoint = m_Ladder.GetPoint(this.gameObject);

            GetComponent<Collider>().enabled = false;

            //Lock position to parent point
            body.mass        = 0.0f;
            body.angularDrag = 0.0f;

            GetComponent<AnimController>().SetAnim("Parachute");

            transform.position      = parentPoint.position;
            transform.rotation      = parentPoint.rotation;
            // The pose is copied before parenting, so the character starts exactly on the point
            // and then moves with it.
            transform.parent        = parentPoint;
            m_PopState              = eState.Rescued;

            // Reports m_Points, 100 by default, at the position of the pickup.
            Points();
        }

        public void CallToRescue(LadderController ladder, Vector3 point)
        {
            MoveTo(point);
            m_Ladder    = ladder;
            // The state is set last. The next Update then starts walking and checking the distance
            // toward the new destination.
            m_PopState  = eState.MovingToPickup;
        }

        void Points()
        {
            PointsTextController.Instance.Create(m_Points, transform.position);
        }

    }
}
