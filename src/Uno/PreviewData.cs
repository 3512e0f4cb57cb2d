/*
 * Pairs an ownable item with a preview message, either built in code through the constructor or
 * listed in the manifest asset. Add and Remove register entries in a static list, and every
 * instance reads that list as a fresh array through AllPreviewData. IsPreviewableForPlayer checks
 * whether the item is in the Previewable state for a given player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
	[Serializable]
	public class PreviewData : OwnableItem.Data
	{
		static List<PreviewData> _AllPreviewData = new List<PreviewData>();

		[SerializeField]
		String _PreviewMessage;

		public PreviewData[] AllPreviewData { get { return _AllPreviewData.ToArray(); } }

		public PreviewData(OwnableItem i_Item, String i_PreviewMessage) : base(i_Item)
		{
			_PreviewMessage = i_PreviewMessage;
		}

		public String PreviewMessage { get { return _PreviewMessage; } }

		bool IsPreviewableForPlayer(GamePlayer i_Player)
		{
			return _Item.GetStateForPlayer(i_Player) == OwnableItem.eState.Previewable;
		}

		public override void Add()
		{
			_AllPreviewData.Add(this);
		}

		public override void Remove()
		{
			_AllPreviewData.Remove(this);
		}
	}

	[CreateAssetMenu(fileName = "PreviewDataManifest", menuName = "Manifests/PreviewDataManifest", order = 501)]
	public class PreviewDataManifest : OwnableItem.DataManifest<PreviewData>
	{
		[SerializeField]
		PreviewData[] _PreviewData;

		public override PreviewData[] AllData { get { return _PreviewData; } }
	}
}
