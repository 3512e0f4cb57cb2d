using UnityEngine;

namespace WellFired
{
    [USequencerFriendlyName("Give Episode Rewards Event")]
    [USequencerEvent("Uno/Give Episode Rewards Event")]
    [USequencerEventHideDuration]
    public class USGiveEpisodeRewardsEvent : USEventBase
    {
        [SerializeField]
        private float m_RewardUIScale = 2.5f;

        [SerializeField]
        private bool m_DisplayDebugMessage = false;

        public override void FireEvent()
        {
            if (Sequence.IsPlaying == false)
                return;

            var player = Uno.GameDirector.Instance.player;

            Uno.RewardPopUpUI.Scale = m_RewardUIScale;
            Uno.RewardPopUpUI.DialogType = Uno.RewardPopUpUI.eDialogType.ResultScreen;

            #if !UNO_RELEASE
            Debug.Log("<color=#62C235>Givin Episode Rewards</color>");
            #endif
            Uno.SignalManager.Instance.SubscribeToSignal("RewardPopUpsComplete", OnRewardNotificationComplete);
            Sequence.Pause();
            Uno.SignalManager.Instance.EmitSignal("GiveEpisodeRewards", player);

            if(m_DisplayDebugMessage == true)
            {
                Uno.EconomyReward giveCreditReward = new Uno.EconomyReward() { Amount = 0 };
                giveCreditReward.GiveToPlayer(player, true);
            }
        }

        void OnRewardNotificationComplete()
        {
            Sequence.Play();

            // restore properties changed by this event
            Uno.RewardPopUpUI.DialogType = Uno.RewardPopUpUI.eDialogType.Default;

            Uno.SignalManager.Instance.UnsubscribeToSignal("RewardPopUpsComplete", OnRewardNotificationComplete);
        }

        public override void ProcessEvent(float deltaTime)
        {
            
        }
    }
}
