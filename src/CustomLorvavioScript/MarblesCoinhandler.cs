/*
 * Shows the coin count of the PlayerController found in this object's parents. On enable, after
 * waitingTime, it fades the count text and coin image in from transparent to their original colors
 * over timeShowUI; Update rewrites the text only when the count changes.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace CustomLorvavioScript
{
    public class MarblesCoinhandler : MonoBehaviour
    {
        public TextMeshProUGUI textContainer;

        public Image imageCoin;

        public float waitingTime = 3f;
        public float timeShowUI;

        private PlayerController playerController;

        /// <summary>
        /// Starts at -1, so the first frame with a count of zero or more writes the text.
        /// </summary>
        private int previousCoins = -1;

        Coroutine initializationCoroutine;

        void Awake()
        {
            playerController = GetComponentInParent<PlayerController>();
        }

        void OnEnable()
        {
            // The handle is kept so OnDisable can stop the fade if the object is disabled during
            // the wait.
            initializationCoroutine = StartCoroutine(Initialize());
        }

        private void OnDisable()
        {
            StopCoroutine(initializationCoroutine);
        }

        IEnumerator Initialize()
        {
            //have to give it time, otherwise this whole thing will override the coin from other carts
            yield return new WaitForSeconds(waitingTime);

            // Each color's alpha is set to zero, then tweened back to its original color, which
            // fades the UI in without changing its hue.
            Color originalOne = textContainer.color;
            Color desiredColorOne = originalOne;

            Color originalTwo = imageCoin.color;
            Color desiredColorTwo = originalTwo;

            desiredColorOne.a = 0.0f;
            desiredColorTwo.a = 0.0f;

            textContainer.color = desiredColorOne;
            textContainer.DOColor(originalOne, timeShowUI);

            imageCoin.color = desiredColorTwo;
            imageCoin.DOColor(originalTwo, timeShowUI);
        }

        void Update()
        {
            // Without a PlayerController in the parents, the display is never updated.
            if (playerController == null)
            {
                return;
            }

            int currentCoins = playerController.m_Coins;

            if (currentCoins != previousCoins)
            {
                textContainer.text = currentCoins.ToString();
            }

            previousCoins = currentCoins;
        }
    }
}
