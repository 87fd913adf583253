// Stand-in for android.content.pm.PackageManager: no Android application is installed on this machine.
using java.util;

namespace android.content.pm
{
	public class PackageManager
	{
		public ArrayList getInstalledApplications(int flags)
		{
			return new ArrayList();
		}
	}
}

namespace java.util
{
	// Stand-in for java.util.ArrayList as the calls read it (size, get).
	public class ArrayList
	{
		readonly System.Collections.Generic.List<object> m_items = new System.Collections.Generic.List<object>();

		public int size()
		{
			return m_items.Count;
		}

		public object get(int index)
		{
			return m_items[index];
		}
	}
}
