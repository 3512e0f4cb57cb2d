/*
 * Awards points by spawning a PointsText when its configured trigger occurs: death or destruction
 * through Health events, collision, trigger entry, Start, or OnEnable. Hits are credited to a
 * player through the munition's attacker when possible. A static counter tracks how many enabled
 * targets give positive points, and a static multiplier scales the displayed points. The OnScore
 * event reports the unmultiplied points.
 */
using System;
using UnityEngine;

namespace Uno
{
    public class ScoreTarget : MonoBehaviour
    {
        public enum eScoreMode
        {
            OnDestroy,
            OnDeath,
            OnCollide,
            OnTriggerEnter,
            OnStart,
            OnEnable
        }

        public delegate void ScoreEvent(int points);
        public event ScoreEvent OnScore;

        /// <summary>
        /// Raised in OnEnable and lowered in OnDisable only while m_Points is positive; the
        /// lowering is clamped so the count never goes below zero.
        /// </summary>
        public static int targetCount { get; private set; }
        /// <summary>
        /// This is static, so it applies to every target; only the spawned text is multiplied, and
        /// OnScore listeners receive the raw m_Points.
        /// </summary>
        public static int multiplier = 1;
        [SerializeField] protected eScoreMode m_ScoreMode;
        [SerializeField] protected PointsText m_PointsTextPrefab;
        [SerializeField] protected Transform m_SpawnOrigin;
        [SerializeField] protected int m_Points;
        [SerializeField] protected string m_CallerTag;

        private Health m_Health;

        public int Points { get => m_Points; set => m_Points = value; }

        private void Awake()
        {
            m_Health = GetComponent<Health>();

            // Health events are hooked only in the two Health modes, and only if Health is present
            // at Awake; OnDestroy removes the same handler.
            if (m_Health != null)
            {
                switch (m_ScoreMode)
                {
                    case eScoreMode.OnDeath:
                        m_Health.OnDeath += OnHealthEvent;
                        break;
                    case eScoreMode.OnDestroy:
                        m_Health.OnDestroyed += OnHealthEvent;
                        break;
                }
            }
        }

        private void OnDestroy()
        {
            if (m_Health != null)
            {
                switch (m_ScoreMode)
                {
                    case eScoreMode.OnDeath:
                        m_Health.OnDeath -= OnHealthEvent;
                        break;
                    case eScoreMode.OnDestroy:
                        m_Health.OnDestroyed -= OnHealthEvent;
                        break;
                }
            }
        }

        private void Start()
        {
            if (m_ScoreMode == eScoreMode.OnStart) Score();
        }

        private void OnEnable()
        {
            if (m_Points > 0) ++targetCount;
            if (m_ScoreMode == eScoreMode.OnEnable) Score();
        }

        private void OnDisable()
        {
            if (m_Points > 0) targetCount = Mathf.Max(0, --targetCount);
        }

        private void OnCollisionEnter(Collision col)
        {
            if (m_ScoreMode == eScoreMode.OnCollide)
            {
                var colGameObject = col.gameObject;
                // An empty caller tag accepts any collider.
                if (m_CallerTag == "" || colGameObject.gameObject.tag == m_CallerTag)
                {
                    // Credits the player whose WeaponInputMulti fired the munition; anything else
                    // scores for the default player. Unlike the trigger path, this path does not
                    // check for a ChargeLauncher attacker.
                    if (colGameObject.TryGetComponent<Munition>(out var munition) && munition.attacker.TryGetComponent<WeaponInputMulti>(out var weaponInput))
                    {
                        Score(weaponInput.playerIndex);
                    }
                    else
                    {
                        Score();
                    }
                }
            }
        }

        private void OnTriggerEnter(Collider col)
        {
            if (m_ScoreMode == eScoreMode.OnTriggerEnter)
            {
                var colGameObject = col.gameObject;
                if (m_CallerTag == "" || colGameObject.gameObject.tag == m_CallerTag)
                {
                    if (colGameObject.TryGetComponent<Munition>(out var munition) && munition.attacker.TryGetComponent<WeaponInputMulti>(out var weaponInput))
                    {
                        Score(weaponInput.playerIndex);
                    }
                    else if (colGameObject.TryGetComponent<Munition>(out munition) && munition.attacker.TryGetComponent<ChargeLauncher>(out var chargeLauncher))
                    {
                        Score(chargeLauncher.playerNumber);
                    }
                    else
                    {
                        Score();
                    }
                }
            }
        }

        /// <summary>
        /// Handles Health death or destroy callbacks, with the same tag filter and attacker lookup
        /// as the trigger path. When no attacker is found and more than one player is wanted, the
        /// points go to a random player.
        /// </summary>
        private void OnHealthEvent(GameObject caller)
        {
            if (m_CallerTag == "" || caller.gameObject.tag == m_CallerTag)
            {
                if (caller.TryGetComponent<Munition>(out var munition) && munition.attacker.TryGetComponent<WeaponInputMulti>(out var weaponInput))
                {
                    Score(weaponInput.playerIndex);
                }
                else if (caller.TryGetComponent<Munition>(out munition) && munition.attacker.TryGetComponent<ChargeLauncher>(out var chargeLauncher))
                {
                    Score(chargeLauncher.playerNumber);
                }
                else if (MultiglassesLobby.desiredPlayerCount > 1)
                {
                    // Random.Range(1, 3) returns 1 or 2, because the upper bound is excluded; that
                    // integer is cast to the player index.
                    var randomPlayer = (TiltFive.PlayerIndex)UnityEngine.Random.Range(1, 3);
                    Score(randomPlayer);
                }
                else
                {
                    Score();
                }
            }
        }

        private void Score(TiltFive.PlayerIndex playerIndex = TiltFive.PlayerIndex.One, TiltFive.ControllerIndex controllerIndex = default(TiltFive.ControllerIndex))
        {
            // The text spawns at m_SpawnOrigin when set, otherwise at this object, with no
            // rotation; for example, 10 points with multiplier 2 shows 20, while OnScore receives
            // 10.
            var position = m_SpawnOrigin ? m_SpawnOrigin.position : transform.position;
            var pointsText = Instantiate(m_PointsTextPrefab, position, Quaternion.Euler(0, 0, 0));
            pointsText.Points = m_Points * multiplier;
            pointsText.playerIndex = playerIndex;
            pointsText.controllerIndex = controllerIndex;

            OnScore?.Invoke(m_Points);
        }
    }
}
