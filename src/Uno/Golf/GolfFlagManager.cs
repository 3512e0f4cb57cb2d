/*
 * Owns the live flags and the popper blueprints that GolfFlagController's static Setup methods
 * read through instance. On wake, it subscribes to GolfSignal requests to spawn normal, bonus and
 * last flags, to grow or shrink every flag, and to remove a bonus flag or a flag near a point.
 * Each spawned controller is kept in m_activeFlags until one of the removal handlers takes it out.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Uno.Golf
{
	public class GolfFlagManager : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake with no duplicate check, so the most recently woken manager wins.
		/// </summary>
		private static GolfFlagManager s_instance;

		[SerializeField]
		GameObject m_flagBlueprint;

		public GameObject m_tryAgainBlueprint;

		public GameObject m_popperGenericBlueprint;
		public GameObject m_lowValHoleInOnePopBlueprint;
		public GameObject m_medValHoleInOnePopBlueprint;
		public GameObject m_hiValHoleInOnePopBlueprint;
		public GameObject m_bestValHoleInOnePopBlueprint;
		public GameObject m_bonusTimeBlueprint;
		public GameObject m_FinalHolePopper;
		public GameObject m_FinalHoleInOnePopper;
		public GameObject m_bonusHolePopper;
		public GameObject m_bonusHoleInOnePopper1;
		public GameObject m_bonusHoleInOnePopper2;
		public GameObject m_bonusHoleInOnePopper3;
		public GameObject m_bonusHoleInOnePopper4;
		public GameObject m_endOfGameHolePopper;
		public GameObject m_extraBallPopper;
		public static GolfFlagManager instance
		{
			get
			{
				return s_instance;
			}
		}

		/// <summary>
		/// Every flag spawned through the request handlers is added here. The grow, shrink and
		/// removal signals act only on this list.
		/// </summary>
		List<GolfFlagController> m_activeFlags = new List<GolfFlagController>();

		private int BonusFlagLevel;

		void Awake()
		{
			BonusFlagLevel = 0;
			s_instance = this;
			// The same handler signatures are passed to the Unsubscribe calls in OnDestroy, so
			// these names and type arguments must stay in step.
			GolfSignal.Instance.SubscribeToSignal<Transform, GolfFlagController.eFlagScore>("kRequestFlag", OnRequestFlag);
			GolfSignal.Instance.SubscribeToSignal<Transform, GolfFlagController.eFlagScore>("kRequestBonusFlag", OnRequestBonusFlag);
			GolfSignal.Instance.SubscribeToSignal<Transform, GolfFlagController.eFlagScore>("kRequestLastFlag", OnRequestLastFlag);
			GolfSignal.Instance.SubscribeToSignal("kMakeFlagsBig", OnMakeFlagsBig);
			GolfSignal.Instance.SubscribeToSignal("kMakeFlagsSmall", OnMakeFlagsSmall);
			GolfSignal.Instance.SubscribeToSignal("kDestroyBonusFlags", DestroyAllBonusFlags);
			GolfSignal.Instance.SubscribeToSignal<Vector3>("kDestroyFlagNearHere", OnDestroyFlagNearHere);
		}

        void OnDestroy()
        {
			GolfSignal.Instance.UnsubscribeToSignal<Transform, GolfFlagController.eFlagScore>("kRequestFlag", OnRequestFlag);
			GolfSignal.Instance.UnsubscribeToSignal<Transform, GolfFlagController.eFlagScore>("kRequestBonusFlag", OnRequestBonusFlag);
			GolfSignal.Instance.UnsubscribeToSignal<Transform, GolfFlagController.eFlagScore>("kRequestLastFlag", OnRequestLastFlag);
			GolfSignal.Instance.UnsubscribeToSignal("kMakeFlagsBig", OnMakeFlagsBig);
			GolfSignal.Instance.UnsubscribeToSignal("kMakeFlagsSmall", OnMakeFlagsSmall);
			GolfSignal.Instance.UnsubscribeToSignal("kDestroyBonusFlags", DestroyAllBonusFlags);
			GolfSignal.Instance.UnsubscribeToSignal<Vector3>("kDestroyFlagNearHere", OnDestroyFlagNearHere);
        }

		/// <summary>
		/// A normal flag is parented to this manager. InitializeFlag then copies the hole's world
		/// position into its local position.
		/// </summary>
		void OnRequestFlag(Transform _parentHole, GolfFlagController.eFlagScore _score)
        {
			GameObject flagObj = GameObject.Instantiate(m_flagBlueprint, transform);
			GolfFlagController c = flagObj.GetComponent<GolfFlagController>();
			c.InitializeFlag(_parentHole, _score);
			m_activeFlags.Add(c);
        }

        void OnRequestBonusFlag(Transform _parentHole, GolfFlagController.eFlagScore _score)
        {
			// At most one bonus flag exists at a time, because any earlier bonus flag is removed
			// before the new one is spawned.
			DestroyAllBonusFlags();

			// Unlike the other flag types, the bonus flag is parented to the hole. That is why
			// InitializeBonusFlag can zero its local position to place it on the hole.
			GameObject flagObj = GameObject.Instantiate(m_flagBlueprint, _parentHole);
			GolfFlagController c = flagObj.GetComponent<GolfFlagController>();
			c.InitializeBonusFlag(_parentHole, _score);
			m_activeFlags.Add(c);
			// The bonus flag grows straight away. Other flags stay at zero scale until
			// kMakeFlagsBig arrives.
			c.OnMakeFlagLarge();
		}

		void OnRequestLastFlag(Transform _parentHole, GolfFlagController.eFlagScore _score)
		{
			GameObject flagObj = GameObject.Instantiate(m_flagBlueprint, transform);
			GolfFlagController c = flagObj.GetComponent<GolfFlagController>();
			// InitializeFlag clears LastFlag, so the value that lasts is the one
			// InitializeLastFlag sets afterwards.
			c.LastFlag = true;
			c.InitializeLastFlag(_parentHole, _score);
			m_activeFlags.Add(c);
		}

		/// <summary>
		/// Stops after the first bonus flag it finds. The entry leaves the list at once, while its
		/// object is destroyed about a second later, when the zoom finishes.
		/// </summary>
		void DestroyAllBonusFlags()
        {
			for(int i = 0; i < m_activeFlags.Count; ++i)
            {
				if (m_activeFlags[i].BonusFlag)
                {
					m_activeFlags[i].DestroyBonusFlag();
					m_activeFlags.RemoveAt(i);
					return;
				}
            }
        }

		void OnMakeFlagsBig()
		{
			for (int i = 0; i < m_activeFlags.Count; ++i)
			{
				m_activeFlags[i].OnMakeFlagLarge();
			}
		}
		void OnMakeFlagsSmall()
		{
			for (int i = 0; i < m_activeFlags.Count; ++i)
			{
				m_activeFlags[i].OnMakeFlagSmall();
			}
		}

		/// <summary>
		/// Removes only the first listed flag within one world unit of _wsPos and destroys it
		/// immediately. If none is that close, nothing changes.
		/// </summary>
		void OnDestroyFlagNearHere(Vector3 _wsPos)
        {
			for (int i = 0; i < m_activeFlags.Count; ++i)
			{
				if (Vector3.Distance(_wsPos, m_activeFlags[i].transform.position) < 1)
                {
					m_activeFlags[i].DestroyThisFlag();
					m_activeFlags.RemoveAt(i);
					return;
				}
			}
        }
	}
}
