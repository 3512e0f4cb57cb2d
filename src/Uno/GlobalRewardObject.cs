/*
 * Base for global reward components; Awake caches the GlobalRewardMaster that RequireComponent
 * keeps on the same game object.
 */
using UnityEngine;

namespace Uno
{
	[RequireComponent(typeof(GlobalRewardMaster))]
	public abstract class GlobalRewardObject : RewardObject
	{
		public GlobalRewardMaster Master{ get; private set; }

		void Awake()
		{
			Master = GetComponent<GlobalRewardMaster>();

			if (Master == null)
				Debug.LogErrorFormat(gameObject, "GlobalRewardObject.Awake '{0}' - Missing GlobalRewardMaster.", name);
		}
	}
}
