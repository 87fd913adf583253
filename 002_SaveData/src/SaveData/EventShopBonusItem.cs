/*
 * Counts, per combined purchase/bonus key, how many event-shop items were bought and how many of
 * their bonus items were received, and turns any shortfall into an event id for the event checker.
 * Keys are built by CreateKey as purchaseID*bonusItemID. The three dictionaries are stored through
 * StringData in the same id-tagged object format as the other save classes, with Reset defaults
 * kept for missing ids.
 */
using UnityEngine;
using System.Collections.Generic;
using SaveData;

namespace SaveData
{
	[System.Serializable]
	public class EventShopBonusItem
	{
		// ---------------------------------------
		// Type & Const
		// ---------------------------------------
		protected enum eId {
			/// <summary>
			/// Stream tags for the three dictionaries; their numbers must stay stable for existing
			/// saves to load.
			/// </summary>
			invalid	= -1,
			eventShopItemPurchasedCount		= 0,
			eventShopBonusItemReceiveCount	= 1,
			eventShopBonusItemID			= 2,
			max
		};
		
		// ---------------------------------------
		// Fields
		// ---------------------------------------
		// パーチェスIDごとの購入数
		[SerializeField]
		protected Dictionary<string, int> m_nDictEventShopItemPurchasedCount;
		// ボーナスアイテムIDごとの獲得数
		[SerializeField]
		protected Dictionary<string, int> m_nDictEventShopBonusItemReceiveCount;
		// パーチェスIDとボーナスアイテムIDの組合せ
		[SerializeField]
		protected Dictionary<string, string> m_nDictEventShopBonusItemID;

		// ---------------------------------------
		// Properties
		// ---------------------------------------
		public Dictionary<string, int> eventShopItemPurchasedCount { get{return m_nDictEventShopItemPurchasedCount;} set{m_nDictEventShopItemPurchasedCount = value;} }
		public Dictionary<string, int> eventShopBonusItemReceiveCount { get{return m_nDictEventShopBonusItemReceiveCount;} set{m_nDictEventShopBonusItemReceiveCount = value;} }
		public Dictionary<string, string> eventShopBonusItemID { get{return m_nDictEventShopBonusItemID;} set{m_nDictEventShopBonusItemID = value;} }

		// ---------------------------------------
		// Methods
		// ---------------------------------------
		public	EventShopBonusItem()
		{
			Reset();
		}
		
		public	EventShopBonusItem(StringData sd)
		{
			Reset();
			Read(sd);
		}
		
		public void Reset()
		{
			eventShopItemPurchasedCount = new Dictionary<string, int>();
			eventShopBonusItemReceiveCount = new Dictionary<string, int>();
			eventShopBonusItemID = new Dictionary<string, string>();
		}
		
		// ---------------------------------------
		public void Read(StringData sd) 
		{
			if ( sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_START) ){
				while ( !sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_END) ){
					eId nTypeID = (eId)sd.ReadNextId();
					switch (nTypeID) {
					case eId.eventShopItemPurchasedCount:		eventShopItemPurchasedCount = sd.ReadNextDataIntDictionary(); break;
					case eId.eventShopBonusItemReceiveCount:	eventShopBonusItemReceiveCount = sd.ReadNextDataIntDictionary(); break;
					case eId.eventShopBonusItemID:	eventShopBonusItemID = sd.ReadNextDataStringDictionary(); break;
					}
				}
			}
		}
		
		// ---------------------------------------
		public void Write(StringData sd) 
		{
			sd.WriteKeyWord(StringData.eKeyWord.OBJECT_START);
			// Empty dictionaries are omitted; on load they stay as the empty ones Reset created.
			if ( eventShopItemPurchasedCount.Count > 0 ){
				sd.WriteId((int)eId.eventShopItemPurchasedCount);
				sd.WriteDataIntDictionary(eventShopItemPurchasedCount);
			}
			if ( eventShopBonusItemReceiveCount.Count > 0 ){
				sd.WriteId((int)eId.eventShopBonusItemReceiveCount);
				sd.WriteDataIntDictionary(eventShopBonusItemReceiveCount);
			}
			if ( eventShopBonusItemID.Count > 0 ){
				sd.WriteId((int)eId.eventShopBonusItemID);
				sd.WriteDataStringDictionary(eventShopBonusItemID);
			}
			sd.WriteKeyWord(StringData.eKeyWord.OBJECT_END);
		}

		//未受け取りのボーナスアイテムのイベントIDを取得
		public string	GetReceiveBonusItemEventID()
		{
			// Falls back to a fixed INIT event name when no info matches or its eventName is
			// empty, so this method always returns a non-empty string.
			string purchaseID = GetNotReceiveBonusItemPurchaseID();
			EventShopBonusEventInfo eventInfo = EventShopBonusEventInfoManager.GetInstance().GetEventShopBonusEventInfoByPurchaseID(purchaseID);
			if ( eventInfo != null && !string.IsNullOrEmpty(eventInfo.eventName) ){
				return eventInfo.eventName;
			}
			return "RoomEvent.RoomEventBonus_EventShopBonusItem_INIT";
		}
		
		// 未受け取りのボーナスアイテムがあるかどうか
		public bool IsExistNotReceiveBonusItem()
		{
			return (GetNotReceiveBonusItemPurchaseID() != null );
		}

		// 未受け取りのボーナスアイテムを持っているパーチェスIDを取得
		public string GetNotReceiveBonusItemPurchaseID()
		{
			// Returns the first key, in dictionary enumeration order, whose purchased count
			// exceeds its received count. Keys that exist only among receipts are never visited.
			foreach(string key in eventShopItemPurchasedCount.Keys)
			{
				// Example: 3 purchases and 1 receipt give 2, so the key qualifies; when receipts
				// outnumber purchases the negative difference is ignored.
				int diff = GetNotReceiveBonusItemCount(key);

				if(diff > 0)
					return key;
			}
			return null;
		}

		// 未受け取りのボーナスアイテム数を取得
		public int GetNotReceiveBonusItemCount(string key)
		{
			// 購入数取得
			int purchaseCount = (eventShopItemPurchasedCount.ContainsKey(key)) ? eventShopItemPurchasedCount[key] : 0;
			// 受け取り数取得
			int receiveCount = (eventShopBonusItemReceiveCount.ContainsKey(key)) ? eventShopBonusItemReceiveCount[key] : 0;
			// 購入したのにまだ受け取ってないボーナスアイテムの個数
			return purchaseCount - receiveCount;
		}

		/// <summary>
		/// count is added to the stored total, starting from 0 for a new key.
		/// </summary>
		public void AddEventShopItemPurchasedCount(string purchaseID, string bonusItemID, int count = 1)
		{
			string key = CreateKey (purchaseID, bonusItemID);
			if(!eventShopItemPurchasedCount.ContainsKey(key))
				eventShopItemPurchasedCount.Add(key, 0);
			eventShopItemPurchasedCount[key] += count;
		}

		/// <summary>
		/// Unlike the other adders, this takes an already combined key, e.g. "p1*b2" for purchase
		/// p1 and bonus b2, so callers must build it the way CreateKey does.
		/// </summary>
		public void AddEventShopItemReceiveCount(string key, int count)
		{
			if(!eventShopBonusItemReceiveCount.ContainsKey(key))
				eventShopBonusItemReceiveCount.Add(key, 0);
			eventShopBonusItemReceiveCount[key] += count;
		}

		/// <summary>
		/// Stores the bonus item id under its combined key, overwriting any earlier value.
		/// </summary>
		public void AddEventShopBonusItemInfo(string purchaseID, string bonusItemID)
		{
			string key = CreateKey (purchaseID, bonusItemID);
			if(!eventShopBonusItemID.ContainsKey(key))
				eventShopBonusItemID.Add(key, bonusItemID);
			else
				eventShopBonusItemID[key] = bonusItemID;
		}

		private string CreateKey(string purchaseID, string bonusItemID)
		{
			return purchaseID + "*" + bonusItemID;
		}
	}
}
