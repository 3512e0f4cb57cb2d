/*
 * Holds the pool of prisoners. Start collects the PushPopController of each direct child of
 * m_prisonerParent. GetPop hands them out in child order and removes each, so every prisoner is
 * returned once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Uno.Chopper
{
    public class PrisonerController : MonoBehaviour
    {
        [SerializeField]private Transform m_prisonerParent;

        private List<PushPopController> m_prisoners = new List<PushPopController>();
        // Start is called before the first frame update
        void Start()
        {
            foreach (Transform child in m_prisonerParent)
            {
                m_prisoners.Add(child.GetComponent<PushPopController>());
            }
        }

        public GameObject GetPop()
        {
            // At least one prisoner must remain, because the pool is never refilled.
            PushPopController prisoner = m_prisoners[0];
            m_prisoners.Remove(prisoner);
            return prisoner.gameObject;
        }
    }

}
