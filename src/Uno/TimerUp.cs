/*
 * Shows a bonus that cycles through m_TimerValues on a repeating timer. Damage stops the cycling
 * and plays a sound. Destruction spawns a TimerUpText that carries the value shown at that moment.
 * The Health handlers are hooked in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

namespace Uno
{
    [RequireComponent(typeof(Health))]
    public class TimerUp : MonoBehaviour
    {
        [SerializeField]
        private TimerUpText m_TimerUpTextPrefab;
        [SerializeField]
        private int[] m_TimerValues;
        [SerializeField]
        private float m_CycleRate;
        [SerializeField]
        private string m_CycleSound;
        [SerializeField]
        private string m_DestroySound;
        private TextMeshPro m_TextMesh;
        private int m_Index;

        private void OnEnable()
        {
            GetComponent<Health>().OnDamaged += OnDamaged;
            GetComponent<Health>().OnDestroyed += OnDestroyed;
        }

        private void OnDisable()
        {
            GetComponent<Health>().OnDamaged -= OnDamaged;
            GetComponent<Health>().OnDestroyed -= OnDestroyed;
        }

        private void OnDamaged(GameObject caller)
        {
            // CancelInvoke stops the repeating CycleValue, which freezes m_Index at the value
            // shown when the object was hit.
            CancelInvoke();
            AudioManager.Instance.PlaySound3D(m_DestroySound, transform);
        }

        private void OnDestroyed(GameObject caller)
        {
            var timerUpText = Instantiate(m_TimerUpTextPrefab, transform.position, Quaternion.Euler(0, 0, 0));
            // The bonus handed over is whatever m_Index points to now, so the value frozen by
            // damage is the one awarded.
            timerUpText.TimerIncrease = m_TimerValues[m_Index];
        }

        private void Start()
        {
            m_TextMesh = GetComponentInChildren<TextMeshPro>();
            // The first CycleValue call runs at time 0 and advances the index straight away, so
            // the first value shown is the one after the random start; with 3 values and a start
            // index of 2, index 0 is shown first.
            m_Index = Random.Range(0, m_TimerValues.Length);
            InvokeRepeating("CycleValue", 0.0f, m_CycleRate);
        }

        private void CycleValue()
        {
            // The modulo wraps the index back to 0 after the last value, so the values repeat in
            // order.
            m_Index = (m_Index + 1) % m_TimerValues.Length;
            m_TextMesh.text = "+" + m_TimerValues[m_Index];
            // Each change punches the scale by 0.5 over one second as a visual cue, and the cycle
            // sound plays at the object's position.
            transform.DOPunchScale(Vector3.one * 0.5f, 1.0f, 10, 1.0f);
            AudioManager.Instance.PlaySound3D(m_CycleSound, transform);
        }
    }
}
