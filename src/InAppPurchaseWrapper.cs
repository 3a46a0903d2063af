using Store;
using UnityEngine;

/// <summary>
/// The purchasable packages, as the store reports them: the long game and the two expansions, each unlocking one
/// game-type bit (2 long game, 4 Undermountain, 8 Skullport). Found by the tag "IAP Manager".
/// </summary>
public class InAppPurchaseWrapper : MonoBehaviour
{
	public const string k_longGameID = "waterdeep.longgame";
	public const string k_undermountainID = "waterdeep.undermountain";
	public const string k_skullportID = "waterdeep.skullport";

	/// <summary>
	/// The game-type bits of the owned packages.
	/// </summary>
	public uint GetAvailableScenarioFlags()
	{
		uint flags = 0;
		if (IsUnlockedPackage(k_longGameID))
		{
			flags |= 2;
		}
		if (IsUnlockedPackage(k_undermountainID))
		{
			flags |= 4;
		}
		if (IsUnlockedPackage(k_skullportID))
		{
			flags |= 8;
		}
		return flags;
	}

	public bool IsUnlockedPackage(string iapID)
	{
		return BillingService.IsOwned(iapID);
	}

	public void PurchaseItem(string iapID)
	{
		if (!BillingService.Purchase(iapID))
		{
			Debug.Log("InAppPurchase: the purchase of " + iapID + " was not completed");
		}
	}

	public void RestorePurchases()
	{
		string[] restored = BillingService.RestorePurchases();
		Debug.Log("InAppPurchase: " + restored.Length + " purchases restored");
	}

	public string GetPackageLocalizedDescription(string iapID)
	{
		Product product = BillingService.GetProduct(iapID);
		return product != null ? product.description : string.Empty;
	}

	public string GetPackageLocalizedPrice(string iapID)
	{
		Product product = BillingService.GetProduct(iapID);
		return product != null ? product.price : string.Empty;
	}
}
