/*
 * Attaches a price to an ownable item and lets a player buy it. A sale price, set directly or
 * derived from the base price, overrides the inspector price until ResetPrice is called. A
 * purchase first checks availability and funds, then charges the player, counts the purchase and
 * marks the item owned. Add and Remove keep a static list of registered entries, and the manifest
 * asset exposes the inspector array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
	[Serializable]
	public class MerchandiseData : OwnableItem.Data
	{
		[SerializeField]
		int _Price;

		bool m_IsOnSale;

		int m_SalePrice;

		static List<MerchandiseData> _AllMerchandiseData = new List<MerchandiseData>();

		static MerchandiseData[] AllMerchandiseData { get { return _AllMerchandiseData.ToArray(); } }

		public enum eStatus
		{
			CanPurchase,
			InsufficientFunds,
			NotAvailable
		}

		public void ApplyDiscount(float i_DiscountPercentage)
		{
			// The factor is multiplied in, not subtracted, and the cast truncates: a price of 99
			// with 0.5 gives 49.
			int salePrice = (int) (_Price * i_DiscountPercentage);
			SetSalePrice(salePrice);
		}

		public void SetSalePrice(int i_SalePrice)
		{
			m_IsOnSale = true;
			m_SalePrice = i_SalePrice;
		}

		public void ResetPrice()
		{
			m_IsOnSale = false;
			m_SalePrice = 0;
		}

		public int Price { get { return m_IsOnSale ? m_SalePrice : _Price; } }

		public eStatus GetStatusForPlayer(GamePlayer i_Player)
		{
			if(_Item.GetStateForPlayer(i_Player) != OwnableItem.eState.Available)
				return eStatus.NotAvailable;
			if(i_Player.totalEconomy < Price)
				return eStatus.InsufficientFunds;

			return eStatus.CanPurchase;
		}

		public Boolean PurchaseForPlayer(GamePlayer i_Player)
		{
			if(GetStatusForPlayer(i_Player) != eStatus.CanPurchase)
				return false;

			i_Player.data.m_PurchaseCount++;

			i_Player.totalEconomy -= Price;

			_Item.SetStateForPlayer(i_Player, OwnableItem.eState.Owned);

			return true;
		}

		public override void Add()
		{
			_AllMerchandiseData.Add(this);
		}

		public override void Remove()
		{
			_AllMerchandiseData.Remove(this);
		}
	}

	[CreateAssetMenu(fileName = "MerchandiseDataManifest", menuName = "Manifests/MerchandiseDataManifest", order = 500)]
	public class MerchandiseDataManifest : OwnableItem.DataManifest<MerchandiseData>
	{
		[SerializeField]
		MerchandiseData[] _MerchandiseData;

		public override MerchandiseData[] AllData { get { return _MerchandiseData; } }
	}
}
