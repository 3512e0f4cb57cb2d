// Stand-in for SKGeneric (a small utility library of the SK assets): a queue of items that come due after a delay
// as a caller pumps time into it (SKSignals' delayed emits use it).
using System.Collections.Generic;

namespace SKGeneric
{
    public class SKTimerQueue<T>
    {
        private readonly List<KeyValuePair<float, T>> m_Items = new List<KeyValuePair<float, T>>();
        private float m_Now;

        public int Count => m_Items.Count;

        /// <summary>Queues an item that comes due after delay seconds of pumped time; equal times keep their order.</summary>
        public void Add(T item, float delay)
        {
            float due = m_Now + (delay > 0f ? delay : 0f);
            int i = m_Items.Count;
            while (i > 0 && m_Items[i - 1].Key > due) i--;
            m_Items.Insert(i, new KeyValuePair<float, T>(due, item));
        }

        /// <summary>Advances time and returns the items now due, in due order.</summary>
        public List<T> Advance(float deltaTime)
        {
            m_Now += deltaTime;
            var due = new List<T>();
            while (m_Items.Count > 0 && m_Items[0].Key <= m_Now + 1e-6f) { due.Add(m_Items[0].Value); m_Items.RemoveAt(0); }
            return due;
        }

        public void Clear() { m_Items.Clear(); }
    }
}
