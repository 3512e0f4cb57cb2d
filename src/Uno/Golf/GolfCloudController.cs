/*
 * Sets up one spawned cloud: it moves in a straight line at constant speed between two local
 * points and destroys itself when it arrives. Each stamp sprite in it gets its own random scale,
 * stretch, offset and target opacity, so no two clouds look the same.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Uno.Golf
{
    public class GolfCloudController : MonoBehaviour
    {
        [SerializeField]
        List<GameObject> m_stampClouds = new List<GameObject>();
        [SerializeField]
        float m_minStampScale= 1.5f;
        [SerializeField]
        float m_maxStampScale = 3.0f;

        public void SetupCloud(Vector3 _startPos, Vector3 _end, float _time)
        {

            // position
            transform.localPosition = _startPos;
            // The linear ease keeps the speed constant, and KillCloud removes the cloud when the
            // move finishes.
            transform.DOLocalMove(_end,_time).SetEase(Ease.Linear).OnComplete(KillCloud);
            // white, random stamp
            Color baseColor = new Color(255f, 255f, 255f, 0.0f);
            for (int i = 0; i < m_stampClouds.Count; ++i)
            {
                // Each stamp fades in over 2 s to an opacity between 0.25 and 0.65.
                Color newBase = new Color(1.0f, 1.0f, 1.0f, Random.Range(0.25f, 0.65f));

                // scale
                float scale = UnityEngine.Random.Range(m_minStampScale, m_maxStampScale);
                Renderer rend = m_stampClouds[i].GetComponent<Renderer>();
                rend.material.SetFloat("_SpriteScale", scale);

                float stretch = Random.Range(1.25f, 3.0f);
                rend.material.SetFloat("_HorzStretch", stretch);
                rend.material.color = baseColor;
                rend.material.DOColor(newBase, 2.0f);

                // Stamps are spread up to ±2 along x and ±0.5 along y and z around the cloud's
                // center.
                Vector3 pos = new Vector3(CloudP(2.0f), CloudP(0.5f), CloudP(0.5f));
                m_stampClouds[i].transform.localPosition = pos;
            }
        }

        float CloudP(float _range)
        {
            return Random.Range(-_range, _range);
        }

        void KillCloud()
        {
            Destroy(gameObject);
        }

    }
}
