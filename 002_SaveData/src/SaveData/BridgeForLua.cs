/*
 * Gives string-keyed access to the shared SaveDataManager state through static methods that take
 * dotted names such as "PlayerParams.level". Each method checks that the first segment is
 * PlayerParams and then matches the second segment against a fixed chain of if-tests.
 * GetStringByName and SetValByName read and write single values: text goes out, and an int plus a
 * string come in. InsertValForTableByName and GetTableSizeByName add to and count thirteen
 * list-like members, using the same thirteen names. DeleteSaveData resets the whole save but keeps
 * eight user settings. It then calls a PlayerParamsManager grant method for each of seven product
 * ids whose non-consumable count is exactly 1.
 */
using System.Collections.Generic;

using UnityEngine;

namespace SaveData
{
    public class BridgeForLua
    {       
		/// <summary>
		/// Copies eight settings into locals before SaveDataManager.Reset runs and writes them back
		/// after userItems has been reset and rebuilt. If a read were moved below the Reset call,
		/// it would capture the post-reset value and that setting would be lost. To keep another
		/// setting, add both a capture here and a restore below.
		/// </summary>
		static public void DeleteSaveData()
		{
            Debug.LogWarning("@@@ BridgeForLua.DeleteSaveData()");

            // save user setting
            string settingBgm = SaveDataManager.GetInstance().PlayerParams.settingBgm;
            string settingSe = SaveDataManager.GetInstance().PlayerParams.settingSe;
            string settingLocalNotificationAp = SaveDataManager.GetInstance().PlayerParams.localNotification.Ap.setting;
            string settingLocalNotificationYamadaroom = SaveDataManager.GetInstance().PlayerParams.localNotification.Yamadaroom.setting;
            bool isMaroyakaGoki = SaveDataManager.GetInstance().PlayerParams.isMaroyakaGoki;
            float localSavebgmVolume = SaveDataManager.GetInstance().PlayerParams.bgmVolume;
            float localSaveseVolume = SaveDataManager.GetInstance().PlayerParams.seVolume;
            bool localSaveisAutoEventSkip = SaveDataManager.GetInstance().PlayerParams.isAutoEventSkip;

            // The whole save is reset first, then the item store is reset on its own, and
            // ConstructForWork then runs on that freshly reset item store.
            SaveDataManager.GetInstance().Reset();

            SaveDataManager.GetInstance().PlayerParams.userItems.Reset();
            SaveDataManager.GetInstance().PlayerParams.userItems.ConstructForWork();

            // restore user setting
            SaveDataManager.GetInstance().PlayerParams.settingBgm = settingBgm;
            SaveDataManager.GetInstance().PlayerParams.settingSe = settingSe;
            SaveDataManager.GetInstance().PlayerParams.localNotification.Ap.setting = settingLocalNotificationAp;
            SaveDataManager.GetInstance().PlayerParams.localNotification.Yamadaroom.setting = settingLocalNotificationYamadaroom;

            SaveDataManager.GetInstance().PlayerParams.isMaroyakaGoki = isMaroyakaGoki;
            SaveDataManager.GetInstance().PlayerParams.bgmVolume = localSavebgmVolume;
            SaveDataManager.GetInstance().PlayerParams.seVolume = localSaveseVolume;
            SaveDataManager.GetInstance().PlayerParams.isAutoEventSkip = localSaveisAutoEventSkip;

            {
                // 古くからの購入商品の対応
                if (InAppPurchasePlugin.GetCountForUnconsumable("ducks") == 1)
                {
                    // Only a count of exactly 1 leads to a grant; a count of 0, or of 2 or more,
                    // skips it. Each grant is logged with eLogFrom.Int as its source. Grants run
                    // after the reset and the restore, so the item goes into the fresh save.
                    PlayerParamsManager.GetInstance().GetInAppPurchaseItem_ducks(UserItem.eLogFrom.Int.ToString(), true);
                }
                if (InAppPurchasePlugin.GetCountForUnconsumable("hako") == 1)
                {
                    PlayerParamsManager.GetInstance().GetInAppPurchaseItem_hako(UserItem.eLogFrom.Int.ToString(), true);
                }
                if (InAppPurchasePlugin.GetCountForUnconsumable("memory") == 1)
                {
                    PlayerParamsManager.GetInstance().GetInAppPurchaseItem_memory(UserItem.eLogFrom.Int.ToString(), true);
                }
                if (InAppPurchasePlugin.GetCountForUnconsumable("sato") == 1)
                {
                    PlayerParamsManager.GetInstance().GetInAppPurchaseItem_sato(UserItem.eLogFrom.Int.ToString(), true);
                }
                if (InAppPurchasePlugin.GetCountForUnconsumable("kamenoyu") == 1)
                {
                    PlayerParamsManager.GetInstance().GetInAppPurchaseItem_kamenoyu(UserItem.eLogFrom.Int.ToString(), true);
                }
                if (InAppPurchasePlugin.GetCountForUnconsumable("jalnotor") == 1)
                {
                    PlayerParamsManager.GetInstance().GetInAppPurchaseItem_jalnotor(UserItem.eLogFrom.Int.ToString(), true);
                }
                if (InAppPurchasePlugin.GetCountForUnconsumable("pharaoh") == 1)
                {
                    PlayerParamsManager.GetInstance().GetInAppPurchaseItem_pharaoh(UserItem.eLogFrom.Int.ToString(), true);
                }
            }
        }

        /// <summary>
        /// Inserts the entry when dungeonID is new and overwrites it otherwise, so repeated calls
        /// leave one entry per id holding the last val. The local refers to the live PlayerParams
        /// dictionary, so the change is in the save at once. A null dungeonID throws from the
        /// Dictionary key check.
        /// </summary>
        public static void SetDungeonBossExists(string dungeonID, int val)
        {
            // 初期化してない＆キーがなかったら足す

            Dictionary<string, int> dungeonBossExists = SaveDataManager.GetInstance().PlayerParams.dungeonBossExists;
            if (dungeonBossExists.ContainsKey(dungeonID))
            {
                dungeonBossExists[dungeonID] = val;
            }
            else
            {
                dungeonBossExists.Add(dungeonID, val);
            }
        }

		/// <summary>
		/// Returns the named PlayerParams value as text through its ToString. Null or empty names
		/// return an empty string with no log. A wrong first segment or an unmatched second segment
		/// logs an error and also returns empty, so the caller cannot tell a failed lookup from a
		/// value whose text is empty.
		/// </summary>
		public static string GetStringByName(string strName)
		{
			if (strName == null || strName == string.Empty)
			{
				return string.Empty;
			}

            // "PlayerParams.maxAp" splits into ["PlayerParams", "maxAp"]. Only the first two
            // segments are used, so "PlayerParams.level.extra" still reads level.
            string[] name = strName.Split(new char[]{'.'});
            if (name[0] != "PlayerParams")
            {
                Debug.LogError("@@@ BridgeForLua.GetStringByName: INVALID NAME:" + strName);
                return string.Empty;
            }
            // The tests run top to bottom and the first match returns. The ids are case-sensitive,
            // so "Level" falls through to the unsupported-name error.
            string id = name[1];
            if (id == "level") {
                return SaveDataManager.GetInstance().PlayerParams.level.ToString();
            }
            if (id == "exp") {
                return SaveDataManager.GetInstance().PlayerParams.exp.ToString();
            }
            if (id == "maxExp") {
                return SaveDataManager.GetInstance().PlayerParams.maxExp.ToString();
            }
            if (id == "ap") {
                return SaveDataManager.GetInstance().PlayerParams.ap.ToString();
            }
            if (id == "maxAp") {
                return SaveDataManager.GetInstance().PlayerParams.maxAp.ToString();
            }
            if (id == "prevLevel") {
                return SaveDataManager.GetInstance().PlayerParams.prevLevel.ToString();
            }
            if (id == "prevExp") {
                return SaveDataManager.GetInstance().PlayerParams.prevExp.ToString();
            }
            if (id == "prevMaxExp") {
                return SaveDataManager.GetInstance().PlayerParams.prevMaxExp.ToString();
            }
            if (id == "prevAp") {
                return SaveDataManager.GetInstance().PlayerParams.prevAp.ToString();
            }
            if (id == "prevMaxAp") {
                return SaveDataManager.GetInstance().PlayerParams.prevMaxAp.ToString();
            }
            if (id == "recoveryTime") {
                return SaveDataManager.GetInstance().PlayerParams.recoveryTime.ToString();
            }
            if (id == "pakoTime") {
                return SaveDataManager.GetInstance().PlayerParams.pakoTime.ToString();
            }
            if (id == "cleanupTimeLeft") {
                // This value is read through PlayerParamsManager.getCleanupTimeLeft instead of a
                // PlayerParams field; its setter counterpart is used in SetValByName.
                return PlayerParamsManager.GetInstance().getCleanupTimeLeft().ToString();
            }
            if (id == "riceBall") {
                return SaveDataManager.GetInstance().PlayerParams.riceBall.ToString();
            }
            if (id == "eventKey") {
                return SaveDataManager.GetInstance().PlayerParams.eventKey.ToString();
            }
            if (id == "maxItems") {
                return SaveDataManager.GetInstance().PlayerParams.maxItems.ToString();
            }
            if (id == "gp") {
                return SaveDataManager.GetInstance().PlayerParams.gp.ToString();
            }
            if (id == "score") {
                return SaveDataManager.GetInstance().PlayerParams.score.ToString();
            }
            if (id == "maxDamage") {
                return SaveDataManager.GetInstance().PlayerParams.maxDamage.ToString();
            }
            if (id == "kakera") {
                return SaveDataManager.GetInstance().PlayerParams.kakera.ToString();
            }
            if (id == "incompleteDungeonID") {
                return SaveDataManager.GetInstance().PlayerParams.incompleteDungeonID.ToString();
            }
            if (id == "incompleteActualDungeonID") {
                return SaveDataManager.GetInstance().PlayerParams.incompleteActualDungeonID.ToString();
            }
            if (id == "incompleteEvent") {
                return SaveDataManager.GetInstance().PlayerParams.incompleteEvent.ToString();
            }
            if (id == "incompleteLoseBossEvent") {
                return SaveDataManager.GetInstance().PlayerParams.incompleteLoseBossEvent.ToString();
            }
            if (id == "currentDungeonID") {
                return SaveDataManager.GetInstance().PlayerParams.currentDungeonID.ToString();
            }
            if (id == "currentFloor") {
                return SaveDataManager.GetInstance().PlayerParams.currentFloor.ToString();
            }
            if (id == "addExp") {
                return SaveDataManager.GetInstance().PlayerParams.addExp.ToString();
            }
            if (id == "isLevelUp") {
                return SaveDataManager.GetInstance().PlayerParams.isLevelUp.ToString();
            }
            if (id == "isFirstInventrySelected") {
                return SaveDataManager.GetInstance().PlayerParams.isFirstInventrySelected.ToString();
            }
            if (id == "isTutorialCleared") {
                return SaveDataManager.GetInstance().PlayerParams.isTutorialCleared.ToString();
            }
            // Reached only when no id matched. The full dotted name is logged so the log shows
            // exactly what the caller sent.
            Debug.LogError("@@@ BridgeForLua.GetStringByName: UN-SUPPORTED NAME:" + strName);
            return string.Empty;
        }
		
        /// <summary>
        /// Assigns to the named PlayerParams member. incompleteDungeonID, incompleteEvent,
        /// incompleteLoseBossEvent, currentDungeonID and the cleanupTimeLeft setter take strVal,
        /// and the others take val. Each branch ignores the other argument, so callers pass both.
        /// Null or empty names return silently; a bad prefix or an unmatched id logs an error and
        /// changes nothing.
        /// </summary>
        public static void SetValByName(string strName, int val, string strVal)
		{
            if (strName == null || strName == string.Empty)
			{
				return;
			}

            string[] name = strName.Split(new char[]{'.'});
            if (name[0] != "PlayerParams")
            {
                Debug.LogError("@@@ BridgeForLua.SetValByName: INVALID NAME:" + strName);
                return;
            }
            // Each match assigns and returns at once, so at most one member changes per call.
            string id = name[1];
            if (id == "level") {
                SaveDataManager.GetInstance().PlayerParams.level = val; return;
            }
            if (id == "exp") {
                SaveDataManager.GetInstance().PlayerParams.exp = val; return;
            }
            if (id == "maxExp") {
                SaveDataManager.GetInstance().PlayerParams.maxExp = val; return;
            }
            if (id == "ap") {
                SaveDataManager.GetInstance().PlayerParams.ap = val; return;
            }
            if (id == "maxAp") {
                SaveDataManager.GetInstance().PlayerParams.maxAp = val; return;
            }
            if (id == "prevLevel") {
                SaveDataManager.GetInstance().PlayerParams.prevLevel = val; return;
            }
            if (id == "prevExp") {
                SaveDataManager.GetInstance().PlayerParams.prevExp = val; return;
            }
            if (id == "prevMaxExp") {
                SaveDataManager.GetInstance().PlayerParams.prevMaxExp = val; return;
            }
            if (id == "prevAp") {
                SaveDataManager.GetInstance().PlayerParams.prevAp = val; return;
            }
            if (id == "prevMaxAp") {
                SaveDataManager.GetInstance().PlayerParams.prevMaxAp = val; return;
            }
            if (id == "recoveryTime") {
                SaveDataManager.GetInstance().PlayerParams.recoveryTime = val; return;
            }
            if (id == "pakoTime") {
                SaveDataManager.GetInstance().PlayerParams.pakoTime = val; return;
            }
            if (id == "cleanupTimeLeft") {
                // The value is passed as strVal to PlayerParamsManager.setCleanupTimeLeft rather
                // than assigned to a field.
                PlayerParamsManager.GetInstance().setCleanupTimeLeft(strVal); return;
            }
            if (id == "riceBall") {
                SaveDataManager.GetInstance().PlayerParams.riceBall = val; return;
            }
            if (id == "eventKey") {
                SaveDataManager.GetInstance().PlayerParams.eventKey = val; return;
            }
            if (id == "maxItems") {
                SaveDataManager.GetInstance().PlayerParams.maxItems = val; return;
            }
            if (id == "gp") {
                SaveDataManager.GetInstance().PlayerParams.gp = val; return;
            }
            if (id == "score") {
                SaveDataManager.GetInstance().PlayerParams.score = val; return;
            }
            if (id == "maxDamage") {
                SaveDataManager.GetInstance().PlayerParams.maxDamage = val; return;
            }
            if (id == "kakera") {
                SaveDataManager.GetInstance().PlayerParams.kakera = val; return;
            }
            // These four ids read strVal. If the caller puts the value in val instead, the field
            // is set to whatever strVal held.
            if (id == "incompleteDungeonID") {
                SaveDataManager.GetInstance().PlayerParams.incompleteDungeonID = strVal; return;
            }
            if (id == "incompleteEvent") {
                SaveDataManager.GetInstance().PlayerParams.incompleteEvent = strVal; return;
            }
            if (id == "incompleteLoseBossEvent") {
                SaveDataManager.GetInstance().PlayerParams.incompleteLoseBossEvent = strVal; return;
            }
            if (id == "currentDungeonID") {
                SaveDataManager.GetInstance().PlayerParams.currentDungeonID = strVal; return;
            }
            if (id == "currentFloor") {
                SaveDataManager.GetInstance().PlayerParams.currentFloor = val; return;
            }
            if (id == "addExp") {
                SaveDataManager.GetInstance().PlayerParams.addExp = val; return;
            }
            if (id == "isLevelUp") {
                SaveDataManager.GetInstance().PlayerParams.isLevelUp = val; return;
            }
            if (id == "isFirstInventrySelected") {
                SaveDataManager.GetInstance().PlayerParams.isFirstInventrySelected = val; return;
            }
            if (id == "isTutorialCleared") {
                SaveDataManager.GetInstance().PlayerParams.isTutorialCleared = val; return;
            }
            // Reached only when no id matched; nothing is assigned.
            Debug.LogError("@@@ BridgeForLua.SetValByName: UN-SUPPORTED NAME:" + strName);
		}

        /// <summary>
        /// Forwards strVal to the update method of one of thirteen list-like PlayerParams members.
        /// How duplicates or ordering are handled is decided by each of those methods. Null or
        /// empty names return silently; a bad prefix or an unknown id logs an error.
        /// </summary>
        public static void InsertValForTableByName(string strName, int val, string strVal)
		{
            if (strName == null || strName == string.Empty)
			{
				return;
			}
            string[] name = strName.Split(new char[]{'.'});
            if (name[0] != "PlayerParams")
            {
                Debug.LogError("@@@ BridgeForLua.InsertValForTableByName: INVALID NAME:" + strName);
                return;
            }
            // The second segment picks the method. For example, "PlayerParams.clearedDungeon"
            // calls updateDungeonCleared, and GetTableSizeByName counts clearedDungeon under the
            // same id.
            string id = name[1];
            if (id == "unlockDungeons") {
                SaveDataManager.GetInstance().PlayerParams.updateUnlockDungeons(strVal);
                return;
            }
            if (id == "unlockAlrelinFunctions") {
                SaveDataManager.GetInstance().PlayerParams.updateUnlockAlrelinFunctions(strVal);
                return;
            }
            if (id == "unlockAlrelinMenus") {
                SaveDataManager.GetInstance().PlayerParams.updateUnlockAlrelinMenus(strVal);
                return;
            }
            if (id == "clearedDungeon") {
                SaveDataManager.GetInstance().PlayerParams.updateDungeonCleared(strVal);
                return;
            }
            if (id == "menuSelected") {
                SaveDataManager.GetInstance().PlayerParams.updateMenuSelected(strVal);
                return;
            }
            if (id == "dungeonSelected") {
                SaveDataManager.GetInstance().PlayerParams.updateDungeonSelected(strVal);
                return;
            }
            if (id == "yamadamenuSelected") {
                SaveDataManager.GetInstance().PlayerParams.updateYamadamenuSelected(strVal);
                return;
            }
            if (id == "unlockKingDevilDungeons") {
                SaveDataManager.GetInstance().PlayerParams.updateUnlockKingDevilDungeons(strVal);
                return;
            }
            if (id == "unlockEventDungeons") {
                SaveDataManager.GetInstance().PlayerParams.updateUnlockEventDungeons(strVal);
                return;
            }
            if (id == "unlockShopItems") {
                SaveDataManager.GetInstance().PlayerParams.updateUnlockShopItems(strVal);
                return;
            }
            if (id == "shopItemPurchased") {
                SaveDataManager.GetInstance().PlayerParams.updateShopItemPurchased(strVal);
                return;
            }
            if (id == "equipedItems") {
                SaveDataManager.GetInstance().PlayerParams.updateEquipedItems(strVal);
                return;
            }
            if (id == "setupEquipments") {
                SaveDataManager.GetInstance().PlayerParams.updateSetupEquipments(strVal);
                return;
            }
            // Reached only when no id matched; no table changes.
            Debug.LogError("@@@ BridgeForLua.InsertValForTableByName: UN-SUPPORTED NAME:" + strName);
        }

        /// <summary>
        /// Returns the Count of the named PlayerParams collection. Every failure path (null or
        /// empty name, wrong prefix, unknown id) returns 0, the same as an empty table, and only
        /// the last two paths log an error. So a 0 alone does not show that the name was valid.
        /// </summary>
        public static int GetTableSizeByName(string strName)
        {
            if (strName == null || strName == string.Empty)
            {
                return 0;
            }
            string[] name = strName.Split(new char[]{'.'});
            if (name[0] != "PlayerParams")
            {
                Debug.LogError("@@@ BridgeForLua.GetTableSizeByName: INVALID NAME:" + strName);
                return 0;
            }
            string id = name[1];
            if (id == "unlockDungeons") {
                return SaveDataManager.GetInstance().PlayerParams.unlockDungeons.Count;
            }
            if (id == "unlockAlrelinFunctions") {
                return SaveDataManager.GetInstance().PlayerParams.unlockAlrelinFunctions.Count;
            }
            if (id == "unlockAlrelinMenus") {
                return SaveDataManager.GetInstance().PlayerParams.unlockAlrelinMenus.Count;
            }
            if (id == "clearedDungeon") {
                return SaveDataManager.GetInstance().PlayerParams.clearedDungeon.Count;
            }
            if (id == "menuSelected") {
                return SaveDataManager.GetInstance().PlayerParams.menuSelected.Count;
            }
            if (id == "dungeonSelected") {
                return SaveDataManager.GetInstance().PlayerParams.dungeonSelected.Count;
            }
            if (id == "yamadamenuSelected") {
                return SaveDataManager.GetInstance().PlayerParams.yamadamenuSelected.Count;
            }
            if (id == "unlockKingDevilDungeons") {
                return SaveDataManager.GetInstance().PlayerParams.unlockKingDevilDungeons.Count;
            }
            if (id == "unlockEventDungeons") {
                return SaveDataManager.GetInstance().PlayerParams.unlockEventDungeons.Count;
            }
            if (id == "unlockShopItems") {
                return SaveDataManager.GetInstance().PlayerParams.unlockShopItems.Count;
            }
            if (id == "shopItemPurchased") {
                return SaveDataManager.GetInstance().PlayerParams.shopItemPurchased.Count;
            }
            if (id == "equipedItems") {
                return SaveDataManager.GetInstance().PlayerParams.equipedItems.Count;
            }
            if (id == "setupEquipments") {
                return SaveDataManager.GetInstance().PlayerParams.setupEquipments.Count;
            }
            Debug.LogError("@@@ BridgeForLua.GetTableSizeByName: UN-SUPPORTED NAME:" + strName);
            return 0;
        }
    }
}
