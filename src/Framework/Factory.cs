/*
 * Maps string ids to creator delegates so a T can be built by name.
 */
using System.Collections.Generic;

namespace Framework
{
    /// <summary>
    /// Factory class for instantiating objects.
    /// </summary>
    /// <typeparam name="T">Object type to create.</typeparam>
    public class Factory<T>
    {
        public delegate T CreatorDelegate();

        public Dictionary<string, CreatorDelegate> m_registry = new Dictionary<string, CreatorDelegate>();

        //---------------------------------
        public void Register(string id, CreatorDelegate creatorDelegate)
        {
            // The indexer replaces an existing registration for the same id instead of throwing.
            m_registry[id] = creatorDelegate;
        }

        //---------------------------------
        public T Create(string id)
        {
            // An unknown id returns default(T), null for reference types; a null id throws from
            // ContainsKey.
            T result = default(T);
            if (m_registry.ContainsKey(id))
            {
                result = m_registry[id]();
            }

            return result;
        }
    }
}
