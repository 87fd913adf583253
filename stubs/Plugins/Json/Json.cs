// Stand-in for ANMiniJSON.Json: serializes dictionaries, lists and strings to JSON text.
using System.Text.Encodings.Web;
using System.Text.Json;

namespace ANMiniJSON
{
	public static class Json
	{
		static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public static string Serialize(object obj)
		{
			return JsonSerializer.Serialize(obj, s_options);
		}
	}
}
