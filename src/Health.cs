/*
 * Tracks integer hit points clamped to 0..m_MaxHP and turns each change made through Set into
 * events. A drop raises OnDamaged, OnDeath at zero and iWasKilled, then starts a timed
 * invincibility. A rise raises OnHealed, plus OnRevived when HP was zero. Damage and Destroy both
 * go through Set. While enabled, the component listens to its own OnDeath and, if m_DestroyOnDeath
 * is set, destroys its GameObject after m_DestroyWaitTime, raising OnDestroyed first.
 */
using UnityEngine;
using System.Collections;

public class Health : MonoBehaviour
{
    public delegate void HealthEvent(GameObject caller);

    public event HealthEvent OnDamaged;
    public event HealthEvent OnDeath;
    public event HealthEvent OnDestroyed;
    public event HealthEvent OnHealed;
    public event HealthEvent OnRevived;

    public System.Action iWasKilled;

    [SerializeField] protected int m_MaxHP;
    [SerializeField] protected bool m_DestroyOnDeath;
    [SerializeField] protected float m_DestroyWaitTime;
    [SerializeField] protected string m_CallerTag;
    [SerializeField] protected float m_InvincibleTime;

    private bool m_Invincible = false;

    // Properties
    public int HP { get; private set; }

    [field: SerializeField] public GameObject CauseOfDeath { get; private set; }

    public void Set(int value, GameObject caller)
    {
        if (!m_Invincible)
        {
            // An empty m_CallerTag accepts any caller; otherwise only callers with a matching tag
            // change HP.
            if (m_CallerTag == "" || m_CallerTag == caller.tag)
            {
                if (this.HP >= 0)
                {
                    // Example: max 10 and HP 3, then Damage(5) calls Set(-2), which is clamped to
                    // 0; HP fell, so OnDamaged fires and then OnDeath.
                    float pastHP = this.HP;

                    // Setting HP is child to not only max-HP but empty
                    this.HP = Mathf.Clamp(value, 0, m_MaxHP);

                    // Decrease HP
                    if (this.HP < pastHP)
                    {
                        // Trigger event
                        if (OnDamaged != null)
                            OnDamaged(caller);
                        // Except for killing
                        if (this.HP == 0 && OnDeath != null)
                            OnDeath(caller);

                        // iWasKilled is invoked on every decrease, not only when HP reaches zero.
                        this.iWasKilled?.Invoke();

                        // Set invincibility
                        StartCoroutine(cSetInvincible());
                    }
                    // Increase HP
                    else if (this.HP > pastHP)
                    {
                        // Trigger "Healed" event
                        if (OnHealed != null)
                            OnHealed(caller);
                        // Except for Revival
                        if (pastHP == 0 && OnRevived != null)
                            OnRevived(caller);
                    }
                }
                else
                {
                    if (OnDamaged != null)
                        OnDamaged(caller);

                    // Set invincibility
                    StartCoroutine(cSetInvincible());
                }
            }
        }
    }

    public void Damage(int damage, GameObject caller)
    {
        Set(HP - damage, caller);
    }

    /// <summary>
    /// Forces HP to 0 first, which raises the damage and death events only if Set accepts the call,
    /// then schedules destruction after delay.
    /// </summary>
    public void Destroy(float delay, GameObject caller)
    {
        if (this.HP != 0)
            Set(0, caller);
        DestroySelf(caller, delay);
    }

    /// <summary>
    /// Only stores the attacker; Set never reads CauseOfDeath.
    /// </summary>
    public void SetAttacker(GameObject attacker)
    {
        CauseOfDeath = attacker;
    }

    // ----------------------------------------------------
    // --- Internal code --------------------------------------
    // ----------------------------------------------------
    // Activte hooks
    void OnEnable() { OnDeath += Die; }
    /// <summary>
    /// Die is attached only while the component is enabled, so a disabled Health does not
    /// self-destroy on death.
    /// </summary>
    void OnDisable() { OnDeath -= Die; }

    void Awake()
    {
        // HP starts full in Awake, before any Start method can call Set.
        this.HP = m_MaxHP;
    }

    void Start()
    {
        // For the first m_InvincibleTime seconds after Start, every Set call is ignored.
        StartCoroutine(cSetInvincible());
    }

    private IEnumerator cSetInvincible()
    {
        m_Invincible = true;

        // While this wait runs, Set ignores all changes, heals included.
        yield return new WaitForSeconds(m_InvincibleTime);

        m_Invincible = false;
    }

    private void Die(GameObject caller)
    {
        if (m_DestroyOnDeath)
            DestroySelf(caller, m_DestroyWaitTime);
    }

    private void DestroySelf(GameObject caller, float time)
    {
        StartCoroutine(cDestroySelf(caller, time));
    }

    private IEnumerator cDestroySelf(GameObject caller, float time)
    {
        // OnDestroyed fires after the wait, just before the GameObject is destroyed.
        yield return new WaitForSeconds(time);

        if (OnDestroyed != null)
            OnDestroyed(caller);

        // This resolves to UnityEngine.Object.Destroy, not this class's Destroy(float,
        // GameObject), whose signature differs.
        Destroy(this.gameObject);
    }
}
