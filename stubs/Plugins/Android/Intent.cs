// Stand-in for android.content.Intent: action, package, type and extras as set; createChooser wraps one.
using System.Collections.Generic;
using System.Text;

namespace android.content
{
	public class Intent
	{
		string m_action;
		string m_package;
		string m_type;
		readonly Dictionary<string, object> m_extras = new Dictionary<string, object>();

		public Intent setAction(string action)
		{
			m_action = action;
			return this;
		}

		public Intent setPackage(string packageName)
		{
			m_package = packageName;
			return this;
		}

		public Intent setType(string type)
		{
			m_type = type;
			return this;
		}

		public Intent putExtra(string name, object value)
		{
			m_extras[name] = value;
			return this;
		}

		public static Intent createChooser(Intent target, string title)
		{
			Intent chooser = new Intent();
			chooser.setAction("android.intent.action.CHOOSER");
			chooser.putExtra("android.intent.extra.INTENT", target);
			chooser.putExtra("android.intent.extra.TITLE", title);
			return chooser;
		}

		public override string ToString()
		{
			// Always writes act= and lists each extra with its value; Android's Intent.toString
			// omits a null action and shows only "(has extras)".
			StringBuilder sb = new StringBuilder("Intent { act=" + m_action);
			if (m_package != null) {
				sb.Append(" pkg=" + m_package);
			}
			if (m_type != null) {
				sb.Append(" typ=" + m_type);
			}
			foreach (KeyValuePair<string, object> e in m_extras) {
				sb.Append(" " + e.Key + "=" + e.Value);
			}
			return sb.Append(" }").ToString();
		}
	}
}
