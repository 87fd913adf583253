/*
 * Shows an animated waiting label and reports one analytics event if the wait runs long. Update
 * first waits showTextTime seconds, then dims the texture, fades in the icon and rewrites the
 * localized label with zero to three trailing dots every updateInterval. Separately it counts
 * total time, and past delayNoticeTime it sends network_delay once, tagged with the country code
 * and the connection type.
 */
using UnityEngine;

public class ConnectionLoopTextView : MonoBehaviour
{
	public enum eConnectType
	{
		File,
		API,
		Store
	}

	private const int MAX_UPDATE_TEXT_COUNT = 3;

	[SerializeField]
	private UILabel label;

	[SerializeField]
	private UITexture tex;

	[SerializeField]
	private float showTextTime = 2f;

	[SerializeField]
	private float updateInterval = 0.5f;

	[SerializeField]
	private UISprite icon;

	[SerializeField]
	private float delayNoticeTime = 5f;

	private float currentShowTextTime;

	private float currentUpdateInterval;

	private int updateCount;

	private string textLabel;

	private eConnectType connectType;

	private float networkDelayTime;

	private bool isNoticedNetworkDelay;

	public void SetTextLabel(string text)
	{
		textLabel = text;
	}

	/// <summary>
	/// A start above zero shortens the wait; for example, 1.5 with the default 2 s shows the label
	/// after 0.5 s.
	/// </summary>
	public void SetInitialTime(float initialTime)
	{
		currentShowTextTime = initialTime;
	}

	public void SetConnectType(eConnectType type)
	{
		connectType = type;
	}

	private void Awake()
	{
		// Awake resets all state, so the three setters take effect only when called after Awake.
		currentShowTextTime = 0f;
		currentUpdateInterval = 0f;
		label.text = string.Empty;
		tex.alpha = 0f;
		updateCount = 0;
		textLabel = string.Empty;
		icon.alpha = 0f;
		networkDelayTime = 0f;
		isNoticedNetworkDelay = false;
	}

	private void Update()
	{
		if (currentShowTextTime < showTextTime)
		{
			currentShowTextTime += Time.deltaTime;
			if (currentShowTextTime >= showTextTime)
			{
				// Presetting the interval makes the label fill on the very next frame.
				currentUpdateInterval = updateInterval;
				tex.alpha = 0.5f;
				if (icon.alpha == 0f)
				{
					TweenAlpha.Begin(icon.gameObject, 0.5f, 1f);
				}
			}
		}
		else
		{
			currentUpdateInterval += Time.deltaTime;
			if (currentUpdateInterval >= updateInterval)
			{
				if (!string.IsNullOrEmpty(textLabel))
				{
					label.text = LocalizedStringManager.GetInstance().getLocalizedString(textLabel, true);
				}
				else
				{
					label.text = LocalizedStringManager.GetInstance().getLocalizedString("ConnectionLabel_Text", true);
				}
				if (updateCount > 0)
				{
					for (int i = 0; i < updateCount; i++)
					{
						label.text += ".";
					}
				}
				// The dot count cycles 0, 1, 2, 3: after the three-dot frame, updateCount becomes
				// 4 and resets to 0.
				updateCount++;
				if (updateCount > 3)
				{
					updateCount = 0;
				}
				currentUpdateInterval = 0f;
			}
		}
		networkDelayTime += Time.deltaTime;
		if (networkDelayTime > delayNoticeTime && !isNoticedNetworkDelay)
		{
			isNoticedNetworkDelay = true;
			string empty = string.Empty;
			// The tag is the country code, an underscore and the enum name, for example a code
			// followed by "_API".
			empty = SaveDataManager.GetInstance().COUNTRY_CODE + "_" + connectType;
			Debug.Log("@@@ [METAPS]: TrackEvent( network_delay, " + empty + " )");
			MetapsAnalyticsScript.TrackEvent("network_delay", empty);
		}
	}
}
