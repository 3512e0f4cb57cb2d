/*
 * Builds one golf flag and the score pop-ups that go with it. The manager spawns flags and calls
 * an Initialize method, which shows the mesh for the given score and hides the flag at zero scale.
 * The grow and shrink tweens bring it in and out later. The static Setup methods fill a PopperInfo
 * with points and text, then return which blueprint the caller should spawn. Those blueprints are
 * read from GolfFlagManager.instance, so that manager must already have woken.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Uno.Golf
{
	public class GolfFlagController : MonoBehaviour
	{
		/// <summary>
		/// The member order matters: each value's integer is used as an index into m_flags, from k0
		/// = 0 to k500 = 4.
		/// </summary>
		public enum eFlagScore
		{
			k0,
			k100,
			k200,
			k300,
			k500
		}

		Transform m_parentHole;

		[SerializeField]
		List<GameObject> m_flags = new List<GameObject>();
		/// <summary>
		/// GolfFlagManager.DestroyAllBonusFlags reads this to find the single bonus flag it should
		/// remove.
		/// </summary>
		public bool BonusFlag = false;
		public bool LastFlag = false;

		/// <summary>
		/// InitializeFlag sets the position first, and then this resets the local position to zero.
		/// The bonus flag is parented to the hole, so it ends up exactly on the hole.
		/// </summary>
		public void InitializeBonusFlag(Transform _parentHole, eFlagScore _score)
        {
			InitializeFlag(_parentHole, _score);
			transform.localPosition = Vector3.zero;
			BonusFlag = true;
        }

		public void InitializeLastFlag(Transform _parentHole, eFlagScore _score)
		{
			InitializeFlag(_parentHole, _score);
			LastFlag = true;
		}

		/// <summary>
		/// Clears both role flags first, so a reused controller never keeps an older role. The
		/// Bonus and Last variants set their flag again after this call.
		/// </summary>
		public void InitializeFlag(Transform _parentHole, eFlagScore _score)
        {
			BonusFlag = false;
			LastFlag = false;

			// Every mesh is hidden first, so only the one matching the score stays visible.
			// m_flags needs at least five entries, or k500 indexes past the end.
			for (int i = 0; i < m_flags.Count; ++i)
            {
				m_flags[i].SetActive(false);
            }
			m_flags[(int)_score].SetActive(true);
			// The wave speed is random between 1 and 4 so that neighbouring flags don't flutter in
			// step.
			m_flags[(int)_score].GetComponent<Renderer>().material.SetFloat("_WaveSpeed", Random.Range(1f, 4f));

			transform.localPosition = _parentHole.position;
			// The flag starts at zero scale and stays invisible until OnMakeFlagLarge tweens it
			// up.
			transform.localScale = Vector3.zero;
        }

		/// <summary>
		/// Maps a flag score to points: k0 gives 0, k100 gives 10, up to k500 giving 50. A
		/// hole-in-one multiplies the result by ten, so k300 with a hole-in-one gives 30 × 10 =
		/// 300.
		/// </summary>
		public static int ScoreValue(eFlagScore _score, bool _holeInOne)
        {
			int val = 0;
			switch (_score)
			{
				case eFlagScore.k100:
					val = 10;
					break;
				case eFlagScore.k200:
					val = 20;
					break;
				case eFlagScore.k300:
					val = 30;
					break;
				case eFlagScore.k500:
					val = 50;
					break;
			}

			if (_holeInOne)
            {
				val *= 10;
            }

			return val;
		}

		/// <summary>
		/// Writes the points into _info.dataInt and the label into dataString, then returns the
		/// popper to spawn. Without a hole-in-one, the generic popper is used and the label is just
		/// the points.
		/// </summary>
		public static GameObject SetupPopper(PopperInfo _info, eFlagScore _score, bool _holeInOne, int _holesInOneCount)
        {
            GameObject golfPopper = GolfFlagManager.instance.m_popperGenericBlueprint;
            _info.dataInt = ScoreValue(_score, _holeInOne);
            if (_holeInOne)
            {
                // The streak count picks a bigger popper: 1, 2 or 3 choose the low, medium or high
                // one, and 4 or more choose the best. A count of 0 keeps the generic popper and
                // leaves dataString unchanged.
                switch (_holesInOneCount)
                {
                    case 0:
                        break;
                    case 1:
                        print("1 hole in one.");
                        golfPopper = GolfFlagManager.instance.m_lowValHoleInOnePopBlueprint;
                        _info.dataString = string.Format("Hole-in-One!\n{0} Pts", _info.dataInt);
                        break;
                    case 2:
                        print("2 hole in one.");
                        golfPopper = GolfFlagManager.instance.m_medValHoleInOnePopBlueprint;
                        _info.dataString = string.Format("Two Hole-in-Ones!\n{0} Pts", _info.dataInt);
                        break;
                    case 3:
                        _info.dataString = string.Format("Three Hole-in-Ones!\n{0} Pts", _info.dataInt);
                        golfPopper = GolfFlagManager.instance.m_hiValHoleInOnePopBlueprint;
                        break;
                    default:
                        _info.dataString = string.Format("HOLE-IN-ONE STREAK\n{0} Pts", _info.dataInt);
                        golfPopper = GolfFlagManager.instance.m_bestValHoleInOnePopBlueprint;
                        break;
                }
            }
            else
            {
                _info.dataString = string.Format("{0} Pts", _info.dataInt);
            }

            return golfPopper;
        }

		/// <summary>
		/// Always returns the bonus-time popper. k100 to k300 give 3 seconds and k500 gives 5. k0
		/// leaves _info untouched.
		/// </summary>
		public static GameObject SetupBonusTimePopper(PopperInfo _info, eFlagScore _score, int _holesInOneCount)
        {
            GameObject golfPopper = GolfFlagManager.instance.m_bonusTimeBlueprint;
            switch (_score)
            {
                case eFlagScore.k100:
                    _info.dataInt = 3;
                    _info.dataString = string.Format("Bonus Time!\n{0} Seconds", _info.dataInt);
                    break;
                case eFlagScore.k200:
                    _info.dataInt = 3;
                    _info.dataString = string.Format("Bonus Time!\n{0} Seconds", _info.dataInt);
                    break;
                case eFlagScore.k300:
                    _info.dataInt = 3;
                    _info.dataString = string.Format("Bonus Time!\n{0} Seconds", _info.dataInt);
                    break;
                case eFlagScore.k500:
                    _info.dataInt = 5;
                    _info.dataString = string.Format("Super Bonus Time!\n{0} Seconds", _info.dataInt);
                    break;
            }

            return golfPopper;
        }

		/// <summary>
		/// A hole-in-one is rewarded by hole index 0 to 4, each with its own popper and points of
		/// 100, 200, 300, 500 and 500. Index 4 uses the end-of-game popper. Any other index keeps
		/// the default bonus-hole popper and leaves _info untouched.
		/// </summary>
		public static GameObject SetupBonusHolePopper(PopperInfo _info, eFlagScore _score, int _holeIdx, bool _holeInOne, int _holesInOneCount)
        {
            GameObject golfPopper = GolfFlagManager.instance.m_bonusHolePopper;
			if (_holeInOne)
            {
				switch (_holeIdx)
                {
					case 0:
						golfPopper = GolfFlagManager.instance.m_bonusHoleInOnePopper1;
						_info.dataInt = 100;
						_info.dataString = string.Format("Climb the Volcano\n+{0} Points", _info.dataInt);
						break;
					case 1:
						golfPopper = GolfFlagManager.instance.m_bonusHoleInOnePopper2;
						_info.dataInt = 200;
						_info.dataString = string.Format("Doing Good!\n+{0} Points", _info.dataInt);
						break;
					case 2:
						golfPopper = GolfFlagManager.instance.m_bonusHoleInOnePopper3;
						_info.dataInt = 300;
						_info.dataString = string.Format("You're on Fire!\n+{0} Points", _info.dataInt);
						break;
					case 3:
						golfPopper = GolfFlagManager.instance.m_bonusHoleInOnePopper4;
						_info.dataInt = 500;
						_info.dataString = string.Format("So Close!\n+{0} Points", _info.dataInt);
						break;
					case 4:
						golfPopper = GolfFlagManager.instance.m_endOfGameHolePopper;
						_info.dataInt = 500;
						_info.dataString = string.Format("You made it!\nYou're mother was sooo right about you!\n+{0} Points", _info.dataInt);
						break;
				}
            }
            else
            {
                // Without a hole-in-one, the points follow the flag score, from 10 to 50, and the
                // default bonus-hole popper is returned. k0 sets nothing.
                switch (_score)
                {
                    case eFlagScore.k100:
                        _info.dataInt = 10;
                        _info.dataString = string.Format("+{0} Great Shot!", _info.dataInt);
                        break;
                    case eFlagScore.k200:
                        _info.dataInt = 20;
                        _info.dataString = string.Format("+{0} Good Shot!", _info.dataInt);
                        break;
                    case eFlagScore.k300:
                        _info.dataInt = 30;
                        _info.dataString = string.Format("+{0} Keep Going!", _info.dataInt);
                        break;
                    case eFlagScore.k500:
                        _info.dataInt = 50;
                        _info.dataString = string.Format("+{0} Almost There!\nAim For Hole", _info.dataInt);
                        break;
                }

            }

            return golfPopper;
        }

        /// <summary>
        /// Grows the flag to three times its size with an OutBack overshoot. The random delay (0 to
        /// 0.5 s) and duration (0.3 to 0.5 s) make a row of flags pop up out of step.
        /// </summary>
        public void OnMakeFlagLarge()
		{
			Vector3 s = new Vector3(3.0f, 3.0f, 3.0f);
			float d = Random.Range(0, 0.5f);
			float duration = Random.Range(0.3f, 0.5f);
			transform.DOScale(s, duration).SetEase(Ease.OutBack).SetDelay(d);
		}

		/// <summary>
		/// The reverse of OnMakeFlagLarge: it bounces down to zero scale with the same random delay
		/// and duration ranges. The object is not destroyed.
		/// </summary>
		public void OnMakeFlagSmall()
		{
			float d = Random.Range(0, 0.5f);
			float duration = Random.Range(0.3f, 0.5f);
			transform.DOScale(Vector3.zero, duration).SetEase(Ease.OutBounce).SetDelay(d);
		}

		/// <summary>
		/// Only bonus flags react. The flag zooms to 5× over the first half second, shrinks to zero
		/// over the next half second, and the object is destroyed when the sequence completes,
		/// about one second after the call.
		/// </summary>
		public void DestroyBonusFlag()
        {
			if (BonusFlag)
            {
				Sequence zoomSequence = DOTween.Sequence();
				Vector3 s1 = new Vector3(5.0f, 5.0f, 5.0f);
				zoomSequence.Insert(0f, transform.DOScale(s1, .5f).SetEase(Ease.OutBack));
				zoomSequence.Insert(.5f, transform.DOScale(Vector3.zero, .5f)).OnComplete(() =>
				{
					Destroy(gameObject);
				});
				zoomSequence.Play();
			}
        }

		/// <summary>
		/// Destroy is deferred to the end of the frame, so the print after it still runs.
		/// </summary>
		public void DestroyThisFlag()
        {
			Destroy(gameObject);
			print("Destroyed flag.");
        }
	}
}
