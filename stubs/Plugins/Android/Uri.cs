// Stand-in for android.net.Uri: a parsed URI string.
namespace android.net
{
	public class Uri
	{
		readonly string m_text;

		Uri(string text)
		{
			m_text = text;
		}

		public static Uri parse(string uriString)
		{
			return new Uri(uriString);
		}

		public override string ToString()
		{
			return m_text;
		}
	}
}
