/*
 * Runs the free-play results sequence: players are sorted with PlayerScoreComparer, one avatar per
 * player is spawned at the matching spawn point, the spawn points' animators play an entry in
 * turn, and each avatar plays a celebration chosen by its sorted position. After the sequence, or
 * as soon as the trigger button is pressed, the "GameOver" signal is emitted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Uno
{
    public class FreePlayResultsControl : MonoBehaviour
    {
        #region Member Variables
        [SerializeField]
        private Transform[] m_AvatarSpawnPoints = null;
        [SerializeField]
        private GameObject m_AvatarPrefab = null;

        [SerializeField] private LeaderboardCell[] m_LeaderboardCells = null;
        [SerializeField] private Color m_ActivePlayerTextColor = new Color();
        [SerializeField] private Color m_DefaultPlayerTextColor = new Color();

        private List<GameObject> m_AvatarInstances = null;
        #endregion

        private void Awake()
        {
            SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
        }

        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
        }

        private IEnumerator Start()
        {
            // Waits one frame before reading the session's players.
            yield return null;

            var gamePlayers = new List<GamePlayer>(GameDirector.Instance.session.players);
            gamePlayers.Sort(new PlayerScoreComparer());
            SignalManager.Instance.EmitSignal("MultiPlayerGameCompleted", gamePlayers.Count);

            m_AvatarInstances = new List<GameObject>(gamePlayers.Count);
            // Spawns as many avatars as the smaller of spawn points and players; with four points
            // and three players, points 0 to 2 are used and the fourth stays empty.
            for (int i = 0; i < m_AvatarSpawnPoints.Length; i++)
            {
                if (i < gamePlayers.Count)
                {
                    SpawnAvatar(gamePlayers[i], m_AvatarSpawnPoints[i]);
                }
            }
            yield return new WaitForSeconds(2f);
            for (int i = 0; i < m_AvatarInstances.Count; i++)
            {
                // The Enter trigger is set on the spawn point's Animator, since each avatar is
                // parented to its spawn point; the 0.5-second stagger applies only where an
                // Animator exists.
                var animator = m_AvatarInstances[i].transform.parent.GetComponent<Animator>();
                if (animator)
                {
                    animator.SetTrigger("Enter");
                    yield return new WaitForSeconds(0.5f);
                }
            }
            yield return new WaitForSeconds(1f);
            // Entries are matched to sorted position, one per avatar up to five.
            var celebration = new string[] { "Celebrate3Star", "Celebrate2Star", "Celebrate1Star" , "Fail", "Fail" };
            for (int i = 0; i < m_AvatarInstances.Count; i++)
            {
                m_AvatarInstances[i].GetComponent<CharacterController>().PlayAnimation(celebration[i]);
            }
            AudioManager.Instance.PlaySoundChannel("AU_Cheer", AudioManager.eChannel.AUDIENCE, AudioManager.ePriority.LOW);
            // All these waits use scaled time, so the fixed 13 seconds plus the staggers stretch
            // if the time scale is reduced.
            yield return new WaitForSeconds(10f);
            SignalManager.Instance.EmitSignal("GameOver");
        }

        private void OnInputEvent(InputEvent inputEvent)
        {
            // Pressing the trigger emits "GameOver" at any point of the sequence without waiting
            // for it to finish.
            if (inputEvent.id == InputEvent.eID.BUTTON_TRIGGER && inputEvent.control.cast<TriggerButton>().state == Button.eState.PRESSED)
            {
                SignalManager.Instance.EmitSignal("GameOver");
            }
        }

        private void SpawnAvatar(GamePlayer player, Transform spawnLocation)
        {
            GameObject go = GameObject.Instantiate(m_AvatarPrefab, spawnLocation);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            var controller = go.GetComponent<CharacterControllerGaze>();

            // Players without data skip the customization step and keep whatever the prefab sets
            // up.
            if (player.data != null)
            {
                AvatarCustomizeController avatarCustomizations = go.GetComponent<AvatarCustomizeController>();
                avatarCustomizations.m_loadOnStart = AvatarCustomizeController.LoadOnStartType.None;
                avatarCustomizations.SetAvatarToGamePlayerItems(player);
            }

            m_AvatarInstances.Add(go);
        }
    }
}
