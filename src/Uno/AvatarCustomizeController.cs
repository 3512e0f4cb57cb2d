/*
 * Holds the avatar's look as plain properties (colours, textures, styles and expressions) and
 * pushes them to the renderers through the shader controller when UpdateCharacterCustomization
 * runs. Item entries only set these properties, so callers must call that method afterwards.
 * Accessories are spawned per type at attach points, and the copies and controllers arrays,
 * indexed by type, are the state that AddAccessory, DestroyAccessory and the forced-alternate
 * logic keep in step. Start waits one frame, caches materials, loads the chosen look and starts
 * blinking, and only then lets Update run.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

namespace Uno
{
	public class AvatarCustomizeController : MonoBehaviour
	{

		
		/// <summary>
		/// Chooses the source that SetAvatarToSavedItems reads. MultiplayerIndex and
		/// PlayerSessionIndex both read the session's player list.
		/// </summary>
		public enum LoadOnStartType
		{
			None = 0,
			GameDirectorPlayer = 1,
			Random = 2,
			PlayerProfileIndex = 3,
			MultiplayerIndex = 4,
            PlayerSessionIndex = 5
        }

        // Avatar Customize Controller
        [SerializeField]
        private bool m_debug;

		[SerializeField]
		public LoadOnStartType m_loadOnStart = LoadOnStartType.GameDirectorPlayer;
		[Tooltip("If m_loadOnStart is PlayerProfileIndex or MultiplayerIndex, this is what index from those lists to load.")]
		[SerializeField]
		public int m_avatarIndexToLoad;

		[SerializeField]
		private Transform m_sleeveless;
		[SerializeField]
		private Transform m_shortSleeves;
		[SerializeField]
		private Transform m_longSleeves;
		[SerializeField]
		private Transform m_shirt;
		[SerializeField]
		private Transform m_dress;
		[SerializeField]
		private Texture2D m_manFace;
		[SerializeField]
		private Texture2D m_womanFace;

        [Header("Accessories Attach Points")]
		[SerializeField]
		private CustomizeUtils.eAccessoryType m_typeList;
		/// <summary>
		/// One attach point per accessory type, indexed by the type's int value; kLast is the
		/// count, so each array here has one slot per type.
		/// </summary>
		[SerializeField]
		private Transform[] m_accessoryAP = new Transform[(int)CustomizeUtils.eAccessoryType.kLast];
		/// <summary>
		/// The spawned accessory in each slot, or null. AddAccessory records only objects that
		/// carry an AccessoriesCustomizeController.
		/// </summary>
		private GameObject[] m_accessoryCopies = new GameObject[(int)CustomizeUtils.eAccessoryType.kLast];
		/// <summary>
		/// The same slot's controller, cached so colour calls skip GetComponent; it is set and
		/// cleared together with the copy.
		/// </summary>
		private AccessoriesCustomizeController[] m_accessoryControllers = new AccessoriesCustomizeController[(int)CustomizeUtils.eAccessoryType.kLast];

		[SerializeField]
		private AvatarShaderController m_shaderCtrl = new AvatarShaderController();



		/// <summary>
		/// Set at the end of Start, so Update does nothing until the one-frame wait and the first
		/// load have run.
		/// </summary>
		private bool m_Initialized = false;


		// Avatar Data -----------------
		public string AvatarName { get; set;  }

		public Texture2D ShirtTexture { get; set; }

		public Texture2D PantsTexture { get; set; }

		public Color SkinColor { get; set; }
		public Color ShirtColor { get; set; }
		public Color PantsColor { get; set; }
		public Color LogoColor { get; set; }
		public Color PantsLogoColor { get; set; }

		public CustomizeUtils.eArms ArmStyle {get;set;}
		public CustomizeUtils.eTop TopStyle { get; set; }
		public CustomizeUtils.eEyeExpressions LeftEyeExpression { get; set; }
		public CustomizeUtils.eEyeExpressions RightEyeExpression { get; set; }
		public CustomizeUtils.eMouthExpressions MouthExpression { get; set; }
		public CustomizeUtils.eFaceStyle FaceStyle { get; set; }

		private IEnumerator Start()
		{
			// Wait a frame before applying the saved avatar settings
			yield return null;

			// Runs before the first load so the material lists used by the colour setters are
			// ready.
			m_shaderCtrl.CacheShaders();

			SetAvatarToSavedItems(m_loadOnStart, m_avatarIndexToLoad);
			// Blinking runs as two coroutines that start each other in turn until OnDestroy stops
			// them.
			StartCoroutine(BlinkManager());

			// Set flag it is safe to run update
			m_Initialized = true;
		}

		private void OnDestroy()
		{
			StopAllCoroutines();
		}

		private void Update()
		{
			if (!m_Initialized)
				return;


			// In debug mode the look is rebuilt every frame, so edits to the properties show at
			// once.
			if (m_debug)
				UpdateCharacterCustomization();
		}

		/// <summary>
		/// Dresses the avatar as the chosen player is saved: the Game Director's player, a profile or a
		/// session player by index, or a random look.
		/// </summary>
		public void SetAvatarToSavedItems(LoadOnStartType loadType, int playerIndex = 0)
		{
			// None matches no case, so the avatar is left as it is.
			switch (loadType)
			{
				case LoadOnStartType.GameDirectorPlayer:
					SetAvatarToGamePlayerItems(GameDirector.Instance.player);
					break;
				case LoadOnStartType.Random:
					SetAvatarToRandomItems();
					break;
				case LoadOnStartType.PlayerProfileIndex:
					SetAvatarToGamePlayerItems(PlayerManager.Instance.players[playerIndex]);
					break;
				case LoadOnStartType.MultiplayerIndex:
				case LoadOnStartType.PlayerSessionIndex:
					SetAvatarToGamePlayerItems(GameDirector.Instance.session.players[playerIndex]);
					break;
			}
		}

		/// <summary>
		/// Accessories are taken off, then each category's equipped item is applied in its saved colour;
		/// a category with nothing saved keeps the current look.
		/// </summary>
		public void SetAvatarToGamePlayerItems(GamePlayer player)
		{
			// Accessories are only added per category, so clearing first keeps accessories from an
			// earlier look out of slots that the player has nothing saved for.
			RemoveAllAccesories();
			foreach (CustomizeCategories.Category category in OwnableItemManager.Instance.m_CustomizeCategories.m_Categories)
			{
				CustomizeItemEntry item = category.GetItem(player.data.GetEquippedItem(category.m_Id));
				if (item != null)
					item.ApplyToPlayer(this, player.data.GetEquippedItemColor(category.m_Id));
			}
			// Entries only set properties; this call makes them visible.
			UpdateCharacterCustomization();
		}

		public void SetAvatarToRandomItems()
		{
			RemoveAllAccesories();
			foreach (CustomizeCategories.Category category in OwnableItemManager.Instance.m_CustomizeCategories.m_Categories)
			{
				// Every category gets an item, picked uniformly. For an accessory with no colour
				// pairs, NumColorsAvailable is 1, so Range(0, 1) always gives colour 0.
				CustomizeItemEntry item = category.m_Items[Random.Range(0, category.m_Items.Length)];
				item.ApplyToPlayer(this, Random.Range(0, item.NumColorsAvailable()));
			}
			UpdateCharacterCustomization();
		}

		/// <summary>
		/// Saves, per category, the first item (and colour) that reads as equipped on the avatar; a
		/// category where none does keeps what the player had.
		/// </summary>
		public void SetGamePlayerToAvatarItems(GamePlayer gamePlayer)
		{
			foreach (CustomizeCategories.Category category in OwnableItemManager.Instance.m_CustomizeCategories.m_Categories)
			{
				bool saved = false;
				foreach (CustomizeItemEntry item in category.m_Items)
				{
					// Once saved is true, this condition fails at once for every later item, so
					// only the first match in the category is written.
					for (int colorIndex = 0; colorIndex < item.NumColorsAvailable() && !saved; ++colorIndex)
					{
						// For example, a shirt with three colour pairs whose second pair matches
						// the avatar saves colour index 1.
						if (item.IsEquippedToPlayer(this, colorIndex))
						{
							gamePlayer.data.SetEquippedItem(category.m_Id, item.CodeName);
							gamePlayer.data.SetEquippedItemColor(category.m_Id, colorIndex);
							saved = true;
						}
					}
				}
			}
		}


		public void UpdateCharacterCustomization()
		{
			m_shaderCtrl.SetSkinColor(SkinColor);
			m_shaderCtrl.SetShirtColor(ShirtColor);
			m_shaderCtrl.SetPantsColor(PantsColor);
			m_shaderCtrl.SetPantsLogoColor(PantsLogoColor);
			m_shaderCtrl.SetLogoColor(LogoColor);
			m_shaderCtrl.SetLeftEyeExpression((int)LeftEyeExpression);
			m_shaderCtrl.SetRightEyeExpression((int)RightEyeExpression);
			m_shaderCtrl.SetMouthExpression((int)MouthExpression);
			// The shader controller ignores null textures, so clearing a texture property leaves
			// the previous mask showing.
			m_shaderCtrl.SetShirtTexture(ShirtTexture);
			m_shaderCtrl.SetPantsTexture(PantsTexture);

			// Parameters as enum instead of int -------------------

			SetArmStyle(ArmStyle);
			SetTopStyle(TopStyle);
			SetFaceStyle(FaceStyle);
		}

		#region ParametersAsEnums



		/// <summary>
		/// All three sleeve objects are hidden first so that exactly one shows. Any value other
		/// than sleeveless or short sleeves, kLast included, shows long sleeves.
		/// </summary>
		private void SetArmStyle(CustomizeUtils.eArms _armstyle)
		{
			m_sleeveless.gameObject.SetActive(false);
			m_shortSleeves.gameObject.SetActive(false);
			m_longSleeves.gameObject.SetActive(false);

			switch (_armstyle)
			{
				case CustomizeUtils.eArms.kSleeveless:
					m_sleeveless.gameObject.SetActive(true);
					break;
				case CustomizeUtils.eArms.kShortSleeves:
					m_shortSleeves.gameObject.SetActive(true);
					break;
				default:
					m_longSleeves.gameObject.SetActive(true);
					break;
			}
		}

		/// <summary>
		/// Only kDress shows the dress; every other value shows the shirt.
		/// </summary>
		private void SetTopStyle(CustomizeUtils.eTop _topstyle)
		{
			m_shirt.gameObject.SetActive(false);
			m_dress.gameObject.SetActive(false);

			if (_topstyle == CustomizeUtils.eTop.kDress)
				m_dress.gameObject.SetActive(true);
			else
				m_shirt.gameObject.SetActive(true);
		}

		/// <summary>
		/// Any face style other than kMan gets the woman face texture.
		/// </summary>
		private void SetFaceStyle(CustomizeUtils.eFaceStyle _faceStyle)
		{
			if (_faceStyle == CustomizeUtils.eFaceStyle.kMan)
				m_shaderCtrl.SetFaceTexture(m_manFace);
			else
				m_shaderCtrl.SetFaceTexture(m_womanFace);
		}
		#endregion

		#region LightWeight Blinking
		/// <summary>
		/// Eyes stay open for 0.5 to 3 seconds, then close for 0.05 to 0.1 seconds in
		/// UnblinkManager, which starts this coroutine again.
		/// </summary>
		private IEnumerator BlinkManager()
		{
			yield return new WaitForSeconds(Random.Range(0.5f, 3));
			m_shaderCtrl.Blink();
			StartCoroutine(UnblinkManager());
		}

		private IEnumerator UnblinkManager()
		{
			yield return new WaitForSeconds(Random.Range(0.05f, 0.1f));
			m_shaderCtrl.Unblink();
			StartCoroutine(BlinkManager());
		}
		#endregion

		/// <summary>
		/// Looks the entry up by name in CustomizeTable; the overload ignores a null result.
		/// </summary>
		public void AddAccessory(string _accessoryName)
		{
			AccessoryEntry accessory = CustomizeTable.instance.GetAccessoryBlueprint(_accessoryName);
			AddAccessory(accessory);
		}

		public void AddAccessory(AccessoryEntry accessory)
		{
			if (accessory == null)
				return;

			// The type is also the slot index into the attach points and both arrays.
			int accessoryType = (int)accessory.AccessoryType;

			// Destroy accessory of the same type to make room for fresh equip
			DestroyAccessory(accessoryType);

			// Starts from the regular prefab; the scan below may swap in an alternate.
			GameObject blueprint = accessory.Blueprint;

			// Check all other accessories already equipped to see if one of them
			// should be swapped into the alternate form in order to show more visual interest
			for (int index = 0; index < (int)CustomizeUtils.eAccessoryType.kLast; ++index)
			{
				if (m_accessoryCopies[index] != null)
				{
					AccessoryEntry equippedEntry = m_accessoryCopies[index].GetComponent<AccessoriesCustomizeController>().m_accessoryDescriptor;
					if (equippedEntry != null && equippedEntry.ForceAltTypes != null)
					{
						for (int arrayIndex = 0; arrayIndex < equippedEntry.ForceAltTypes.Length; ++arrayIndex)
						{
							int forcedType = (int)equippedEntry.ForceAltTypes[arrayIndex];
							// ForceAltTypes and ForceAltIndexes are parallel arrays. If an
							// equipped item forces this type to index k and the incoming entry has
							// more than k alternates, AltBlueprints[k] is used. When several
							// equipped items force this type, the last match in slot order wins.
							if (forcedType == accessoryType && accessory.AltBlueprints != null && accessory.AltBlueprints.Length > equippedEntry.ForceAltIndexes[arrayIndex])
							{
								blueprint = accessory.AltBlueprints[equippedEntry.ForceAltIndexes[arrayIndex]];
							}
						}
					}
					else
					{
						Debug.LogWarning("Something went wrong in looking at ForceAltTypes: " + index);
						if (equippedEntry == null)
						{
							Debug.LogWarning("EquippedEntry is null");
						}
						else if (equippedEntry.ForceAltTypes == null)
						{
							Debug.LogWarning("EquippedEntry.ForceAltTypes is null");
						}
					}
				}
			}


			// A null prefab adds nothing, so the slot stays empty after the destroy above.
			if (blueprint != null)
			{
				AddAccessory(blueprint, accessoryType);
			}

			// This checks to see if the current accessory will force other equippables into an alt form
			if (accessory.ForceAltTypes != null)
			{
				// In the reverse direction, this entry may force items already equipped in other
				// slots into their alternates. Each such item is destroyed and respawned from its
				// alternate prefab.
				for (int i = 0; i < accessory.ForceAltTypes.Length; ++i)
				{
					int forcedTypeIndex = (int)accessory.ForceAltTypes[i];
					int altArrayIndex = accessory.ForceAltIndexes[i];

					if (m_accessoryCopies[forcedTypeIndex] != null)
					{
						AccessoryEntry forcedEntry = m_accessoryCopies[forcedTypeIndex].GetComponent<AccessoriesCustomizeController>().m_accessoryDescriptor;

						if (forcedEntry.AltBlueprints.Length > altArrayIndex)
						{
							GameObject blueprintReplacement = forcedEntry.AltBlueprints[altArrayIndex];
							DestroyAccessory(forcedTypeIndex);
							AddAccessory(blueprintReplacement, forcedTypeIndex);
						}
					}
				}
			}
		}


		/// <summary>
		/// Parents the copy to the slot's attach point and copies the prefab's local transform, so
		/// the prefab's own offset is kept relative to that point. Only copies that carry an
		/// AccessoriesCustomizeController are recorded in the slot arrays.
		/// </summary>
		private void AddAccessory(GameObject blueprintPrefab, int attachPointIndex)
		{
			GameObject accessoryItem = Instantiate(blueprintPrefab, m_accessoryAP[attachPointIndex]);
			AccessoriesCustomizeController accessoriesControl = accessoryItem.GetComponent < AccessoriesCustomizeController>();
			
			accessoryItem.transform.localPosition = blueprintPrefab.transform.localPosition;
			accessoryItem.transform.localRotation = blueprintPrefab.transform.localRotation;
			accessoryItem.transform.localScale = blueprintPrefab.transform.localScale;
			if (accessoriesControl != null)
			{
				m_accessoryCopies[attachPointIndex] = accessoryItem;
				m_accessoryControllers[attachPointIndex] = accessoriesControl;
			}
		}

		public void SetAccessoryColor(CustomizeUtils.eAccessoryType type, int colorIndex)
		{
			// An empty slot ignores the call, so the colour must be set after the accessory is
			// added, as AccessoryEntry.ApplyToPlayer does.
			if (m_accessoryControllers[(int)type] != null)
			{
				m_accessoryControllers[(int)type].SetColorIndex(colorIndex);
			}
		}

		/// <summary>
		/// The colour index worn in the slot, zero when the slot has no colourable accessory.
		/// </summary>
		public int GetAccessoryColor(CustomizeUtils.eAccessoryType type)
		{
			return m_accessoryControllers[(int)type] != null ? m_accessoryControllers[(int)type].ColorIndex : 0;
		}

		/// <summary>
		/// Compares the CodeName of every slot's descriptor, so a match can be in any slot, not
		/// only the one for the entry's own type.
		/// </summary>
		public bool HasAccessory(AccessoryEntry accessory)
		{
			for (int index = 0; index < (int)CustomizeUtils.eAccessoryType.kLast; ++index)
			{
				if (m_accessoryCopies[index] != null)
				{
					AccessoriesCustomizeController accController = m_accessoryCopies[index].GetComponent<AccessoriesCustomizeController>();
					if (accController.m_accessoryDescriptor.CodeName == accessory.CodeName)
						return true;
				}
			}

			return false;
		}

		public bool HasAnythingEquipped(CustomizeUtils.eAccessoryType accessoryType)
		{
			int index = (int)accessoryType;

			// Indices at or past kLast report false instead of indexing the arrays.
			return (index < (int)CustomizeUtils.eAccessoryType.kLast) && (m_accessoryCopies[index] != null);
		}

		/// <summary>
		/// Destroying one slot may respawn regular forms in other slots. Earlier slots are already
		/// null and are skipped, and later ones are destroyed when the loop reaches them.
		/// </summary>
		public void RemoveAllAccesories()
		{
			for (int i = 0 ; i < (int)CustomizeUtils.eAccessoryType.kLast ; ++i)
			{
				DestroyAccessory(i);
			}
		}

		private void DestroyAccessory(int _idx)
		{
			// Order matters: forced items are restored while this copy and its descriptor still
			// exist, and only then is the copy destroyed and both arrays cleared. Unity's Destroy
			// is deferred to the end of the frame.
			if (m_accessoryCopies[_idx] != null)
			{
				ReplaceForcedAltsWithRegulars(_idx);
				Destroy(m_accessoryCopies[_idx]);
				m_accessoryCopies[_idx] = null;
				m_accessoryControllers[_idx] = null;
			}
		}

		/// <summary>
		/// Undoes the forcing done by the accessory that is leaving: each item it forced into an
		/// alternate is respawned from its regular Blueprint. The same length test used when
		/// forcing decides which slots count as forced.
		/// </summary>
		private void ReplaceForcedAltsWithRegulars(int forcingAccIndex)
		{
			AccessoryEntry forcingAccEntry = m_accessoryCopies[forcingAccIndex].GetComponent<AccessoriesCustomizeController>().m_accessoryDescriptor;

			for (int forceCounter = 0; forceCounter < forcingAccEntry.ForceAltTypes.Length; ++forceCounter)
			{
				int forcedIndex = (int) forcingAccEntry.ForceAltTypes[forceCounter];

				// Skipped with a warning, because destroying its own slot here would re-enter this
				// method for the same copy.
				if (forcedIndex == forcingAccIndex)
				{
					Debug.LogWarning("An accessory force alt type was set to the same type it is, not possible!");
				}
				else if (m_accessoryCopies[forcedIndex] != null)
				{
					AccessoryEntry forcedAccEntry = m_accessoryCopies[forcedIndex].GetComponent<AccessoriesCustomizeController>().m_accessoryDescriptor;

					if (forcedAccEntry.AltBlueprints.Length > forcingAccEntry.ForceAltIndexes[forceCounter])
					{
						DestroyAccessory(forcedIndex);
						// Regular form that has just been displaced.
						AddAccessory(forcedAccEntry.Blueprint, forcedIndex);
					}
				}
			}
		}
	}
}
