/*
 * Places the tee and ball between shots. The tee starts at zero scale, pops in on
 * kMakeGolferAppear and then emits kSetupFirstTee. MoveToPosition tweens the tee and carries the
 * ball back onto BallStartPosition with its physics off. Once the ball is there, it re-enables
 * physics and emits kStartNextShot and kDestroyFlagNearHere.
 */
using DG.Tweening;
using UnityEngine;

namespace Uno.Golf
{
	public class TeeManager : MonoBehaviour {
		public Transform BallStartPosition;
		
		[SerializeField] private BallController m_ball;
		private GolfTargetBase m_lastTarget;
		

		void Awake()
		{
			GolfSignal.Instance.SubscribeToSignal("kMakeGolferAppear",OnGolferAppear);
			GolfSignal.Instance.SubscribeToSignal<GolfTargetBase>("kMoveTargetToTee",OnMoveTargetToTee);
			transform.localScale = Vector3.zero;
		}

		void OnDestroy()
		{
			GolfSignal.Instance.UnsubscribeToSignal("kMakeGolferAppear",OnGolferAppear);
			GolfSignal.Instance.UnsubscribeToSignal<GolfTargetBase>("kMoveTargetToTee",OnMoveTargetToTee);
		}

		// The landed strip target, released by its slot, goes with the tee until the tee moves on.
		void OnMoveTargetToTee(GolfTargetBase _target)
		{
			m_lastTarget = _target;
		}

		void OnGolferAppear()
		{
			transform.DOScale(Vector3.one,.5f).SetEase(Ease.OutBounce).
				OnComplete(delegate
				{
					GolfSignal.Instance.EmitSignal("kSetupFirstTee");
				});
		}

		public void MoveToPosition(Vector3 _pos)
		{
			transform.DOLocalMove(_pos, .75f);
			m_ball.DisableRigidBody();
			// The ball keeps its world position when reparented, so the local tween to zero slides
			// it from where it lay onto the tee point.
			m_ball.transform.SetParent(BallStartPosition,true);
			
			m_ball.transform.DOLocalMove(Vector3.zero, .5f).OnComplete(delegate
			{
				m_ball.EnableRigidBody();
				GolfSignal.Instance.EmitSignal<bool>("kStartNextShot",false);
				
				GolfSignal.Instance.EmitSignal<Vector3>("kDestroyFlagNearHere",transform.position);
			});

			if (m_lastTarget)
			{
				// The target stored by kMoveTargetToTee is destroyed right away, without waiting
				// for the tweens.
				m_lastTarget.DestroyTarget();
			}

			m_lastTarget = null;
		}

		public Vector3 BallTeeOffLocation()
		{
			return BallStartPosition.position;
		}
	}
}
