/*
 * Singleton that spawns text popups: Create looks up a prefab by id, instantiates it under
 * m_origin at the given pose, sets its TextUI text and schedules it for destruction after three
 * seconds.
 */
using UnityEngine;

namespace Framework
{
    public class UISystem : Singleton<UISystem>
    {
        [System.Serializable]
        public struct UIInfo
        {
            public string id;
            public GameObject ui;
        }

        [SerializeField] private UIInfo[] m_ui;
        [SerializeField] private Transform m_origin;

        //-----------------------------------
        public void Create(string id, string text, Vector3 position, Quaternion rotation)
        {
            GameObject uiPrefab = null;
            // The first entry with a matching id wins; an unknown id creates nothing.
            for (int i = 0; i < m_ui.Length; i++)
            {
                if (id == m_ui[i].id)
                {
                    uiPrefab = m_ui[i].ui;
                    break;
                }
            }

            if (uiPrefab != null)
            {
                // Position and rotation are world-space even though the object is parented to
                // m_origin.
                var gameObject = GameObject.Instantiate(uiPrefab, position, rotation, m_origin);
                // The prefab root must carry TextUI; Awake has already run during Instantiate, so
                // the setter updates the mesh at once.
                var uiText = gameObject.GetComponent<TextUI>();
                uiText.text = text;

                GameObject.Destroy(gameObject, 3f);
            }
        }
    }

}
