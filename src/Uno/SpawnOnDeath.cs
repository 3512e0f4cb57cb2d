/*
 * Spawns the prefab at this object whenever its Health raises OnDeath while the component is
 * enabled; the killer is ignored.
 */
using UnityEngine;

namespace Uno
{
    [RequireComponent(typeof(Health))]
    public class SpawnOnDeath : Spawner
    {
        private void OnEnable()
        {
            GetComponent<Health>().OnDeath += OnDeath;
        }

        private void OnDisable()
        {
            GetComponent<Health>().OnDeath -= OnDeath;
        }

        private void OnDeath(GameObject killer)
        {
            Spawn();
        }
    }
}
