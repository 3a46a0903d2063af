// Stand-in of the store's billing service (not a real store): it answers unpaid. Nothing is owned, a purchase is
// never completed and a restore finds nothing. Only a test's own call (MarkOwnedForTest) marks a package owned.
using System.Collections.Generic;

namespace Store
{
	public sealed class Product
	{
		public string id;
		public string price;
		public string description;
	}

	public static class BillingService
	{
		static readonly Product[] s_Catalogue = new Product[]
		{
			new Product { id = "waterdeep.longgame", price = "$1.99", description = "The long game: more rounds to play." },
			new Product { id = "waterdeep.undermountain", price = "$4.99", description = "Undermountain: new buildings, quests and a sixth player." },
			new Product { id = "waterdeep.skullport", price = "$4.99", description = "Skullport: corruption, new buildings, quests and a sixth player." },
		};

		static readonly HashSet<string> s_Owned = new HashSet<string>();

		public static Product GetProduct(string id)
		{
			foreach (Product product in s_Catalogue)
				if (product.id == id) return product;
			return null;
		}

		public static bool IsOwned(string id) { return id != null && s_Owned.Contains(id); }

		// No payment can be made: the purchase is not completed.
		public static bool Purchase(string id) { return false; }

		// The ids of the packages the account owns: none.
		public static string[] RestorePurchases() { return new string[0]; }

		// Test side only.
		public static void MarkOwnedForTest(string id) { s_Owned.Add(id); }
		public static void ClearOwnedForTest() { s_Owned.Clear(); }
	}
}
