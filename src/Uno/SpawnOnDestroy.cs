/*
 * Spawns the prefab when Health raises OnDestroyed and the caller's tag matches, or always when
 * m_CallerTag is empty. If the last spawned object is an explosion, it passes on who caused the
 * death so damage from the explosion can be credited.
 */
using UnityEngine;
using DG.Tweening;

namespace Uno
{
    [RequireComponent(typeof(Health))]
    public class SpawnOnDestroy : Spawner
    {
        [SerializeField] protected string m_CallerTag;

        private void OnEnable()
        {
            GetComponent<Health>().OnDestroyed += OnDestroyed;
        }

        private void OnDisable()
        {
            GetComponent<Health>().OnDestroyed -= OnDestroyed;
        }

        private void OnDestroyed(GameObject caller)
        {
            if (m_CallerTag == "" || m_CallerTag == caller.tag)
            {
                Spawn();
            }

            // This check runs even when the tag filter blocked spawning, and then uses whatever
            // object was spawned last; a munition under an object whose name contains "Explosion"
            // gets the cause of death as its attacker.
            if (TryGetComponent<Health>(out var health) && health.CauseOfDeath != null && m_spawned != null && m_spawned.name.Contains("Explosion"))
            {
                var childMunition = m_spawned.GetComponentInChildren<Munition>();
                if (childMunition != null)
                {
                    childMunition.attacker = health.CauseOfDeath;
                }
            }
        }
    }
}
