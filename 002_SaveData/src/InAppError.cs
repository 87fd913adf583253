/// <summary>
/// Error payloads for in-app purchases and billing: the purchase error code is an int, and the
/// billing error code is a string.
/// </summary>
public class InAppPurchaseError{
	public string		description;
	public int			code;
}

public class InAppBillingError{
	public string		description;
	public string		code;
}
