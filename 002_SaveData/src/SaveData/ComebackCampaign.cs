/*
 * Tracks a comeback campaign with two server timestamps and two step counters, and saves them
 * through StringData. CheckCampaignStartAtBoot starts the campaign when the master enables it and
 * the stored unixtime0 predates the master campaign date. UpdateCampaignStep then advances curStep
 * after a day, or resets everything after two days with no step update. CheckEventIdForCampaign
 * turns a step that has not been shown into a Lua event name. UpdateCampaignStepDone marks that
 * step shown by copying curStep into doneStep, which lets the next day's update advance again. The
 * only active flag is unixtimeAtStart being above zero.
 */
using System;

using UnityEngine;

namespace SaveData
{
	[Serializable]
	public class ComebackCampaign
	{
		public ComebackCampaign()
		{
			Reset();	// 構築
		}

		public ComebackCampaign(StringData sd)
		{
			Reset();	// 構築
			Read(sd);	// Read
		}

		//------------------------------------------------------------------------
		// Define
		//------------------------------------------------------------------------
		protected enum eId
		{
			invalid = -1,		// 不正値
			unixtimeAtStart = 0,	// |キャンペーン開始UnixTime                      |＜リセット＞
			unixtimeAtUpdate = 1,	// |最終ステップ更新UnixTime                      |＜リセット＞
			curStep = 2,		// |KEY進捗：0=キャン外/1=初回/2=二回目(2day)/3=済 |＜リセット＞
			doneStep = 3,		// |KEY進捗：演出済(0=初期)                        |＜リセット＞
			max,
		}

		//------------------------------------------------------------------------
		// Member
		//------------------------------------------------------------------------
		[SerializeField] protected long m_lUnixtimeAtStart = 0;
		[SerializeField] protected long m_lUnixtimeAtUpdate = 0;
		[SerializeField] protected int m_nCurStep = 0;
		[SerializeField] protected int m_nDoneStep = 0;

		//------------------------------------------------------------------------
		// Property
		//------------------------------------------------------------------------
		public long unixtimeAtStart
		{
			get { return m_lUnixtimeAtStart; }
			set { m_lUnixtimeAtStart = value; }
		}

		public long unixtimeAtUpdate
		{
			get { return m_lUnixtimeAtUpdate; }
			set { m_lUnixtimeAtUpdate = value; }
		}

		public int curStep
		{
			get { return m_nCurStep; }
			set { m_nCurStep = value; }
		}

		public int doneStep
		{
			get { return m_nDoneStep; }
			set { m_nDoneStep = value; }
		}

		//------------------------------------------------------------------------
		// Logic
		//------------------------------------------------------------------------
		public void Reset()
		{
			unixtimeAtStart = 0;
			unixtimeAtUpdate = 0;
			curStep = 0;
			doneStep = 0;
		}

		//------------------------------------------------------------------------
		// Read
		//------------------------------------------------------------------------
		public void Read(StringData sd)
		{
			// Reads id/value pairs until OBJECT_END and does not reset, so fields missing from the
			// stream keep their current values. The StringData constructor calls Reset first,
			// which makes those fields 0. If the next token is not OBJECT_START, nothing is read.
			if (sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_START))
			{
				while (!sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_END))
				{
					var id = (eId)sd.ReadNextId();

					switch (id)
					{
					case eId.unixtimeAtStart:
						unixtimeAtStart = sd.ReadNextDataLong();
						break;
					case eId.unixtimeAtUpdate:
						unixtimeAtUpdate = sd.ReadNextDataLong();
						break;
					case eId.curStep:
						curStep = sd.ReadNextDataInt();
						break;
					case eId.doneStep:
						doneStep = sd.ReadNextDataInt();
						break;
					}
				}
			}
		}

		//------------------------------------------------------------------------
		// Write
		//------------------------------------------------------------------------
		public void Write(StringData sd)
		{
			// Only non-zero fields are written, so a reset campaign serializes as an empty object
			// and reads back as all zeros.
			sd.WriteKeyWord(StringData.eKeyWord.OBJECT_START);

			if (unixtimeAtStart != 0)
			{
				sd.WriteId((int)eId.unixtimeAtStart);
				sd.WriteDataLong(unixtimeAtStart);
			}
			if (unixtimeAtUpdate != 0)
			{
				sd.WriteId((int)eId.unixtimeAtUpdate);
				sd.WriteDataLong(unixtimeAtUpdate);
			}
			if (curStep != 0)
			{
				sd.WriteId((int)eId.curStep);
				sd.WriteDataInt(curStep);
			}
			if (doneStep != 0)
			{
				sd.WriteId((int)eId.doneStep);
				sd.WriteDataInt(doneStep);
			}

			sd.WriteKeyWord(StringData.eKeyWord.OBJECT_END);
		}

		//------------------------------------------------------------------------
		// Update
		//------------------------------------------------------------------------
		public void CheckCampaignStartAtBoot()
		{
			// マスタでOff状態ならキャンペーンは開始しない（絶対）
			if (!DRMasterManager.GetInstance().IsComebackCampaignEnable()) { return; }

			// 現在未開始状態の時のみ
			if (unixtimeAtStart <= 0)
			{
				// 端末のインストール時間を確認
				long lUnixtime = SaveDataManager.GetInstance().PersistentData.unixtime0 / 1000;

				// マスタの日付よりも古い
				long lCampaignStartUnixtime = DRMasterManager.GetInstance().GetMasterData().dateForComebackCampaign;
				// A scaled value of 0 or less never starts the campaign. Example: unixtime0 of
				// 1500000000000 becomes 1500000000, which starts the campaign only if the master
				// date is later.
				if (lUnixtime > 0 && lUnixtime < lCampaignStartUnixtime)
				{
					PlayerParamsManager.GetInstance().AddItemLog("* COMEBACK CAMPAIGN ON *",
						UserItem.eLogType.I.ToString(),
						UserItem.eLogFrom.Unk.ToString(), 1);

					Debug.LogWarning("@@@ COMEBACK CAMPAIGN START!!");

					// The start and update times use server time rather than unixtime0, so
					// UpdateCampaignStep counts days from this moment.
					long lUnixtimeNow = PlayerParamsManager.GetInstance().GetServerTime();

					unixtimeAtStart = lUnixtimeNow;	// 情報を設定
					unixtimeAtUpdate = lUnixtimeNow;
					curStep = 1;
					doneStep = 0;

					// キャンペーン開始後に落ちることがあるので即保存
					SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
				}
			}
		}

		//------------------------------------------------------------------------
		// Update
		//------------------------------------------------------------------------
		public bool IsCampaignActive()
		{
			return unixtimeAtStart > 0;
		}

		public void UpdateCampaignStep()
		{
			if (!IsCampaignActive()) { return; }	// 未開始なら何もしない

			// 有効中
			long lUnixtimeNow = PlayerParamsManager.GetInstance().GetServerTime();
			// lDif is measured from the last step update rather than from the start, so each
			// advance restarts both the one-day and the two-day windows.
			long lDif = lUnixtimeNow - unixtimeAtUpdate;

			// ２日しても達成していなかったら失格
			if (lDif >= (2 * 24 * 60 * 60))
			{
				// Example: unixtimeAtUpdate 1000 and now 173800 give lDif 172800, exactly two
				// days, so the campaign is reset. Reset clears unixtimeAtStart as well, so a later
				// CheckCampaignStartAtBoot can start the campaign again while its conditions still
				// hold.
				PlayerParamsManager.GetInstance().AddItemLog("* COMEBACK CAMPAIGN OFF *",
					UserItem.eLogType.I.ToString(),
					UserItem.eLogFrom.Unk.ToString(), 1);

				Reset();
				return;
			}

			// 一定時間経過
			if (lDif >= (1 * 24 * 60 * 60))
			{
				// 最大
				if (curStep >= DRMasterManager.GetInstance().GetMasterData().stepForComebackCampaign) { return; }

				// 初回から+1して進める
				if (curStep == doneStep)
				{
					// curStep advances only once the current step's event is marked done. If
					// doneStep still lags, the step stays put, but unixtimeAtUpdate is still
					// refreshed below. Example: curStep 1 with doneStep 1 becomes curStep 2 after
					// a day.
					curStep += 1;
				}

				// Once curStep reaches the master step count, the method returns before this line.
				// unixtimeAtUpdate then stops moving, so the two-day check eventually resets the
				// campaign.
				unixtimeAtUpdate = lUnixtimeNow;	// 情報を設定

				PlayerParamsManager.GetInstance().AddItemLog("* COMEBACK DAY:" + curStep + " *",
					UserItem.eLogType.I.ToString(),
					UserItem.eLogFrom.Unk.ToString(), 1);
			}
		}

		//------------------------------------------------------------------------
		// Update
		//------------------------------------------------------------------------
		public int CheckEventStepForCampaign()
		{
			if (!IsCampaignActive()) { return 0; }	// 未開始なら何もしない

			// Equal counters mean the current step was already shown, so 0 stands for both
			// "inactive" and "nothing to show".
			if (curStep == doneStep) { return 0; }	// 演出済み

			return curStep;	// 演出済みでなければ演出ステップを返す
		}

		//------------------------------------------------------------------------
		// Update
		//------------------------------------------------------------------------
		public string CheckEventIdForCampaign()
		{
			// ステップチェック
			int step = CheckEventStepForCampaign();
			if (step != 0)
			{
				// The Lua function is looked up first and called only when it exists. Its result
				// counts only when it is exactly the string "true"; any other type or text leads
				// to null.
				var xf = MelteRen.GetInstance().luaContext["RoomEvent.IsComebackCampaignEventEnable"];
				if (xf != null)
				{
					// チェック
					var result = MelteRen.GetInstance().CallFunction("RoomEvent.IsComebackCampaignEventEnable");
					string strIsGift = result as string;
					if (!string.IsNullOrEmpty(strIsGift))// trueならキャンペーンイベント
					{
						if (strIsGift == "true")
						{
							// Example: step 2 produces "RoomEvent.ComebackCampaign_2_INIT".
							string strEvent = "RoomEvent.ComebackCampaign_" + step + "_INIT";
							return strEvent;
						}
					}
				}
			}
			return null;
		}

		//------------------------------------------------------------------------
		// Update
		//------------------------------------------------------------------------
		public void UpdateCampaignStepDone()
		{
			PlayerParamsManager.GetInstance().AddItemLog("* COMEBACK DONE:" + curStep + " *",
				UserItem.eLogType.I.ToString(),
				UserItem.eLogFrom.Unk.ToString(), 1);

			// After this copy, CheckEventStepForCampaign returns 0 until UpdateCampaignStep
			// advances curStep again.
			doneStep = curStep;	// 済
		}
	}
}
