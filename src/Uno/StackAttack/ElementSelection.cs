/*
 * Each frame fills every vacant spawner with a randomly chosen element prefab, parented under
 * m_parent. A spawner becomes vacant again once its piece leaves it.
 */
using UnityEngine;

namespace Uno.StackAttack
{
    public class ElementSelection : MonoBehaviour
    {
        [SerializeField]
        private ElementSpawner[] m_spawners;

        [SerializeField]
        private Element[]        m_elements;

        [SerializeField]
        private Transform     m_parent = null;

        private void Awake()
        {
        }

        private void Update()
        {
            for( int i = 0; i < m_spawners.Length; i++ )
            {
                if( m_spawners[i].state == ElementSpawner.eState.VACANT )
                {
                    // Integer Random.Range excludes the upper bound, so the index runs from 0 to
                    // the last prefab.
                    m_spawners[i].Spawn( m_elements[ Random.Range( 0, m_elements.Length ) ], m_parent );
                }
            }
        }
    }
}
