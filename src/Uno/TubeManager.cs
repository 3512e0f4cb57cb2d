using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using Uno;

namespace Uno
{
    /// <summary>
    /// Spawns and manages the travel distance of tubers.
    /// </summary>
    public class TubeManager : MonoBehaviour
    {
        [SerializeField]
        private GameObject TuberBlueprint = null;
        [SerializeField]
        private float MinTravelTime = 5.0f;
        [SerializeField]
        private float MaxTravelTime = 10.0f;

        [SerializeField]
        private TubePathGenerator[] Strand = new TubePathGenerator[6];

        private Vector3[] m_path;
        private GameObject[] CurrentTuber;
        public int MaxTubers = 1;
        public float TuberAddTime = 5.0f;

        private WaitForSeconds TubeTimer = new WaitForSeconds(2.0f);

        /// <summary>
        /// Registers the instance and subscribes to the game signals.
        /// </summary>
        private void Awake()
        {
            // Last instance to wake wins the static reference.
            Instance = this;
            SignalManager.Instance.SubscribeToSignal("GameOver", OnGameOver);
            FishSignal.Instance.SubscribeToSignal<GameObject>("kCaughtTuber", OnCaughtTuber);
        }

        /// <summary>
        /// Prepares the manager to spawn tubers.
        /// </summary>
        /// <param name="_maxTubers"></param>
        /// <param name="_addTime"></param>
        public void PrepareToSpawn(int _maxTubers, float _addTime)
        {
            MaxTubers = _maxTubers;
            TuberAddTime = _addTime;

            // One path point per strand; built here because Strand may be resized in the
            // inspector.
            m_path = new Vector3[Strand.Length];
            // Slot count fixes how many tubers may exist at once; null slots are free.
            CurrentTuber = new GameObject[MaxTubers];
            StartCoroutine(WaitToSpawnATuber());
        }

        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("GameOver", OnGameOver);
            FishSignal.Instance.UnsubscribeToSignal<GameObject>("kCaughtTuber", OnCaughtTuber);
            StopAllCoroutines();
        }

        /// <summary>
        /// Waits for a certain amount of time before spawning the next tuber
        /// </summary>
        /// <returns></returns>
        private IEnumerator WaitToSpawnATuber()
        {
            yield return TubeTimer;
            // Fills only the first free slot per tick; if every slot is taken nothing spawns and
            // the loop just waits again.
            for (int i = 0; i < CurrentTuber.Length; ++i)
            {
                if (CurrentTuber[i] == null)
                {
                    SpawnTuber(i);
                    break;
                }
            }
            // Restarts itself rather than looping, so StopAllCoroutines is the only way to end the
            // spawn cycle.
            StartCoroutine(WaitToSpawnATuber());
        }

        /// <summary>
        /// Spawns a tuber in a slot
        /// </summary>
        /// <param name="_slot">The slot to spawn a tuber in</param>
        private void SpawnTuber(int _slot)
        {
            // The tuber is parented to this manager, so destroying the manager also removes any
            // live tubers.
            CurrentTuber[_slot] = Instantiate(TuberBlueprint, transform);
            float travelTime;
            // Range(0, 10) returns 0..9, so this is an even split: half the tubers run the strands
            // forward, half in reverse.
            if (UnityEngine.Random.Range(0, 10) < 5)
            {
                for (int i = 0; i < Strand.Length; ++i)
                {
                    m_path[i] = Strand[i].GeneratePoint();
                }
            }
            else
            {
                // Reversed order walks Strand from last to first; m_path must be the same length
                // as Strand, which PrepareToSpawn ensures.
                int max = Strand.Length - 1;
                for (int i = 0; i < Strand.Length; ++i)
                {
                    m_path[i] = Strand[max - i].GeneratePoint();
                }
            }

            travelTime = UnityEngine.Random.Range(MinTravelTime, MaxTravelTime);
            // Snapping to the first point first keeps the path tween from starting wherever the
            // blueprint was instantiated.
            CurrentTuber[_slot].transform.position = m_path[0];
            // Linear ease keeps speed constant along the path; the slot is freed when the path
            // ends so a new tuber can take it.
            CurrentTuber[_slot].transform.DOPath(m_path, travelTime, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear).OnComplete(() =>
            {
                DestroyTuber(_slot);
            });
        }

        /// <summary>
        /// Kill all tubers when the game is over
        /// </summary>
        private void OnGameOver()
        {
            // Stop spawning before clearing slots so no new tuber appears after game over.
            StopAllCoroutines();
            for (int i = 0; i < CurrentTuber.Length; ++i)
            {
                DestroyTuber(i);
            }
        }

        /// <summary>
        /// Destroys a tuber
        /// </summary>
        /// <param name="_idx"></param>
        private void DestroyTuber(int _idx)
        {
            // Slots may already be empty or destroyed, so this is a no-op for them.
            if (CurrentTuber[_idx] != null)
            {
                Destroy(CurrentTuber[_idx]);
                CurrentTuber[_idx] = null;
            }
        }

        /// <summary>
        /// Cleans everything up and kills the tuber that was collided with.
        /// </summary>
        /// <param name="_tuber">The tuber that the player collided with</param>
        private void OnCaughtTuber(GameObject _tuber)
        {
            // Only the first slot matching the caught object is cleared; objects not owned by this
            // manager are ignored.
            for (int i = 0; i < CurrentTuber.Length; ++i)
            {
                if (CurrentTuber[i] == _tuber)
                {
                    DestroyTuber(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Adds time when the player hits a Tuber
        /// </summary>
        public void AddTuberTime()
        {
            SignalManager.Instance.EmitSignal("AddCounter", TuberAddTime);
        }

        public static TubeManager Instance;
    }
}
