/*
 * Tints one material of this mesh to show a ChargeLauncher's charge. Each frame it compares the
 * weapon's charge with last frame's value. When the charge becomes exactly 1, it tweens to the
 * charged colour. When the charge falls, as it does on firing, it tweens back to the uncharged
 * colour. Rises that stay below 1 leave the colour unchanged.
 */
using UnityEngine;
using DG.Tweening;
using Uno;

namespace ActionShooter
{
    public class ChargeMeter : MonoBehaviour
    {
        [SerializeField] private ChargeLauncher m_weapon;
        [SerializeField] private int m_displayMaterialIndex = 0;
        [SerializeField] private Color m_unchargedColor;
        [SerializeField] private Color m_chargedColor;
        [SerializeField] private float m_chargeTweenTime;
        [SerializeField] private Ease m_chargeTweenEase;
        [SerializeField] private float m_fireTweenTime;
        [SerializeField] private Ease m_fireTweenEase;

        private MeshRenderer m_renderer;
        private Material m_displayMaterial;
        private float m_currentCharge;
        private Vector3 m_halfScale;

        void Start()
        {
            m_renderer = GetComponent<MeshRenderer>();
            // Renderer.materials hands back per-renderer instances, so tinting this one leaves the
            // shared material asset alone.
            m_displayMaterial = m_renderer.materials[m_displayMaterialIndex];
            m_halfScale = transform.localScale;
            m_halfScale.x *= 0.5f;
            m_displayMaterial.color = m_unchargedColor;
        }

        void Update()
        {
            if(m_weapon.charge != m_currentCharge)
            {
                if(m_weapon.charge == 1f)
                {
                    // Any running colour tween on the material is killed first, so the charge and
                    // fire tweens never fight over the colour.
                    m_displayMaterial.DOKill();
                    m_displayMaterial.DOColor(m_chargedColor, m_chargeTweenTime).SetEase(m_chargeTweenEase);
                }
                else if(m_weapon.charge < m_currentCharge)
                {
                    m_displayMaterial.DOKill();
                    m_displayMaterial.DOColor(m_unchargedColor, m_fireTweenTime).SetEase(m_fireTweenEase);
                }
            }
            // Cached every frame so that each change is acted on only once.
            m_currentCharge = m_weapon.charge;
        }
    }
}
