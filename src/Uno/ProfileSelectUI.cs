/*
 * Profile selection screen that builds one cell per existing player profile and a fixed row of
 * five randomly dressed generic cells. The profile cells are paged five at a time:
 * RefreshPlayerAvatarPage shows only the cells on the current page, centres them in their row and
 * selects the first or last one, and the page arrow handlers call it after moving the page index
 * within bounds. Picking a profile marks its cell and makes that profile GameDirector's current
 * player.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Uno
{
	public class ProfileSelectUI : MonoBehaviour
	{
		private const	int NUM_AVATARS_PER_PAGE = 5;

		[SerializeField] 		ProfileSelectCell 	m_ProfileSelectCellPrefab;
		[SerializeField] 		Transform 			m_CreatedAvatarsRowSpawnLocation;
		[SerializeField] 		Transform 			m_GenericAvatarsRowSpawnLocation;
		[SerializeField] 		float 				m_CellWidth;
		
		[SerializeField] 		GameObject			m_PlayerFloorLit;
		[SerializeField]		GameObject 			m_GuestFloorLit;

		[Header("Audio")]
		[SerializeField] 		string 				m_ButtonSelectSound;
		[SerializeField] 		string 				m_ButtonPressSound;
		[SerializeField] 		string 				m_SelectFailSound;

		[SerializeField] 		float 				m_AlreadySelectedPunchScale = 1.4f;

		int 							m_selectingForPlayerIndex;
		List<ProfileSelectCell>			m_PlayerCells;
		
		int 							m_CurrentPlayerAvatarPage;

		public void OnShow(object parameter)
		{
			// Convert.ToInt32 accepts a boxed number or a numeric string as the player index.
			m_selectingForPlayerIndex = System.Convert.ToInt32( parameter );

			// One cell per created profile, paged five at a time.
			m_PlayerCells = new List<ProfileSelectCell>();
			for ( int i = 0; i < PlayerManager.Instance.players.Count; ++i )
			{
				ProfileSelectCell cell = CreateNewCell( m_CreatedAvatarsRowSpawnLocation, Vector3.zero );
				cell.SetupCreated( i );
				m_PlayerCells.Add( cell );
			}
			m_CurrentPlayerAvatarPage = 0;
			
			RefreshPlayerAvatarPage( true );
			Vector3 position = Vector3.zero;
			// The five generic cells run from -2 to +2 cell widths, centred on their row's spawn
			// point.
			position.x = 2f * -m_CellWidth;

			for ( int i = 0; i < NUM_AVATARS_PER_PAGE; ++i)
			{
				ProfileSelectCell cell = CreateNewCell( m_GenericAvatarsRowSpawnLocation, position );
				position.x += m_CellWidth;

				cell.SetupGeneric();
			}
		}

		public void OnClose()
		{
		}
		
		/// <summary>
		/// The menu framework's buttons: the page arrows, and a created profile (its index as the
		/// parameter) picked to play as.
		/// </summary>
		public void OnUIButtonPressed( string buttonType, object parameter )
		{
			if ( buttonType == UnoUIButtonDefinitions.kProfileSelect_PageLeft )
			{
				TryPageLeft();
			}
			else if ( buttonType == UnoUIButtonDefinitions.kProfileSelect_PageRight )
			{
				TryPageRight();
			}
			else if ( buttonType == UnoUIButtonDefinitions.kProfileSelect_CreatedSelected )
			{
				int profileIndex = System.Convert.ToInt32( parameter );
				for ( int i = 0; i < m_PlayerCells.Count; ++i )
				{
					// Cell i belongs to profile i because OnShow creates the cells in player
					// order, so exactly the picked cell shows its mark.
					m_PlayerCells[i].m_SelectedPlayerMark.SetActive( i == profileIndex );
				}
				GameDirector.Instance.player = PlayerManager.Instance.players[profileIndex];
			}
		}

		//--- page left/right

		 void TryPageLeft()
		{
			if ( m_CurrentPlayerAvatarPage > 0 )
			{
				m_CurrentPlayerAvatarPage--;
				RefreshPlayerAvatarPage( false );
			}
		}
		
		void TryPageRight()
		{
			// The last page index is ceil(count / 5) - 1: with 7 profiles it is 1, and with none
			// it is -1, so paging right never moves.
			if ( m_CurrentPlayerAvatarPage < Mathf.CeilToInt( m_PlayerCells.Count / (float)NUM_AVATARS_PER_PAGE ) - 1 )
			{
				m_CurrentPlayerAvatarPage++;
				RefreshPlayerAvatarPage( true );
			}
		}
		
		void RefreshPlayerAvatarPage( bool selectFirst = true)
		{
			int startIndex = m_CurrentPlayerAvatarPage * NUM_AVATARS_PER_PAGE;
			int endIndex = startIndex + NUM_AVATARS_PER_PAGE;
			endIndex = Mathf.Min( endIndex, m_PlayerCells.Count );
			
			Vector3 position = Vector3.zero;
			// Centres the visible cells: with 5 on the page the first sits at -2 widths, and with
			// 2 they sit at -0.5 and +0.5 widths.
			position.x = ((endIndex - startIndex) / 2.0f - 0.5f) * -m_CellWidth;
			
			for (int i = 0; i < m_PlayerCells.Count; ++i)
			{
				ProfileSelectCell cell = m_PlayerCells[i];
				// Every cell is hidden first, so only cells on the current page end up active.
				cell.gameObject.SetActive( false );

				if( i >= startIndex && i < endIndex )
				{
					cell.gameObject.SetActive( true );

					cell.transform.localPosition = position;
					position.x += m_CellWidth;

					// Paging right selects the page's first cell and paging left its last, so
					// selection lands next to the page just left.
					if ((selectFirst && i == startIndex) ||
						(!selectFirst && i == endIndex - 1))
					{
						EventSystem.current.SetSelectedGameObject(cell.gameObject);
					}
				}
			}
		}

		ProfileSelectCell CreateNewCell( Transform parent, Vector3 localPosition )
		{
			ProfileSelectCell cell = Instantiate(m_ProfileSelectCellPrefab, parent);
			cell.transform.localPosition = localPosition;
			// The cell takes the prefab's local scale and rotation under its new parent.
			cell.transform.localScale = m_ProfileSelectCellPrefab.transform.localScale;
			cell.transform.localRotation = m_ProfileSelectCellPrefab.transform.localRotation;
			return cell;
		}
	}
}
