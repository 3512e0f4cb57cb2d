/*
 * Lazily resolves one instance of T for global access. Instance reuses a cached reference,
 * otherwise searches the loaded scene, and if none is there creates a persistent GameObject
 * carrying a new T. Once any instance is destroyed, a static flag makes Instance return null from
 * then on.
 */
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// Generic base class for Singleton-pattern MonoBehaviour subclass components.
    /// </summary>
    /// <typeparam name="T">Singleton-pattern MonoBehaviour subclass type name.</typeparam>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        /// <summary>
        /// Statics belong to each closed generic type, so every T has its own cached instance and
        /// flag.
        /// </summary>
        private static T m_instance = null;
        private static bool m_isDestroyed;

        //-----------------------------
        public static T Instance
        {
            get
            {
                if (m_isDestroyed)
                {
                    Debug.LogWarning("[Singleton] Instance '" + typeof(T) + "' already destroyed on application quit.");
                    return null;
                }
                else
                {
                    if (m_instance == null)
                    {
                        // Both searches only find active objects, so an inactive instance in the
                        // scene counts as none.
                        m_instance = FindObjectOfType<T>();

                        var objects = FindObjectsOfType<T>();
                        // With duplicates it logs an error, pauses the editor with Debug.Break and
                        // hands back the first one found without caching a choice among them.
                        if (objects.Length > 1)
                        {
                            Debug.LogError("[Singleton] Multiple instances exist in scene.");
                            Debug.Break();
                            return m_instance;
                        }
                        else if (m_instance == null)
                        {
                            // Only a created container is marked DontDestroyOnLoad; an instance
                            // found in the scene stays tied to its scene.
                            var containerGameObject = new GameObject();
                            containerGameObject.name = typeof(T).Name;
                            DontDestroyOnLoad(containerGameObject);

                            m_instance = containerGameObject.AddComponent<T>();
                        }
                        else
                        {
                            Debug.Log("[Singleton] Instance already created: " + m_instance.gameObject.name);
                        }
                    }

                    return m_instance;
                }
            }
        }

        //-----------------------------
        public void OnDestroy()
        {
            // The flag is never cleared, so after an instance is destroyed, even by a scene
            // unload, Instance keeps returning null.
            m_isDestroyed = true;
        }
    }
}
