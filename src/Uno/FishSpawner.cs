/*
 * Spawns fish from a random prefab at a waypoint and answers routing questions for them. Waypoints
 * form a loop in list order, and a waypoint flagged to kill fish ends the route there. Awake
 * spawns the initial count and subscribes to kSpawnFish. Every spawner hears that signal, so each
 * one acts only on signals that name itself. Rainbow spawners delay every spawn by a random 3 to
 * 10 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
    public class FishSpawner : MonoBehaviour
    {
        [SerializeField]
        private int InitialFishCount = 1;

        [SerializeField]
        private List<FishWaypoint> m_wayPoints = new List<FishWaypoint>();
 
        [SerializeField]
        private List<GameObject> m_fishPool = new List<GameObject>();

        [SerializeField]
        private bool RainbowSpawner = false;

        void Awake()
        {
            for( int i = 0; i < InitialFishCount; ++i )
            {
                if(RainbowSpawner)
                {
                    // Each rainbow fish gets its own coroutine, so the initial rainbow spawns
                    // arrive at independent random times.
                    StartCoroutine(SpawnRainbowFish());
                }
                else
                {
                    SpawnFish(true);
                }
            }

            FishSignal.Instance.SubscribeToSignal<FishSpawner>(FishSignal.kSpawnFish, OnSpawnFish);
        }

        void OnDestroy()
        {
            FishSignal.Instance.UnsubscribeToSignal<FishSpawner>(FishSignal.kSpawnFish, OnSpawnFish);
        }

        public Quaternion GetNextBearing(int _currentWaypoint, Transform _fish)
        {
            int nextWayPointIdx = CalcNextWaypoint(_currentWaypoint);

            // A new random point inside the next waypoint is drawn on every call, so the bearing
            // can change between calls.
            return Quaternion.LookRotation((m_wayPoints[nextWayPointIdx].GetPointInWaypoint() - _fish.position));
        }

        public bool ReachedNextWayPoint(int _currentWaypoint, Transform _fish)
        {
            int nextWayPointIdx = CalcNextWaypoint(_currentWaypoint);

            return m_wayPoints[nextWayPointIdx].ReachedMe(_fish);
        }

        //just figure it out
        public int GetNextWayPoint(int _currentWaypoint)
        {
            if( m_wayPoints[_currentWaypoint].KillFishIfHere() )
            {
                // -1 tells the caller that the fish ends its route at this waypoint.
                return -1;
            }
            return CalcNextWaypoint( _currentWaypoint);
        }

        private int CalcNextWaypoint(int _currentWaypoint)
        {
            if (m_wayPoints[_currentWaypoint].KillFishIfHere())
            {
                // Returns the same index at a kill waypoint, so the bearing and reach checks keep
                // aiming at it.
                return _currentWaypoint;
            }

            int nextWayPointIdx = _currentWaypoint+1;

            if(nextWayPointIdx >= m_wayPoints.Count )
            {
                // Wraps around: with 4 waypoints, index 3 is followed by 0.
                nextWayPointIdx = 0;
            }

            return nextWayPointIdx;
        }

        public void SpawnFish(bool _startOnRandomWaypoint)
        {
            // Integer Random.Range excludes its upper bound, so any pool entry can be picked.
            int idx = Random.Range(0, m_fishPool.Count);

            GameObject newFishObj = Instantiate(m_fishPool[idx], transform);
            FishController newFish = newFishObj.GetComponent<FishController>();

            int waypointIdx = 0;

            if( _startOnRandomWaypoint )
            {
                // The upper bound is exclusive, so with 5 waypoints the start is 0 to 3 and the
                // last waypoint is never chosen.
                waypointIdx = Random.Range(0, m_wayPoints.Count - 1);
            }

            float initialY = m_wayPoints[waypointIdx].GetInitialY();
            Vector3 initialWayPoint = m_wayPoints[waypointIdx].GetPointInWaypoint();
            // Adds a second random height on top of the one inside GetPointInWaypoint. With
            // localScale.y 2 each is within ±1, so the total is within ±2.
            initialWayPoint.y += initialY;

            newFish.Spawn(this, waypointIdx, initialWayPoint );
        }

        void OnSpawnFish(FishSpawner _spawner)
        {
            // Every spawner receives this signal; only the one it names spawns.
            if( _spawner == this)
            {
                if (RainbowSpawner)
                {
                    StartCoroutine(SpawnRainbowFish());
                }
                else
                {
                    SpawnFish(false);
                }
            }
        }

        IEnumerator SpawnRainbowFish()
        {
            yield return new WaitForSeconds(Random.Range(3f, 10f));
            SpawnFish(false);
        }
    }
}
