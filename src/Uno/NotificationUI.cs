/*
 * Shows queued notification strings one at a time and signals when none are left.
 * TryShowNotifications copies a player's pending list, clears it and asks ControllerShim.UIManager
 * to show this popup with the copy. OnShow takes the EventSystem selection so submit events reach
 * OnSubmit, and each submit shows and removes the head of the list. Once that list runs out, the
 * shared static list of instant notifications is drained next; when both are empty, OnClose
 * restores the earlier selection and emits NotificationsComplete, which MainMenuUI waits on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

namespace Uno
{
	public class NotificationUI : MonoBehaviour, ISubmitHandler
	{
		[SerializeField] TextMeshProUGUI m_notificationLabel;

		List<string> m_notifications;
		
		GameObject					m_previousSelected;
		bool						m_PreviousReticleEnabled;
		
		static List<string> m_InstantNotifications = new List<string>();

		/// <summary>
		/// Returns true and empties the player's queue when anything is pending, opening the popup
		/// with the copied list.
		/// </summary>
		public static bool TryShowNotifications(GamePlayer player)
		{
			if (player.data.pendingNotifications.Count > 0)
			{
				// The copy is taken before Clear, because the popup removes entries from the list
				// it is given.
				List<string> pendingNotifications = new List<string>(player.data.pendingNotifications);
				player.data.pendingNotifications.Clear();
				return ControllerShim.UIManager.Show("NotificationUI", pendingNotifications);
			}

			return false;
		}
		
		public static void ShowInstantNotification(string i_Notification)
		{
			m_InstantNotifications.Add(i_Notification);
			
			ShowInstantNotifications(null);
		}
		
		public static void ShowInstantNotifications( List< string > i_Notifications )
		{
			if ( i_Notifications != null )
			{
				foreach( var skus in i_Notifications )
				{
					m_InstantNotifications.Add(skus);
				}
			}
		}

		public void OnShow(object parameter = null)
		{
			// A parameter that is not a List<string> becomes null, which sends the first step
			// straight to the instant list or to OnClose.
			m_notifications = parameter as List<string>;
			
			// The previous selection is kept so OnClose can hand focus back.
			m_previousSelected = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
			UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(gameObject);

			ShowNextNotification();
		}

		public void OnClose()
		{
			UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(m_previousSelected);
			
			SignalManager.Instance.EmitSignal("NotificationsComplete");
		}

		private void ShowNextNotification()
		{
			// Given [a, b] with instant list [c], submits show a, then b, then c, and the next
			// submit closes.
			if (m_notifications == null || m_notifications.Count <= 0)
			{
				if (m_InstantNotifications.Count > 0)
				{
					// This refers to the static list itself, so each entry shown from it is
					// removed from the shared queue as well.
					m_notifications = m_InstantNotifications;
				}
				else
				{
					OnClose();
					return;
				}
			}

			m_notificationLabel.text = m_notifications[0];
			m_notifications.RemoveAt(0);
		}

		public void OnSubmit(BaseEventData eventData)
		{
			ShowNextNotification();
		}
	}
}
