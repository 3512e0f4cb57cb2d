/*
 * Spawns a help prefab at a marker transform under this object and keeps a reference to the latest
 * copy. When m_FaceCamera is set, the copy is unparented, given identity rotation and moved to the
 * marker every frame in Update. RemoveText destroys only the copy currently referenced.
 */
using TMPro;
using UnityEngine;

namespace TheDrop
{
    public class HelpText : MonoBehaviour
    {
        [SerializeField]
        protected Transform m_HelpTextPos;
        [SerializeField]
        protected bool m_FaceCamera;
        
        public GameObject m_HelpPrefab;

        void Update()
        {
            if (m_FaceCamera && m_HelpPrefab != null)
            {
                m_HelpPrefab.transform.position = m_HelpTextPos.position;
            }
        }

        public void DisplayText(GameObject helpPrefab)
        {
            //assign help text
            GameObject helpText = Instantiate(helpPrefab, m_HelpTextPos.position, m_HelpTextPos.rotation, transform);
            m_HelpPrefab = helpText;
            if (m_FaceCamera)
            {
                //detach from the wand
                m_HelpPrefab.transform.parent = null;
                //face up
                m_HelpPrefab.transform.rotation = new Quaternion(0, 0, 0, 1);  
            }
        }

        public void RemoveText()
        {
            if (m_HelpPrefab != null)
            {
                Destroy(m_HelpPrefab);
            }
        }
    }
}
