/*
 * Shows a weapon's current ammo over its capacity as text, for example "12/30", on a child
 * TextMeshPro, rewritten every frame.
 */
using TMPro;
using UnityEngine;

namespace ActionShooter
{
    public class AmmoDisplay : MonoBehaviour
    {
        [SerializeField]
        private Uno.Weapon m_weapon;

        private TextMeshPro m_textMesh;

        private void Start()
        {
            m_textMesh = GetComponentInChildren<TextMeshPro>();
        }

        private void Update()
        {
            m_textMesh.text = m_weapon.ammoLevel + "/" + m_weapon.ammoCapacity;
        }
    }
}
