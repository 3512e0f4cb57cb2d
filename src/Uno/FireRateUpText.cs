/*
 * Runs once as a coroutine when spawned: the text rises by m_offset over m_riseTime, holds for
 * m_waitTime, plays the power-up sound, then destroys its own GameObject.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using DG.Tweening;

namespace Uno
{
    [RequireComponent(typeof(TextMeshPro))]
    public class FireRateUpText : MonoBehaviour
    {
        [SerializeField] private Vector3 m_offset;
        [SerializeField] private float m_riseTime;
        [SerializeField] private float m_waitTime;
        [SerializeField] private float m_absorbTime;
        [SerializeField] private string m_powerUpSound;
        private TextMeshPro m_TextMesh;

        private void Awake()
        {
            m_TextMesh = GetComponent<TextMeshPro>();
        }

        private IEnumerator Start()
        {
            // WaitForCompletion makes the coroutine pause until the DOTween move finishes, so the
            // hold time starts only after the rise ends.
            yield return transform.DOMove(transform.position + m_offset, m_riseTime).WaitForCompletion();
            yield return new WaitForSeconds(m_waitTime);
            AudioManager.Instance.PlaySound(m_powerUpSound);
            Destroy(gameObject);
        }
    }
}
