/*
 * Plain data holder for a clump's spline and help-prompt settings.
 */
using UnityEngine;
using SplineKitPro;

namespace TheDrop
{
    public class TargetClump : MonoBehaviour
    {
        public bool m_UseSpline;
        public int m_SplineIndex;
        public bool m_UseHelp;
        public GameObject m_HelpPrefab;
    }
}
