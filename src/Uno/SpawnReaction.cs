/*
 * On every damage reaction, instantiates m_spawnPrefab at this object's position, keeping the
 * prefab's own rotation.
 */
using UnityEngine;


namespace Uno
{
    [RequireComponent(typeof(Rigidbody))]
    public class SpawnReaction : DamageReaction
    {
        [SerializeField] private GameObject m_spawnPrefab;

        private AudioManager m_audioManager;


        private void Awake()
        {
        }

        public override void React(GameObject caller)
        {
            Instantiate(m_spawnPrefab).transform.position = transform.position;
        }
    }
}
