/*
 * Spawns bombs on a timer at the spawner's position, facing its forward direction, while the game
 * controller reports a running game and the game is not paused. Each frame the spawn timer grows
 * and the laser and meat countdowns shrink. A countdown reaching zero marks that special bomb as
 * ready. When the spawn timer reaches m_SpawnDelay, Spawn makes one bomb and resets the timer.
 * Every spawned bomb's BombMover is switched on and aimed along the spawner's forward axis.
 */
using UnityEngine;
using Uno;

namespace CopterCapture
{
    public class BombSpawner : MonoBehaviour
    {
        [SerializeField]
        protected GameObject m_Bomb;
        [SerializeField]
        protected GameObject m_LaserBomb;
        [SerializeField]
        protected GameObject m_MeatBomb;
        [SerializeField]
        protected float m_SpawnDelay;
        /// <summary>
        /// Starting at 4 gives a head start: the first spawn comes after m_SpawnDelay − 4 seconds
        /// of play, or at once if the delay is 4 or less.
        /// </summary>
        protected float m_SpawnTimer = 4f;
        [SerializeField]
        protected float m_MeatStart;
        /// <summary>
        /// This value and m_LaserRandDelay are replaced in Start by the inspector's m_MeatStart and
        /// m_LaserStart, so these initializers have no effect.
        /// </summary>
        protected float m_MeatRandDelay = 12f;
        [SerializeField]
        protected float m_LaserStart;
        protected float m_LaserRandDelay = 23f;
        protected bool m_LaserBombReady = false;
        protected bool m_MeatBombReady = false;


        protected GameControllerBase m_GameController;

        private bool paused;

        void Start()
        {
            m_LaserRandDelay = m_LaserStart;
            m_MeatRandDelay = m_MeatStart;
            // A GameControllerBase must exist in the scene, since Update reads it every frame.
            m_GameController = FindObjectOfType<GameControllerBase>();
        }


        void Awake()
        {
            SignalManager.Instance.SubscribeToSignal("PauseGame", OnPause);
            SignalManager.Instance.SubscribeToSignal("UnpauseGame", OnResume);
        }

        void OnDestroy()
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

        void Update()
        {
            if (m_GameController.IsGameRunning && !paused)
            {
                m_SpawnTimer += Time.deltaTime;
                // Both countdowns keep going negative while ready; the ready flags keep this
                // harmless.
                m_LaserRandDelay -= Time.deltaTime;
                m_MeatRandDelay -= Time.deltaTime;

                if (m_SpawnTimer >= m_SpawnDelay)
                {

                    Spawn();
                }

                if (m_LaserRandDelay <= 0 && m_LaserBombReady == false)
                {
                    m_LaserBombReady = true;
                }

                if (m_MeatRandDelay <= 0 && m_MeatBombReady == false)
                {
                    m_MeatBombReady = true;
                }
            }
        }

        void Spawn()
        {
            // One roll decides the spawn. Laser is checked first, so when both are ready and the
            // roll exceeds 0.5, the laser bomb spawns and the meat bomb waits for a later spawn.
            float chance = Random.Range(0f, 1f);

            if (m_LaserBombReady == true && chance > 0.5f)
            {
                m_LaserBombReady = false;
                // The next laser bomb becomes eligible 12 to 25 seconds after this one, the next
                // meat bomb 23 to 35 seconds after.
                m_LaserRandDelay = Random.Range(12f, 25f);
                GameObject bomb = Instantiate(m_LaserBomb, this.transform.position, this.transform.rotation);
                bomb.GetComponent<BombMover>().m_IsMoving = true;
                bomb.GetComponent<BombMover>().MovementVector = this.transform.forward;
                m_SpawnTimer = 0;
            }
            else if (m_MeatBombReady == true && chance > 0.5f)
            {
                m_MeatBombReady = false;
                m_MeatRandDelay = Random.Range(23f, 35f);
                GameObject bomb = Instantiate(m_MeatBomb, this.transform.position, this.transform.rotation);
                bomb.GetComponent<BombMover>().m_IsMoving = true;
                bomb.GetComponent<BombMover>().MovementVector = this.transform.forward;
                m_SpawnTimer = 0;
            }
            else
            {
                GameObject bomb;
                // With m_SpawnBombs false, the regular slot spawns a laser bomb instead of a
                // normal bomb.
                if (m_GameController.m_SpawnBombs == false) // onboarding flow check
                {
                    bomb = Instantiate(m_LaserBomb, this.transform.position, this.transform.rotation);

                }
                else
                {
                    bomb = Instantiate(m_Bomb, this.transform.position, this.transform.rotation);

                }

                // Assigning MovementVector through the property recomputes BombMover's cached
                // movement at once.
                bomb.GetComponent<BombMover>().m_IsMoving = true;
                bomb.GetComponent<BombMover>().MovementVector = this.transform.forward;
                // The timer is reset to 0 rather than reduced by m_SpawnDelay, so any overshoot
                // past the delay is discarded.
                m_SpawnTimer = 0;
            }

        }
    }
}
