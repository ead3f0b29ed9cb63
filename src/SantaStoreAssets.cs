/*
 * Supplies the Soomla store with its goods: each PurchasableVirtualItem pairs a shown name and
 * description with a product id from CONSTANTS.
 */
using Soomla.Store;

namespace SantaAssets
{
	/// <summary>
	/// The store's goods, one for each product id in CONSTANTS.
	/// </summary>
	public class SantaStoreAssets : IStoreAssets
	{
		public PurchasableVirtualItem[] GetGoods()
		{
			// Builds a new array on every call; the power pack's id is the one UI_Manager opens
			// the store with when a power-up runs out.
			return new PurchasableVirtualItem[] {
				new PurchasableVirtualItem("Power pack", "5 freeze, 5 sand clock and 5 shield power-ups", CONSTANTS.POWER_PACK),
				new PurchasableVirtualItem("No ads", "Removes the ads", CONSTANTS.NO_ADS),
				new PurchasableVirtualItem("All characters", "Unlocks every character", CONSTANTS.ALL_CHARS),
				new PurchasableVirtualItem("All characters and no ads", "Unlocks every character and removes the ads", CONSTANTS.ALL_CHARS_NO_ADS),
				new PurchasableVirtualItem("One character", "Unlocks the picked character", CONSTANTS.ONE_CHAR)
			};
		}
	}
}
