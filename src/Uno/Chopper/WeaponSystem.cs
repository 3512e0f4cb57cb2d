/*
 * On each frame, aims the selected weapon at m_target. It fires when the right trigger is past 0.1
 * and the weapon reports READY, so the weapon's own timer sets the rate of fire.
 */
using UnityEngine;

namespace Uno.Chopper
{
    public class WeaponSystem : MonoBehaviour
    {
        [SerializeField]
        private Weapon[] m_weapons;
        [SerializeField]
        private GameObject m_target;

        private int weaponIndex { get; set; }
        private Weapon weapon { get { return m_weapons[weaponIndex]; } }

        void Start()
        {
            // Starts on index 1, or on the only weapon when m_weapons has one entry.
            weaponIndex = Mathf.Min(1, m_weapons.Length - 1);
        }

        void OnDestroy()
        {

        }

        void Update()
        {
            AimWeapon();
            OnInputEvent();
        }

        void AimWeapon()
        {
            weapon.Aim(m_target.transform.position);
        }

        void FireWeapon()
        {
            weapon.Fire(m_target.transform.position);
        }

        void OnInputEvent()
        {
            //Fire
            if(TiltFive.Input.TryGetTrigger(out var trigger, TiltFive.ControllerIndex.Right, TiltFive.PlayerIndex.One) && trigger > 0.1f
                && weapon.state == Weapon.eState.READY)
            {
                // Holding the trigger fires about once every m_fireRate seconds of the weapon,
                // because Fire resets its timer.
                FireWeapon();
            }
        }
    }
}
