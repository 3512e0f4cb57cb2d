/*
 * Forwards a cell refresh to the FreePlayUI above it, looked up once on first use and then cached.
 */
using UnityEngine;

namespace Uno
{
    public class FreePlayButtonHolder : MonoBehaviour
    {
        private FreePlayUI m_ParentUI;

        public void RefreshCell(int index)
        {
            if (m_ParentUI == null)
            {
                m_ParentUI = GetComponentInParent<FreePlayUI>();
            }

            m_ParentUI.RefreshCell(index);
        }
    }
}
