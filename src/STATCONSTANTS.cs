/// <summary>
/// Fixed store figures of the eight guns, indexed from 0.
/// </summary>
public class STATCONSTANTS
{
	/// <summary>
	/// 1 = priced in cash, 2 = priced in coins (gold).
	/// </summary>
	public static int[] gunPurchasePriceType = { 1, 1, 1, 2, 2, 1, 2, 2 };

	/// <summary>
	/// Full price of each gun in its currency.
	/// </summary>
	public static int[] gunPurchasePrice = { 0, 2500, 6000, 60, 100, 15000, 180, 250 };
}
