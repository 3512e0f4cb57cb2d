/*
 * Instantiates m_size inactive copies of a prefab under this transform in Awake, hands them out
 * from the front of a list and takes them back at the end.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// Object pool implementation
    /// </summary>
    public class ObjectPool : MonoBehaviour
    {
        [SerializeField] [Range(0, 200)] private int m_size = 20;
        [SerializeField] private GameObject m_prefab;

        private List<GameObject> m_pool = new List<GameObject>();

        //------------------------------------
        void Awake()
        {
            // Initialize
            for (int i = 0; i < m_size; i++)
                Add();
        }

        //------------------------------------
        void Add()
        {
            var gameObject = Instantiate(m_prefab);
            gameObject.transform.parent = transform;
            gameObject.SetActive(false);
            m_pool.Add(gameObject);
        }

        //-----------------------------------
        public GameObject GetObject()
        {
            // The pool never grows: once every object is out, m_pool[0] throws
            // ArgumentOutOfRangeException.
            var gameObject = m_pool[0];
            gameObject.SetActive(true);
            // Detached from the pool, so the object moves freely in the world.
            gameObject.transform.parent = null;
            m_pool.RemoveAt(0);
            return gameObject;
        }

        //-----------------------------------
        public void ReturnObject(GameObject gameObject)
        {
            // Returned objects join the back, so objects are reused in first-in, first-out order.
            // Nothing checks for duplicates: returning the same object twice lists it twice.
            m_pool.Add(gameObject);
            gameObject.SetActive(false);
            gameObject.transform.parent = transform;
        }
    }
}
