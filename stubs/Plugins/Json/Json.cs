// Stand-in for ANMiniJSON.Json: serializes dictionaries, lists, strings, numbers, bools and null to JSON text.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace ANMiniJSON
{
	public static class Json
	{
		public static string Serialize(object obj)
		{
			StringBuilder sb = new StringBuilder();
			write(sb, obj);
			return sb.ToString();
		}

		static void write(StringBuilder sb, object value)
		{
			if (value == null) {
				sb.Append("null");
			}
			else if (value is string || value is char) {
				writeString(sb, value.ToString());
			}
			else if (value is bool) {
				sb.Append((bool)value ? "true" : "false");
			}
			else if (value is IDictionary) {
				IDictionary dict = (IDictionary)value;
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry e in dict) {
					if (!first) {
						sb.Append(',');
					}
					first = false;
					writeString(sb, e.Key.ToString());
					sb.Append(':');
					write(sb, e.Value);
				}
				sb.Append('}');
			}
			else if (value is IEnumerable) {
				sb.Append('[');
				bool first = true;
				foreach (object item in (IEnumerable)value) {
					if (!first) {
						sb.Append(',');
					}
					first = false;
					write(sb, item);
				}
				sb.Append(']');
			}
			else if (value is float || value is double || value is decimal) {
				sb.Append(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (value is IConvertible && Type.GetTypeCode(value.GetType()) >= TypeCode.SByte && Type.GetTypeCode(value.GetType()) <= TypeCode.UInt64) {
				sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
			}
			else {
				writeString(sb, value.ToString());
			}
		}

		static void writeString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s) {
				switch (c) {
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				default:
					if (c < ' ') {
						sb.Append("\\u").Append(((int)c).ToString("x4"));
					}
					else {
						sb.Append(c);
					}
					break;
				}
			}
			sb.Append('"');
		}
	}
}
