/*
 * Drives the wave sequence. Each child of the wave root is one wave, walked depth-first so that
 * every active SpawnAction waits its start delay and then spawns. After a wave's hierarchy has
 * been walked, the loop waits a second and then until no score targets remain before it moves on,
 * possibly playing commentary. Any end of a spawned object's behavior tree counts as a miss. A
 * BossDefeated or GameOver signal stops all coroutines and marks spawning finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Uno;
using BehaviorDesigner.Runtime;

namespace ActionShooter
{
	public class SpawnControl : MonoBehaviour
	{
		[SerializeField] private Transform m_playerOrigin;

		[SerializeField] private Transform m_waveRoot;
        [SerializeField] private float m_transitionTime;
		/// <summary>
		/// Serialized, so the loop starts from whatever index the inspector holds.
		/// </summary>
		[SerializeField] private int m_waveIndex;
        [SerializeField] private string m_commentarySound;
        [SerializeField] private float m_commentaryProbability;

        private int m_targetsRemaining;

		private int m_waveCount;
        public Transform playerOrigin
        {
            get { return m_playerOrigin; }
        }
		public float transitionTime
		{
			get { return m_transitionTime; }
		}

        public bool spawnsFinished { get; private set; }

		public int missCount { get; private set; }

		public void Begin()
		{
			StartCoroutine(cSpawnAll());
		}

		private void Start()
		{
			// Counted once here, so children added to the root later are not played.
			m_waveCount = m_waveRoot.childCount;

            SignalManager.Instance.SubscribeToSignal("BossDefeated", OnEnd);
            SignalManager.Instance.SubscribeToSignal("GameOver", OnEnd);
        }

        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("BossDefeated", OnEnd);
            SignalManager.Instance.UnsubscribeToSignal("GameOver", OnEnd);
        }

        private IEnumerator cSpawnAll()
		{
            while (m_waveIndex < m_waveCount)
            {
                Transform group = m_waveRoot.GetChild(m_waveIndex);
                yield return StartCoroutine(cSpawnFromRoot(group));

                yield return new WaitForSeconds(1.0f);
                // Waits on a static count of live targets, so any remaining target holds back the
                // next wave.
                while (ScoreTarget.targetCount > 0)
                {
                    yield return null;
                }

				m_waveIndex++;

                // Commentary is skipped after the last two waves: with 5 waves it can play only
                // after waves 0 to 2.
                if (m_waveIndex < m_waveCount-1)
                {
                    AudioManager.Instance.PlaySoundChannel(m_commentarySound, AudioManager.eChannel.VO, AudioManager.ePriority.LOW, m_commentaryProbability);
                }
            }
            
			spawnsFinished = true;
		}

		private IEnumerator cSpawnFromRoot(Transform spawnGroupRoot)
		{
            // Inactive branches are skipped along with all their children, including spawners that
            // Awake deactivated as followers.
            if (!spawnGroupRoot.gameObject.activeInHierarchy)
            {
                yield break;
            }

            SpawnAction action = spawnGroupRoot.GetComponent<SpawnAction>();

			if (action)
			{
				yield return new WaitForSeconds(action.startDelay);

				// Started without waiting, so this spawn's m_spawnTime runs while the walk moves
				// on to the children.
				StartCoroutine(cPerformSpawn(action));
			}

			foreach (Transform spawn in spawnGroupRoot)
			{
				// Children are walked in order, each after the previous subtree's start delays
				// have elapsed, so delays add up down the hierarchy.
				yield return StartCoroutine(cSpawnFromRoot(spawn));
			}
		}

        private IEnumerator cPerformSpawn(SpawnAction action)
        {
            yield return StartCoroutine(action.cSpawn());

            BehaviorTree tree = action.spawned.GetComponent<BehaviorTree>();
            if (tree)
            {
                // Each end of this tree adds one to missCount.
                tree.OnBehaviorEnd += OnNavComplete;
                action.BeginMovement();
            }
        }

        private void OnNavComplete()
        {
            ++missCount;
        }

        private void OnEnd()
        {
            StopAllCoroutines();
            spawnsFinished = true;
        }
    }
}
