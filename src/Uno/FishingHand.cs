/*
 * Collects hooked fish into a row of on-screen slots and, when a hand completes, scores them in
 * consecutive groups of three. OnFishHooked spawns a slot per fish, re-lays the row and flags a
 * mixed-color group by emitting kHookFull. OnCompleteHand splits m_fishCaught into AHand entries
 * in m_chainedScore, then CelebrateHand staggers one ProcessHand coroutine per entry and a final
 * CompleteHand that totals the points. CompleteHand ends by calling StartNewHand, which clears the
 * slot list and index so the next hand begins empty. Other code reaches the single instance
 * through the static accessors for the explode anchors.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
	[System.Serializable]
	public class FishingHand : MonoBehaviour
	{
		/// <summary>
		/// Set by the first instance to wake; the static helpers at the bottom read it, so they
		/// need an awake instance.
		/// </summary>
		private static FishingHand s_instance = null;

		public static FishingHand instance
		{
			get { return s_instance; }
		}

		[SerializeField]
		private Transform[] ExplodeFishAP = new Transform[3];
		/// <summary>
		/// Slots are kept in catch order. OnCompleteHand groups this list by index in threes, so
		/// the order decides which fish form each hand.
		/// </summary>
		private List<HandSlotController> m_fishCaught = new List<HandSlotController>();
		[SerializeField]
		private List<Color> m_multiplierColors = new List<Color>();

		/// <summary>
		/// Cycles 0, 1, 2 and is sent with AddFishToHand, so listeners see the fish's place within
		/// its current group of three.
		/// </summary>
		private int m_fishSlotIndex = 0;

		[SerializeField]
		private Transform m_slotOrigin = null;
		[SerializeField]
		private Transform m_slotOffScreen = null;

		[SerializeField]
		private GameObject SlotBlueprint = null;

		// Score stuff
		private List<AHand> m_chainedScore = new List<AHand>();

		private void Awake()
		{
			// A second copy destroys its own GameObject and returns before subscribing, so each
			// signal reaches only the first instance's handlers.
			if (s_instance == null)
			{
				s_instance = this;
			}
			else if (s_instance != this)
			{
				Destroy(gameObject);
				return;
			}

			FishSignal.Instance.SubscribeToSignal("CompleteHand", OnCompleteHand);
			FishSignal.Instance.SubscribeToSignal<FishController>("FishHooked", OnFishHooked);
		}

		private void OnDestroy()
		{
			FishSignal.Instance.UnsubscribeToSignal("CompleteHand", OnCompleteHand);
			FishSignal.Instance.UnsubscribeToSignal<FishController>("FishHooked", OnFishHooked);
		}

		/// <summary>
		/// Runs from CompleteHand after scoring. It resets the slot index to 0 as well as the list,
		/// so the next fish gets group position 0 and color index 0.
		/// </summary>
		private void	StartNewHand()
		{
			// Restarts the counter that OnCompleteHand stopped with StopCounter.
			SignalManager.Instance.EmitSignal("StartCounter");

			m_fishSlotIndex = 0;
			m_fishCaught.Clear();
			FishSignal.Instance.EmitSignal("kSendCansToPile");
		}

		private void OnFishHooked(FishController _fish)
		{
			// The new slot starts at the off-screen anchor, and the MoveToPosition calls below
			// slide it into the row.
			GameObject sGO = GameObject.Instantiate(SlotBlueprint, transform);
			sGO.transform.position = m_slotOffScreen.position;
			// The post-increment sends the index before advancing it; with the wrap below, four
			// fish send 0, 1, 2, 0.
			FishSignal.Instance.EmitSignal("AddFishToHand", _fish, m_fishSlotIndex++);

			if (m_fishSlotIndex > 2)
				m_fishSlotIndex = 0;


			HandSlotController sController = sGO.GetComponent<HandSlotController>();
			sController.AttachFish(_fish);

			// Set multiplier color.
			int sColorIdx = m_fishCaught.Count / 3;
			// Count is read before this slot is added, so fish 1 to 3 get color 0 and fish 4 to 6
			// get color 1.
			sController.SetColor(m_multiplierColors[sColorIdx]);
		
			m_fishCaught.Add(sController);
		
			// Add some delay to each hook to 'slide' these bad boys into place...human touch, eh?
			float sDelay = 0.25f;
			// Every slot is re-laid because spacing and scale depend on the total count. Delays
			// grow by 0.05 s from 0.25 s, so with three fish they are 0.25, 0.30 and 0.35.
			for (int i = 0; i < m_fishCaught.Count; ++i)
			{ 
				MoveToPosition(i, sDelay);
				sDelay += 0.05f;
			}

			// CARP DETECTION:
			// As each fish is hooked, every group of 3 fish is checked for a fish whose color differs
			// from the group's main color. Rainbow fish match any color.

			int i3 = 0;
			FishController.eFishColor sMainColor = FishController.eFishColor.kRed;
			bool sCarp = false;

			// The whole list is rechecked on each hook, group by group from index 0. i3 tracks the
			// place inside the current group, and the first mismatch found ends the scan.
			for (int i = 0; i < m_fishCaught.Count; ++i)
			{
				if (i3 == 0)
				{
					// The group's first fish sets the main color, even when it is a rainbow.
					sMainColor = m_fishCaught[i].m_fish.FishColor;
				}
				else
				{
					// A rainbow main color takes the first non-rainbow fish's color. For Rainbow,
					// Red, Blue the main color becomes Red, and Blue then counts as a mismatch.
					if (sMainColor == FishController.eFishColor.kRainbow && m_fishCaught[i].m_fish.FishColor != FishController.eFishColor.kRainbow)
					{
						sMainColor = m_fishCaught[i].m_fish.FishColor;
					}

					// A rainbow fish, on either side of the comparison, never causes a mismatch.
					if (m_fishCaught[i].m_fish.FishColor != FishController.eFishColor.kRainbow && sMainColor != FishController.eFishColor.kRainbow && m_fishCaught[i].m_fish.FishColor != sMainColor)
					{
						sCarp = true;
						break;
					}
				}

				++i3;
				if (i3 == 3)
					i3 = 0;
			}


			// Any mismatched group emits kHookFull, which FishingPole handles by using the hook;
			// the fail sound then plays instead of the success sound.
			if (sCarp)
			{
				FishSignal.Instance.EmitSignal("kHookFull");
				AudioManager.Instance.PlaySound3DOneShot("SE_FailCatch01", transform, 1f);
			}
			else
			{
				AudioManager.Instance.PlaySound3DOneShot("SE_SuccessCatch01", transform, 1f);
			}
		}

		/// <summary>
		/// Places one slot in the row. Spacing narrows from 0.75 to 0.4 and scale from 1 to 0.5 as
		/// the count approaches 15; Mathf.Lerp clamps, so larger counts keep the 15-fish values.
		/// With 5 fish, t is 1/3, spacing is about 0.633, scale about 0.833, and x runs -1.267,
		/// -0.633, 0, 0.633, 1.267. The computed position is also returned.
		/// </summary>
		private Vector3 MoveToPosition(int _slotIdx, float _delay)
		{
			// Move fish together
			int sMaxSlots = m_fishCaught.Count;
			float sPercent = (m_fishCaught.Count / 15f);

			float sFishDist = Mathf.Lerp(0.75f, 0.4f, sPercent);
			float sFishShrink = Mathf.Lerp(1f, 0.5f, sPercent);
			float sStartFishX = -((sFishDist * sMaxSlots * 0.5f) - (sFishDist * 0.5f));

			Vector3 sFishSlotPos = m_slotOrigin.position;
			// x is set absolutely rather than added to the origin's x, so the row centres on world
			// x = 0 while y and z come from m_slotOrigin.
			sFishSlotPos.x = sStartFishX;
			sFishSlotPos.x += _slotIdx * sFishDist;
			Vector3 sScale = new Vector3(sFishShrink, sFishShrink, sFishShrink);
			m_fishCaught[_slotIdx].GoToLocation(sFishSlotPos, sScale, _delay);

			return sFishSlotPos;
		}

		/// <summary>
		/// Turns the caught list into consecutive AHand entries of three fish. A full group gets
		/// the running multiplier (1, 2, 3...), or Multiplier 0 and Score 10 if its colors are
		/// mixed. A leftover of one or two fish becomes one carp entry with Multiplier 1. With 7
		/// fish the entries are [0,3) x1, [3,6) x2 and [6,7) carp.
		/// </summary>
		private void OnCompleteHand()
		{
			SignalManager.Instance.EmitSignal("StopCounter");

			// Clear old chain.
			m_chainedScore.Clear();

			// Create chain of scores - divide up fish
			// 5 fish = 2 x hands
			int i3 = 0;
			int iMult = 1;
			int iMultScore = 100;
			int iCarpScore = 10;
			bool iRainbowInChain = false;
			int iRainbowCount = 0;
			bool iCarp = false;

			int i3Start = 0;
			FishController.eFishColor sMainColor = FishController.eFishColor.kRed;

			for (int i = 0; i < m_fishCaught.Count; ++i)
			{
				// Determine score count for 3 fish.
				if (i3 == 0)
				{
					sMainColor = m_fishCaught[i].m_fish.FishColor;
					i3Start = i;

					// The rainbow count is kept only to set RainbowHand on the finished group.
					if (sMainColor == FishController.eFishColor.kRainbow)
						iRainbowCount++;
				}
				else
				{
					if (m_fishCaught[i].m_fish.FishColor == FishController.eFishColor.kRainbow)
						iRainbowCount++;

					// A rainbow main color is replaced by the current fish's color. A mismatch
					// needs a non-rainbow fish that differs from the main color.
					if (sMainColor == FishController.eFishColor.kRainbow)
						sMainColor = m_fishCaught[i].m_fish.FishColor;

					if (m_fishCaught[i].m_fish.FishColor != FishController.eFishColor.kRainbow && m_fishCaught[i].m_fish.FishColor != sMainColor)
						iCarp = true;
				}

				++i3;
				// On the third fish of a group the entry is built. End is exclusive, so a group
				// starting at 3 covers indices 3, 4 and 5.
				if (i3 == 3)
				{
					AHand sAHand = new AHand();
					sAHand.Score = iMultScore;
					sAHand.Start = i3Start;
					sAHand.End = i3Start + 3;
					sAHand.CarpHand = iCarp;

					if (iRainbowCount > 0)
					{
						sAHand.RainbowHand = true;
					}
					else
					{ 
						sAHand.RainbowHand = false;
					}

					if (iCarp == true)
					{
						sAHand.Multiplier = 0;
						sAHand.Score = iCarpScore;
					}
					else
					{
						sAHand.Multiplier = iMult;
						sAHand.Score = iMultScore;
					}

					m_chainedScore.Add(sAHand);

					// Expire the 3 fish.
					i3 = 0;
					// The per-group flags reset so the next group starts clean. iMult is not
					// reset, so a carp group still uses up a multiplier step.
					iRainbowCount = 0;

					++iMult;
					iCarp = false;
				}
			}

			// A partial group is scored as carp with Score 10, whatever its colors.
			if (i3 > 0)
			{
				AHand sAHand = new AHand();
				sAHand.Score = iCarpScore;
				sAHand.Start = i3Start;
				sAHand.End = m_fishCaught.Count;
				sAHand.Multiplier = 1;
				sAHand.CarpHand = true;
				sAHand.RainbowHand = false;
				m_chainedScore.Add(sAHand);
			}

			CelebrateHand();
		}

		/// <summary>
		/// Schedules one ProcessHand per entry 1.75 s apart and CompleteHand after all of them.
		/// With 3 entries they start at 0, 1.75 and 3.5 s, and CompleteHand at 5.25 s.
		/// </summary>
		private void CelebrateHand()
		{
			float sDelay = 0f;
			for (int i = 0; i < m_chainedScore.Count; ++i)
			{
				StartCoroutine(ProcessHand(i, sDelay));
				sDelay += 1.75f;
			}

			StartCoroutine (CompleteHand (sDelay));
		}

		/// <summary>
		/// Shows one entry: its fish leave in turn 0.1 s apart, the gun fires, and a score line,
		/// sounds, an audience reaction and a score can follow. The displayed figure is Multiplier
		/// squared times 100, so multiplier 3 shows +900.
		/// </summary>
		private IEnumerator ProcessHand(int _idx, float _delay)
		{
			yield return new WaitForSeconds(_delay);

			m_chainedScore[_idx].Report(_idx);
			int iStart = m_chainedScore[_idx].Start;
			int iEnd = m_chainedScore[_idx].End;
			int iMult = m_chainedScore[_idx].Multiplier;

			int sScore = iMult * 100 * iMult;

			float sDelay = 0f;
			for (int i = iStart; i < iEnd; ++i)
			{
				m_fishCaught[i].LeaveScene(sDelay, m_slotOffScreen);
				// Sends the fish index and the same leave delay to listeners.
				FishSignal.Instance.EmitSignal("kCompleteHookedFish", i, sDelay);
				sDelay += 0.1f;
			}

			StartCoroutine(ShootGun());

			if (m_chainedScore[_idx].CarpHand == false)
			{
				string sSmsg;
				if (m_chainedScore [_idx].RainbowHand == true)
					sSmsg = string.Format ("+{0} Rainbow Bonus!", sScore.ToString ());
				else
					sSmsg = string.Format ("+{0} Points", sScore.ToString ());
				FishSignal.Instance.EmitSignal<string, float>("AddScoreLine", sSmsg, 0.75f);

				// Pitch rises 0.1 per multiplier step, so multiplier 3 plays at 1.3. Multipliers
				// of 5 and up also play the big bonus sound.
				float iPitch = 1f + (iMult * 0.1f);
				StartCoroutine(PlayScoreSound(iPitch, 0.85f, "SE_basicScore"));
				print ("multiplier: " + iMult);

				if (iMult > 4) {
					StartCoroutine (PlayScoreSound (iPitch, 1f, "SE_BigBonus"));
				}

				// Passes the entry count and this entry's index; AudienceRespond reacts only on
				// the last entry of the chain.
				AudienceRespond (false, m_chainedScore.Count, _idx);
				FishSignal.Instance.EmitSignal("kAddScoreCan", (FishScoreCanManager.FishScore) iMult, 1f, m_chainedScore.Count);
			}
			else
			{
				string sSmsg = string.Format("+{0} Carp!", sScore.ToString());
				FishSignal.Instance.EmitSignal<string, float>("AddScoreLine", sSmsg, 0.75f);
				StartCoroutine(PlayScoreSound(1f, 0.85f, "SE_Carp"));
				AudienceRespond (true, m_chainedScore.Count, _idx);
				FishSignal.Instance.EmitSignal("kAddScoreCan", FishScoreCanManager.FishScore.kCarp, 1f, m_chainedScore.Count);

				print ("multiplier: Carp!");
			}
		}

		/// <summary>
		/// Plays at most one audience sound, and only for the last entry of a chain of one to five
		/// entries. A laugh plays when a lone entry is carp, claps for two or three entries, a gasp
		/// for four and a cheer for five. Other cases play nothing.
		/// </summary>
		private void AudienceRespond(bool _carp, int _handCount, int _hand)
		{
			if (_carp && _handCount == 1 && _hand == 0)
			{
				AudioManager.Instance.PlaySoundChannel("AU_Laugh", AudioManager.eChannel.AUDIENCE, AudioManager.ePriority.LOW, 100f);
				return;
			}

			if (_handCount == 2 && _hand == 1)
			{
				AudioManager.Instance.PlaySoundChannel("AU_Clap", AudioManager.eChannel.AUDIENCE, AudioManager.ePriority.LOW, 100f);
				return;
			}

			if (_handCount == 3 && _hand == 2)
			{
				AudioManager.Instance.PlaySoundChannel("AU_Clap", AudioManager.eChannel.AUDIENCE, AudioManager.ePriority.LOW, 100f);
				return;
			}

			if (_handCount == 4 && _hand == 3)
			{
				AudioManager.Instance.PlaySoundChannel("AU_Gasp", AudioManager.eChannel.AUDIENCE, AudioManager.ePriority.LOW, 100f);
				return;
			}

			if (_handCount == 5 && _hand == 4)
			{
				AudioManager.Instance.PlaySoundChannel("AU_Cheer", AudioManager.eChannel.AUDIENCE, AudioManager.ePriority.LOW, 100f);
				return;
			}
		}

		/// <summary>
		/// Waits _delay seconds, then plays _sound at full volume with the given pitch.
		/// </summary>
		private IEnumerator PlayScoreSound(float _pitch, float _delay, string _sound)
		{
			yield return new WaitForSeconds(_delay);

			// Play score sound.
			AudioManager.Instance.PlaySound(_sound, 1f, _pitch, 0f);
		}

		/// <summary>
		/// Each ProcessHand starts one of these, so the shoot animation fires 0.9 s into every
		/// entry.
		/// </summary>
		private IEnumerator ShootGun()
		{
			// Play karl gun.
			yield return new WaitForSeconds(0.9f);
			FishSignal.Instance.EmitSignal<KarlController.eKarlAnim>("KarlAnim", KarlController.eKarlAnim.kShoot);
		}

		private void DoLaugh()
		{
			AudioManager.Instance.PlaySoundChannel("AU_Laugh", AudioManager.eChannel.AUDIENCE, AudioManager.ePriority.LOW, 50f);
		}

		/// <summary>
		/// Runs after every entry has shown. It adds 10 per carp entry and Multiplier times 100
		/// otherwise, so x1, x2 and a carp leftover total 100 + 200 + 10 = 310. After 1.5 s it
		/// signals HandIsDone, plays commentary only if the VO channel is idle, picks a Karl
		/// animation by entry count, then resets for the next hand.
		/// </summary>
		private IEnumerator CompleteHand(float _delay)
		{
			yield return new WaitForSeconds(_delay);

			int iTotal = 0;
			for (int i = 0; i < m_chainedScore.Count; ++i)
			{
				if (m_chainedScore[i].CarpHand == true)
				{
					iTotal += 10;
				}
				else
				{
					iTotal += m_chainedScore[i].Multiplier * 100;
				}
			}

			string sSmsg = string.Format("Total: {0}", iTotal);

			FishSignal.Instance.EmitSignal<string, float>("AddScoreLine", sSmsg, 0.75f);
			SignalManager.Instance.EmitSignal<int>("AddToScore", iTotal);

			yield return new WaitForSeconds(1.5f);

			FishSignal.Instance.EmitSignal("HandIsDone");

			// Play head commentary.
			if (!AudioManager.Instance.IsChannelPlaying(AudioManager.eChannel.VO))
			{
				if (m_chainedScore.Count > 1)
				{
					AudioManager.Instance.PlaySoundChannel("FishinWithKarl_Commentary_Combo", AudioManager.eChannel.VO, AudioManager.ePriority.HIGH, 100f);
				}
				else
				{
					AudioManager.Instance.PlaySoundChannel("FishinWithKarl_Commentary_CaughtFish", AudioManager.eChannel.VO, AudioManager.ePriority.LOW, 40f);
				}
			}

			// Counts of five or more take the default animation, and so does zero when no fish
			// were caught.
			switch (m_chainedScore.Count)
			{
				case 1:
					FishSignal.Instance.EmitSignal<KarlController.eKarlAnim>("KarlAnim", KarlController.eKarlAnim.kFinishCatch);
					break;

				case 2:
					FishSignal.Instance.EmitSignal<KarlController.eKarlAnim>("KarlAnim", KarlController.eKarlAnim.kCelebrateBasic);
					break;

				case 3:
					FishSignal.Instance.EmitSignal<KarlController.eKarlAnim>("KarlAnim", KarlController.eKarlAnim.kCelebrateSorta);
					break;

				case 4:
					FishSignal.Instance.EmitSignal<KarlController.eKarlAnim>("KarlAnim", KarlController.eKarlAnim.kCelebrateHappy);
					break;

				default:
					FishSignal.Instance.EmitSignal<KarlController.eKarlAnim>("KarlAnim", KarlController.eKarlAnim.kCelebrateWow);
					break;
			}

			// Called when the hands have exploded and all points have been viewed.
			StartNewHand ();
		}

		#region STATIC
		/// <summary>
		/// Both helpers go through the static instance, so they work only while a FishingHand is
		/// alive; an index outside the array throws.
		/// </summary>
		public static Transform GetExplodingAP(int _handIdx)
		{
			return instance.ExplodeFishAP[_handIdx];
		}

		public static void ParentFishToHand(Transform _fish, int _handIdx)
		{
			// worldPositionStays is true, so the fish keeps its world position while being
			// reparented.
			_fish.SetParent(instance.ExplodeFishAP[_handIdx], true);
		}
		#endregion
	}
}
