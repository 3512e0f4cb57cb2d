/*
 * Adds a configurable set of camera filter components to this GameObject and animates them in and
 * out. m_filterTypes holds the configuration as CameraFilterHolder entries, while m_activeFilters
 * records which entries currently have components attached; ApplyFilter fills it, EndFilter runs
 * each entry's end callback, and the RemoveFilters coroutine destroys the components and empties
 * it after the transition. While a transition runs, DOTween's default time-scale independence is
 * forced on and later restored from Update. ApplyTemporaryFilter swaps in a different
 * configuration until the "EndTemporaryCameraFilter" signal arrives, then restores the previous
 * one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Uno
{
	public class CameraFilterer : MonoBehaviour
	{
		/// <summary>
		/// Describes one filter: the component type to add, plus optional callbacks that receive
		/// the transition duration and the component instances so they can tween their parameters.
		/// </summary>
		public class CameraFilterHolder
		{
			public Type filterType;
			public Action<float, List<MonoBehaviour>> onApply;
			public Action<float, List<MonoBehaviour>> onEnd;
		}

	#region Member Variables
		/// <summary>
		/// Configuration used by the next ApplyFilter; stored as object and cast back to
		/// CameraFilterHolder when read.
		/// </summary>
		private List<object> m_filterTypes = new List<object>();
		/// <summary>
		/// Non-empty from ApplyFilter until RemoveFilters completes, and ApplyFilter refuses to run
		/// while it is non-empty.
		/// </summary>
		private List<object> m_activeFilters = new List<object>();
		/// <summary>
		/// Unscaled seconds left before the saved DOTween setting is restored; values at or below
		/// zero mean no pause is pending.
		/// </summary>
		private float m_timeTillDotweenUnPause = -1f;
		private bool m_previousDotweenIndependence;
		private bool m_showTemporaryFilter;
	#endregion
		private void Awake()
		{
			SetDefaultFilters();
			SignalManager.Instance.SubscribeToSignal("EndTemporaryCameraFilter", OnEndTemporaryFilter);
		}
		private void OnDestroy()
		{
			SignalManager.Instance.UnsubscribeToSignal("EndTemporaryCameraFilter", OnEndTemporaryFilter);
		}
		private void Update()
		{
			if (m_timeTillDotweenUnPause > 0f)
			{
				m_timeTillDotweenUnPause -= Time.unscaledDeltaTime;
				if (m_timeTillDotweenUnPause <= 0f)
				{
					DOTween.defaultTimeScaleIndependent = m_previousDotweenIndependence;
				}
			}
		}

		public bool ApplyFilter(float duration = 1f)
		{
			// Returns false while a previous apply or its pending removal is still in progress.
			if (m_activeFilters.Count > 0)
			{
				return false;
			}
			if (duration > 0f)
			{
				PauseDotweenTimeScaleIndependence(duration);
			}
			for (int i = 0; i < m_filterTypes.Count; i++)
			{
				var filterHolder = m_filterTypes[i] as CameraFilterHolder;
				var filterInstances = new List<MonoBehaviour>();
				filterInstances.Add((MonoBehaviour)gameObject.AddComponent(filterHolder.filterType));
				if (filterHolder.onApply != null)
				{
					filterHolder.onApply(duration, filterInstances);
				}
				m_activeFilters.Add(filterHolder);
			}
			return true;
		}

		public void EndFilter(float duration = 1f)
		{
			if (duration > 0f)
			{
				PauseDotweenTimeScaleIndependence(duration);
			}

			var filters = new List<MonoBehaviour>();
			for (int i = 0; i < m_activeFilters.Count; i++)
			{
				var filterHolder = m_activeFilters[i] as CameraFilterHolder;
				var filterInstances = new List<MonoBehaviour>();
				// Collects every component of the entry's type on this GameObject, including any
				// not added by ApplyFilter, and all of them are destroyed later.
				foreach (Component c in GetComponents(filterHolder.filterType))
				{
					filterInstances.Add((MonoBehaviour)c);
				}
				filters.AddRange(filterInstances);
				if (filterHolder.onEnd != null)
				{
					filterHolder.onEnd(duration, filterInstances);
				}
			}
			// Components stay attached during the end transition so the callbacks can tween them
			// out; removal happens after the duration plus a small margin in real time.
			StartCoroutine(RemoveFilters(duration, filters));
		}

		private void OnEndTemporaryFilter()
		{
			m_showTemporaryFilter = false;
		}

		//Will not do anything if a filter is active currently
		public void ApplyTemporaryFilter(List<CameraFilterHolder> filters, float transitionDuration, float endDuration)
		{
			m_showTemporaryFilter = true;
			StartCoroutine(ApplyTemporaryFilterCoroutine(filters, transitionDuration, endDuration));
		}

		private IEnumerator ApplyTemporaryFilterCoroutine(List<CameraFilterHolder> filters, float transitionDuration, float endDuration)
		{
			if (m_activeFilters.Count > 0)
			{
				yield break;
			}
			var previousFilters = new List<object>(m_filterTypes);
			ClearFilters();
			for (int i = 0; i < filters.Count; i++)
			{
				AddFilter(filters[i]);
			}
			ApplyFilter(transitionDuration);

			// Waits frame by frame until OnEndTemporaryFilter clears the flag, then for
			// endDuration scaled seconds before ending.
			while (m_showTemporaryFilter)
			{
				yield return null;
			}
			yield return new WaitForSeconds(endDuration);
			EndFilter(transitionDuration);
			// Restores the configuration saved before the swap; EndFilter works from
			// m_activeFilters, so replacing m_filterTypes here does not affect the removal in
			// progress.
			m_filterTypes = previousFilters;
		}

		private void PauseDotweenTimeScaleIndependence(float duration)
		{
			duration += 0.01f;
			// While a pause is pending, only extend it: with 0.5 seconds left, a new 0.2-second
			// request becomes 0.21 and the 0.5 is kept, and the originally saved setting is not
			// overwritten with the forced true.
			if (m_timeTillDotweenUnPause > 0f)
			{
				m_timeTillDotweenUnPause = Mathf.Max(duration, m_timeTillDotweenUnPause);
				return;
			}
			m_timeTillDotweenUnPause = duration;
			m_previousDotweenIndependence = DOTween.defaultTimeScaleIndependent;
			// DOTween reads this default when a tween is created, so tweens started by the
			// callbacks during the transition run on unscaled time.
			DOTween.defaultTimeScaleIndependent = true;
		}

		private IEnumerator RemoveFilters(float duration, List<MonoBehaviour> filters)
		{
			duration += 0.01f;
			yield return new WaitForSecondsRealtime(duration);
			for (int i = 0; i < filters.Count; i++)
			{
				Destroy(filters[i]);
			}
			m_activeFilters.Clear();
		}

		//Add Filters
		public void SetDefaultFilters()
		{
			m_filterTypes.Clear();
			AddGaussianBlurDefault();
			AddGrayFilterDefault();
		}

		public void ClearFilters()
		{
			m_filterTypes.Clear();
		}

		public void AddFilter(Type _filterType, Action<float, List<MonoBehaviour>> _onApply, Action<float, List<MonoBehaviour>> _onEnd)
		{
			AddFilter(new CameraFilterHolder() { filterType = _filterType, onApply = _onApply, onEnd = _onEnd });
		}

		public void AddFilter(CameraFilterHolder filter)
		{
			m_filterTypes.Add(filter);
		}

		public void AddGaussianBlurDefault()
		{
			var filterType = new CameraFilterHolder() { filterType = typeof(CameraFilterPack_Blur_GaussianBlur), onApply = OnBlurApply, onEnd = OnBlurEnd };
			m_filterTypes.Add(filterType);
		}

		public void AddGrayFilterDefault()
		{
			var filterType = new CameraFilterHolder() { filterType = typeof(CameraFilterPack_Color_GrayScale), onApply = OnGrayApply, onEnd = OnGrayEnd };
			m_filterTypes.Add(filterType);
		}

		private void OnBlurApply(float duration, List<MonoBehaviour> filters)
		{
			for (int i = 0; i < filters.Count; i++)
			{
				var blurFilter = filters[i] as CameraFilterPack_Blur_GaussianBlur;
				blurFilter.Size = 0f;
				DoBlur(blurFilter, 6f, duration);
			}
		}
		private void OnBlurEnd(float duration, List<MonoBehaviour> filters)
		{
			for (int i = 0; i < filters.Count; i++)
			{
				DoBlur(filters[i] as CameraFilterPack_Blur_GaussianBlur, 0f, duration);
			}
		}
		private void DoBlur(CameraFilterPack_Blur_GaussianBlur blurFilter, float targetSize, float duration)
		{
			if (duration > 0f)
			{
				DOTween.To(() => blurFilter.Size, x => blurFilter.Size = x, targetSize, duration);
			}
			else
			{
				blurFilter.Size = targetSize;
			}
		}
		private void OnGrayApply(float duration, List<MonoBehaviour> filters) 
		{
			for (int i = 0; i < filters.Count; i++)
			{
				var grayFilter = filters[i] as CameraFilterPack_Color_GrayScale;
				grayFilter._Fade = 0f;
				DoGray(grayFilter, 0.85f, duration);
			}
		}
		private void OnGrayEnd(float duration, List<MonoBehaviour> filters)
		{
			for (int i = 0; i < filters.Count; i++)
			{
				DoGray(filters[i] as CameraFilterPack_Color_GrayScale, 0f, duration);
			}
		}
		private void DoGray(CameraFilterPack_Color_GrayScale grayFilter, float targetSize, float duration)
		{
			if (duration > 0f)
			{
				DOTween.To(() => grayFilter._Fade, x => grayFilter._Fade = x, targetSize, duration);
			}
			else
			{
				grayFilter._Fade = targetSize;
			}
		}
	}
}
