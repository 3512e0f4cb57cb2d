/*
 * Keeps one active lure cursor that reacts to named signals from the shared signal hub: it moves
 * the lure parent to a given local position, fades the lure's material opacity and reparents hooks
 * next to the lure. Awake subscribes the handlers and OnDestroy removes them with the same names,
 * types and methods. The class also answers world-space distance, direction and position queries
 * about the lure parent.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;

namespace Uno
{
	/// <summary>
	/// Responsible for controlling the fishing cursor
	/// </summary>

	public class LureCursorController : MonoBehaviour
	{
		// singleton reference
		private static LureCursorController s_instance = null;
		/// <summary>
		/// Stays null until the first instance runs Awake.
		/// </summary>
		public static LureCursorController instance { get { return s_instance; } }

		//==============================================================================
		#region Members & Initialization
		//==============================================================================

		[SerializeField] Transform m_lureParent;
		[SerializeField] GameObject m_lure;
		/// <summary>
		/// Static, so it is shared by every class; only the instance that survives the singleton
		/// check assigns it.
		/// </summary>
		public static Transform LureTransform;


		// renderer
		Renderer m_cursorRenderer;

		bool m_cursorState;


		private void Awake()
		{
			// singleton code
			if (s_instance == null)
			{
				s_instance = this;
			}
			else if (s_instance != this)
			{
				// A duplicate returns before subscribing, so only the kept instance receives
				// signals.
				Destroy(gameObject);
				return;
			}

			// subscribe to events
			FishSignal.Instance.SubscribeToSignal<Vector3>("MoveLureCursor", OnMoveLureCursor);
			FishSignal.Instance.SubscribeToSignal<HookController>("AttachHookToLureCursor", OnAttachHookToLureCursor);
			FishSignal.Instance.SubscribeToSignal<HookController>("AttachHookToDiarama", OnDetachHookToDiarama);
			FishSignal.Instance.SubscribeToSignal<float>("kSetBobberOpacity", OnSetBobberOpacity);

			// Fetched once; OnSetBobberOpacity fades this renderer's material.
			m_cursorRenderer = m_lure.GetComponent<Renderer>();
			LureTransform = m_lureParent;

		}

		private void OnDestroy()
		{

			if (s_instance == null)
			{
				s_instance = this;
			}
			else if (s_instance != this)
			{
				Destroy(gameObject);
				// Returning here skips unsubscribing, which matches a duplicate that never
				// subscribed in Awake.
				return;
			}

			// unsubscribe to events
			FishSignal.Instance.UnsubscribeToSignal<Vector3>("MoveLureCursor", OnMoveLureCursor);
			FishSignal.Instance.UnsubscribeToSignal<HookController>("AttachHookToLureCursor", OnAttachHookToLureCursor);
			FishSignal.Instance.UnsubscribeToSignal<HookController>("AttachHookToDiarama", OnDetachHookToDiarama);
			FishSignal.Instance.UnsubscribeToSignal<float>("kSetBobberOpacity", OnSetBobberOpacity);
		}

		//==============================================================================
		#endregion Initialization
		#region Event Callbacks
		//==============================================================================

		void OnMoveLureCursor(Vector3 _localPosition)
		{
			m_lureParent.transform.localPosition = _localPosition;
		}

		void OnSetBobberOpacity(float _opacity)
		{
			// Tweens the material colour's alpha to the given value over 0.35 seconds; reading
			// .material gives this renderer its own material copy.
			m_cursorRenderer.material.DOFade(_opacity, 0.35f);
		}

		void OnAttachHookToLureCursor(HookController _hook)
		{
			// The hook becomes a sibling of the lure parent, so later local moves of the lure
			// parent do not carry it.
			_hook.transform.SetParent(m_lureParent.parent);
		}
		void OnDetachHookToDiarama(HookController _hook)
		{
			
		}
		//==============================================================================
		#endregion Event Callbacks
		#region Public Methods
		//==============================================================================

		// public accessors - get the distance between the main lure transform and a point
		public float Distance(Vector3 _fromPoint)
		{
			return Vector3.Distance(m_lureParent.position, _fromPoint);
		}

		// returns a unitized direction vector from the main lure to a point
		public Vector3 UnitizedVector(Vector3 _fromPoint)
		{
			// Points from the given point toward the lure: with the lure at (0,0,5) and the point
			// at (0,0,1), the result is (0,0,1), and it is zero when the two coincide.
			Vector3 directionVector = m_lureParent.position - _fromPoint;
			return directionVector.normalized;
		}

		public Vector3 LurePosition()
		{
			return m_lureParent.position;
		}
	    #endregion
	}
}
