/*
 * Spawns popper effects on request: each kFireGolfPopperGO signal carries a prefab and a
 * PopperInfo, and the handler clones the prefab, places it and starts it.
 */
using UnityEngine;

namespace Uno
{
    namespace Golf
    {
        public class GolfPopperManager : MonoBehaviour
        {
            [SerializeField] private Transform m_popperParent;

            private void Awake()
            {
                GolfSignal.Instance.SubscribeToSignal<GameObject, PopperInfo>(GolfSignal.kFireGolfPopperGO, OnFireGolfPopperGO);
            }

            private void OnDestroy()
            {
                GolfSignal.Instance.UnsubscribeToSignal<GameObject, PopperInfo>(GolfSignal.kFireGolfPopperGO, OnFireGolfPopperGO);
            }

            void OnFireGolfPopperGO(GameObject _blueprint, PopperInfo _pop)
            {
                // The clone is parented first and then moved to the PopperInfo world position; the
                // prefab must carry a GolfPopper component for the call below to work.
                GameObject popper = Instantiate(_blueprint, m_popperParent);
                popper.transform.position = _pop.wsPosition;

                popper.GetComponent<GolfPopper>().PlayPopper(_pop);
            }
        }
    }
}
