/// <summary>
/// N進数の文字列を数値に変換する(0-9, a-z. 大文字小文字は区別しない).
/// </summary>
public static class RadixConvert
{
	private const string DIGITS = "0123456789abcdefghijklmnopqrstuvwxyz";

	public static long ToInt64(string value, int radix)
	{
		long result = 0;
		foreach (char c in value.ToLowerInvariant())
		{
			// A digit is rejected when it is not in the list or not below radix: with radix 16,
			// 'g' (16) throws FormatException.
			int digit = DIGITS.IndexOf(c);
			if (digit < 0 || digit >= radix)
			{
				throw new System.FormatException("RadixConvert invalid digit:" + c + " radix:" + radix);
			}
			// "1z" in radix 36 gives 1*36+35 = 71; an empty string returns 0, and a result beyond
			// long.MaxValue throws OverflowException.
			result = checked(result * radix + digit);
		}
		return result;
	}
}
