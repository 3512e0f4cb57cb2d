/*
 * Base for spawn add-ons: while enabled, it listens to the sibling Spawner's OnSpawn event and
 * forwards each new object to the overridable OnSpawn, which does nothing here.
 */
using UnityEngine;

namespace Uno
{
    [RequireComponent(typeof(Spawner))]
    public class SpawnModifier : MonoBehaviour
    {
        private void OnEnable()
        {
            GetComponent<Spawner>().OnSpawn += OnSpawn;
        }

        private void OnDisable()
        {
            GetComponent<Spawner>().OnSpawn -= OnSpawn;
        }

        protected virtual void OnSpawn(GameObject spawned) { }
    }
}
