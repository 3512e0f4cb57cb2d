/*
 * Drives a parachuting photo target. Its children stay hidden until SpecialEvent shows them,
 * starts the parent's spline animator and plays the parachute animation. When the target's
 * PhotoEnd fires, the spline stops, the parachute is released as a physics body and a reaction
 * animation plays. 1.25 s later the skydiver drops straight to the ground below and lands.
 */
using UnityEngine;
using DG.Tweening;
using Uno;

namespace PrivateEye
{
    public class SkydiverController : MonoBehaviour
    {
        [SerializeField]
        private Rigidbody m_parachute;

        [SerializeField]
        private Vector3 m_parachuteDetachVelocity;

        [SerializeField]
        private float m_parachuteDrag;

        [SerializeField]
        private float m_parachuteFloatTime;

        [SerializeField]
        private Vector3 m_endRotation;

        [SerializeField]
        private float m_rotateTime;

        [SerializeField]
        private float m_fallSpeed = 1f;

        AnimationController m_animController;
        PhotoTarget m_photoTarget;

        private SplineKitPro.SKSplineAnimator m_splineAnimator;
        private bool m_detached;

        void Start()
        {
            m_animController = GetComponent<AnimationController>();
            m_photoTarget = GetComponent<PhotoTarget>();
            // Needs a parent that carries the spline animator moving this object along its path.
            m_splineAnimator = transform.parent.GetComponent<SplineKitPro.SKSplineAnimator>();
            m_photoTarget.PhotoEnd += PhotoReaction;
            // Children stay hidden until SpecialEvent, which PhotoTargetManager sends when this
            // object becomes a special target.
            foreach (Transform child in transform) child.gameObject.SetActive(false);
        }

        public void SpecialEvent()
        {
            foreach (Transform child in transform) child.gameObject.SetActive(true);
            m_splineAnimator.enabled = true;
            m_animController.PlayAnimation("Parachute");
        }

        private void PhotoReaction()
        {
            m_splineAnimator.enabled = false;
            Detach();
            m_animController.PlayAnimation("FlyReact");
            Invoke("Fall", 1.25f);
        }

        public void Detach()
        {
            // start spinning forward...
            if (!m_detached)
            {
                // m_detached lets this run only once. The parachute is unparented, handed to
                // physics with its own drag, given an impulse, and destroyed after
                // m_parachuteFloatTime seconds.
                transform.DORotate(m_endRotation, m_rotateTime);
                m_parachute.transform.parent = null;
                m_parachute.isKinematic = false;
                m_parachute.drag = m_parachuteDrag;
                m_parachute.AddForce(m_parachuteDetachVelocity, ForceMode.Impulse);

                Destroy(m_parachute.gameObject, m_parachuteFloatTime);
                m_detached = true;
            }
        }

        public void Fall()
        {
            // raycast down, go towards ground as quickly as possible...
            if (Physics.Raycast(transform.position, Vector3.down, out RaycastHit hit))
            {
                m_animController.PlayAnimation("Fall");
                m_splineAnimator.enabled = false;
                // The skydiver moves up to the spline's parent so it falls outside the spline's
                // hierarchy; if the raycast hits nothing, the skydiver stays where it is.
                transform.parent = m_splineAnimator.transform.parent;
                // Fall time grows with distance: 3 units at m_fallSpeed 1 gives 3 s, with Land
                // played at 2.85 s, just before touchdown.
                float time = hit.distance / m_fallSpeed;
                transform.DOMove(hit.point, time).SetEase(Ease.InCubic);
                Invoke("Land", time * .95f);
            }
        }

        private void Land()
        {
            m_animController.PlayAnimation("Land");
        }

    }

}
