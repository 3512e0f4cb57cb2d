/*
 * Plays a "time's up" animation when the TimerUp signal arrives. Awake subscribes and caches the
 * Animator, Start hides both text objects, and StartTimesUp shows them and fires the TimeIsUp
 * trigger. TimesUpSound plays the matching sound through AudioManager.
 */
using Uno;
using UnityEngine;



namespace CustomLorvavioScript
{
    public class TimesUpHelper : MonoBehaviour
    {
        private Animator anim;

        public GameObject timeGO;
        public GameObject upGO;
        
        void Start()
        {
            timeGO.SetActive(false);
            upGO.SetActive(false);
        }

        void Awake()
        {
            // The subscription is made in Awake and the Animator is cached there, before Start
            // hides the objects.
            SignalManager.Instance.SubscribeToSignal("TimerUp", StartTimesUp);
            anim = GetComponent<Animator>();
        }

        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("TimerUp", StartTimesUp);
        }

        public void TimesUpSound()
        {
            // Plays the sound through the AudioManager singleton.
            AudioManager.Instance.PlaySound("MiniGames_TimesUp!", 1);
        }

        [ContextMenu("StartTimesUp")]
        void StartTimesUp()
        {
            timeGO.SetActive(true);
            upGO.SetActive(true);
            anim.SetTrigger("TimeIsUp");
        }

        public void DoneAnim()
        {
        }
    }
}
