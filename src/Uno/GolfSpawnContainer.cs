/*
 * Manages one slot in the row of targets, holding at most one target in m_child. GolfTargetManager
 * asks it, each time after a delay run by a coroutine, to spawn a target and slide it in, slide
 * its target off and destroy it, hand it to the tee through kMoveTargetToTee, or take over another
 * slot's target. IsTargetActive and DoesTargetHaveThisChild read m_child, so the moment m_child is
 * set or cleared decides whether the slot counts as filled during those delays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Uno
{
    namespace Golf
    {
        public class GolfSpawnContainer : MonoBehaviour
        {
            [SerializeField] private float m_minScaleSize = 0.5f;
            [SerializeField] private float m_maxScaleSize = 2f;

            private bool m_hasBeenUsed = false;
            private GolfTargetBase m_child;

            public bool IsTargetActive()
            {
                return m_child != null;
            }

            public bool DoesTargetHaveThisChild(GameObject _child)
            {
                if (m_child == null)
                {
                    return false;
                }
                return m_child.IsThisChildInThisTarget(_child);
            }

            public void AddTarget(GolfTargetBase _target, Vector3 _start, float _delay)
            {
                StartCoroutine(AddTargetDoIt(_target, _start, _delay));
            }

            /// <summary>
            /// m_child is set only after the delay, so the slot still reads as empty while it
            /// waits.
            /// </summary>
            private IEnumerator AddTargetDoIt(GolfTargetBase _target, Vector3 _start, float _delay)
            {
                yield return new WaitForSeconds(_delay);

                //spawn new targets
                GameObject newTarget = Instantiate(_target.gameObject, transform);
                // The clone appears at _start and tweens over 1 second to the same x and y but
                // this container's z; a start at (2, 0, 10) with the container at z 4 ends at (2,
                // 0, 4).
                Vector3 finalPosition = _start;
                finalPosition.z = transform.position.z;

                newTarget.transform.position = _start;
                m_child = newTarget.GetComponent<GolfTargetBase>();
                m_child.SetupTarget(GenerateScale());
                m_child.GoToTarget(finalPosition, 1, Ease.OutBack);
            }

            public Vector3 GenerateScale()
            {
                // Float Random.Range includes both ends, so with the defaults all three axes get
                // one value between 0.5 and 2 and the target keeps its proportions.
                float finalScale = Random.Range(m_minScaleSize, m_maxScaleSize);
                return new Vector3(finalScale, finalScale, finalScale);
            }

            /// <summary>
            /// The slot is released at once, so a refresh never counts or moves a target that is
            /// sliding off.
            /// </summary>
            public void RemoveTarget(Transform _offscreenPosition, float _delay)
            {
                // The target is passed in before the field is cleared, so the coroutine still acts
                // on it.
                StartCoroutine(RemoveTargetDoIt(m_child, _offscreenPosition, _delay));
                m_child = null;
            }

            private IEnumerator RemoveTargetDoIt(GolfTargetBase _target, Transform _offscreenPosition, float _delay)
            {
                yield return new WaitForSeconds(_delay);
                //boost in front of board and go to position

                Vector3 tempPos = _target.transform.position;
                // Only z changes, to the off-board z, over 0.5 seconds, and destruction waits that
                // same 0.5 seconds so its own animation starts when the slide ends.
                tempPos.z = _offscreenPosition.position.z;
                float duration = 0.5f;
                _target.GoToTarget(tempPos, duration, Ease.InOutSine);

                StartCoroutine(DestroyTarget(_target, duration));
            }

            private IEnumerator DestroyTarget(GolfTargetBase _target, float _delay)
            {
                yield return new WaitForSeconds(_delay);
                _target.DestroyTarget();
            }

            public void SendTargetToTee(float _delay)
            {
                StartCoroutine(SendTargetToTeeDoIt(_delay));
            }

            private IEnumerator SendTargetToTeeDoIt(float _delay)
            {
                yield return new WaitForSeconds(_delay);
                GolfTargetBase tempTarget = m_child;
                m_child = null;

                GolfSignal.Instance.EmitSignal<GolfTargetBase>(GolfSignal.kMoveTargetToTee, tempTarget);
            }

            public void TakeThisContainersChild(GolfSpawnContainer _oldContainer, float _delay)
            {
                StartCoroutine(TakeThisContainersChildDoIt(_oldContainer, _delay));
            }

            private IEnumerator TakeThisContainersChildDoIt(GolfSpawnContainer _oldContainer, float _delay)
            {
                yield return new WaitForSeconds(_delay);

                // Ownership moves from the old slot to this one; SetParent with true keeps the
                // world position, and the tween then changes only z to match this slot.
                m_child = _oldContainer.m_child;
                _oldContainer.m_child = null;
                m_child.transform.SetParent(transform, true);

                //set child LP position from myPosition
                Vector3 tempPosition = m_child.transform.position;
                tempPosition.z = transform.position.z;

                m_child.GoToTarget(tempPosition, 0.5f, Ease.InOutSine);
            }
        }
    }
}
