// Stand-in for the engine namespaces that the scripts import without using a type from them.
namespace UnityEngine.UI
{
	internal static class Namespace
	{
	}
}

namespace UnityEngine.SceneManagement
{
	internal static class Namespace
	{
	}
}

namespace UnityEngine.PostProcessing
{
	internal static class Namespace
	{
	}
}

namespace UnityEngine.EventSystems
{
	internal static class Namespace
	{
	}
}
