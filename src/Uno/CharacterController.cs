/*
 * Puts a character's animation and gaze components behind one set of calls. Start loads a data
 * record named by m_dataname and keeps the first IAnimationController found on the object. It adds
 * a debug animation component or a gaze component when the data asks for one and none is present.
 * The public methods forward to those components, so they work only after Start has run.
 */
using UnityEngine;

namespace Uno
{
	public class CharacterController : MonoBehaviour
	{
		/*
		####################################################################
		[SECTION] INSPECTOR DATA
		####################################################################
		*/

		[SerializeField] private string m_dataname;
		
		// gaze controller
		private CharacterControllerGaze m_gazeController;

		// animation controller
		private IAnimationController m_animationController = null;

		// debug animation controller
		private AnimationControllerDebug m_animationDebugController = null;


		/*
		####################################################################
		[SECTION] MEMBERS
		####################################################################
		*/

		// json template data
		[System.Serializable]
		public struct Data
		{
			public string name;
			public string animation;
			/// <summary>
			/// Names the data resource given to an added gaze controller; when it is null or empty,
			/// no gaze controller is added.
			/// </summary>
			public string gaze;
			/// <summary>
			/// When true, an AnimationControllerDebug is added if the object has none.
			/// </summary>
			public bool debug;
		};

		// data accessor
		private Data m_data;


		/*
		####################################################################
		[SECTION-0] INITILIZATION
		####################################################################
		*/

		private void Awake()
		{
			
		}

		private void Start()
		{
			// load data
			m_data = new Data();
			Uno.Data.LoadResource(m_dataname, ref m_data);

            // The loop keeps the first non-null IAnimationController in component order; with
            // none, m_animationController stays null.
            foreach (IAnimationController iac in GetComponents<IAnimationController>())
            {
                    if (iac != null)
                    {
                            m_animationController = iac;
                            break;
                    }
            }

            m_animationDebugController = GetComponent<AnimationControllerDebug>();
			if (m_animationDebugController == null && m_data.debug == true)
			{
				m_animationDebugController = gameObject.AddComponent<AnimationControllerDebug>();
			}

			m_gazeController = GetComponent<CharacterControllerGaze>();
			// An existing gaze component is kept as is. A new one's m_dataname is set right after
			// AddComponent, before the new component's Start reads it.
			if (m_gazeController == null && m_data.gaze != null && m_data.gaze != "")
			{
				m_gazeController = gameObject.AddComponent<CharacterControllerGaze>();
				m_gazeController.m_dataname = m_data.gaze;
			}
		}

		/*
		####################################################################
		[SECTION-1] UPDATE
		####################################################################
		*/

		public void PlayAnimation(string animation)
		{
			m_animationController.PlayAnimation(animation);
		}

		public void StopAnimation()
		{
			m_animationController.StopAnimation();
		}

		public string GetAnimation()
		{
			return m_animationController.GetCurrentAnimation();
		}
		
		/// <summary>
		/// SetState and GetState make the same calls as PlayAnimation and GetAnimation, so a state
		/// name is used directly as an animation name.
		/// </summary>
		public void SetState(string stateName)
		{
			m_animationController.PlayAnimation(stateName);
		}
		
		public string GetState()
		{
			return m_animationController.GetCurrentAnimation();
		}
		
		public void SetGazeTarget( Transform transform )
		{
			// This relies on a gaze controller having been found or added in Start.
			m_gazeController.target = transform;
		}
	}
}
