/*
 * Runs an endless cycle of target groups. Each group is a random child of a tier in the spawn
 * pool, picked by the current wave. The group is cloned under this object, tweened to a random
 * offset and has its rigidbodies released. It then waits out the wave's stationary time, and the
 * reset clears it and spawns the next. Destruction of every non-negative-point target during
 * move-in or the stationary wait cuts the cycle short into that reset. Pause signals keep the
 * stationary wait from ending, and Finish stops the cycle and clears the current group.
 */
using Uno;
using UnityEngine;
using DG.Tweening;
using System.Collections;

namespace TargetShooting
{
	public class TargetGroupSpawner : MonoBehaviour
	{

		private enum eState
		{
			Clear,
			MoveIn,
			MoveOut,
			Stationary,
			Finished
		};

		[Tooltip("How long a delay occurs between clearing tower and resetting tower")]
		[SerializeField] protected float m_ResetDelay = default;
		[Tooltip("How long a delay occurs between moving out and moving in")]
		[SerializeField] protected float m_SpawnDelay = default;
		[Tooltip("How fast group moves")]
		[SerializeField] protected float m_MoveSpeed = default;
		[Tooltip("Ease used for moving in")]
		[SerializeField] protected Ease m_EaseIn = Ease.Unset;
		[Tooltip("Ease used for moving out")]
		[SerializeField] protected Ease m_EaseOut = Ease.Unset;
		
		/// <summary>
		/// One of these offsets, added to the start position, is picked at random for each group;
		/// the array must not be empty.
		/// </summary>
		[SerializeField] protected Vector3[] m_SpawnOffsets = default;
		[SerializeField] protected PointsText m_BonusTextPrefab;

		public SpawnWave[] waves { get; set; }
		public Transform spawnPool { get; set; }

		/// <summary>
		/// Absolute world position the whole spawner tweens to when clearing; it is not relative to
		/// the start position.
		/// </summary>
		Vector3 m_EndPosition = new Vector3(0f, -6f, 0f);

		int m_WaveIndex = 0;
		/// <summary>
		/// Only targets with Points &gt;= 0 are counted and watched for destruction, but every
		/// target's score adjusts m_PosTargetsScored.
		/// </summary>
		int m_PosTargetCount = 0;
		int m_PosTargetsDestroyed = 0;
		int m_PosTargetsScored = 0;

		Transform m_CurrentGroup = null;
		Vector3 m_BasePosition = default;
		ScoreTarget[] m_Targets = null;

		bool paused = false;

		eState m_State = eState.Clear;

		void Awake()
		{
			m_BasePosition = transform.position;

			SignalManager.Instance.SubscribeToSignal("PauseGame", OnPause);
			SignalManager.Instance.SubscribeToSignal("UnpauseGame", OnResume);
		}

		void OnDestroy()
		{
			SignalManager.Instance.UnsubscribeToSignal("PauseGame", OnPause);
			SignalManager.Instance.UnsubscribeToSignal("UnpauseGame", OnResume);
		}

		void OnPause()
		{
			paused = true;
		}

		void OnResume()
		{
			paused = false;
		}

		/// <summary>
		/// Polls once per frame until outside code assigns spawnPool, because SpawnNewGroup reads
		/// its children at once.
		/// </summary>
		IEnumerator Start()
		{
			while (!spawnPool)
			{
				yield return null;
			}

			StartCoroutine(SpawnNewGroup());
		}

		/// <summary>
		/// Unparented blocks leave the group hierarchy, so destroying the group in ClearGroup no
		/// longer removes them.
		/// </summary>
		void UnfreezeBlocks()
		{
			foreach(Rigidbody rb in transform.GetComponentsInChildren<Rigidbody>())
			{
				rb.isKinematic = false;
				rb.transform.parent = null;
			}
		}

		/// <summary>
		/// StopAllCoroutines ends any spawn wait or reset, so no new group follows this clear.
		/// </summary>
		public void Finish()
		{
			StopAllCoroutines();
			StartCoroutine(ClearGroup());
			m_State = eState.Finished;
		}

		IEnumerator ClearGroup()
		{
			yield return new WaitForSeconds(m_SpawnDelay);

			m_State = eState.MoveOut;

			// Speed-based, so m_MoveSpeed is units per second, not a duration; the group child
			// moves along with this transform.
			yield return transform.DOMove(m_EndPosition, m_MoveSpeed)
				.SetSpeedBased()
				.SetEase(m_EaseOut)
				.WaitForCompletion();

			// Handlers are removed before the group is destroyed, matching the subscriptions in
			// SpawnNewGroup; the null check skips targets already destroyed.
			if (m_CurrentGroup != null)
			{
				foreach (ScoreTarget st in m_Targets)
				{
					if (st != null)
					{
						if (st != null && st.Points >= 0)
						{
							st.GetComponent<Health>().OnDestroyed -= OnTargetDestroy;
						}
						st.OnScore -= OnTargetScore;
					}
				}

				Destroy(m_CurrentGroup.gameObject);
			}

			m_PosTargetCount = 0;
			m_State = eState.Clear;
		}

		IEnumerator SpawnNewGroup()
		{
			// m_WaveIndex is clamped below, so the last wave repeats once reached; waves must not
			// be empty.
			SpawnWave currentWave = waves[m_WaveIndex];

			int randGroupIndex = currentWave.Indices[Random.Range(0, currentWave.Indices.Length)];
			Transform spawnParent = spawnPool.GetChild(randGroupIndex);

			// The exclusive upper bound of childCount means any child of a tier can be picked. A
			// tier with one child always gives child 0.
			int randWedgeIndex = Random.Range(0, spawnParent.childCount);

			Transform newGroup = spawnParent.GetChild(randWedgeIndex);

			m_CurrentGroup = Instantiate(newGroup, transform.position, transform.rotation);
			m_CurrentGroup.parent = transform;
			// Activating the clone explicitly makes it live whatever the template's active state.
			m_CurrentGroup.gameObject.SetActive(true);

			m_Targets = m_CurrentGroup.GetComponentsInChildren<ScoreTarget>();
			m_PosTargetCount = 0;
			m_PosTargetsScored = 0;
			m_PosTargetsDestroyed = 0;

			// OnScore is hooked for every target, so negative-point targets lower the scored
			// count.
			foreach (ScoreTarget st in m_Targets)
			{
				if (st != null && st.Points >= 0)
				{
					m_PosTargetCount++;
					st.GetComponent<Health>().OnDestroyed += OnTargetDestroy;
				}
				st.OnScore += OnTargetScore;
			}

			// With three waves the index runs 0, 1, 2, 2, 2 and so on.
			m_WaveIndex = Mathf.Min(m_WaveIndex + 1, waves.Length - 1);
			m_State = eState.MoveIn;
			Vector3 randomOffset = m_SpawnOffsets[Random.Range(0, m_SpawnOffsets.Length)];
			Vector3 endPos = m_BasePosition + randomOffset;

			// ClearGroup leaves the transform at m_EndPosition, so it snaps back before tweening
			// in.
			transform.position = m_BasePosition;

			yield return transform.DOMove(endPos, m_MoveSpeed)
				.SetSpeedBased()
				.SetEase(m_EaseIn)
				.WaitForCompletion();

			m_State = eState.Stationary;

			UnfreezeBlocks();

			float now = Time.time;
			// Elapsed time still accrues while paused; the wait simply cannot end until unpaused.
			yield return new WaitUntil(() =>
			{
				return (!paused && Time.time - now > currentWave.StationaryTime);
			});

			StartCoroutine(ResetGroup());
		}

		/// <summary>
		/// Example: with four counted targets, the fourth destruction triggers an early reset, but
		/// only while moving in or stationary.
		/// </summary>
		void OnTargetDestroy(GameObject caller)
		{
			m_PosTargetsDestroyed++;

			if (m_PosTargetsDestroyed >= m_PosTargetCount)
			{
				if (m_State == eState.MoveIn || m_State == eState.Stationary)
				{
					StopAllCoroutines();
					StartCoroutine(ResetGroup());
				}
			}
		}

		IEnumerator ResetGroup()
		{
			yield return new WaitForSeconds(m_ResetDelay);

			// A bonus appears when every counted target scored, e.g. 3 of 3; a group with no
			// counted targets always qualifies.
			if (m_PosTargetsScored >= m_PosTargetCount)
			{
				PointsText pT = Instantiate(m_BonusTextPrefab, transform.position, Quaternion.Euler(0, 0, 0));
				pT.Points = 50;
			}

			// Yielding the nested routines runs clear and spawn strictly in order within this
			// coroutine.
			yield return ClearGroup();
			yield return SpawnNewGroup();
		}

		void OnTargetScore(int points)
		{
			if (points >= 0) 
			{ 
				m_PosTargetsScored++; 
			}
			else
			{
				m_PosTargetsScored--;
			} 
		}
	}

	[System.Serializable]
	public class SpawnWave
	{
		[Tooltip("Description of wave")]
		public string Description;
		[Tooltip("Which group tier(s) can be used for this wave")]
		public int[] Indices;
		[Tooltip("Time spent still")]
		public float StationaryTime;
	}
}
