/*
 * Pulses the aiming reticle's scale and colour, and turns it into a placed marker on request.
 * Update advances a sine phase whose absolute value drives an AnimationCurve for the scale between
 * MinScale and MaxScale, and a Gradient for the colour. SetPullForce widens MaxScale.
 * kDropReticleMarker leaves a marker copy and hides the reticle until kDestroyGolfMarker shows it
 * again.
 */
using UnityEngine;

namespace Uno.Golf
{
	public class ReticleController : MonoBehaviour {
		public static Vector3 MinScale = new Vector3(0.25f,0.25f,0.25f);
		public static Vector3 MaxScale = Vector3.one;
		private static Vector3 m_upperScaleSize =  new Vector3(3f,3f,3f);

		[SerializeField] 
		private AnimationCurve m_scaler = new AnimationCurve();
		[SerializeField] 
		private Gradient m_markerColor = new Gradient();
		
		[SerializeField] private GameObject ReticleMarkerBlueprint;
		[SerializeField] private Transform MarkerParent;
		[SerializeField] private Renderer CircleReticleRenderer;

		public static float CurrentScale;

		private float m_lastTargetScale;
		private float m_sin; 
		private static float m_unitizedScale;

		void Awake()
		{
			m_sin = 0f;
			GolfSignal.Instance.SubscribeToSignal<float>("kDropReticleMarker",OnDropReticleMarker);
			GolfSignal.Instance.SubscribeToSignal("kDestroyGolfMarker",OnDestroyGolfMarker);
		}
		void OnDestroy()
		{
			GolfSignal.Instance.UnsubscribeToSignal<float>("kDropReticleMarker",OnDropReticleMarker);
			GolfSignal.Instance.UnsubscribeToSignal("kDestroyGolfMarker",OnDestroyGolfMarker);
		}

		void Update() {
			m_sin += Time.deltaTime * 3f;
			// With the phase advancing 3 radians a second, |sin| peaks about every 1.05 s.
			m_unitizedScale = Mathf.Abs(Mathf.Sin(m_sin));
			float percent = m_scaler.Evaluate(m_unitizedScale);
			Vector3 newScale = Vector3.Lerp(MinScale, MaxScale, percent);
			this.transform.localScale = newScale;
			CircleReticleRenderer.material.color = m_markerColor.Evaluate(m_unitizedScale);
		}

		public static void SetPullForce(float _pullPercent)
		{
			// MaxScale is static and shared by every reticle. A pull of 0.5 gives 0.25 + 0.5 ×
			// 2.75 = 1.625 on each axis.
			MaxScale = Vector3.Lerp(MinScale, m_upperScaleSize, _pullPercent);
		}

		public static Vector3 PeterbForce(Vector3 _exactForce, Vector3 _edgeForce)
		{
			// The factor runs from 1 at CurrentScale 0 to 1.2 at 1; 0.5 gives 1.1 on each axis.
			float sclrVal = Mathf.Lerp(1f, 1.2f, CurrentScale);
			return new Vector3(sclrVal,sclrVal,sclrVal);
		}

		public static float ReticleScale()
		{
			return m_unitizedScale;
		}

		//Signals
		
		void OnDropReticleMarker(float _percent)
		{
			
			GolfReticleMarkerController _marker = 
				Instantiate(ReticleMarkerBlueprint,MarkerParent).GetComponent<GolfReticleMarkerController>();
			
			if(_marker)
				_marker.InitMarker(
					this.transform.position,this.transform.localScale,m_markerColor.Evaluate(_percent));
			
			// The subscriptions live in Awake and OnDestroy, so the hidden reticle still receives
			// kDestroyGolfMarker and can show itself again.
			this.gameObject.SetActive(false);
		}

		void OnDestroyGolfMarker()
		{
			this.gameObject.SetActive(true);
		}
	}
}
