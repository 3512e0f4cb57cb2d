/*
 * Runs one golf ball through its shot cycle: aiming, flight, and the stop check that judges where
 * it landed. Other game code drives it with signals. kSetupFirstTee places the ball on the tee and
 * starts aiming, and kStrikeBall launches it. A repeating 0.25 s coroutine then waits for the ball
 * to settle and reads the surface it rests on to choose between a scored shot, the final-hole
 * finish, or a bad shot back to the tee. Collision callbacks fill the shared fields m_lastCollider
 * and m_currentCollider that this check reads, and hazards or water can end a shot early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Uno.Golf
{
    /// <summary>
    /// The golf ball has a state.
    /// While aiming, it keeps the aim gizmo updated.
    /// </summary>
    public class BallController : MonoBehaviour
    {

        /// <summary>
        /// States only move eGameStarting to eAiming (via CleanupForNextShot) and eAiming to eInAir
        /// (via OnStrikeBall); eInAir returns to eAiming when the ball stops.
        /// </summary>
        enum eBallState
        {
            eGameStarting,
            eAiming,
            eInAir,
        }

        [SerializeField]
        Transform m_shotMarkersParent;
        [SerializeField]
        GameObject MarkerCubeBlueprint;

        /// <summary>
        /// Cached and reused by every stop check, so each check waits 0.25 s without allocating a
        /// new wait object.
        /// </summary>
        WaitForSeconds m_stopCheckTime = new WaitForSeconds(0.25f);

        [SerializeField]
        Transform m_unparentedBallParent;
        [SerializeField]
        TeeManager m_tee;

        [SerializeField]
        GameObject m_waterSplashFxBlueprint;

        /// <summary>
        /// Kept kinematic with its collider off except while a shot is in flight, so the ball stays
        /// exactly where MoveBallInstantly puts it.
        /// </summary>
        Rigidbody m_rigidBody;
        Collider m_collider;
        eBallState m_state;

        LineRenderer m_pullLine;

        /// <summary>
        /// Position samples taken 0.25 s apart; the distance between them decides whether the ball
        /// has stopped.
        /// </summary>
        Vector3 m_lastPosition;
        Vector3 m_nowPosition;

        /// <summary>
        /// The object hit by the latest OnCollisionEnter; it is flashed and passed with
        /// kBallStopped, and it is set to null whenever the ball returns to the tee.
        /// </summary>
        GameObject m_lastCollider;
        /// <summary>
        /// The surface that decides how a stopped shot is scored.
        /// </summary>
        GameObject m_currentCollider;
        bool m_reachedFinalHole;
        bool m_autoHoleInOne;

        void Awake()
        {
            m_state = eBallState.eGameStarting;
            m_reachedFinalHole = false;
            m_rigidBody = GetComponent<Rigidbody>();
            m_collider = GetComponent<Collider>();
            DisableRigidBody();
            // Each subscription here is removed in OnDestroy with the same signal name and
            // handler.
            GolfSignal.Instance.SubscribeToSignal<Vector3, Vector3>("kStrikeBall", OnStrikeBall);
            GolfSignal.Instance.SubscribeToSignal("kReachedFinalHole", OnReachedFinalHole);
            GolfSignal.Instance.SubscribeToSignal("kSetupFirstTee", OnSetupFirstTee);
        }


        private void OnDestroy()
        {
            GolfSignal.Instance.UnsubscribeToSignal<Vector3, Vector3>("kStrikeBall", OnStrikeBall);
            GolfSignal.Instance.UnsubscribeToSignal("kReachedFinalHole", OnReachedFinalHole);
            GolfSignal.Instance.UnsubscribeToSignal("kSetupFirstTee", OnSetupFirstTee);
        }

        void OnReachedFinalHole()
        {
            m_reachedFinalHole = true;
        }

        void OnSetupFirstTee()
        {
            Vector3 startingPosition = m_tee.BallTeeOffLocation();
            MoveBallInstantly(startingPosition);
            // The ball starts on the tee, so a first shot that touches nothing else lands as a tee shot.
            m_currentCollider = m_tee.gameObject;
            CleanupForNextShot();
        }


        void Update()
        {
            if (m_state == eBallState.eAiming)
            {
                // Sent every frame while aiming, so listeners can keep the aim gizmo on the ball's
                // current transform.
                GolfSignal.Instance.EmitSignal<Transform>("kUpdateAimGizmo", transform);
            }
        }

        /// <summary>
        /// fired 
        /// </summary>
        void OnStrikeBall(Vector3 _vector, Vector3 _force)
        {
            // Physics, trail and reparenting happen even when the ball is not aiming; only the
            // force and the stop check need eAiming.
            EnableBallTrail(true);
            EnableRigidBody();
            transform.SetParent(m_unparentedBallParent);
            if (m_state == eBallState.eAiming)
            {
                m_state = eBallState.eInAir;

                // Component-wise product, e.g. direction (0, 1, 2) scaled by force (10, 10, 10)
                // gives (0, 10, 20).
                Vector3 forceVector = Vector3.Scale(_vector, _force);
                m_rigidBody.AddForce(forceVector);
                // Starts the first stop check; each check that finds the ball still moving starts
                // the next one.
                StartCoroutine(CheckIfBallStopped());
            }
        }

        void EnableBallTrail(bool _state)
        {
            TrailRenderer trail = GetComponent<TrailRenderer>();
            if (trail)
            {
                trail.enabled = _state;
            }
        }


        /// <summary>
        /// If ball has stopped, check where it stopped?
        /// </summary>
        IEnumerator CheckIfBallStopped()
        {
            yield return m_stopCheckTime;
            m_nowPosition = transform.position;
            // For example, a ball that moved 0.15 units in the last 0.25 s counts as stopped, and
            // one that moved 0.3 units gets checked again.
            float distance = Vector3.Distance(m_nowPosition, m_lastPosition);
            m_lastPosition = m_nowPosition;
            if (distance < 0.2f || m_autoHoleInOne)
            {
                // Freezes the ball where it stopped, so the scoring below reads a fixed position.
                DisableRigidBody();
                print("Autohole in one: " + m_autoHoleInOne);
                m_autoHoleInOne = false;
                // m_currentCollider is only set by OnCollisionStay, by a cup's contact and to the
                // tee (at the first tee, and in water, so water lands as a bad tee shot).
                GolfTargetValue val = m_currentCollider.GetComponent<GolfTargetValue>();
                // Stopping on a surface with no GolfTargetValue is a bad shot back to the tee.
                if (val)
                {
                    GameObject mcobj = Instantiate(MarkerCubeBlueprint);
                    mcobj.transform.SetParent(m_shotMarkersParent);
                    mcobj.transform.position = transform.position;
                    mcobj.transform.rotation = Quaternion.identity;
                    // The marker's position local to m_shotMarkersParent; it is sent later with
                    // kMoveCourseToBall.
                    Vector3 mcPos = mcobj.transform.localPosition;

                    if (m_reachedFinalHole)
                    {
                        val.ShowScore(transform.position);
                        FlashCollider();
                        // Ends this check and any pending MoveCourseDoIt before the ball is sent
                        // back to the tee.
                        StopAllCoroutines();
                        Vector3 pos = m_tee.BallTeeOffLocation();
                        MoveBallInstantly(pos);
                        // Parented to the tee, while BadShot leaves the ball under whatever it
                        // last hit.
                        transform.SetParent(m_tee.transform);
                        m_lastCollider = null;
                        GolfSignal.Instance.EmitSignal<GameObject>("kBallStopped", m_lastCollider);
                        CleanupForNextShot();
                        // False here, while BadShot sends true, so listeners can tell the
                        // final-hole finish from a retry.
                        GolfSignal.Instance.EmitSignal<bool>("kStartNextShot",false);
                    }
                    else if (val.IsBadShot())
                    {
                        SignalManager.Instance.EmitSignal<float>("AddCounter", -1.0f);
                        BadShot();
                    }
                    else
                    {
                        // The course-move signal is sent after 1 s, the same delay as
                        // DestroyTarget below.
                        StartCoroutine(MoveCourseDoIt(1.0f, mcPos));
                        val.ShowScore(transform.position);
                        val.DestroyTarget(1.0f);
                        FlashCollider();
                        GolfSignal.Instance.EmitSignal<GameObject>("kBallStopped", m_lastCollider);
                        CleanupForNextShot();
                    }

                }
                else
                {
                    BadShot();
                }
            }
            else
            {
                // Still moving, so the check runs again 0.25 s later as a new coroutine rather
                // than a loop.
                StartCoroutine(CheckIfBallStopped());
            }

        }

        void CleanupForNextShot()
        {
            // Returns to aiming, which turns the per-frame aim gizmo signal back on in Update.
            m_state = eBallState.eAiming;
            EnableBallTrail(false);
            GolfSignal.Instance.EmitSignal("kDestroyGolfMarker");
        }

        void BadShot()
        {
            // Stops any running stop check and delayed course move, so a shot that ends early
            // can't also be scored.
            StopAllCoroutines();
            PopperInfo pinfo = new PopperInfo(transform.position, "pop_tryAgain", "jump");
            GolfSignal.Instance.EmitSignal<GameObject, PopperInfo>("kFireGolfPopperGO", GolfFlagManager.instance.m_tryAgainBlueprint, pinfo);
            Vector3 pos = m_tee.BallTeeOffLocation();
            MoveBallInstantly(pos);
            m_lastCollider = null;
            GolfSignal.Instance.EmitSignal<GameObject>("kBallStopped", m_lastCollider);
            CleanupForNextShot();
            GolfSignal.Instance.EmitSignal<bool>("kStartNextShot", true);
            GolfSignal.Instance.EmitSignal("kBadShot");

            // Resets the static hole-in-one state in GolfTargetValue on every bad shot.
            GolfTargetValue.ResetHoleInOne();
        }

        IEnumerator MoveCourseDoIt(float _delay, Vector3 _toPosition)
        {
            yield return new WaitForSeconds(_delay);
            GolfSignal.Instance.EmitSignal<Vector3>("kMoveCourseToBall", _toPosition);
        }

        void OnTriggerEnter(Collider other)
        {
            // Only objects on layer 26 that also have a GolfExtraTarget react to the ball passing
            // through them.
            if (other.gameObject.layer == 26)
            {
                GolfExtraTarget _target = other.gameObject.GetComponent<GolfExtraTarget>();
                if (_target)
                {
                    _target.DestroyTarget();
                }
            }
        }

        void OnCollisionEnter(Collision collision)
        {
            m_lastCollider = collision.gameObject;
            // The ball becomes a child of whatever it hits, so it moves with that object.
            transform.SetParent(m_lastCollider.transform);
            FlashCollider();
            // Hitting an object named exactly "volcano" or "hotStuff" sends the ball straight back
            // to the tee through BadShot.
            if (collision.gameObject.name == "volcano")
            {
                print("hit volcano!");
                BadShot();
            }
            else if (collision.gameObject.name == "hotStuff")
            {
                print("Hit lava!");
                BadShot();
            }
            // water
            if (collision.gameObject.layer == 4)
            {
                Instantiate(m_waterSplashFxBlueprint).transform.position = transform.position;
                // Freezes the ball at the splash; with physics off its position stops changing, so
                // the next stop check finds it stopped.
                DisableRigidBody();
                m_currentCollider = m_tee.gameObject;
                // The ball shrinks to nothing over 1 s and then snaps back to a uniform scale of
                // 0.2, whatever its scale was before.
                transform.DOScale(Vector3.zero, 1.0f).OnComplete(() =>
                {
                    transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                });
            }
            else if (collision.gameObject.layer == 29)
            {
                // Forces the next stop check to treat the ball as stopped regardless of movement,
                // on this surface.
                m_autoHoleInOne = true;
                m_currentCollider = collision.gameObject;
            }
        }

        void OnCollisionStay(Collision collision)
        {
            // Runs on every physics step while the ball touches something, so the last surface
            // touched before the ball stops decides the score.
            m_currentCollider = collision.gameObject;
        }

        public void MoveBallInstantly(Vector3 _wsPos)
        {
            EnableBallTrail(false);
            transform.position = _wsPos;
            // Clears any leftover motion so the ball doesn't drift from its new position.
            m_rigidBody.velocity = Vector3.zero;
            m_rigidBody.angularVelocity = Vector3.zero;
        }

        public void DisableRigidBody()
        {
            m_collider.enabled = false;
            m_rigidBody.isKinematic = true;
            m_rigidBody.velocity = Vector3.zero;
            m_rigidBody.angularVelocity = Vector3.zero;
        }

        public void EnableRigidBody()
        {
            EnableBallTrail(false);
            m_collider.enabled = true;
            m_rigidBody.isKinematic = false;
            // Starts from zero velocity, so the strike force is the ball's only motion.
            m_rigidBody.velocity = Vector3.zero;
            m_rigidBody.angularVelocity = Vector3.zero;
        }

        void FlashCollider()
        {
            // Safe after a reset, since m_lastCollider is null until the ball hits something, and
            // objects without a ColorFlasher are skipped.
            if (m_lastCollider != null)
            {
                ColorFlasher flasher = m_lastCollider.GetComponent<ColorFlasher>();
                if (flasher)
                {
                    flasher.HitFlash();
                }
            }
        }


        void OnSpawnBallOnTee()
        {
           
        }
    }
}
