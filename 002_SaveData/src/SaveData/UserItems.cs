/*
 * Keeps a player's owned entries in five category lists (general items, weapons, shields, armor,
 * helmets) plus a running counter whose values serve as each entry's time identifier. Read and
 * Write move the data to and from a StringData stream as id-tagged fields between object markers,
 * with each list between list markers. ConstructForWork builds grouping views that hold references
 * to the five lists. All three constructors call it last, and because Read and Reset replace the
 * list fields, it must run again after either so that cross-list lookups see the current lists.
 * Lookups take a bare time or a "Category_time" uid whose prefix picks the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using System.Linq;

/// <summary>
/// UserItems
/// </summary>
namespace SaveData
{
    [Serializable]
    public class UserItems {
		/// <summary>
		/// Reset gives empty lists and a counter of 100000, so the first GetNextTimestamp call
		/// returns 100001.
		/// </summary>
		public UserItems() { Reset(); ConstructForWork(); }
		/// <summary>
		/// Builds fresh lists and fills them with UserItem copies, so adding or removing entries in
		/// one object leaves the other's lists unchanged.
		/// </summary>
		public UserItems(UserItems userItems) {
						m_oListItem = new List<UserItem>();
			foreach(UserItem userItem in userItems.m_oListItem) m_oListItem.Add(new UserItem(userItem));
						m_oListWeapon = new List<UserItem>();
			foreach(UserItem userItem in userItems.m_oListWeapon) m_oListWeapon.Add(new UserItem(userItem));
						m_oListShield = new List<UserItem>();
			foreach(UserItem userItem in userItems.m_oListShield) m_oListShield.Add(new UserItem(userItem));
						m_oListArmor = new List<UserItem>();
			foreach(UserItem userItem in userItems.m_oListArmor) m_oListArmor.Add(new UserItem(userItem));
						m_oListHelmet = new List<UserItem>();
			foreach(UserItem userItem in userItems.m_oListHelmet) m_oListHelmet.Add(new UserItem(userItem));
						// The counter is carried over so the copy continues the same numbering,
						// and the views are then rebuilt over the new lists.
						m_nCurTimestamp = userItems.m_nCurTimestamp;
						ConstructForWork();
		}
        /// <summary>
        /// Reset runs before Read because Write leaves out empty lists, so any category absent from
        /// the stream keeps the empty list from Reset.
        /// </summary>
        public UserItems(StringData sd) { Reset(); Read(sd); ConstructForWork(); }

        /// <summary>
        /// These return the stored lists themselves, not copies, so adding or removing through them
        /// changes the saved data and the views.
        /// </summary>
        public List<UserItem> Item { get { return m_oListItem; } }
        public List<UserItem> Weapon { get { return m_oListWeapon; } }
        public List<UserItem> Shield { get { return m_oListShield; } }
        public List<UserItem> Armor { get { return m_oListArmor; } }
        public List<UserItem> Helmet { get { return m_oListHelmet; } }
        public int curTimestamp { get { return m_nCurTimestamp; } }

        public void Reset() {
            m_oListItem = new List<UserItem>();
            m_oListWeapon = new List<UserItem>();
            m_oListShield = new List<UserItem>();
            m_oListArmor = new List<UserItem>();
            m_oListHelmet = new List<UserItem>();
            m_nCurTimestamp = 100000;
        }

        /// <summary>
        /// The views reference the list objects: entries added later show up in them, but a
        /// replaced list field does not. m_listAll holds all five lists in the order Item, Weapon,
        /// Shield, Armor, Helmet, and that order sets which list wins in cross-list searches.
        /// </summary>
        public void ConstructForWork() {
            m_listAll = new List<List<UserItem>>();
            m_listAll.Add(m_oListItem);
            m_listAll.Add(m_oListWeapon);
            m_listAll.Add(m_oListShield);
            m_listAll.Add(m_oListArmor);
            m_listAll.Add(m_oListHelmet);

            m_itemAll = new List<List<UserItem>>();
            m_itemAll.Add(m_oListItem);
            m_itemAll.Add(m_oListWeapon);

            m_protectAll = new List<List<UserItem>>();
            m_protectAll.Add(m_oListShield);
            m_protectAll.Add(m_oListArmor);
            m_protectAll.Add(m_oListHelmet);

            m_protectAll2 = new List<List<UserItem>>();
            m_protectAll2.Add(m_oListWeapon);
            m_protectAll2.Add(m_oListShield);
            m_protectAll2.Add(m_oListArmor);
            m_protectAll2.Add(m_oListHelmet);

        }

		/// <summary>
		/// These numbers are the tags written before each field in the stream, so a changed value
		/// would make earlier saved streams read into the wrong field.
		/// </summary>
		protected enum eId {
			invalid = -1,
			Item = 0,
			Weapon = 1,
			Shield = 2,
			Armor = 3,
			Helmet = 4,
			curTimestamp = 5,
			max = 6,
		}

        /// <summary>
        /// If the next keyword is not OBJECT_START, the fields are left as they were. Inside the
        /// object, each list tag replaces that whole list, and a repeated tag keeps only the last
        /// one read.
        /// </summary>
        public void Read(StringData sd) {
            if(sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_START)) {
                while(!sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_END)) {
                    eId tmpId = (eId)sd.ReadNextId();
                    switch(tmpId) {
                        case eId.Item   : m_oListItem = ReadNextDataUserItemList(sd); break;
                        case eId.Weapon : m_oListWeapon = ReadNextDataUserItemList(sd); break;
                        case eId.Shield : m_oListShield = ReadNextDataUserItemList(sd); break;
                        case eId.Armor  : m_oListArmor = ReadNextDataUserItemList(sd); break;
                        case eId.Helmet : m_oListHelmet = ReadNextDataUserItemList(sd); break;
                        case eId.curTimestamp : m_nCurTimestamp = sd.ReadNextDataInt(); break;
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Gives an empty list when no LIST_START follows. Otherwise each UserItem reads its own
        /// fields from the stream until LIST_END.
        /// </summary>
        protected List<UserItem> ReadNextDataUserItemList(StringData sd) {
            List<UserItem> list = new List<UserItem>();
            if(sd.CheckNextKeyWord(StringData.eKeyWord.LIST_START)) {
                 while(!sd.CheckNextKeyWord(StringData.eKeyWord.LIST_END)) {
                    list.Add(new UserItem(sd));
                }
            }
            return list;
        }

        /// <summary>
        /// Empty lists and a zero counter are not written. A zero counter does not survive a round
        /// trip: reading through the StringData constructor leaves it at the Reset value of 100000.
        /// </summary>
        public void Write(StringData sd) {
            sd.WriteKeyWord(StringData.eKeyWord.OBJECT_START);
            if(Item.Count > 0) {
                sd.WriteId((int)eId.Item);
                WriteNextDataUserItemList(sd, Item);
            }
            if(Weapon.Count > 0) {
                sd.WriteId((int)eId.Weapon);
                WriteNextDataUserItemList(sd, Weapon);
            }
            if(Shield.Count > 0) {
                sd.WriteId((int)eId.Shield);
                WriteNextDataUserItemList(sd, Shield);
            }
            if(Armor.Count > 0) {
                sd.WriteId((int)eId.Armor);
                WriteNextDataUserItemList(sd, Armor);
            }
            if(Helmet.Count > 0) {
                sd.WriteId((int)eId.Helmet);
                WriteNextDataUserItemList(sd, Helmet);
            }
            if(curTimestamp != 0) {
                sd.WriteId((int)eId.curTimestamp);
                sd.WriteDataInt(curTimestamp);
            }
            sd.WriteKeyWord(StringData.eKeyWord.OBJECT_END);
            return;
        }

        /// <summary>
        /// Each entry writes itself between the list markers, matching what
        /// ReadNextDataUserItemList expects.
        /// </summary>
        protected void WriteNextDataUserItemList(StringData sd, List<UserItem> list) {
            sd.WriteKeyWord(StringData.eKeyWord.LIST_START);
            foreach(UserItem e in list){
                e.Write(sd);
            }
            sd.WriteKeyWord(StringData.eKeyWord.LIST_END);
            return;
        }

        /// <summary>
        /// The counter is incremented before it is returned: at 100000 this returns 100001 and
        /// stores 100001, so each call yields a new value.
        /// </summary>
        public int GetNextTimestamp() {
            return ++m_nCurTimestamp;
        }
        /// <summary>
        /// Matching is exact and case-sensitive. Any other string, including "Item", an unknown
        /// name or a lowercase category, resolves to the Item list.
        /// </summary>
        public List<UserItem> GetUserItemListForCategory(string category)
        {
            if(category == "Weapon") return Weapon;
            if(category == "Shield") return Shield;
            if(category == "Armor") return Armor;
            if(category == "Helmet") return Helmet;
            return Item;
        }
        /// <summary>
        /// The category is the text before the first underscore, so an id starting with "Shield_"
        /// goes to the Shield list. An id with no underscore is matched as a whole and lands in
        /// Item unless it equals a category name. The caller supplies the time, and this method
        /// does not advance the counter.
        /// </summary>
        public UserItem AddItem(string itemId, int equiped, int lv, int exp, int timestamp, string from)
        {
            string[] arrayItemId = itemId.Split('_');
            List<UserItem> list = GetUserItemListForCategory(arrayItemId[0]);

			UserItem record = new UserItem(itemId, equiped, lv, exp, 0, 0, 0, 0, timestamp, from, false, false);
			list.Add(record);
            return record;
        }
        /// <summary>
        /// For "Armor_100007", the Armor list is searched for time 100007. Empty or null input
        /// returns null, but a search with no match returns a new UserItem instead of null.
        /// int.Parse throws if there is no underscore or the second part is not numeric.
        /// </summary>
        public UserItem SearchItemByUid(string uid)
        {
            if(null == uid || uid == string.Empty) {
                return null;
            }
            string[] arrayUid = uid.Split('_');
            int iTime = int.Parse(arrayUid[1]);

            List<UserItem> list = GetUserItemListForCategory(arrayUid[0]);

            foreach(UserItem element in list)
            {
                if(element.time == iTime) return element;
            }
            return new UserItem();
        }
        /// <summary>
        /// Searches the lists in m_listAll order and returns the first entry with that time, or a
        /// new UserItem if none matches.
        /// </summary>
        public UserItem SearchItemByTimestamp(int timestamp)
        {
            foreach(var itemList in m_listAll)
            {
                foreach(UserItem element in itemList)
                {
                    if(element.time == timestamp) return element;
                }
            }
            return new UserItem();
        }
        /// <summary>
        /// The uid is parsed as in SearchItemByUid. Returning right after Remove ends the foreach
        /// before it can continue over the changed list, and only the first matching entry is
        /// removed.
        /// </summary>
        public void DeleteItemByUid(string uid)
        {
            if(null == uid || uid == string.Empty) {
                return;
            }
            string[] arrayUid = uid.Split('_');
            int iTime = int.Parse(arrayUid[1]);

            List<UserItem> list = GetUserItemListForCategory(arrayUid[0]);

            foreach(UserItem element in list)
            {
                if(element.time == iTime) {
                    list.Remove(element);
                    return;
                }
            }
        }
        /// <summary>
        /// Removes at most one entry: the first match in m_listAll order.
        /// </summary>
        public void DeleteItemByTimestamp(int timestamp)
        {
            foreach(var itemList in m_listAll)
            {
                foreach(UserItem element in itemList)
                {
                    if(element.time == timestamp) {
                        itemList.Remove(element);
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Clears the base flag on every entry in all five lists.
        /// </summary>
        public void resetAllBase()
        {
            foreach(var itemList in m_listAll)
            {
                foreach(UserItem element in itemList)
                {
                    element.isBase = 0;
                }
            }
        }
        /// <summary>
        /// Clears the material flag on every entry in all five lists.
        /// </summary>
        public void resetAllMaterial()
        {
            foreach(var itemList in m_listAll)
            {
                foreach(UserItem element in itemList)
                {
                    element.isMaterial = 0;
                }
            }
        }
        /// <summary>
        /// The category is resolved as in GetUserItemListForCategory, so an unrecognized name
        /// clears the equipped flags in the Item list.
        /// </summary>
        public void resetAllEquipedForCategory(string category)
        {
            List<UserItem> list = GetUserItemListForCategory(category);
            foreach(UserItem element in list)
            {
                element.equiped = 0;
            }
        }

        /// <summary>
        /// Compares against each entry's id, not its time, so any entry of that kind in any list
        /// counts.
        /// </summary>
        public bool hasItem(string itemid)
        {
            foreach(var itemList in m_listAll)
            {
                foreach(UserItem element in itemList)
                {
                    if(element.id == itemid) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// ItemIdからそこから当てはまるそのユーザーが持っているItemIdのセットを配列にして配列で渡す
        /// １.引数に渡されてきたItemIdの該当するUserItemListを検索し、見つけたliteからID配列を生成して返す
        /// ２.無い場合は空のIDリストを返す
        /// </summary>
        public List<string> GetActualItemIDList(string itemId, bool includeEquipedBrokenItem = true)
        {
            // Searches the categories in a fixed order, and the first category with any id match
            // decides the result. The entries are returned as "Category_time" strings.
            var userItemList = new List<UserItem>();

            // アイテムを検索
            userItemList = m_oListItem.Where(x => x.id == itemId).ToList();
            if (userItemList.Count > 0)
            {
                // 引数「includeEquiped」がfalse（次回装備さようのITEMならば）
                if(!includeEquipedBrokenItem)
                {
                    // 「装備中で使い切る消耗品」を除外する
                    userItemList = RemoveEquipedBrokenItem(userItemList, itemId);
                }
                // The filter only applies in the Item branch. If it removes every match, the
                // result is an empty list and the other categories are not searched.
                return userItemList.Select(x => "Item_" + x.time.ToString()).ToList();
            }

            // 武器を検索
            userItemList = m_oListWeapon.Where(x => x.id == itemId).ToList();
            if (userItemList.Count > 0)
            {
                return userItemList.Select(x => "Weapon_" + x.time.ToString()).ToList();
            }

            // 盾を検索
            userItemList = m_oListShield.Where(x => x.id == itemId).ToList();
            if (userItemList.Count > 0)
            {
                return userItemList.Select(x => "Shield_" + x.time.ToString()).ToList();
            }

            // 鎧を検索
            userItemList = m_oListArmor.Where(x => x.id == itemId).ToList();
            if (userItemList.Count > 0)
            {
                return userItemList.Select(x => "Armor_" + x.time.ToString()).ToList();
            }

            // 兜を検索
            userItemList = m_oListHelmet.Where(x => x.id == itemId).ToList();
            if (userItemList.Count > 0)
            {
                return userItemList.Select(x => "Helmet_" + x.time.ToString()).ToList();
            }
            return new List<string>();
        }

        /// <summary>
        /// 「装備中で使い切る消耗品」を除外する
        /// </summary>
        private List<UserItem> RemoveEquipedBrokenItem(List<UserItem> userItemList, string itemId)
        {
            // Without master data for the id, nothing is filtered out.
            ItemMasterData masterData = ItemMasterManager.GetInstance().GetMasterData(itemId);
            if (masterData == null)
            {
                return userItemList;
            }

            // 装備品リストを取得
            var equipedItems = SaveDataManager.GetInstance().PlayerParams.equipedItems;
            var returnItemListNotContainWillBrokenItem = new List<UserItem>();
            foreach (var userItem in userItemList)
            {
                //装備品リストにItemが含まれているか判定
                var actualItemId = itemId + "_" + userItem.time.ToString();
                if (equipedItems.Contains(actualItemId))
                {
                    // 消費ターン数を計算
                    int consumptionValue = ItemHistorySaveDataManager.CalculateUnbreakableItemReusableTurnFromActualItemID(actualItemId);
                    //  消費ターン数をGamePlayerコンポーネントの消費ターン数に変換する
                    consumptionValue = PlayerParamsManager.GetInstance().FixItemTurnForGamePlayer(actualItemId, consumptionValue);
                    // An equipped entry is dropped when its converted turn count is 50 or more and
                    // the master data is not infinite. For example, 49 keeps it and 50 drops it.
                    // Entries that are not equipped are always kept.
                    if (consumptionValue >= 50 && !masterData.isInfiniteAvailable)  // アイテム消費は0にはならないので、[49 : 50]で切り分ける
                    {
                        // 壊れて使用できない装備品は除外する
                        continue;
                    }
                }

                returnItemListNotContainWillBrokenItem.Add(userItem);
            }
            return returnItemListNotContainWillBrokenItem;
        }

        /// <summary>
        /// ItemIdからそこから当てはまるそのユーザーが持っているItemIdのセットの中から1つ返す
        /// １.引数に渡されてきたItemIdの該当するUserItemListを検索し、見つけたliteから1つ(一番上の)を返す
        /// ２.無い場合はnullを返す
        /// </summary>
        public string GetActualItemID(string itemId, bool includeEquipedBrokenItem = true)
        {
            // Returns the first string from GetActualItemIDList, or null when that list is empty.
            return GetActualItemIDList(itemId, includeEquipedBrokenItem).FirstOrDefault();
        }

        /// <summary>
        /// Collects the times of entries whose id appears in the given list. The output follows
        /// m_listAll order, not the input order, and the break adds each entry at most once even if
        /// an id repeats in the input.
        /// </summary>
        public List<int> GetActualItemIDs(List<string> itemid)
        {
            List<int> aidks = new List<int>();
            foreach(var itemList in m_listAll)
            {
                foreach(UserItem element in itemList)
                {
                    for (int i = 0; i < itemid.Count; i++) {
                        if(itemid[i] == element.id) {
                            aidks.Add(element.time);
                            break;
                        }
                    }
                }
            }
            return aidks;
        }

        /// <summary>
        /// Returns a new flat list of Item and Weapon entries, so changing this list does not touch
        /// the stored lists, though the entries themselves are shared.
        /// </summary>
        public List<UserItem> GetUserItem()
        {
            var ret = new List<UserItem>();
            foreach(var itemList in m_itemAll)
            {
                foreach(UserItem element in itemList) ret.Add(element);
            }
            return ret;
        }
        /// <summary>
        /// Returns a new flat list of Shield, Armor and Helmet entries.
        /// </summary>
        public List<UserItem> GetUserProtectItem()
        {
            var ret = new List<UserItem>();
            foreach(var itemList in m_protectAll)
            {
                foreach(UserItem element in itemList) ret.Add(element);
            }
            return ret;
        }
        /// <summary>
        /// Same as GetUserProtectItem but with the Weapon list first.
        /// </summary>
        public List<UserItem> GetUserProtectItem2()
        {
            var ret = new List<UserItem>();
            foreach(var itemList in m_protectAll2)
            {
                foreach(UserItem element in itemList) ret.Add(element);
            }
            return ret;
        }
        /// <summary>
        /// These fields are the stored state and are marked for Unity serialization.
        /// </summary>
        [SerializeField] protected List<UserItem> m_oListItem;
        [SerializeField] protected List<UserItem> m_oListWeapon;
        [SerializeField] protected List<UserItem> m_oListShield;
        [SerializeField] protected List<UserItem> m_oListArmor;
        [SerializeField] protected List<UserItem> m_oListHelmet;

        [SerializeField] protected int m_nCurTimestamp;

        /// <summary>
        /// The views are not marked for serialization and are rebuilt by ConstructForWork instead
        /// of being stored.
        /// </summary>
        protected List<List<UserItem>> m_listAll;
        protected List<List<UserItem>> m_itemAll;
        protected List<List<UserItem>> m_protectAll;
        protected List<List<UserItem>> m_protectAll2;
	}
}
