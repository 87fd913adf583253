// Stand-in for the Metaps analytics SDK: each tracked event is logged; with no network nothing is sent.
using UnityEngine;

public class MetapsAnalyticsScript
{
	public static void TrackEvent(string category, string name)
	{
		Debug.Log("[Metaps] TrackEvent " + category + " " + name);
	}

	public static void TrackEvent(string category, string name, int value)
	{
		Debug.Log("[Metaps] TrackEvent " + category + " " + name + " " + value);
	}

	public static void TrackSpend(string category, string name, int value)
	{
		Debug.Log("[Metaps] TrackSpend " + category + " " + name + " " + value);
	}

	public static void TrackSpend(string category, string name)
	{
		Debug.Log("[Metaps] TrackSpend " + category + " " + name);
	}

	public static void TrackPurchase(string productId, double price, string currencyCode)
	{
		Debug.Log("[Metaps] TrackPurchase " + productId + " " + price + " " + currencyCode);
	}
}
