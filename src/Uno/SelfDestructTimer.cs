/*
 * After the configured wait, shrinks the object to zero scale over half a second and then destroys
 * it.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace Uno
{
    public class SelfDestructTimer : MonoBehaviour
    {
        [SerializeField]
        private float m_selfDestructTime = 2.0f;

        private void Start()
        {
            StartCoroutine(SelfDestruct());
        }

        private IEnumerator SelfDestruct()
        {
            yield return new WaitForSeconds(m_selfDestructTime);
            // Destroy runs in the tween's completion callback, so the shrink finishes first and
            // the object lives m_selfDestructTime plus 0.5 seconds.
            transform.DOScale(Vector3.zero, 0.5f).OnComplete(() =>
            {
                Destroy(gameObject);
            });
        }
    }
}
