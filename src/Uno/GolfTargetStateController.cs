/*
 * Switches a target between two optional visuals: the before state shows at start,
 * ChangeState(true) shows the after state, and ChangeState(false) restores the before state.
 */
using UnityEngine;

namespace Uno
{
    namespace Golf
    {
        public class GolfTargetStateController : MonoBehaviour
        {
            [SerializeField] private GameObject m_beforeState;
            [SerializeField] private GameObject m_afterState;

            private void Awake()
            {
                // Either reference may be unassigned; Unity's bool check skips a missing or
                // destroyed object.
                if (m_beforeState)
                {
                    m_beforeState.SetActive(true);
                }

                if (m_afterState)
                {
                    m_afterState.SetActive(false);
                }
            }

            //inverse is used for destroy and reuse
            public void ChangeState(bool _gotoAfter = true)
            {
                if (m_beforeState)
                {
                    m_beforeState.SetActive(!_gotoAfter);
                }

                if (m_afterState)
                {
                    m_afterState.SetActive(_gotoAfter);
                }
            }
        }
    }
}
