/*
 * Instantiates the help prefab for the chosen eHelp value as a child of this object when shown,
 * and destroys that copy when this object is destroyed.
 */
using System;
using UnityEngine;

namespace Uno
{
	/// <summary>
	/// @class GameDisplayHelp
	/// </summary>
	public class GameDisplayHelp : MonoBehaviour
	{
        [Serializable]
        public enum eHelp
        {
            ARROW_DOWN,
            HEAD_TRACKING,
            THUMBSTICK_CLICKIN,
            THUMBSTICK_HOLDDOWN,
            THUMBSTICK_LEFTRIGHT,
            THUMBSTICK_LEFTRIGHTUPDOWN,
            TRIGGER_HOLD
        }

        [SerializeField]
        private GameObject[] m_helpGameObjects;

        [SerializeField]
        private eHelp m_help;

        public eHelp help { get { return m_help;  } set { m_help = value;  } }

        private GameObject m_helpGameObject;

        public void OnShow(object parameter = null)
        {
            Initialize();
        }

        protected void Awake()
        {
        }

        protected void OnDestroy()
        {
            UnityEngine.Object.Destroy(m_helpGameObject);
        }

        public void Initialize()
        {
            // The enum value is used as an array index, so m_helpGameObjects must follow enum
            // order: ARROW_DOWN is element 0 and TRIGGER_HOLD is element 6. Each call makes a new
            // copy and keeps only the latest in m_helpGameObject.
            m_helpGameObject = Instantiate(m_helpGameObjects[(int)help]);
            m_helpGameObject.transform.SetParent(gameObject.transform);
        }

        protected void Update()
        {
        }
	}
}
