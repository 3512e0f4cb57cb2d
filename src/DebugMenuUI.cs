/*
 * Debug menu that edits the player passed to OnShow and keeps a simulated login date. Button
 * presses arrive as string identifiers and are matched in OnUIButtonPressed, and player edits are
 * skipped when no player was given. The login date is static, so it survives between openings of
 * the menu. It is set to the current UTC time only while it still holds its default value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Uno;
using TMPro;

public class DebugMenuUI : MonoBehaviour
{

    #region Instance Data

    [SerializeField]
    TextMeshProUGUI m_addMoneyLabel;
    [SerializeField]
    TextMeshProUGUI m_LoginDate;

    GamePlayer m_player;
    /// <summary>
    /// A default DateTime has a binary form of 0, which OnShow uses to detect the first opening.
    /// </summary>
    static DateTime m_LoginDateTime;

    /// <summary>
    /// RefreshAddMoneyLabel fills this format string with the player's total economy.
    /// </summary>
    const string kAddMoneyText = "Add $100 (current: {0})";

    #endregion

    #region Lifecycle


    public void OnShow(object parameter)
    {
        m_player = parameter as GamePlayer;

        if (m_LoginDateTime.ToBinary() == 0)
        {
            m_LoginDateTime = DateTime.UtcNow;
        }

        // The short date format follows the current culture.
        m_LoginDate.text = m_LoginDateTime.ToShortDateString();

        RefreshAddMoneyLabel();

        SignalManager.Instance.EmitSignal("EndTemporaryCameraFilter");
    }

    #endregion

    protected void OnUIButtonPressed(
        string buttonType,
        object parameter )
    {
        if ( buttonType == "Debug_ClearEpisode0" )
        {
            if ( m_player != null )
            {
                m_player.data.hasCompletedOnboardingAvatarCreation = true;
            }
        }
        else if ( buttonType == "Debug_ClearProfile" )
        {
            Debug.Log("TODO");
        }
        else if ( buttonType == "Debug_ResetAllUnlocks" )
        {
            if ( m_player != null )
            {
                // New empty lists replace the old ones rather than clearing them, so any other
                // holder of the old lists keeps their contents.
                m_player.data.economy = 0;
                m_player.data.m_SpinIndex = 0;
                m_player.data.m_PurchaseCount = 0;
                m_player.data.pendingNotifications = new List<string>();
                m_player.data.m_NewItemNames = new List<string>();
            }
        }
        else if ( buttonType == "Debug_GiveMoney" )
        {
            if ( m_player != null )
            {
                // This adds to totalEconomy rather than data.economy, and the label is redrawn to
                // show the new total.
                m_player.totalEconomy += 100;
                RefreshAddMoneyLabel();
            }
        }
        else if ( buttonType == "Debug_SetLoginDate" )
        {
            // This only clears the shared GameEventUI event data; the stored login date is not
            // changed here.
            GameEventUI.EventData = null;
        }
        else if (buttonType == "Debug_IncLoginDay")
        {
            // The day and month steps only move the stored date and its label. AddMonths clamps
            // the day to the target month's length, so a 31st stepped into a 30-day month lands on
            // the 30th.
            m_LoginDateTime = m_LoginDateTime.AddDays(1);
            m_LoginDate.text = m_LoginDateTime.ToShortDateString();
        }
        else if (buttonType == "Debug_DecLoginDay")
        {
            m_LoginDateTime = m_LoginDateTime.AddDays(-1);
            m_LoginDate.text = m_LoginDateTime.ToShortDateString();
        }
        else if (buttonType == "Debug_IncLoginMonth")
        {
            m_LoginDateTime = m_LoginDateTime.AddMonths(1);
            m_LoginDate.text = m_LoginDateTime.ToShortDateString();
        }
        else if (buttonType == "Debug_DecLoginMonth")
        {
            m_LoginDateTime = m_LoginDateTime.AddMonths(-1);
            m_LoginDate.text = m_LoginDateTime.ToShortDateString();
        }
    }

    #region Implementation

    void RefreshAddMoneyLabel()
    {
        // The label keeps its previous text when there is no player.
        if ( m_player != null )
        {
            m_addMoneyLabel.text = String.Format( kAddMoneyText, m_player.totalEconomy );
        }
    }

    #endregion
}
