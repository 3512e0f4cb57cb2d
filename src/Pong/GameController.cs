using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Uno;

namespace Pong
{
    public class GameController : MonoBehaviour
    {
        [SerializeField] private Pong_Player_Controls player_movement;
        [SerializeField] private Pong_AI AiLeft, AiTop, AiRight;
        [SerializeField] private GameObject DeathTrigger1, DeathTrigger2, DeathTrigger3, DeathTrigger4;
        [SerializeField] private GameObject DeathTriggerReplacement;
        [SerializeField] private Rigidbody PongBallSE, PongBallSW;
        [SerializeField] private Transform PongBallSpawn;
        [SerializeField] private GameObject CopterSphere, CenterSphere;
        [SerializeField] private GameObject PipeBall;

        //Sound Effects
        [SerializeField] private AudioManager.ePriority SoundPriority;
        [SerializeField] private string SoundGroup;
        [SerializeField] private float Importance = 100;
        [SerializeField] private float WaitTimeVO;

        //Tutorial Steps
        [SerializeField] private GameObject ThumbstickDown;
        [SerializeField] private GameObject ThumbstickLeftandRight;
        [SerializeField] private GameObject TriggerHold;
        [SerializeField] private GameObject BallSpawnVFX;
        [SerializeField] private string m_assetBundle;
        [SerializeField] private Baqball_Manifest m_Manifest;

        /// <summary>
        /// Subscribing here, not in Awake, means a StartGame signal sent before this Start runs is
        /// missed.
        /// </summary>
        private IEnumerator Start()
        {
            SignalManager.Instance.SubscribeToSignal("StartGame", StartFlow);
            SignalManager.Instance.SubscribeToSignal("GameOver", EndGame);

            yield return null;
        }

        void StartFlow()
        {
            Pong_Player_Controls.BallPalooza = m_Manifest.ballpalooza;
            player_movement.enabled = true;
            ThumbstickLeftandRight.SetActive(true);
            TriggerHold.SetActive(true);
            BallSpawnVFX.SetActive(true);
            StartCoroutine(StartGame());
        }

        IEnumerator StartGame()
        {
            // The thumbstick-down prompt follows the other prompts after three seconds.
            yield return new WaitForSeconds(3f);
            ThumbstickDown.SetActive(true);
        }

        /// <summary>
        /// Stops player input, removes the death triggers so no further loss can fire, and clears
        /// the static letter count so a new round starts fresh.
        /// </summary>
        public void EndGame()
        {
            player_movement.enabled = false;

            Destroy(DeathTrigger1);
            Destroy(DeathTrigger2);
            Destroy(DeathTrigger3);
            Destroy(DeathTrigger4);

            // This static outlives this object, so it must be reset before the next game.
            Score_Multiplier.AllLettersHit = 0;

            SignalManager.Instance.EmitSignal("ExitGame");
        }
        
        void OnDestroy()
        {
            // Reset only with the scene: the death triggers destroyed at the end still run this frame.
            Pong_Player_Controls.BallPalooza = false;
            SignalManager.Instance.UnsubscribeToSignal("StartGame", StartFlow);
            SignalManager.Instance.UnsubscribeToSignal("GameOver", EndGame);
        }
    }
}
