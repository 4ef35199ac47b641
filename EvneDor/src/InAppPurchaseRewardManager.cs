using UnityEngine;
using System.Collections.Generic;

using EvneDor.Store.Core;

/// <summary>
/// Finds the store item of every paid or restored in-app product and hands it to RewardRedemptpionHandler, whose
/// listener gives its rewards. This is the only place in-app rewards come from.
/// </summary>
public class InAppPurchaseRewardManager : SingletonMonoBehaviour<InAppPurchaseRewardManager>
{
	public delegate void RewardRedemptionDelegate(StoreItem lStoreItem);

	public event RewardRedemptionDelegate RewardRedemptpionHandler;

	private List<StoreItem> m_Items = new List<StoreItem>();

	/// <summary>
	/// Keeps the items that cost real money; runs on every catalogue refresh.
	/// </summary>
	public void Prepare(StoreFront[] lStoreFronts)
	{
		m_Items.Clear();
		foreach (StoreFront lStoreFront in lStoreFronts)
		{
			foreach (StoreItem lItem in lStoreFront.Items)
			{
				if (System.Array.Exists(lItem.Costs, c => c is InAppPurchaseCost))
				{
					m_Items.Add(lItem);
				}
			}
		}

		InAppPurchaseManager.Instance.OnPurchaseSuccess -= _OnPurchaseSuccess;
		InAppPurchaseManager.Instance.OnPurchaseSuccess += _OnPurchaseSuccess;
	}

	private void _OnPurchaseSuccess(string lProductId, string lCountryCode, double lPriceInLocalCurrency, string lReceipt, string lSignature)
	{
		foreach (StoreItem lItem in m_Items)
		{
			foreach (StoreCostPackage lCost in lItem.Costs)
			{
				InAppPurchaseCost lIAPCost = lCost as InAppPurchaseCost;
				if (lIAPCost != null && InAppPurchaseManager.Instance.MatchesProductId(lProductId, lIAPCost))
				{
					Debug.Log("[IAP] Redeeming " + lItem.Name + " for " + lProductId);
					if (RewardRedemptpionHandler != null)
					{
						RewardRedemptpionHandler(lItem);
					}
					return;
				}
			}
		}

		Debug.LogWarning("[IAP] No store item for product " + lProductId);
	}
}
