/*
 * Base class for weapons. It holds cooldown, ammo and reload state and plays the fire, failure and
 * reload feedback, while subclasses decide what Fire launches and how charge is used. TryFire lets
 * a shot through only when the cooldown has passed and no reload is running. Pause state follows
 * the "PauseGame" and "UnpauseGame" signals; while paused, Fire does nothing, Charge stops adding
 * up and the cooldown clock is held back. OnFire and OnFail are static, so a listener hears every
 * weapon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Uno
{
    public abstract class Weapon : MonoBehaviour
    {
        public delegate void WeaponEvent();

        public static event WeaponEvent OnFire;
        public static event WeaponEvent OnFail;

        [SerializeField] protected float m_cooldown;
        [SerializeField] protected Transform m_origin;
        [SerializeField] protected Transform m_extraOrigin;
        [SerializeField] protected float m_spawnDistance;
        [SerializeField] private Transform m_reticleTransform;

        [SerializeField] protected float m_ammoCapacity;
        [SerializeField] protected float m_reloadTime;

        [SerializeField] protected string m_fireSound;
        [SerializeField] protected string m_errorSound;
        [SerializeField] protected string m_reloadSound;

        protected float m_timeOfLastFire;
        protected float m_chargedTime;
        protected float m_ammoLevel;
        protected bool m_reloading;

        [SerializeField] protected Animator m_animator;

        protected AudioManager m_audioManager;
        protected bool paused;

        public float ammoLevel { get { return m_ammoLevel; } }
        public float ammoCapacity { get { return m_ammoCapacity; } }
        public bool reloading { get { return m_reloading; } }
        public Transform origin { get { return m_origin; } }
        public float cooldown { get { return m_cooldown; } set { m_cooldown = value; } }


        private void Awake()
        {
            // Awake runs before Start, so subclasses begin with a full magazine.
            m_ammoLevel = m_ammoCapacity;

            SignalManager.Instance.SubscribeToSignal("PauseGame", OnPause);
            SignalManager.Instance.SubscribeToSignal("UnpauseGame", OnResume);
        }

        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("PauseGame", OnPause);
            SignalManager.Instance.UnsubscribeToSignal("UnpauseGame", OnResume);
        }


        private void OnPause()
        {
            paused = true;
        }

        private void OnResume()
        {
            paused = false;
        }


        protected virtual IEnumerator Start()
        {
            yield return null;
        }


        protected virtual void Fire()
        {
            if (paused) return;

            if (m_animator)
                m_animator.SetTrigger("Fire");

            AudioManager.Instance.PlaySound(m_fireSound);

            OnFire?.Invoke();

            // Recorded on the same timeSinceLevelLoad clock that TryFire compares against.
            m_timeOfLastFire = Time.timeSinceLevelLoad;
        }

        private void Update()
        {
            if (paused)
            {
                // Shifts the last-fire time forward by the paused time so the cooldown does not
                // run out during a pause. With a 0.5 s cooldown, a shot at t=10 and a 2 s pause,
                // the next shot is allowed after t=12.5.
                m_timeOfLastFire += Time.deltaTime;
            }
        }


        protected virtual void Fail()
        {
            if (m_animator)
                m_animator.SetTrigger("NoAmmo");

            AudioManager.Instance.PlaySound(m_errorSound);

            // Shakes the reticle by a fixed 0.3 on x and y for one second, which needs
            // m_reticleTransform to be assigned.
            m_reticleTransform.DOPunchPosition(new Vector3(0.3f, 0.3f, 0), 1.0f);

            OnFail?.Invoke();
        }


        public virtual void StartCharge() { }

        public virtual void ReleaseCharge()
        {
            // The base version only clears the stored charge time, so the next charge starts from
            // zero.
            m_chargedTime = 0;
        }

        public virtual void Charge()
        {
            if (paused)
                return;

            m_chargedTime += Time.deltaTime;
        }
        

        public void TryFire()
        {
            // The test is strictly greater-than, so even with a zero cooldown a second call in the
            // same frame is refused: the time has not moved past m_timeOfLastFire.
            if (Time.timeSinceLevelLoad > (m_timeOfLastFire + m_cooldown) && !m_reloading)
            {
                Fire();
            }
        }

        public void Reload()
        {
            if (m_animator)
                m_animator.SetTrigger("Reload");

            AudioManager.Instance.PlaySound(m_reloadSound);

            StartCoroutine(cReload());
        }

        private IEnumerator cReload()
        {
            // Ammo refills at the start of the reload, and m_reloading blocks TryFire until
            // m_reloadTime has passed.
            m_ammoLevel = ammoCapacity;

            m_reloading = true;
            yield return new WaitForSeconds(m_reloadTime);
            m_reloading = false;
        }
    }
}
