/*
 * Holds four state strings and two ints, all with non-empty defaults, and saves them through
 * StringData as id/value pairs inside an object. The StringData constructor calls Reset before
 * Read, so any pair missing from the stream keeps its Reset default. Write skips empty strings and
 * zero ints, so a field deliberately set to one of those is not saved and comes back as its
 * default on the next load.
 */
using System;

using UnityEngine;

namespace SaveData
{
	[Serializable]
	public class CommonData
	{
		public CommonData()
		{
			Reset();	// 構築
		}

		public CommonData(StringData sd)
		{
			Reset();	// 構築
			Read(sd);	// Read
		}

		//------------------------------------------------------------------------
		// Define
		//------------------------------------------------------------------------
		protected enum eId
		{
			invalid = -1,	// 不正値
			pakoProductState = 0,	// |Setteiオブジェクトへの反映                                                               |
			cleanupUnlockState = 1,	// |大掃除タブを開いていい                                                                   |
			pakoSleepTime = 2,	// |おやすみパコにかかる時間(単位:秒)（マスタで定義されている21600で正）                     |
			rare1 = 3,	// |マスタから読み出した文字列を変換したレアリティレート(int*1000)                           |
			pakoUnlockState = 4,	// |一日一回焼肉権関係で使われるパコガチャを開いていい                                       |
			pakoAvailableState = 5,	// |焼肉権をPuni関係処理へ送るタイミングを指定するステータス(null=パコ解禁せず,paco=パコ開始,pakoFinish=パコ終了                      |
			max,
		}

		//------------------------------------------------------------------------
		// Member
		//------------------------------------------------------------------------
		[SerializeField] protected string m_strPakoProductState = string.Empty;
		[SerializeField] protected string m_strCleanupUnlockState = string.Empty;
		[SerializeField] protected int m_nPakoSleepTime = 0;
		[SerializeField] protected int m_nRare1 = 0;
		[SerializeField] protected string m_strPakoUnlockState = string.Empty;
		[SerializeField] protected string m_strPakoAvailableState = string.Empty;

		//------------------------------------------------------------------------
		// Property
		//------------------------------------------------------------------------
		public string pakoProductState
		{
			get { return m_strPakoProductState; }
			set { m_strPakoProductState = value; }
		}

		public string cleanupUnlockState
		{
			get { return m_strCleanupUnlockState; }
			set { m_strCleanupUnlockState = value; }
		}

		public int pakoSleepTime
		{
			get { return m_nPakoSleepTime; }
			set { m_nPakoSleepTime = value; }
		}

		public int rare1
		{
			get { return m_nRare1; }
			set { m_nRare1 = value; }
		}

		public string pakoUnlockState
		{
			get { return m_strPakoUnlockState; }
			set { m_strPakoUnlockState = value; }
		}

		public string pakoAvailableState
		{
			get { return m_strPakoAvailableState; }
			set { m_strPakoAvailableState = value; }
		}

		//------------------------------------------------------------------------
		// Logic
		//------------------------------------------------------------------------
		public void Reset()
		{
			// Every default is non-empty or non-zero, so Write emits all six fields of a freshly
			// reset object. 21600 seconds is six hours. Example: rare1 at its default 100 is
			// written, while rare1 set to 0 is skipped and reloads as 100.
			pakoProductState = "None";
			cleanupUnlockState = "Lock";
			pakoSleepTime = 21600;
			rare1 = 100;
			pakoUnlockState = "Lock";
			pakoAvailableState = "None";
		}
		/// <summary>
		/// Reads until OBJECT_END without resetting. If it is called alone on an instance already
		/// in use, missing fields keep their previous values rather than the defaults.
		/// </summary>
		public void Read(StringData sd)
		{
			if (sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_START))
			{
				while (!sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_END))
				{
					var id = (eId)sd.ReadNextId();

					switch (id)
					{
					case eId.pakoProductState:
						pakoProductState = sd.ReadNextDataString();
						break;
					case eId.cleanupUnlockState:
						cleanupUnlockState = sd.ReadNextDataString();
						break;
					case eId.pakoSleepTime:
						pakoSleepTime = sd.ReadNextDataInt();
						break;
					case eId.rare1:
						rare1 = sd.ReadNextDataInt();
						break;
					case eId.pakoUnlockState:
						pakoUnlockState = sd.ReadNextDataString();
						break;
					case eId.pakoAvailableState:
						pakoAvailableState = sd.ReadNextDataString();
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
			sd.WriteKeyWord(StringData.eKeyWord.OBJECT_START);

			// The != string.Empty test compares string values, so only a zero-length string is
			// left out.
			if (pakoProductState != string.Empty)
			{
				sd.WriteId((int)eId.pakoProductState);
				sd.WriteDataString(pakoProductState);
			}
			if (cleanupUnlockState != string.Empty)
			{
				sd.WriteId((int)eId.cleanupUnlockState);
				sd.WriteDataString(cleanupUnlockState);
			}
			if (pakoSleepTime != 0)
			{
				sd.WriteId((int)eId.pakoSleepTime);
				sd.WriteDataInt(pakoSleepTime);
			}
			if (rare1 != 0)
			{
				sd.WriteId((int)eId.rare1);
				sd.WriteDataInt(rare1);
			}
			if (pakoUnlockState != string.Empty)
			{
				sd.WriteId((int)eId.pakoUnlockState);
				sd.WriteDataString(pakoUnlockState);
			}
			if (pakoAvailableState != string.Empty)
			{
				sd.WriteId((int)eId.pakoAvailableState);
				sd.WriteDataString(pakoAvailableState);
			}

			sd.WriteKeyWord(StringData.eKeyWord.OBJECT_END);
		}
	}
}
