/*
 * Fades the scene in shortly after it starts: Start runs a coroutine that waits 0.1 s and then
 * emits FadeIn.
 */
using System.Collections;
using System.Collections.Generic;
using Uno;
using UnityEngine;

namespace CustomLorvavioScript
{
    public class ManualGameHandler : MonoBehaviour
    {
        private static ManualGameHandler instance;

        public static ManualGameHandler Instance { get { return instance; } }

        private void Start()
        {
            StartCoroutine(ShowScreen());
        }

        IEnumerator ShowScreen()
        {
            yield return new WaitForSeconds(0.1f);
            SignalManager.Instance.EmitSignal("FadeIn");
        }
    }
}
