/*
 * Creates the prefab at this object's position and rotation, keeps the latest instance in
 * m_spawned for subclasses, and then raises OnSpawn so modifiers can adjust it.
 */
using UnityEngine;

namespace Uno
{
    public class Spawner : MonoBehaviour
    {
        public delegate void SpawnEvent(GameObject spawned);
        public event SpawnEvent OnSpawn;

        [SerializeField] protected GameObject m_SpawnPrefab;
        protected GameObject m_spawned;

        public virtual void Spawn()
        {
            var spawned = Instantiate(m_SpawnPrefab, transform.position, transform.rotation);
            m_spawned = spawned;
            OnSpawn?.Invoke(spawned);
        }
    }
}
