/*
 * Returns one of a configured set of objects at random, either with repeats or, when m_exclusive
 * is set, without repeats via RandomSampler.
 */
using UnityEngine;

namespace Framework
{
    public class RandomObjectSelector : MonoBehaviour
    {
        [Tooltip("The objects we can choose frome")]
        [SerializeField] private GameObject[] m_objects;

        [Tooltip("Can each object only be retrieved once?")]
        [SerializeField] private bool m_exclusive;

        private RandomSampler m_indexes;

        //------------------------------------
        private void Awake()
        {
            m_indexes = new RandomSampler(0, m_objects.Length);
        }

        //-----------------------------------
        public GameObject Select()
        {
            // The sampler is built once in Awake and never refilled, so at most m_objects.Length
            // exclusive selections can be made. Integer Random.Range excludes its maximum, so both
            // branches give a valid index.
            var index = m_exclusive ? m_indexes.Next() : Random.Range(0, m_objects.Length);
            return m_objects[index];
        }
    }
}
