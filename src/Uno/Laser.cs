/*
 * Drives a laser sight. Every frame while active, it sphere-casts forward, stretches the line
 * renderer and moves the hit reticle to the hit distance, and then SetState tweens the reticle's
 * scale, rotation and colour. Those depend on whether the hit has a Health component and on the
 * optional ChargeLauncher's ammo, reload and charge state. cFlash is a coroutine that callers
 * start to blink the reticle.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

namespace Uno
{
    public class Laser : MonoBehaviour
    {
        /// <summary>
        /// Setting this also enables or disables the beam and the hit object when they are
        /// assigned, so Update and the visuals stay in step.
        /// </summary>
        public bool active
        {
            get { return _active; }
            set
            {
                _active = value;
                if (m_laserBeam) m_laserBeam.enabled = value;
                if (m_laserHit) m_laserHit.gameObject.SetActive(value);
            }
        }
        [HeaderAttribute("Raycast")]
        [SerializeField] protected float m_castRadius;
        [SerializeField] private float m_maxDistance;
        [SerializeField] private LayerMask m_layerMask;
        [SerializeField] private bool m_alignToNormal;
        [HeaderAttribute("Retcile")]
        [SerializeField] private LineRenderer m_laserBeam;
        [SerializeField] private Transform m_laserHit;
        [SerializeField] private Color m_hitColor;
        [SerializeField] private Material m_chargeMaterial;
        [SerializeField] private float m_hitOffsetDistance;
        [SerializeField] private float m_hitExpandScale;
        [SerializeField] private float m_chargeExpandScale;
        [SerializeField] private float m_expandTime;
        [SerializeField] private Ease m_expandEase;
        [SerializeField] private ChargeLauncher m_chargeLauncher;
        [SerializeField] private Transform m_reloadPrompt;
        [SerializeField] private string m_flashSound;
        private MeshRenderer m_hitRenderer;
        private bool m_onTarget;
        private bool m_charged;
        private Vector3 m_baseReticleScale;
        private Color m_baseReticleColor;
        private Quaternion m_baseReticleRotation;
        private Quaternion m_chargedReticleRotation;
        private bool _active;

        private enum eState
        {
            Empty,
            Normal,
            Hit,
            Charged,
            ChargedHit
        }

        public void SetReticleVisible(bool visible)
        {
            m_hitRenderer.enabled = visible;
        }

        public IEnumerator cFlash(int flashCount, float time)
        {
            // Each flash is one hidden half and one shown half; for example, 3 flashes over 1.5 s
            // give 0.25 s waits, which totals 1.5 s.
            float interval = time / flashCount / 2;

            for (int i = 0; i < flashCount; ++i)
            {
                yield return new WaitForSeconds(interval);
                m_laserBeam.enabled = false;
                m_hitRenderer.enabled = false;
                yield return new WaitForSeconds(interval);
                AudioManager.Instance.PlaySound3D(m_flashSound, transform);
                m_hitRenderer.enabled = true;
            }
        }

        private void Awake()
        {
            active = true;
            m_hitRenderer = m_laserHit.GetComponentInChildren<MeshRenderer>();
            m_baseReticleColor = m_hitRenderer.material.color;
            m_baseReticleScale = m_hitRenderer.transform.localScale;
            m_baseReticleRotation = m_hitRenderer.transform.localRotation;
            // The charged pose is the base pose turned 45 degrees about the reticle's local y
            // axis.
            m_chargedReticleRotation = m_baseReticleRotation * Quaternion.Euler(0.0f, 45.0f, 0.0f);
        }

        private void Update()
        {
            if (active)
            {
                // cast ray
                Ray ray = new Ray(transform.position, transform.forward);
                var hasHit = Physics.SphereCast(ray, m_castRadius, out RaycastHit hit, m_maxDistance, m_layerMask);
                // The beam and hit point are set in local space, so the world distance is divided
                // by the z scale; a hit at 4 m under a z scale of 2 becomes a local offset of 2.
                // With no hit, the full range is used.
                var distance = Vector3.forward * (hasHit ? hit.distance : m_maxDistance) / transform.lossyScale.z;
                var onTarget = false;
                if (hasHit)
                {
                    // Only colliders whose GameObject carries Health count as being on target.
                    var health = hit.collider.gameObject.GetComponent<Health>();
                    if (health)
                    {
                        // hit target
                        onTarget = true;
                    }
                }
                var charged = false;
                var empty = true;
                if (m_chargeLauncher != null)
                {
                    // With no launcher assigned, empty stays true and the reticle is always drawn
                    // shrunk. With a launcher, the laser is empty when ammo is used up or a reload
                    // is running.
                    empty = m_chargeLauncher.ammoLevel <= 0 || m_chargeLauncher.reloading;
                    charged = m_chargeLauncher.charge >= 1;
                }

                if (m_laserBeam)
                {
                    m_laserBeam.SetPosition(1, distance);
                }

                
                if (m_laserHit)
                {
                    m_laserHit.transform.localPosition = distance;
                    // With m_alignToNormal set, the reticle faces into the surface, opposite to
                    // the hit normal.
                    if (m_alignToNormal) m_laserHit.transform.rotation = Quaternion.LookRotation(-hit.normal);
                }

                SetState(onTarget, charged, empty);
            }
        }

        /// <summary>
        /// Works out the target pose from the base pose. Empty shrinks the scale to 0.35 of the
        /// base. Otherwise, charged multiplies it by m_chargeExpandScale and on-target adds 0.175.
        /// For example, with base 1, expand 1.5 and on target, the scale is 1.675. Because this
        /// runs every active frame, new tweens toward the current pose are started each frame.
        /// </summary>
        private void SetState(bool onTarget, bool charged, bool empty)
        {
            var scale = m_baseReticleScale;
            var rotation = m_baseReticleRotation;
            if (empty)
            {
                scale *= 0.35f;
                // The reload prompt appears only when ammo is exactly 0, not while a reload runs
                // with ammo left.
                if (m_chargeLauncher && m_chargeLauncher.ammoLevel == 0) m_reloadPrompt.gameObject.SetActive(true);
            }
            else
            {
                if (charged)
                {
                    rotation = m_chargedReticleRotation;
                    scale *= m_chargeExpandScale;
                }
                if (onTarget)
                {
                    scale += Vector3.one * 0.175f;
                }
                m_reloadPrompt.gameObject.SetActive(false);
            }
            // Colour moves from the base colour to the hit colour as charge rises; Color.Lerp
            // clamps charge to the range 0 to 1, and the colour stays at the base colour with no
            // launcher.
            m_hitRenderer.material.color = Color.Lerp(m_baseReticleColor, m_hitColor, m_chargeLauncher ? m_chargeLauncher.charge : 0f);
            m_hitRenderer.transform.DOScale(scale, m_expandTime).SetEase(m_expandEase);
            m_hitRenderer.transform.DOLocalRotateQuaternion(rotation, m_expandTime).SetEase(m_expandEase);
        }
    }
}
