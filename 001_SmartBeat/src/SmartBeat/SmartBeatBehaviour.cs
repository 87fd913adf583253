/*
 * Initializes the SmartBeat SDK once per process from the first Awake with a non-empty key, turns
 * on screenshots, and forwards application pause changes to it.
 */
using UnityEngine;

namespace SmartBeat {
public class SmartBeatBehaviour : MonoBehaviour
{

    private const string APP_KEY = "YOUR_SMARTBEAT_APP_KEY";
	/// <summary>
	/// Static, so further instances of the behaviour skip initialization.
	/// </summary>
	private static bool m_bInitialized = false;

    void Awake()
    {
		if (m_bInitialized)
		{
			return;
		}

        if (!string.IsNullOrEmpty(APP_KEY))
        {
			Debug.Log("@@@ [SMART BEAT] Initialize");
            SmartBeat.init(APP_KEY, enabled());
            init();
			m_bInitialized = true;
        }
		else
		{
			Debug.Log("@@@ [SMART BEAT] NOT Initialized");
		}
    }

    private void init()
    {
        SmartBeat.enableScreenshot();
    }

    private bool enabled() {
        var result = true;
        return result;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        SmartBeat.onPause(pauseStatus);
    }
}
public class SmartBeatIOSBinding
{
}
}
