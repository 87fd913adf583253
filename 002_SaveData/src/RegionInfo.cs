/*
 * Holds the current sales region as the string name of an eRegion member. SetRegion keeps a given
 * name when it matches an enum member. Otherwise it derives JP or OTHER from the saved country
 * code. IsRegionableId splits product IDs that carry a region suffix into the base ID and the
 * region.
 */
using System;

/// <summary>
/// 現在の販売地域. 保存された地域(SaveDataManager.REGION)が無ければ国コードから決める.
/// </summary>
public static class RegionInfo
{
	/// <summary>
	/// 地域(最後の値は数で、地域ではない).
	/// </summary>
	public enum eRegion
	{
		JP,
		OTHER,
		NUM,
	}

	// 地域の入った商品IDの区切り("<元のID>RegionInfo<地域>").
	private const string REGIONABLE_ID_SEPARATOR = "RegionInfo";
	private const string JP_COUNTRY_CODE = "JP";

	/// <summary>
	/// Stays JP until SetRegion or SetNextRegion changes it.
	/// </summary>
	private static string _region = eRegion.JP.ToString();

	public static string Region
	{
		get { return _region; }
	}

	public static bool IsRegionJP
	{
		get { return _region == eRegion.JP.ToString(); }
	}

	public static bool IsRegionOTHER
	{
		get { return _region == eRegion.OTHER.ToString(); }
	}

	public static void SetRegion(string region)
	{
		// Enum.IsDefined with a string is case-sensitive, so "jp" falls back to the country-code
		// rule.
		if (string.IsNullOrEmpty(region) || !Enum.IsDefined(typeof(eRegion), region))
		{
			// 国コードが分からない間は日本.
			string countryCode = SaveDataManager.GetInstance().COUNTRY_CODE;
			// An empty code or "JP" gives JP; any other code, such as "US", gives OTHER.
			region = (string.IsNullOrEmpty(countryCode) || countryCode == JP_COUNTRY_CODE) ? eRegion.JP.ToString() : eRegion.OTHER.ToString();
		}
		_region = region;
	}

	/// <summary>
	/// デバッグ用: 次の地域にする.
	/// </summary>
	public static string SetNextRegion()
	{
		eRegion current = (eRegion)Enum.Parse(typeof(eRegion), _region);
		// The index wraps modulo NUM (2), so the region alternates JP, OTHER, JP.
		eRegion next = (eRegion)(((int)current + 1) % (int)eRegion.NUM);
		_region = next.ToString();
		return _region;
	}

	/// <summary>
	/// "<元のID>RegionInfo<地域>" の形なら元のIDと地域を返す.
	/// </summary>
	public static bool IsRegionableId(string id, out string baseId, out string region)
	{
		int index = (id != null) ? id.LastIndexOf(REGIONABLE_ID_SEPARATOR, StringComparison.Ordinal) : -1;
		// "gem100RegionInfoJP" splits into "gem100" and "JP" at the last separator. index <= 0
		// rejects a null ID, an ID with no separator and an empty base. The second test rejects an
		// empty region, and in all these cases baseId is the input unchanged.
		if (index <= 0 || index + REGIONABLE_ID_SEPARATOR.Length >= id.Length)
		{
			baseId = id;
			region = null;
			return false;
		}
		baseId = id.Substring(0, index);
		region = id.Substring(index + REGIONABLE_ID_SEPARATOR.Length);
		return true;
	}
}
