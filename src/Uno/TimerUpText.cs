/*
 * Floating "+N" text for a timer bonus. On start it stops the timer, rises by an offset, waits,
 * then moves to the Timer's position; it then adds its value as time, restarts the timer, plays a
 * sound and destroys itself. Setting TimerIncrease refreshes the text.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace Uno {
    [RequireComponent(typeof(TextMeshPro))]
	public class TimerUpText : MonoBehaviour {
        [Header("Movement")]
        [SerializeField] Vector3 m_Offset;
        [SerializeField] float m_RiseTime;
        [SerializeField] float m_WaitTime;
        [SerializeField] float m_AbsorbTime;

        [SerializeField] string m_TimerUpSound;

        int _TimerIncrease;

        TextMeshPro m_TextMesh;

        public int TimerIncrease {
            get { return _TimerIncrease; }
            // Setting the value rewrites the text at once, e.g. 5 shows "+5"; this relies on Awake
            // having cached the TextMeshPro first.
            set { _TimerIncrease = value; UpdateTextMesh(); }
        }

        void Awake() {
            m_TextMesh = GetComponent<TextMeshPro>();
        }

        System.Collections.IEnumerator Start() {
            Timer timer = Timer.Instance;

            SignalManager.Instance.EmitSignal("StopTimer");

            // Rise up, then absorb into the main Timer.
            yield return transform.DOMove(transform.position + m_Offset, m_RiseTime).WaitForCompletion();
            yield return new WaitForSeconds(m_WaitTime);
            // The target is the Timer's position when this tween is created, so a Timer that moves
            // during the absorb is not followed.
            yield return transform.DOMove(timer.transform.position, m_AbsorbTime).WaitForCompletion();

            // The integer bonus is sent as a float payload to match the AddTime signal type.
            SignalManager.Instance.EmitSignal<float>("AddTime", TimerIncrease);
            SignalManager.Instance.EmitSignal("StartTimer");

            AudioManager.Instance.PlaySound3D(m_TimerUpSound, transform, 1f);
            Destroy(gameObject);
        }

        void UpdateTextMesh() {
            string text = "+" + TimerIncrease;
            m_TextMesh.text = text;
        }
	}
}
