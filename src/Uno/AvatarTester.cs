/*
 * Test harness that randomizes a list of avatars. On start it picks colours, expressions and arm
 * styles, then a coroutine changes one random avatar's expression every 0.5 to 3 seconds. Keys D,
 * T and A re-roll colours, arms and the accessory for all avatars, and each press triggers an
 * animator reaction on the avatars that have an Animator. Every change sets properties on the
 * avatar controller and then calls UpdateCharacterCustomization to show them.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

namespace Uno
{
	public class AvatarTester : MonoBehaviour
	{
		private const KeyCode KEYBOARD_COLORIZE = KeyCode.D;
		private const KeyCode KEYBOARD_ACCESSORIES = KeyCode.A;
		private const KeyCode KEYBOARD_SKIN = KeyCode.S;
		private const KeyCode KEYBOARD_ARMS = KeyCode.T;

		[SerializeField]
		private List<Color> m_skinColors = new List<Color>();
		[SerializeField]
		private List<Color> m_shirtColors = new List<Color>();
		[SerializeField]
		private List<Color> m_pantColors = new List<Color>();
		[SerializeField]
		private List<Color> m_logoColors = new List<Color>();
		[SerializeField]
		private List<AvatarCustomizeController> m_avatars = new List<AvatarCustomizeController>();

		// Expresion
		[SerializeField]
		private CustomizeUtils.eEyeExpressions m_eyes;
		[SerializeField]
		private CustomizeUtils.eMouthExpressions m_mouth;

		// Arms
		[SerializeField]
		private CustomizeUtils.eArms m_arms;

		[SerializeField]
		private CustomizeUtils.eTop m_top;
		
		private void Start()
		{
			RandomizeCharacter();
			RandomizeExpression();
			RandomizeArms();
			
			StartCoroutine(ChangeExpression());
		}

		private void OnDestroy()
		{
			StopAllCoroutines();
		}

		private void Update()
		{
			bool colorinput = Input.GetKeyDown(KEYBOARD_COLORIZE);
			bool accessoryDoit = Input.GetKeyDown(KEYBOARD_ACCESSORIES);
			bool armsdoIt = Input.GetKeyDown(KEYBOARD_ARMS);

			if (colorinput)
				RandomizeCharacter();
			if (armsdoIt)
				RandomizeArms();
			if (accessoryDoit)
				RandomizeAccessory();
			
			
			// All three flags are already read, so this only asks whether any of the keys was
			// pressed this frame.
			if (colorinput | accessoryDoit | armsdoIt)
			{
				for (int index = 0; index < m_avatars.Count; ++index)
				{
					Animator anim = m_avatars[index].GetComponent<Animator>();
					if (anim != null)
					{
						StartCoroutine(ReactToChange(anim));
					}
				}
			}
		}

		private IEnumerator ReactToChange(Animator _a)
		{
			// Each avatar waits its own 0 to 0.25 seconds so the reactions do not start in
			// lockstep, then ActionState is set to 6.
			yield return new WaitForSeconds(Random.Range(0f, 0.25f));
			_a.SetInteger("ActionState", 6);
		}

		private void RandomizeCharacter()
		{
			print("Randomize Character");
			for (int i = 0; i < m_avatars.Count; i++)
			{
				RandomizeCharacterDoIt(m_avatars[i]);
			}
		}

		private void RandomizeCharacterDoIt(AvatarCustomizeController _avatar)
		{
			// Each colour list needs at least one entry. Random.Range with int bounds excludes the
			// upper bound, so any index from 0 to Count-1 can be picked.
			_avatar.SkinColor = m_skinColors[Random.Range(0, m_skinColors.Count)];
			_avatar.ShirtColor = m_shirtColors[Random.Range(0, m_shirtColors.Count)];
			_avatar.PantsColor = m_pantColors[Random.Range(0, m_pantColors.Count)];
			_avatar.LogoColor = m_logoColors[Random.Range(0, m_logoColors.Count)];

			_avatar.UpdateCharacterCustomization();
		}

		private IEnumerator ChangeExpression()
		{
			yield return new WaitForSeconds(Random.Range(0.5f, 3));

			int randomAvatar = Random.Range(0, m_avatars.Count);
			RandomizeExpressionDoIt(m_avatars[randomAvatar]);


			// Starts itself again as a fresh coroutine after each change, so it repeats until
			// OnDestroy stops it.
			StartCoroutine(ChangeExpression());
		}

		private void RandomizeExpression()
		{
			print("Randomize expression");

			for (int i = 0; i < m_avatars.Count; i++)
			{
				RandomizeExpressionDoIt(m_avatars[i]);
			}
		}

		private void RandomizeExpressionDoIt(AvatarCustomizeController _avatar)
		{
			// kLast is the count, so Range(0, kLast) covers every real expression. Both eyes get
			// the same value.
			int eyeExpresison = Random.Range(0, (int)CustomizeUtils.eEyeExpressions.kLast);
			int mouthExpresison = Random.Range(0, (int)CustomizeUtils.eMouthExpressions.kLast);

			_avatar.LeftEyeExpression = (CustomizeUtils.eEyeExpressions)eyeExpresison;
			_avatar.RightEyeExpression = (CustomizeUtils.eEyeExpressions)eyeExpresison;
			_avatar.MouthExpression = (CustomizeUtils.eMouthExpressions)mouthExpresison;

			_avatar.UpdateCharacterCustomization();
		}


		private void RandomizeArms()
		{
			print("Randomize arms");

			for (int i = 0; i < m_avatars.Count; i++)
			{
				RandomizeArmsDoIt(m_avatars[i]);
			}
		}



		private void RandomizeArmsDoIt(AvatarCustomizeController _avatar)
		{
			// As with expressions, kLast bounds the pick, so every arm style before it can be
			// chosen.
			int random = Random.Range(0, (int)CustomizeUtils.eArms.kLast);
			_avatar.ArmStyle = ((CustomizeUtils.eArms)random);
			_avatar.UpdateCharacterCustomization();
		}


		private void RandomizeAccessory()
		{
			print("Randomize accessory");

			for (int i = 0; i < m_avatars.Count; i++)
			{
				RandomizeAccessoryDoIt(m_avatars[i]);
			}
		}

		private void RandomizeAccessoryDoIt(AvatarCustomizeController _avatar)
		{
			// Clears every slot first so only the new accessory shows. The entry is found again by
			// DisplayName through AddAccessory(string).
			_avatar.RemoveAllAccesories();
			AccessoryEntry entry = CustomizeTable.instance.GetRandomAccessoryEntry();
			_avatar.AddAccessory(entry.DisplayName);
		}

		private void ToggleDress()
		{
			print("Toggle dress");

			for (int i = 0; i < m_avatars.Count; i++)
			{
				ToggleDressDoIt(m_avatars[i]);
			}
		}

		private void ToggleDressDoIt(AvatarCustomizeController _avatar)
		{
			// Flips between dress and shirt; any other value becomes dress.
			if (_avatar.TopStyle == CustomizeUtils.eTop.kDress)
				_avatar.TopStyle = CustomizeUtils.eTop.kShirt;
			else
				_avatar.TopStyle = CustomizeUtils.eTop.kDress;
			_avatar.UpdateCharacterCustomization();
		}
	}
}
