/*
 * Formats store prices for display. On iOS the label is built from a currency code and an amount;
 * on Android the store's own label is adjusted. Only JPY is treated specially.
 */
using System.Globalization;

/// <summary>
/// ストアの価格表示.
/// </summary>
public static class CurrencyInfo
{
	private const string CURRENCY_JPY = "JPY";
	private const string YEN_SIGN = "¥";
	// Google Play の日本円は全角の円記号で来る.
	private const string FULLWIDTH_YEN_SIGN = "￥";

	/// <summary>
	/// 通貨コードと価格から表示用の価格("¥120"等)を作る.
	/// </summary>
	public static string GetPriceLabelForIOS(string currencyCode, double price)
	{
		if (currencyCode == CURRENCY_JPY)
		{
			// Yen has no decimals: 1200 gives "¥1,200", while USD 0.99 gives "USD 0.99", whatever
			// the device locale.
			return YEN_SIGN + price.ToString("#,0", CultureInfo.InvariantCulture);
		}
		return currencyCode + " " + price.ToString("#,0.00", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Google Play の価格表示をゲームの表示に合わせる(日本円は半角の円記号).
	/// </summary>
	public static string AdjustPriceLabelForAndroid(string currencyCode, string priceLabel)
	{
		if (currencyCode == CURRENCY_JPY && !string.IsNullOrEmpty(priceLabel))
		{
			return priceLabel.Replace(FULLWIDTH_YEN_SIGN, YEN_SIGN);
		}
		return priceLabel;
	}
}
