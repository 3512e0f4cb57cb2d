/*
 * Holds one caught fish in a hand slot. AttachFish lays the fish down, and Update pulls it into
 * the slot over about one second before parenting it. GoToLocation tweens the slot. LeaveScene
 * slides the slot offscreen on z, then kills the fish and destroys the slot.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace Uno
{
    public class HandSlotController : MonoBehaviour
    {
        private float m_timer = 0.0f;

        public FishController m_fish = null;

        [SerializeField]
        private Renderer m_renderer;

        public void SetColor(Color _color)
        {
            // Reading material gives this renderer its own material instance, so only this slot
            // changes colour.
            m_renderer.material.SetColor("_Color", _color);
        }

        public void GoToLocation(Vector3 _pos, Vector3 _scale, float _duration)
        {
            // Kills running tweens on this transform so that a new move does not fight an earlier
            // one.
            transform.DOKill();
            transform.DOMove(_pos, _duration, false).SetEase(Ease.OutSine);
            transform.DOScale(_scale,_duration);
        }

        public void AttachFish(FishController _fish)
        {
            m_timer = 0;
            m_fish = _fish;

            //lie the fish down
            m_fish.transform.DORotate(new Vector3(0,90,90),0.3f);
        }

        private void Update()
        {
            if (m_fish != null && m_timer < 1.0f)
            {

                // The lerp amount is the elapsed time, so the fish starts slowly and closes in
                // faster each frame until the snap.
                Vector3 targetPos = Vector3.Lerp(m_fish.transform.position, transform.position, m_timer);
                m_fish.transform.position = targetPos;

                m_timer += Time.deltaTime;

                if (m_timer > 1.0f)
                {
                    // After one second the fish is parented and snapped to the slot centre, so it
                    // follows later slot tweens.
                    m_fish.transform.SetParent(transform);
                    m_fish.transform.localPosition = Vector3.zero;
                }
            }

        }

        public void LeaveScene(float _delay, Transform _offscreen)
        {
            StartCoroutine(LeaveSceneDoIt(_delay, _offscreen));
        }

        private IEnumerator LeaveSceneDoIt(float _delay, Transform _offscreen)
        {
            yield return new WaitForSeconds(_delay);

            Vector3 target = transform.position;
            target.z = _offscreen.position.z;
            transform.DOMove(target, 0.25f, false).OnComplete(() =>
            {
                // A fish must have been attached before this callback runs.
                m_fish.KillFish();
                Destroy(gameObject);
            });
        }
    }
}
