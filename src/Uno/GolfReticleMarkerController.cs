/*
 * Shows an aim marker that pops in at a given spot, scale and colour, and shrinks and removes
 * itself when kDestroyGolfMarker fires.
 */
using UnityEngine;
using DG.Tweening;

namespace Uno
{
    namespace Golf
    {
        public class GolfReticleMarkerController : MonoBehaviour
        {
            private void Awake()
            {
                GolfSignal.Instance.SubscribeToSignal(GolfSignal.kDestroyGolfMarker, OnDestroyGolfMarker);
            }

            private void OnDestroy()
            {
                GolfSignal.Instance.UnsubscribeToSignal(GolfSignal.kDestroyGolfMarker, OnDestroyGolfMarker);
            }

            public void InitMarker(Vector3 _wsPos, Vector3 _scale, Color _markerColor)
            {
                transform.position = _wsPos;

                // Starting from zero lets the 0.5-second OutBack tween grow the marker in,
                // overshooting slightly past _scale before settling.
                transform.localScale = Vector3.zero;
                transform.DOScale(_scale, 0.5f).SetEase(Ease.OutBack);

                GetComponent<Renderer>().material.color = _markerColor;
            }

            private void OnDestroyGolfMarker()
            {
                // The shrink runs 0.5 seconds and the object is destroyed after 1 second, so the
                // tween finishes before removal.
                Sequence sequence = DOTween.Sequence();
                sequence.Insert(0, transform.DOScale(Vector3.zero, 0.5f));

                sequence.Play();

                Destroy(gameObject, 1); //in case won't drop reticle and need clean-up
            }
        }
    }
}
