/*
 * Exposes bundle and device details as static string properties, each calling a native function
 * bound through DllImport to "__Internal" when isAvailable is true and otherwise returning a fixed
 * fallback string. The only shared state is the isAvailable check that every property consults
 * first.
 */
using System.Runtime.InteropServices;

public class InfoPlistPlugin
{
    [DllImport("__Internal")]
    private static extern string InfoPlistPluginGetCFBundleIdentifier();
    [DllImport("__Internal")]
    private static extern string InfoPlistPluginGetCFBundleVersion();
    [DllImport("__Internal")]
    private static extern string InfoPlistPluginGetCFBundleShortVersionString();
    [DllImport("__Internal")]
    private static extern string InfoPlistPluginGetDeviceNameString();
    [DllImport("__Internal")]
    private static extern string InfoPlistPluginGetDeviceOsVersionString();

	/// <summary>
	/// Returns false unconditionally, so every property below takes its fallback branch and no
	/// native function is called.
	/// </summary>
	static public bool isAvailable { 
		get {
			return false;
		}
	}
	
	static public string CFBundleIdentifier { 
		get {
			if (isAvailable)
				return InfoPlistPluginGetCFBundleIdentifier();
			else
				return "not found";
		}
	}

	/// <summary>
	/// The fallback is a fixed version-shaped string, not a value read from the bundle.
	/// </summary>
	static public string CFBundleVersion { 
		get {
			if (isAvailable)
				return InfoPlistPluginGetCFBundleVersion();
			else
				return "9999.9999.9999.99999999";
		}
	}

	static public string CFBundleShortVersionString { 
		get {
			if (isAvailable)
				return InfoPlistPluginGetCFBundleShortVersionString();
			else
				return "editor";
		}
	}
	
	static public string CFDeviceNameString { 
		get {
			if (isAvailable)
				return InfoPlistPluginGetDeviceNameString();
			else
				return "unknown";
		}
	}
	
	static public string CFDeviceOsVersionString { 
		get {
			if (isAvailable)
				return InfoPlistPluginGetDeviceOsVersionString();
			else
				return "?.??";
		}
	}

}
