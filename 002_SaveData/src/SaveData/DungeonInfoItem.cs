/*
 * Stores the isDisp and isDefeatBoss int flags and saves them through StringData as id/value pairs
 * inside an object. Both default to 0 and Write leaves out 0 values. The StringData constructor
 * resets before reading, so an item with both flags at 0 writes as an empty object and reloads
 * unchanged.
 */
using System;

using UnityEngine;

namespace SaveData
{
	[Serializable]
	public class DungeonInfoItem
	{
		public DungeonInfoItem()
		{
			Reset();	// 構築
		}

		public DungeonInfoItem(StringData sd)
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
			isDisp = 0,		// |UIに迷宮を表示するか									|
			isDefeatBoss = 1,		// |迷宮ボスを倒したか（0で未達成 1で達成済		|
			max,
		}

		//------------------------------------------------------------------------
		// Member
		//------------------------------------------------------------------------
		[SerializeField] protected int m_nIsDisp = 0;
		[SerializeField] protected int m_nIsDefeatBoss = 0;

		//------------------------------------------------------------------------
		// Property
		//------------------------------------------------------------------------
		public int isDisp
		{
			get { return m_nIsDisp; }
			set { m_nIsDisp = value; }
		}

		public int isDefeatBoss
		{
			get { return m_nIsDefeatBoss; }
			set { m_nIsDefeatBoss = value; }
		}

		//------------------------------------------------------------------------
		// Logic
		//------------------------------------------------------------------------
		public void Reset()
		{
			isDisp = 0;
			isDefeatBoss = 0;
		}

		//------------------------------------------------------------------------
		// Read
		//------------------------------------------------------------------------
		public void Read(StringData sd)
		{
			// If the stream does not begin with OBJECT_START, nothing is read and both flags keep
			// their current values.
			if (sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_START))
			{
				while (!sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_END))
				{
					var id = (eId)sd.ReadNextId();

					switch (id)
					{
					case eId.isDisp:
						isDisp = sd.ReadNextDataInt();
						break;
					case eId.isDefeatBoss:
						isDefeatBoss = sd.ReadNextDataInt();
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

			// Any non-zero value is written as it is, so a value such as 2 round-trips even though
			// the id comments describe only 0 and 1.
			if (isDisp != 0)
			{
				sd.WriteId((int)eId.isDisp);
				sd.WriteDataInt(isDisp);
			}
			if (isDefeatBoss != 0)
			{
				sd.WriteId((int)eId.isDefeatBoss);
				sd.WriteDataInt(isDefeatBoss);
			}

			sd.WriteKeyWord(StringData.eKeyWord.OBJECT_END);
		}
	}
}
