/*
 * One avatar slot on the profile selection screen, set up as a saved profile, a randomly dressed
 * generic avatar, or a create-new slot that only shows its label. The avatar comes from
 * CreateAvatar, which builds it under the spawn location at local zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

namespace Uno
{
	public class ProfileSelectCell : MonoBehaviour
	{
		public GameObject 				m_SelectedPlayerMark;

		[SerializeField] TextMeshProUGUI			m_PlayerNameLabel;
		[SerializeField] AvatarCustomizeController	m_AvatarPrefab;
		[SerializeField] Transform 					m_AvatarSpawnLocation;
		[SerializeField] TextMeshProUGUI			m_NewAvatarLabel;

		public AvatarCustomizeController 			AvatarInstance { get; private set; }

		public void SetupCreated( int profileIndex )
		{
			CreateAvatar();
			// The profile index picks both the saved avatar items and the player whose name is
			// shown.
			AvatarInstance.SetAvatarToSavedItems(AvatarCustomizeController.LoadOnStartType.PlayerProfileIndex, profileIndex);
			m_PlayerNameLabel.text = PlayerManager.Instance.players[profileIndex].data.name;
		}
		
		public void SetupGeneric()
		{
			CreateAvatar();
			AvatarInstance.SetAvatarToRandomItems();
			m_PlayerNameLabel.text = "";
			m_SelectedPlayerMark.SetActive( false );
		}

		public void SetupCreateNew()
		{
			m_NewAvatarLabel.gameObject.SetActive(true);
			return;
		}

		void CreateAvatar()
		{
			// The avatar is instantiated once per cell, and later setup calls restyle that same
			// instance.
			if (AvatarInstance == null)
			{
				AvatarInstance = Instantiate(m_AvatarPrefab, m_AvatarSpawnLocation);
				AvatarInstance.transform.localPosition = Vector3.zero;
			}
		}

	}
}
