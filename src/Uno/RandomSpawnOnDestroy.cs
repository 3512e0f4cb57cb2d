/*
 * Spawns only by chance: Random.Range with an int upper bound excludes that bound, so a chance of
 * 4 gives a 1 in 4 spawn and 1 always spawns.
 */
using UnityEngine;

namespace Uno
{
    [RequireComponent(typeof(Health))]
    public class RandomSpawnOnDestroy : SpawnOnDestroy
    {
        [SerializeField] private int m_chance = 1;

        public override void Spawn()
        {
            if (Random.Range(0, m_chance) == 0)
            {
                base.Spawn();
            }
        }
    }
}
