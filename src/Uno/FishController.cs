/*
 * Drives one fish from spawn to removal. Spawn places the fish and starts AlterVector, which
 * re-aims it at the spawner's waypoints or veers it away from other fish; Update moves it forward
 * and slerps it toward that bearing. Touching the hook trigger switches the fish to caught and
 * emits "FishHooked". Later, PutFishOnHook freezes it and PrepFishToExplode tweens it to a hand
 * anchor, where it bursts into an explode prefab and emits fireworks and "kAddCan". Both finishing
 * the route and being caught emit "SpawnFish" with this fish's spawner.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using Uno;


namespace Uno
{
	public class FishController : MonoBehaviour
	{
		public enum eFishColor
		{
			kRed,
			kBlue,
			kGreen,
			kYellow,
			kRainbow,
			kLast,
			/// <summary>
			/// kEmpty shares kLast's value, so the colours map to 0 to 4 and 5 means none. The
			/// value is sent with "kAddCan" as a can blueprint index.
			/// </summary>
			kEmpty = kLast
		};

		public enum eFishSize
		{
			kEmpty,
			kSmall,
			kMedium,
			kLarge,
		};

		[SerializeField] private float MaxSpeed = 1f;
		/// <summary>
		/// Fraction of the remaining turn toward m_bearing that Update applies each frame.
		/// </summary>
		private float m_lerpPercent = 0.01f;

		/// <summary>
		/// Child scales: MediumFish is used while swimming, and the three size vectors are given to
		/// the explode prefab's pieces.
		/// </summary>
		private static Vector3 SmallFish = new Vector3(4f, 4f, 4f);
		private static Vector3 MediumFish = new Vector3(7.5f, 7.5f, 7.5f);
		private static Vector3 LargeFish = new Vector3(10f, 10f, 10f);

		private static Vector3 SmallFishCaught = new Vector3(4f, 4f, 4f);
		private static Vector3 MediumFishCaught = new Vector3(5f, 5f, 5f);
		private static Vector3 LargeFishCaught = new Vector3(6f, 6f, 6f);

		/// <summary>
		/// Ranges for the random "_SwimSpeed" shader value; rainbow fish use a range twice as high.
		/// </summary>
		private static float SwimSlow = 0.75f;
		private static float SwimFast = 2f;
		private static float RainbowSwimSlow = 1.5f;
		private static float RainbowSwimFast = 4f;

		[SerializeField]
		private FishExplodeController ExplodeBlueprint;
		[SerializeField]
		private GameObject RainbowParticleEffect;

		private float m_mySpeed;
		private float m_mySwimSpeed;
		private float m_nextSpeed;
		private float m_nextSwimSpeed;
		public eFishSize FishSize = eFishSize.kEmpty;
		public eFishColor FishColor;

		public enum eFishState
		{
			kSwimming,
			kCaught,
			kDoNothing,
		};

		private eFishState m_fishState;
		/// <summary>
		/// Speed boost from a scurry; Update decays it toward 1.
		/// </summary>
		private float m_scurryMultiplier;
		private FishSpawner m_spawner;
		private int m_waypointIndex;
		private Quaternion m_bearing;
		private int m_hookedFishIndex;
		private float m_hookedFishDelay;
		private float m_hookedFishDelayScratch;
		private Material m_fishMaterial;

		private void Awake()
		{
			// A fish stays in kDoNothing until Spawn, so it neither moves nor can be caught before
			// then.
			m_fishState = eFishState.kDoNothing;
		}

		private void InitFishSizeForSwimming()
		{
			// The first child is expected to carry the renderer. Reading .material gives this fish
			// its own material instance, so its shader values do not change other fish.
			Renderer chunk = transform.GetChild(0).GetComponent<Renderer>();

			if(chunk != null)
			{

				m_fishMaterial = chunk.material;
				m_fishMaterial.SetFloat("_SwimStrength", UnityEngine.Random.Range(5f, 7f));

				if(FishColor == eFishColor.kRainbow)
				{
					m_fishMaterial.SetFloat("_SwimSpeed", UnityEngine.Random.Range(RainbowSwimSlow, RainbowSwimFast));
				}
				else
				{
					m_fishMaterial.SetFloat("_SwimSpeed", UnityEngine.Random.Range(SwimSlow, SwimFast));
				}
			}

			SetChildrenScale(MediumFish);
			this.transform.localScale = Vector3.one;;

			m_lastLookDir = Quaternion.LookRotation(this.transform.forward, Vector3.up);
		}

		private void InitFishSizeWhenCaught()
		{
			Renderer chunk = transform.GetChild(0).GetComponent<Renderer>();
			if (chunk != null)
			{

				m_fishMaterial = chunk.material;
				m_fishMaterial.SetFloat("_SwimStrength", 0f);
				m_fishMaterial.SetFloat("_SwimSpeed", 0f);
			}

			if (RainbowParticleEffect)
			{
				RainbowParticleEffect.SetActive(false);
			}

			SetChildrenScale(MediumFishCaught);
		}

		private void SetChildrenScale(Vector3 _scale)
		{
			for (int child = 0; child < transform.childCount; ++child)
			{
				transform.GetChild(child).localScale = _scale;
			}
		}

		public void Spawn(FishSpawner _spawner, int _wayPointIndex, Vector3 _initialPosition)
		{
			m_spawner = _spawner;
			m_waypointIndex = _wayPointIndex;
			transform.position = _initialPosition;

			// The initial heading comes from the spawner for the starting waypoint.
			Quaternion bearing = m_spawner.GetNextBearing(m_waypointIndex, transform);
			transform.rotation = bearing;
			ChangeSpeed();

			StartCoroutine(AlterVector());
			transform.localScale = Vector3.zero;

			transform.DOScale(Vector3.one, 0.5f);

			m_fishState = eFishState.kSwimming;

			FishSignal.Instance.SubscribeToSignal<Vector3, float>("fishScurry", OnFishScurry);

			// Range(0, 3) returns 0 to 2, so adding 1 picks kSmall, kMedium or kLarge and never
			// kEmpty.
			FishSize = (FishController.eFishSize)(UnityEngine.Random.Range(0, 3) + 1);

			InitFishSizeForSwimming();
		}

		private void OnDestroy()
		{
			StopAllCoroutines();
			FishSignal.Instance.UnsubscribeToSignal<Vector3, float>("fishScurry", OnFishScurry);
		}

		private void Update()
		{
			// Swim this fish.
			if(m_fishState == eFishState.kSwimming)
			{
				// The boost decays by 1% per frame with a floor of 1. For example, a boost of 4
				// takes about 138 frames to fall back to 1.
				m_scurryMultiplier *= 0.99f;
				if(m_scurryMultiplier < 1f)
				{
					m_scurryMultiplier = 1f;
				}

				transform.Translate(Vector3.forward * (m_mySpeed * m_scurryMultiplier)  * Time.deltaTime);

				Quaternion q = transform.rotation;
				transform.rotation = Quaternion.Slerp(q, m_bearing, m_lerpPercent);
				// m_mySpeed starts at 0 and eases 1% per frame toward m_nextSpeed, so a new fish
				// accelerates gradually.
				m_mySpeed = Mathf.Lerp(m_mySpeed, m_nextSpeed, 0.01f);
			}
		}


		private Quaternion m_lastLookDir;
		private bool AmIHeadingTowardFish(Quaternion _dir)
		{
			RaycastHit info;
			bool answer = false;

			Vector3 hypothetical = _dir * new Vector3(0, 0, 1f);

			// Casts 2 units along a candidate heading. Hitting a fish also halves m_nextSpeed, so
			// every blocked check slows the fish's target speed.
			if (Physics.Raycast(this.transform.position, hypothetical, out info, 2f))
			{
				if(info.collider.gameObject.layer == (int) eLayer.kOnlyFish)
				{
					m_nextSpeed *= 0.5f;
					answer = true;
				}
			}

			return answer;
		}

		private void ChangeSpeed()
		{
			float percent = UnityEngine.Random.Range(0f, 1f);
			// The target speed lies between 25% and 100% of MaxSpeed. For example, MaxSpeed 1 with
			// percent 0.4 gives 0.25 + 0.75 × 0.4 = 0.55.
			m_nextSpeed = Mathf.Lerp(MaxSpeed * 0.25f, MaxSpeed, percent);
		}

		// apply a bearing change gradually
		IEnumerator AlterVector()
		{
			float delay = 0.1f;

			yield return new WaitForSeconds(delay);

			transform.DOKill();

			if (m_spawner.ReachedNextWayPoint(m_waypointIndex, transform))
			{
				m_waypointIndex = m_spawner.GetNextWayPoint(m_waypointIndex);
				// A result of -1 means the route has ended: the fish is destroyed and a
				// replacement is requested.
				if(m_waypointIndex == -1)
				{
					// There are no more points.
					KillFish();
					FishSignal.Instance.EmitSignal<FishSpawner>("SpawnFish", m_spawner);
					yield break;
				}
			}

			// If the current heading is blocked, the fish tries one random turn of up to 45
			// degrees either way. It keeps the turn only if that direction is clear; otherwise its
			// bearing is unchanged until the next tick.
			if(AmIHeadingTowardFish(m_lastLookDir))
			{
				m_mySpeed *= 0.98f;
				float angle = UnityEngine.Random.Range(-45f, 45f);
				Quaternion tempQ = Quaternion.LookRotation(this.transform.forward, Vector3.up) * Quaternion.AngleAxis(angle, Vector3.up);
				if(!AmIHeadingTowardFish(tempQ))
				{
					m_lastLookDir = tempQ;
					m_bearing = tempQ;
				}
			}
			else
			{
				m_bearing = m_spawner.GetNextBearing(m_waypointIndex, transform);
				m_lastLookDir = m_bearing;
			}

			if(m_waypointIndex != -1)
			{
				// Each pass starts the next one, which gives a 0.1 s tick until coroutines are
				// stopped.
				StartCoroutine(AlterVector());
			}

			// Occassionally, change their speed.
			if(UnityEngine.Random.Range(0, 100) < 25)
			{
				ChangeSpeed();
			}
		}

		public void KillFish()
		{
			Destroy(this.gameObject);
		}

		private void OnTriggerEnter(Collider other)
		{
			// The fish is caught only if it touches the hook trigger while swimming, fewer than 15
			// fish are on the hook, and the hook is in its catchable state.
			if ((other.gameObject.layer == (int) eLayer.kCapsuleTrigger) && (m_fishState == eFishState.kSwimming) && HookController.FishCaughtCount < 15 && HookController.instance.CanFishBeCaught())
			{
				m_fishState = eFishState.kCaught;
				StopAllCoroutines();
				transform.DOKill();

				InitFishSizeWhenCaught();

				FishSignal.Instance.EmitSignal<FishController>("FishHooked", this);

				// KARL MODE
				if(HookController.FishCaughtCount == 1)
				{
					FishSignal.Instance.EmitSignal< KarlController.eKarlAnim >("KarlAnim", KarlController.eKarlAnim.kGotBite);
				}

				FishSignal.Instance.EmitSignal<FishSpawner>("SpawnFish", m_spawner);

			}
		}

		private void OnFishScurry(Vector3 _disturbanceOrigin, float _radius)
		{
			if (m_fishState == eFishState.kSwimming && Vector3.Distance(transform.position, _disturbanceOrigin) < _radius)
			{
				// A boost of 3 to 5 times speed applies only to swimming fish inside the radius.
				m_scurryMultiplier = UnityEngine.Random.Range(3f, 5f);
				FishSignal.Instance.EmitSignal<string, Vector3>( "PlayEffect", "rejectFishFx", transform.position);
			}
		}

		public void FadeOutCelebrate(Vector3 _offscreenPos)
		{
			float delay = 0.5f;
			float moveTime = 0.25f;

			Sequence s = DOTween.Sequence();
			// The inflate tween runs outside the sequence: the fish grows to 2 times its scale
			// over 0.5 s, then moves offscreen in 0.25 s and is destroyed at 0.75 s.
			InflateFish(2f, delay, Ease.OutBack);
			s.Insert(delay, transform.DOMove(_offscreenPos, moveTime));
			s.InsertCallback(delay + moveTime, KillFish);
			s.Play();
		}

		public void InflateFish(float _scale, float _duration, Ease _ease = Ease.Linear)
		{
			Vector3 targetScale = new Vector3(_scale, _scale, _scale);

			transform.DOScale(targetScale, _duration).SetEase(_ease);
		}


		/// <summary>
		/// Freezes physics and swimming and stores the hand slot and update delay that
		/// DecrementUpdateDelay and PrepFishToExplode use.
		/// </summary>
		public void PutFishOnHook(int _handSlotIndex, float _updatedelay)
		{
			Rigidbody rb = GetComponent<Rigidbody>();
			if (rb != null)
			{
				rb.isKinematic = true;
			}

			m_fishState = eFishState.kDoNothing;

			m_hookedFishIndex = _handSlotIndex;
			m_hookedFishDelay = _updatedelay;
			m_hookedFishDelayScratch = _updatedelay;

			transform.DOKill();
			StopAllCoroutines();
		}

		/// <summary>
		/// Returns true once per delay period. The scratch timer resets to the full delay rather
		/// than carrying over the overshoot; for example, a delay of 0.2 s gives true about every
		/// 0.2 s plus one frame.
		/// </summary>
		public bool DecrementUpdateDelay()
		{
			bool answer = false;

			m_hookedFishDelayScratch -= Time.deltaTime;
			if (m_hookedFishDelayScratch < 0)
			{
				m_hookedFishDelayScratch = m_hookedFishDelay;
				answer = true;
			}

			return answer;
		}

		public void PrepFishToExplode(float _delay)
		{
			// The fish is reparented into its hand slot first, so the local move below is measured
			// within that parent.
			FishingHand.ParentFishToHand(this.transform, m_hookedFishIndex);

			ExplodeFishBegin(_delay, 1f);
		}

		public void ExplodeFishBegin(float _start, float _duration)
		{
			Sequence s = DOTween.Sequence();

			// The anchor's rotation and scale are the targets the fish tweens to over _duration.
			Transform t = FishingHand.GetExplodingAP(m_hookedFishIndex);

			s.Insert(_start, transform.DORotateQuaternion(t.rotation, _duration));

			s.Insert(_start, transform.DOScale(t.localScale, _duration));
			s.InsertCallback(_start + 0.05f, DoSplash);
			s.Insert(_start, transform.DOLocalMove(Vector3.zero, _duration).OnComplete(()=>
				{
					// The explode prefab is parented to the anchor and its pieces are scaled by
					// FishSize; kEmpty leaves the prefab's own scales. It then copies this fish's
					// world pose before the fish is destroyed.
					GameObject e = GameObject.Instantiate(ExplodeBlueprint.gameObject, t);

					FishExplodeController fec = e.GetComponent<FishExplodeController>();
					switch(FishSize)
					{
						case eFishSize.kSmall:
							fec.SetChildrenScale(SmallFish);
							break;
						case eFishSize.kMedium:
							fec.SetChildrenScale(MediumFish);
							break;
						case eFishSize.kLarge:
							fec.SetChildrenScale(LargeFish);
							break;

					}
					e.transform.position = this.transform.position;
					e.transform.rotation = this.transform.rotation;
					e.transform.localScale = this.transform.localScale;

					FishSignal.Instance.EmitSignal<string, Vector3>( "PlayEffect", "FishFireworks", transform.position);
					FishSignal.Instance.EmitSignal<Vector3, int>("kAddCan", transform.position, (int)FishColor);

				    KillFish();
				}));

			s.Play();
		}

		private void DoSplash()
		{
			// The splash runs 0.05 s after the explode tweens begin.
			FishSignal.Instance.EmitSignal<string, Vector3>( "PlayEffect", "SplashFx", transform.position);
			FishSignal.Instance.EmitSignal<string, Vector3>( "PlayEffect", "SplashHugeFx", transform.position);

			AudioManager.Instance.PlaySound3DOneShot("SE_Splash01", this.transform);
		}
	}
}
