/*
 * Runs the daily reward popup. It is opened by name through the UI manager, and OnShow then stores
 * the player and the image loader in static properties and starts a timed coroutine. The coroutine
 * picks today's slot by wrapping the streak count over the configured slots and fills every slot's
 * button from the DailyRewards component. It then emits the grant signal unless the window is
 * show-only, waits, optionally shows a birthday message, and closes. OnClose is reached at the end
 * of the coroutine or through the ClearRewardPopUps signal; it unsubscribes, announces completion
 * and clears the static state.
 */
using System;
using System.Collections;
using UnityEngine;
using Uno;

using TMPro;

using Data = DailyRewardUI.Data;

public class DailyRewardUI : MonoBehaviour
{
	#region Statics

	public static bool IsShowOnly { get; set; }
	public static int StreakCount { get; set; }
	public static TimeSpan TimeSinceCreation { get; set; }
	public static bool ShowBirthdayUI { get; set; }

	public static GamePlayer Player { get; private set; }
	public static UICellImageLoader CellImageLoader { get; private set; }

	/// <summary>
	/// Opens the daily reward popup for the player; true when it is shown.
	/// </summary>
	public static bool ShowNotification(GamePlayer i_Player)
	{
		return ControllerShim.UIManager.Show("DailyRewardUI", i_Player);
    }

    #endregion

    #region Instance Data

    [SerializeField]
	TextMeshProUGUI m_MessageTextLabel;
	[SerializeField]
	ParticleSystem m_SelectionVFX;
	[SerializeField]
	float m_DailyRewardDuration;
	[SerializeField]
	string m_BirthdayUIText;

    [Serializable]
    public class Data
    {
		[SerializeField]
		string _RewardMessage;
		[SerializeField]
		DailyRewardButton _DailyRewardButton;

		public string RewardText { get {return _RewardMessage; } }
		public DailyRewardButton DailyRewardButton { get{return _DailyRewardButton; } }

    }

	[SerializeField]
	Data[] m_Dailyrewards;


    #endregion

    #region Lifecycle

	public void OnShow(object parameter = null)
    {  
		Player = parameter as GamePlayer;
		CellImageLoader = GetComponent<UICellImageLoader>();
		// The loader is sized to the number of slots. Each item slot passes its own slot index as
		// its loader index.
		CellImageLoader.Initialize(m_Dailyrewards.Length);

        SignalManager.Instance.SubscribeToSignal("ClearRewardPopUps", OnClearRewardPopUps);
        StartCoroutine(Sequence());
    }

    #endregion

    private void OnClearRewardPopUps()
    {
        // The sequence is stopped first so that its own OnClose call cannot run after this one.
        StopAllCoroutines();
        OnClose();
    }

    private void PopulateDailyRewards(int i_DailyRewardIndex)
	{
		GlobalRewardMaster rewardMaster = GlobalRewardMaster.Current;
		DailyRewards dailyRewards = rewardMaster != null ? rewardMaster.GetComponent<DailyRewards>() : null;

		if (dailyRewards == null)
		{
			Debug.LogError("DailyRewardUI.PopulateDailyRewards - Cannot find DailyRewards on GlobalRewardMaster.");
			return;
		}

		for (int i = 0; i < m_Dailyrewards.Length; i++)
		{
			Data dailyReward = m_Dailyrewards[i];
			// Slots up to and including today count as earned; later slots appear locked.
			bool isEarned = i <= i_DailyRewardIndex;

			// Only today's slot gets the selection effect and the Selected animator trigger.
			if (i == i_DailyRewardIndex)
			{
				m_SelectionVFX.transform.position = dailyReward.DailyRewardButton.transform.position;
				Animator animator = dailyReward.DailyRewardButton.GetComponent<Animator>();

				if (animator)
				{
					animator.SetTrigger("Selected");
				}
			}

			// If the query returns null, that slot's button is left as it was.
			Reward reward = dailyRewards.QueryReward(Player, i);
			if (reward != null)
			{
				if (reward is EconomyReward)
				{
					EconomyReward economyReward = reward as EconomyReward;
					dailyReward.DailyRewardButton.SetGoldReward(economyReward.Amount, isEarned);
				}
                else if (reward is ItemReward)
                {
                    ItemReward itemReward = reward as ItemReward;

                    dailyReward.DailyRewardButton.SetItemReward(itemReward.Item, i, isEarned);                    
                }
                else
				{
					Debug.LogError("DailyRewardUI.PopulateDailyRewards - Reward Type not implemented.");
				}
			}
		}
	}

    private IEnumerator Sequence()
    {
        if (m_Dailyrewards == null || m_Dailyrewards.Length == 0)
        {
            //Window has not been setup correctly
            Debug.LogErrorFormat(gameObject, "DailyRewardUI.Sequence '{0}' - Daily Rewards have NOT been specified.", gameObject.name);
            OnClose();
            yield break;
        }

        //Set Reward message
        int streakCount = DailyRewardUI.StreakCount % m_Dailyrewards.Length;
        m_MessageTextLabel.text = m_Dailyrewards[streakCount].RewardText;

        //Populate Daily Reward cells
        PopulateDailyRewards(streakCount);

        if (!IsShowOnly)
        {
            // In show-only mode the strip is displayed and this signal is not emitted.
            SignalManager.Instance.EmitSignal<GamePlayer>("GiveDailyReward", Player);
        }

        yield return new WaitForSeconds(m_DailyRewardDuration);

        if (ShowBirthdayUI)
        {
            // The flag is cleared before the message is shown, so the birthday text appears once
            // each time the flag is set.
            ShowBirthdayUI = false;
            m_MessageTextLabel.text = string.Format(m_BirthdayUIText);
            yield return new WaitForSeconds(m_DailyRewardDuration);
        }

        OnClose();
    }

    public void OnClose()
    {
        SignalManager.Instance.UnsubscribeToSignal("ClearRewardPopUps", OnClearRewardPopUps);
        SignalManager.Instance.EmitSignal<GamePlayer>("DailyRewardComplete", Player);
        // The loader is released while it is still referenced, before both static properties are
        // cleared.
        CellImageLoader.OnClose();
        CellImageLoader = null;
        Player = null;
    }

	public void PlaySound(string i_AudioEventID)
	{
	}
}
