/*
 * Runs a sequence of target stages as block groups that slide into place. SpawnNewGroup
 * instantiates the current stage's root under this object, counts the targets with non-negative
 * points and listens for their destruction. It then tweens the group in from a start offset and
 * releases its rigidbodies. Once every counted target is destroyed during MoveIn or Stationary,
 * ResetGroup shows the timer and accuracy popups, tweens the group out, destroys it and spawns the
 * next stage. Weapon shots are counted per stage for the bonus, and Finish clears the group
 * without spawning another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace ActionShooter
{
	public class Spawner : MonoBehaviour
	{
		private enum eState
		{
			Clear,
			MoveIn,
			MoveOut,
			Stationary,
			Finished
		}

		[System.Serializable]
		public class Stage
		{
			[Tooltip("Root transform used for this stage")]
			public Transform root;

			[Tooltip("Target number of shots. Fire fewer than this number to get accuracy bonus.")]
			public int par;
		}

		[Tooltip("How long a delay occurs between clearing tower and resetting tower")]
		[SerializeField]
		protected float m_resetDelay;

		[Tooltip("How long a delay occurs between moving out and moving in")]
		[SerializeField]
		protected float m_spawnDelay;

		[Tooltip("How fast group moves")]
		[SerializeField]
		protected float m_moveSpeed;

		[SerializeField]
		protected Vector3 m_startOffset;

		[SerializeField]
		protected Vector3 m_endOffset;

        [SerializeField]
        protected Uno.TimerUpText m_timerUpTextPrefab;
        [SerializeField]
        protected Uno.PointsText m_bonusTextPrefab;
        [SerializeField]
        protected Stage[] m_stages;
		[Tooltip("Bonus points received per point under par")]
		[SerializeField]
		protected int m_accuracyBonusScale;
		
        private int m_posTargetCount;
        private int m_posTargetsDestroyed;

        private int m_shotsFired;

        private Vector3 m_basePosition;
        private Uno.ScoreTarget[] m_targets;

		private eState m_state;

        /// <summary>
        /// Starts at -1 so that the first SpawnNewGroup advances to stage 0.
        /// </summary>
        private int m_stageIndex = -1;

		private void OnEnable()
		{
			Uno.Weapon.OnFire += OnFire;
		}

		private void OnDisable()
		{
			Uno.Weapon.OnFire -= OnFire;
		}

		private void Start()
		{
			m_basePosition = transform.position;
            
			StartCoroutine(SpawnNewGroup());
		}

		private void Update()
		{
            for (int i= 0; i < m_stages.Length; ++i)
            {
                // KeyCode.Alpha0 has the char code of '0', so stage 2 maps to the 2 key.
                if (Input.GetKeyDown((KeyCode)('0' + i)))
                {
                    // ResetGroup scores against this stage and SpawnNewGroup then advances past
                    // it, so pressing 2 loads stage 3.
                    m_stageIndex = i;
                    MoveToNextGroup();
                }
            }
		}

        private void UnfreezeBlocks()
        {
            // Finds only bodies still under this object; blocks detached earlier are not found
            // again.
            Rigidbody[] bodies = transform.GetComponentsInChildren<Rigidbody>();
            foreach (Rigidbody body in bodies)
            {
                body.isKinematic = false;

                // Detached so the blocks stay in the world and are not moved by later tweens or
                // destroyed with the group.
                body.transform.parent = null;
            }
        }

		public void Finish()
		{
			// Stops any pending reset or spawn so that only the clear runs; Finished holds until
			// ClearGroup sets MoveOut after m_spawnDelay.
			StopAllCoroutines();
			StartCoroutine(ClearGroup());

			m_state = eState.Finished;
		}

		private IEnumerator ClearGroup()
		{
			Debug.Log("COROUTINE: CLEAR GROUP");
			yield return new WaitForSeconds(m_spawnDelay);

			m_state = eState.MoveOut;
			// Move this group out of view
			Vector3 endPoint = m_basePosition + m_endOffset;
			// The duration is distance over speed, so the group moves at the same speed wherever
			// it starts.
			yield return transform.DOMove(endPoint, GetMoveTime(endPoint)).WaitForCompletion();

			// Destroy the old group
			Transform oldGroup = transform.GetChild(0);

			// The first child is the group that SpawnNewGroup parented here.
			if (oldGroup != null)
			{
                for (int i = 0; i < m_targets.Length; i++)
                {
                    Uno.ScoreTarget target = m_targets[i];
                    if (target != null && target != null)
                    {
                        // Only non-negative targets were subscribed, so only those are
                        // unsubscribed.
                        if (target.Points >= 0)
                        {
                            target.GetComponent<global::Health>().OnDestroyed -= OnTargetDestroy;
                        }
                    }
                }

				Destroy(oldGroup.gameObject);
			}

			// Clear targets remaining
			m_posTargetCount = 0;

			m_state = eState.Clear;
		}

		private IEnumerator SpawnNewGroup()
		{
			Debug.Log("COROUTINE: SPAWN NEW GROUP");
            // Clamped at the last stage, so with 3 stages the order is 0, 1, 2, 2, and so on.
            m_stageIndex = Mathf.Min(m_stageIndex + 1, m_stages.Length - 1);

            // Spawn the new group
            Transform newGroup = Instantiate(m_stages[m_stageIndex].root, transform.position, transform.rotation);
			newGroup.parent = transform;

			// Activated so the copy is live even if the stage root template is inactive.
			newGroup.gameObject.SetActive(true);

			// Grab targets
            m_targets = newGroup.GetComponentsInChildren<Uno.ScoreTarget>();

			// Reset counter info
			m_posTargetCount = m_posTargetsDestroyed = m_shotsFired = 0;

            foreach (Uno.ScoreTarget target in m_targets)
			{
				// Negative-point targets are left out of the count, so destroying them never
				// clears a stage.
				if (target != null && target.Points >= 0)
				{
					m_posTargetCount++;

					global::Health health = target.GetComponent<global::Health>();
					if (health)
					{
                        health.OnDestroyed += OnTargetDestroy;
					}
				}
			}
			m_state = eState.MoveIn;

			// Kinematically move group into place
			transform.position = m_basePosition + m_startOffset;
			// Snaps to the start offset, then tweens back to the base position.
			yield return transform.DOMove(m_basePosition, GetMoveTime(m_basePosition)).WaitForCompletion();

			m_state = eState.Stationary;

			// Unfreeze blocks
			UnfreezeBlocks();
		}

		private void OnTargetDestroy(GameObject caller)
		{
			m_posTargetsDestroyed++;

			// Uses >= so that extra destroy callbacks beyond the count change nothing.
			if (m_posTargetsDestroyed >= m_posTargetCount)
			{
                // All targets are destroyed, time to spawn out and in
                if (m_state == eState.MoveIn || m_state == eState.Stationary)
				{
					MoveToNextGroup();
				}
			}
		}

		private void MoveToNextGroup()
		{
			StopAllCoroutines();
			StartCoroutine(ResetGroup());
		}

		private IEnumerator ResetGroup()
		{
			// Clear the new group away
			yield return new WaitForSeconds(m_resetDelay);

            Instantiate(m_timerUpTextPrefab, transform.position, Quaternion.Euler(0,0,0)).TimerIncrease = 15;

            yield return new WaitForSeconds(1f);
            
            // With par 10, 7 shots and scale 50 the bonus is (10-7)*50 = 150; at or over par it is
            // zero or negative and no popup appears.
            int accuracyBonus = (m_stages[m_stageIndex].par - m_shotsFired) * m_accuracyBonusScale;
            if (accuracyBonus > 0)
            {
                Instantiate(m_bonusTextPrefab, transform.position, Quaternion.Euler(0, 0, 0)).Points = accuracyBonus;
            }
            
			// Nested enumerators run inside this coroutine, so StopAllCoroutines also stops the
			// clear and the spawn.
			yield return ClearGroup();

			// Spawn the new group
			yield return SpawnNewGroup();
		}
        
		private void OnFire()
		{
			++m_shotsFired;
		}

        private float GetMoveTime(Vector3 target)
        {
            // Example: 6 units at speed 2 takes 3 seconds.
            return (target - transform.position).magnitude / m_moveSpeed;
        }
	}
}
