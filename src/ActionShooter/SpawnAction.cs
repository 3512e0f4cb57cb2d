/*
 * Sets up one enemy spawn. A NewGroup spawner draws paths from its own sampler. Followers copy the
 * leader's path, or draw another one from the leader. Each spawner then picks a travel direction
 * and a starting waypoint. Awake can first swap roles between an AlternateGroup spawner and its
 * linked spawner. Start waits for the leader to initialize, cSpawn creates the effect and the
 * prefab at the chosen waypoint, and BeginMovement hands path, index, direction and commands to
 * the spawned object's behavior tree.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ActionShooter
{
	public class SpawnAction : MonoBehaviour
	{
		public enum eActionType
		{
			NewGroup,
			GetOpenPath,
			FollowLeader,
            AlternateGroup
		}

		public enum eReverseMode
		{
			None,
			Reversed,
			Random,
			FollowLeader,
			OppositeLeader
		}

		[SerializeField] private GameObject m_prefab;
		[SerializeField] private GameObject m_spawnEffect;
		[SerializeField] private float m_spawnTime;
		[SerializeField] private float m_startDelay;

		[SerializeField] private eReverseMode m_reverseMode;

		[SerializeField] private eActionType m_type;

		[SerializeField] private SpawnAction m_leader;

		[SerializeField] private SpawnPath[] m_possiblePaths;

		[SerializeField] private Vector3 m_offset;

		[SerializeField] private AICommand[] m_commands;
		[SerializeField] private bool m_loopCommands;
		[SerializeField] private int m_loopStartIndex;

		[SerializeField] private bool m_randomStartPoint;

		[SerializeField] private bool m_debug;

		/// <summary>
		/// Built only in a NewGroup's Initialize; followers wait in Start for the leader's
		/// initialized flag before drawing from it.
		/// </summary>
		private Framework.RandomSampler m_pathIndices;
		public eActionType type
		{
			get { return m_type; }
		}
		public float startDelay
		{
			get { return m_startDelay; }
		}
		public bool destroyed
		{
			// Unity's overloaded == reports a destroyed object as null, so this is true before
			// cSpawn finishes and again after the spawned object is destroyed.
			get { return m_spawned == null; }
		}

		private SpawnPath m_path;
		private GameObject m_spawned;

		private Transform m_spawnPoint;

		private int m_waypointIndex;

		public bool reverse { get; private set; }

		public bool initialized { get; private set; }
		public GameObject spawned
		{
			get { return m_spawned; }
		}
		public SpawnPath[] paths
		{
			// A NewGroup returns its own list; any other type recurses up the leader links until
			// it reaches a NewGroup, or returns null where a link is missing.
			get
			{
                if (m_type == eActionType.NewGroup)
				{
					return m_possiblePaths;
				}
				else if (m_leader)
				{
					return m_leader.paths;
				}
				else
				{
					return null;
				}
			}
		}


        /// <summary>
        /// Only AlternateGroup spawners act here; a coin flip decides whether this spawner leads
        /// its linked partner or follows it.
        /// </summary>
        private void Awake()
        {

            // ----- SET SPAWN AND MOVE DIRECTIONS -----
            if (m_type == eActionType.AlternateGroup)
            {
                // The int overload excludes the upper bound, so this is 0 or 1.
                int random = Random.Range(0, 2);

                // -- Spawned from bottom and move towards the top
                if (random == 0)
                {
                    // -- Make this the leader object
                    m_leader.m_leader = this;

                    // -- Set the linked spawner as inactive
                    m_leader.SetInactive();

                    // -- Allow this spawner to set the shooting direction and spawn direction
                    m_type = eActionType.NewGroup;
                    // Clearing the leader lets Start skip waiting and makes paths and GetOpenPath
                    // use this spawner's own list.
                    m_leader = null;
                }

                // -- Spawned from top and move towards the bottom
                else
                {
                    // This spawner becomes a hidden follower of its linked spawner.
                    SetInactive();
                }
            }

        }

        /// <summary>
        /// Turns this spawner into a follower that copies its leader's path and direction, then
        /// deactivates the GameObject, so Unity does not run Start until it is enabled again.
        /// </summary>
        private void SetInactive()
        {

            m_type = eActionType.FollowLeader;
            m_reverseMode = eReverseMode.FollowLeader;

            gameObject.SetActive(false);
        }

        IEnumerator Start()
		{
			// If this is a follower, wait for leader to initialize
			while (m_type != eActionType.NewGroup && m_leader && (m_leader != this) && !m_leader.initialized)
			{
				// Polled once per frame; a NewGroup or a missing leader skips the wait entirely.
				yield return null;
			}

			Initialize();
		}

		private void Initialize()
		{
			initialized = true;

			// Set proper path
			if (m_type == eActionType.NewGroup)
			{
				// Indices range over 0 to Length-1; the leader and every GetOpenPath follower draw
				// from this one sampler.
				m_pathIndices = new Framework.RandomSampler(0, m_possiblePaths.Length);

				m_path = GetOpenPath();
			}
			else if (m_type == eActionType.FollowLeader)
			{
				m_path = m_leader.m_path;
			}
			else // GetOpenPath
			{
				// The GetOpenPath type draws its own entry from the leader's sampler rather than
				// copying the leader's path.
				m_path = m_leader.GetOpenPath();
			}

			// Set reversed
			if (m_reverseMode == eReverseMode.Reversed)
			{
				reverse = true;
			}
			else if (m_reverseMode == eReverseMode.Random)
			{
				// 0 or 1, so each direction has an even chance.
				reverse = Random.Range(0, 2) == 0;
			}
			else if (m_reverseMode == eReverseMode.FollowLeader)
			{
				reverse = m_leader.reverse;
			}
			else if (m_reverseMode == eReverseMode.OppositeLeader)
			{
				reverse = !m_leader.reverse;
			}
			else
			{
				reverse = false;
			}
            
			/// Set starting waypoint
			if (m_randomStartPoint)
			{
				// Any index up to Length-1; with 5 points this is 0 through 4.
				m_waypointIndex = Random.Range(0, m_path.points.Length);
			}
			else if (reverse)
			{
				// A reversed run starts at the final waypoint, e.g. index 4 of 5 points.
				m_waypointIndex = m_path.points.Length - 1;
			}
			else
			{
				m_waypointIndex = 0;
			}

            m_spawnPoint = m_path.points[m_waypointIndex];
		}

		/// <summary>
		/// The effect appears at once, and the prefab appears m_spawnTime seconds later; both use
		/// the start waypoint plus m_offset, and spawned stays null during the wait.
		/// </summary>
		public IEnumerator cSpawn()
		{
			if (m_spawnEffect)
			{
				Instantiate(m_spawnEffect, m_spawnPoint.position + m_offset, m_spawnPoint.rotation);
			}

			yield return new WaitForSeconds(m_spawnTime);
            
			m_spawned = Instantiate(m_prefab, m_spawnPoint.position + m_offset, m_spawnPoint.rotation);
		}

		/// <summary>
		/// Only a NewGroup owns a sampler; it returns null once the sampler has no entries left.
		/// </summary>
		public SpawnPath GetOpenPath()
		{
			if (m_type == eActionType.NewGroup)
			{
				if (m_pathIndices.sizeRemaining > 0)
				{
					return m_possiblePaths[m_pathIndices.Next()];
				}
				else
				{
					// Invalid state
					return null;
				}
			}

			// Other types forward the request up the leader chain.
			return m_leader.GetOpenPath();
		}

		public void BeginMovement()
		{
            // Needs cSpawn to have finished, and the prefab must carry a behavior tree whose
            // variable names match the strings below.
            BehaviorDesigner.Runtime.BehaviorTree tree = m_spawned.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>();
            tree.SetVariableValue("Commands", m_commands);
            tree.SetVariableValue("LoopCommands", m_loopCommands);
            tree.SetVariableValue("LoopStartIndex", m_loopStartIndex);
            tree.SetVariableValue("Waypoints", m_path.points);
            tree.SetVariableValue("WaypointIndex", m_waypointIndex);

            if (reverse)
			{
                // Set only when reversed; otherwise the tree keeps the MoveDirection it already
                // holds.
                tree.SetVariableValue("MoveDirection", -1);
			}

            PushPopController ppc = m_spawned.GetComponent<PushPopController>();
            if (ppc)
            {
                ppc.SetState(PushPopController.eState.Active);
            }
        }
    }
}
