/*
 * Schedules Android local notifications when the app pauses and clears them when it resumes,
 * through a lazily created shared instance. On pause, UpdateApplicationPause derives one delay
 * from the cleanup time and one from the AP timer, then calls RegisterNotification for each
 * nonzero delay, shorter delay first. RegisterNotification reads the per-id setting and message
 * from the saved player params, passes an epoch time to the plugin and raises the saved badge
 * count. m_nPushCount is shared between these calls so that the second registration in one pause
 * uses the combined id and message. On resume, ResetAll zeroes the count, removes delivered and
 * scheduled notifications and zeroes the badge count.
 */
using UnityEngine;
using System;

public class LocalNotificationManager
{
	private const int ANDROID_NOTIFICATION_ID_BASE = 1;
	private const int ANDROID_NOTIFICATION_ID_COMBINED = 101;
	//同じIdの通知は上書き表示されるので、通知済みのフラグを持たせる
	private int m_nPushCount = 0;

	static public LocalNotificationManager instance = null;

	public LocalNotificationManager()
	{
	}
	static public LocalNotificationManager GetInstance()
	{
		if(instance == null){
			instance = new LocalNotificationManager();
		}	
		return instance;
	}

	public void RegisterNotification(string id ,double sec)
	{
		//アプリケーションを終了させた時の通知
		//アプリ起動後一時プッシュ通知オフにする機能を入れてあるため、その場合も通知がいく
		string settingStr = string.Empty;
		string messStr = string.Empty;
		if(id == "Yamadaroom")
		{
			settingStr = SaveDataManager.GetInstance().PlayerParams.localNotification.Yamadaroom.setting;
			messStr = SaveDataManager.GetInstance().PlayerParams.localNotification.Yamadaroom.mess;
		}else if(id == "Ap")
		{
			settingStr = SaveDataManager.GetInstance().PlayerParams.localNotification.Ap.setting;
			messStr = SaveDataManager.GetInstance().PlayerParams.localNotification.Ap.mess;
		}
		
		// An id other than the two known ones leaves the setting empty, so only a known id whose
		// setting is neither "OFF" nor empty schedules anything.
		if( settingStr.ToString() != "OFF" && settingStr != string.Empty)
		{
			// The incremented badge count is written back only after the plugin call.
			int count = SaveDataManager.GetInstance().PlayerParams.badgeCount;
			count ++;
			string mess = LocalizedStringManager.GetInstance().getLocalizedString(messStr.ToString() );
			
			DateTime local = System.DateTime.Now.AddSeconds( sec );
			int notificationId = getNotificationId(id);

			//二通以上の場合はIDを固定にしアプリのアイコン変更を防ぐ
			if(m_nPushCount > 0){
				notificationId = ANDROID_NOTIFICATION_ID_COMBINED;
				mess = LocalizedStringManager.GetInstance().getLocalizedString("LocalNotification_Ap_And_Yamadaroom_Android");
			}
			local = local.ToUniversalTime();
			// Seconds since the Unix epoch in UTC, cast to int for the plugin; a delay of 60 gives
			// the current epoch second plus 60.
			long sinceUnixEpoch = (long)local.Subtract(LocaleTimeInfo.UNIX_EPOCH).TotalSeconds;
			InAppPurchasePlugin.SetLocalNotificationForAndroid(
				notificationId,
				(int)sinceUnixEpoch,
				string.Empty,
				mess,
				mess
				);
			SaveDataManager.GetInstance().PlayerParams.badgeCount = count;
			m_nPushCount ++;
		}
	}
	
	private int getNotificationId(string id)
	{
		int notificationId = 0;
		if(id == "Yamadaroom")
		{
			// Both known ids yield 1; any other id yields 0.
			notificationId = ANDROID_NOTIFICATION_ID_BASE + 0;
		}		
		if(id == "Ap")
		{
			notificationId = ANDROID_NOTIFICATION_ID_BASE + 0;
		}
		return notificationId;
	}

	public void ResetAll()
	{
		m_nPushCount = 0;

		// Delivered notifications are cleared before pending ones with ids 1 and 101 are
		// cancelled.
		RemoveRecievedNotification();
		RemoveAllNotification();
	}


	private void RemoveRecievedNotification()
	{
		InAppPurchasePlugin.RemoveAllNotificationMessagesForAndroid();
		SaveDataManager.GetInstance().PlayerParams.badgeCount = 0;
	}

	private void RemoveAllNotification()
	{
		//登録してある全てのローカル通知を削除。ただしキャンセル前に通知済みの場合は反映してくれない
		int[] notificationIdArray = {
								ANDROID_NOTIFICATION_ID_BASE,
								ANDROID_NOTIFICATION_ID_COMBINED,
							};
		InAppPurchasePlugin.RemoveLocalNotificationsForAndroid( notificationIdArray );
	}

	public void UpdateApplicationPause(bool isPause)
	{
		if(isPause)
		{
			long AlrelinRoomTime = 0;
			long soujiLeftTime = PlayerParamsManager.GetInstance().getCleanupTimeLeft();
			if(soujiLeftTime > 0)
			{
				// The room delay is the full cleanup count minus the time left: count 3600 with
				// 600 left gives 3000; if the time left is not below the count, the delay stays 0
				// and no room notification is made.
				long SoujiCount = MelteRen.GetInstance().GetSoujiCountTimeSec();

				if(soujiLeftTime < SoujiCount)
				{
					AlrelinRoomTime = SoujiCount - soujiLeftTime;
				}
			}
			
			
			long apTime = 0;
			// The AP delay is the floored timer in seconds; when AP is always full it stays 0 and
			// no AP notification is registered.
			if(!PlayerParamsManager.GetInstance().IsApFullAlways)
			{
				apTime = (long)Mathf.Floor( PlayerParamsManager.GetInstance().apTimer);
			}
			// Zeroed before registering so the first notification of this pause keeps its own id
			// and message.
			m_nPushCount = 0;
			if(apTime > AlrelinRoomTime)
			{
				if(AlrelinRoomTime > 0)
				RegisterNotification("Yamadaroom",AlrelinRoomTime);
				if(apTime > 0)
				RegisterNotification("Ap",apTime);
				
			}else{
				if(apTime > 0)
				{
					RegisterNotification("Ap",apTime);
				}
				
				if(AlrelinRoomTime > 0)
				RegisterNotification("Yamadaroom",AlrelinRoomTime);
			}
		}else{
			ResetAll();
		}

	}
}
