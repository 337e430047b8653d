using UnityEngine;

/// <summary>
/// Prices of the upgrade items, read at item code - 1: racing ECU, custom exhaust, fog lamp, ABS,
/// cross-ply tyres and ARB.
/// </summary>
public class MyUpgradableItems : MonoBehaviour {

	public static int[] itemPrices = new int[]{5000, 4000, 1500, 3500, 2500, 3000};

}
