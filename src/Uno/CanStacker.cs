/*
 * Stacks a coloured can model for each "kAddCan" signal. OnAddCan spawns the can at the given
 * world position under the next base slot, tweens it onto that slot's pile and then advances the
 * slot. Slots fill in array order; after the last slot the height offset grows by one can height,
 * so cans build up in layers across all bases.
 */
using UnityEngine;
using DG.Tweening;

namespace Uno
{
    public class CanStacker : MonoBehaviour
    {
        [SerializeField] private Transform[] m_canBase;
        [SerializeField] private GameObject[] m_canBlueprint;
        [SerializeField] private float m_canHeight = 2.17f;
        [SerializeField] private Vector3 m_startScale = new Vector3(2f, 2f, 2f);

        /// <summary>
        /// Index of the base the next can goes to; it wraps to 0 after the last base.
        /// </summary>
        private int m_nextSlot;
        private float m_height;

        private void Awake()
        {
            m_height = 0f;
            FishSignal.Instance.SubscribeToSignal<Vector3, int>("kAddCan", OnAddCan);
        }

        private void OnDestroy()
        {
            FishSignal.Instance.UnsubscribeToSignal<Vector3, int>("kAddCan", OnAddCan);
        }

        /// <summary>
        /// _color indexes m_canBlueprint directly, so it must lie within that array's range;
        /// FishController sends its colour enum value here.
        /// </summary>
        private void OnAddCan(Vector3 _wsPos, int _color)
        {
            GameObject newCan = Instantiate(m_canBlueprint[_color], m_canBase[m_nextSlot]);
            newCan.transform.position = _wsPos;
            newCan.transform.localScale = Vector3.zero;

            // what is the position?
            Vector3 destPos = m_canBase[m_nextSlot].position;
            // Each full round of bases lifts later cans one layer. For example, with 3 bases and a
            // can height of 2.17, the fourth can lands on base 0 at 2.17 above it.
            destPos.y += m_height;
            float x = Random.Range(-0.05f, 0.05f);
            destPos.x += x;

            Sequence s = DOTween.Sequence();
            // The pop-in to the start scale runs from 0 to 0.25 s. The move and the shrink to unit
            // scale both run from 0.5 s to 1.5 s, and the stack sound fires at 1.25 s, before the
            // move ends.
            s.Insert(0f, newCan.transform.DOScale(m_startScale, 0.25f).SetEase(Ease.OutBack));
            s.Insert(0.5f, newCan.transform.DOMove(destPos, 1f).SetEase(Ease.InOutBack));
            s.Insert(0.5f, newCan.transform.DOScale(Vector3.one, 1f));
            s.InsertCallback(1.25f, PlayCanStack);
            s.Play();

            m_nextSlot++;
            if (m_nextSlot >= m_canBase.Length)
            {
                m_nextSlot = 0;
                m_height += m_canHeight;
            }
        }

        private void PlayCanStack()
        {
            AudioManager.Instance.PlaySound3DOneShot("SE_canStack", this.transform);
        }
    }
}
