/*
 * Turns this object every frame to face objective, then adds a fixed Euler offset. Under a
 * MarbleMovement it waits for that player's glasses to connect and makes their pose root the
 * objective, restarting the wait when that player disconnects.
 */
using System.Collections;
using Uno;
using UnityEngine;
using TiltFive;

namespace CustomLorvavioScript
{
    public class LookAtTransform : MonoBehaviour
    {
        public Transform objective;
        public bool useObjectiveTransformUp;
        public Vector3 offset = Vector3.zero;
        Vector3 tempValue;

        Coroutine followPlayerCoroutine;
        /// <summary>
        /// Set by FollowPlayer itself, so handlers know whether a wait is already in progress.
        /// </summary>
        bool followPlayerCoroutineRunning = false;

        PlayerIndex playerIndex;

        void OnEnable()
        {
            var mm = GetComponentInParent<MarbleMovement>();
            // Without a MarbleMovement parent nothing is started or subscribed, and objective
            // stays as assigned.
            if (mm == null)
            {
                return;
            }
            playerIndex = mm.playerIndex;
            followPlayerCoroutine = StartCoroutine(FollowPlayer(playerIndex));
            SignalManager.Instance.SubscribeToSignal<T5_DisconnectionEvent>("T5PlayerDisconnected", OnT5PlayerDisconnected);
        }
        void OnDisable()
        {
            if (followPlayerCoroutineRunning == true)
            {
                StopCoroutine(followPlayerCoroutine);
            }
            SignalManager.Instance.UnsubscribeToSignal<T5_DisconnectionEvent>("T5PlayerDisconnected", OnT5PlayerDisconnected);
        }

        void Update()
        {
            if (objective != null)
            {
                if (useObjectiveTransformUp == true)
                {
                    // Up hint averages world up and the objective's up; objective up (1,0,0) gives
                    // (0.5,0.5,0).
                    transform.LookAt(objective, (Vector3.up + objective.up) * 0.5f);
                }
                else
                {
                    transform.LookAt(objective);
                }
                // Added after LookAt every frame because LookAt resets rotation; angles (10,90,0)
                // plus offset (0,180,0) give (10,270,0).
                if (offset != Vector3.zero)
                {
                    tempValue = transform.localEulerAngles;
                    tempValue += offset;
                    transform.localEulerAngles = tempValue;
                }
            }
        }

        void OnT5PlayerDisconnected(T5_DisconnectionEvent obj)
        {
            if (obj.playerIndex != playerIndex)
            {
                return;
            }
            if (followPlayerCoroutineRunning == false)
            {
                followPlayerCoroutine = StartCoroutine(FollowPlayer(playerIndex));
            }
        }

        IEnumerator FollowPlayer(PlayerIndex playerIndex)
        {
            followPlayerCoroutineRunning = true;
            yield return new Player.WaitUntilPlayerConnected(playerIndex);
            objective = Glasses.GetPoseRoot(playerIndex).transform;
            followPlayerCoroutineRunning = false;
        }
    }
}
