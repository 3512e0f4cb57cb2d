/*
 * Drives an ammo gauge by using DOTween to animate the vertical texture offset of one material on
 * this object's MeshRenderer. Each frame it compares the weapon's ammo ratio with the last ratio
 * it animated. When the ratio changes, it maps it between the configured minimum and maximum
 * offsets. It then chooses the fire or the reload timing and easing, depending on whether the
 * weapon is reloading.
 */
using DG.Tweening;
using UnityEngine;

namespace ActionShooter
{
    public class AmmoMeter : MonoBehaviour
    {
        [SerializeField]
        private Uno.Weapon m_weapon;

        [SerializeField]
        private int m_displayMaterialIndex;

        [SerializeField]
        private float m_meterMin;

        [SerializeField]
        private float m_meterMax;

        [SerializeField]
        private float m_fireTweenTime;

        [SerializeField]
        private Ease m_fireTweenEase;

        [SerializeField]
        private float m_reloadTweenTime;

        [SerializeField]
        private Ease m_reloadTweenEase;

        private MeshRenderer m_renderer;

        private Material m_displayMaterial;

        private float m_ammoRatio;

        private Vector3 m_halfScale;

        private void Start()
        {
            m_renderer = GetComponent<MeshRenderer>();
            // Renderer.materials returns per-renderer material instances, so the offset change
            // affects only this renderer.
            m_displayMaterial = m_renderer.materials[m_displayMaterialIndex];
            m_halfScale = base.transform.localScale;
            m_halfScale.x *= 0.5f;
        }

        private void Update()
        {
            float ammoRatio = m_weapon.ammoLevel / m_weapon.ammoCapacity;
            // m_ammoRatio starts at 0, so the first frame with a nonzero ratio starts a tween.
            if (ammoRatio != m_ammoRatio)
            {
                // Mathf.Lerp clamps the ratio to 0..1. With min 0.2 and max 0.8, a ratio of 0.5
                // gives an offset of 0.5.
                float offset = Mathf.Lerp(m_meterMin, m_meterMax, ammoRatio);
                float duration = (!m_weapon.reloading) ? m_fireTweenTime : m_reloadTweenTime;
                Ease ease = (!m_weapon.reloading) ? m_fireTweenEase : m_reloadTweenEase;
                m_displayMaterial.DOOffset(new Vector2(0f, offset), duration).SetEase(ease);
                m_ammoRatio = ammoRatio;
            }
        }
    }
}
