/*
 * Toggles which of two hole objects is active. At Awake a filled second slot is shown and the
 * first hidden; with only the first slot, that one is shown unless ForceHideHole is set.
 * TurnOnHole shows the first, hides any second, and calls ShowFlag on every GolfTargetValue below
 * this object.
 */
using UnityEngine;

namespace Uno.Golf
{
    public class GolfHoleLinker : MonoBehaviour
    {
        [SerializeField]
        GameObject[] m_myHole = new GameObject[2];

        [SerializeField] private bool ForceHideHole;

        void Awake()
        {
            if (m_myHole[1] == null)
            {
                m_myHole[0].SetActive(!ForceHideHole);
                return;
            }
            
            m_myHole[0].SetActive(false);
            m_myHole[1].SetActive(true);
        }

        public void TurnOnHole()
        {
            if (m_myHole[1] ==  null)
            {
                m_myHole[0].SetActive(true);
            }
            else
            {
                m_myHole[0].SetActive(true);
                m_myHole[1].SetActive(false);
            }        

            if (this.name == "golf_finalHole")
            {
                print("Got it.");
            }
        
            foreach (GolfTargetValue target in transform.GetComponentsInChildren<GolfTargetValue>())
            {
                target.ShowFlag();
            }
        }
    }
}
