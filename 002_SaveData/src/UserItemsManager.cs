/*
 * A lazily created singleton that works out equipment stats from the player's four equipment slots
 * in save data. GetEquipedData adds up either base stats or enhancement-table stats for items
 * whose ID prefix matches a category. It also collects the skills unlocked at each item's
 * enhancement level. GetMatchParams gathers combination bonuses whose required item IDs are all
 * equipped. Both methods read save data on every call and cache nothing.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 装備中のアイテムから、装備カテゴリごとの能力値と装備の組み合わせ効果を求める
/// </summary>
public class UserItemsManager
{
	private static UserItemsManager instance = null;

	public static UserItemsManager GetInstance()
	{
		if( instance == null )
		{
			instance = new UserItemsManager();
		}
		return instance;
	}

	/// <summary>
	/// カテゴリ("weapon"/"shield"/"armor"/"helmet")に装備しているアイテムの、強化込みの能力値。
	/// 装備が無ければすべて0。
	/// </summary>
	public UserItemsData GetEquipedData( string category )
	{
		int hp = 0, atk = 0, def = 0, speed = 0, accuracy = 0, luck = 0, guard = 0;
		bool isTwoHanded = false;
		List<string> skillIDList = new List<string>();

		// 能力値は武器・盾・鎧・兜の装備欄で見る(GetEquipedItemsはダンジョンに持ち込むアイテム)
		SaveData.PlayerParams player = SaveDataManager.GetInstance().PlayerParams;
		List<InventryItemData> worn = new List<InventryItemData>();
		// Each pair holds a slot's item ID and its actual ID; the actual ID is what picks out the
		// owned copy whose enhancement level is read below.
		foreach( string[] slot in new string[][] { new string[]{ player.weapon, player.weaponActualID }, new string[]{ player.shield, player.shieldActualID }, new string[]{ player.armor, player.armorActualID }, new string[]{ player.helmet, player.helmetActualID } } )
		{
			InventryItemData data = new InventryItemData();
			data.id = slot[0];
			data.actualID = slot[1];
			worn.Add( data );
		}
		foreach( InventryItemData item in worn )
		{
			if( string.IsNullOrEmpty( item.id ) ) continue;
			// アイテムIDの先頭がカテゴリ（例: "Weapon_xxx"）
			if( string.Compare( item.id.Split( '_' )[0], category, StringComparison.OrdinalIgnoreCase ) != 0 ) continue;

			EquipmentsMasterData master = EquipmentsMasterManager.GetInstance().GetMasterData( item.id );
			if( master == null ) continue;

			SaveData.UserItem userItem = InventryItemManager.GetInstance().GetUserItemsTable( item.id, item.actualID );
			// An item missing from the inventory table counts as level 0 and uses the base master
			// stats.
			int enhanceLevel = userItem == null ? 0 : userItem.EnhanceLevel;
			// At level 1 or higher, when the item has an enhancement type, the table row for that
			// level replaces the base stats instead of adding to them.
			if( enhanceLevel > 0 && !string.IsNullOrEmpty( master.enhanceMatrixType ) )
			{
				EnhanceMatrixMasterData enhanced = EnhanceMatrixMasterManager.GetInstance().GetMasterData( item.id, enhanceLevel.ToString() );
				hp += enhanced.hp; atk += enhanced.atk; def += enhanced.def; speed += enhanced.speed;
				accuracy += enhanced.accuracy; luck += enhanced.luck; guard += enhanced.guard;
			}
			else
			{
				hp += master.hp; atk += master.atk; def += master.def; speed += master.speed;
				accuracy += master.accuracy; luck += master.luck; guard += master.guard;
			}
			// The result is two-handed if any matching item is two-handed.
			isTwoHanded |= master.isTwoHanded;

			// 強化レベルが解放レベルに届いたスキルだけ使える
			if( master.skillIDs != null )
			{
				for( int i = 0; i < master.skillIDs.Length; i++ )
				{
					// A missing unlock level counts as 0, so that skill is always available.
					// Example: skills [A, B] with unlock levels [0, 3] at enhancement level 2 give
					// only A.
					int unlockLevel = ( master.skillUnlockLevels != null && i < master.skillUnlockLevels.Length ) ? master.skillUnlockLevels[i] : 0;
					if( enhanceLevel >= unlockLevel ) skillIDList.Add( master.skillIDs[i] );
				}
			}
		}
		return new UserItemsData( hp, atk, def, speed, accuracy, luck, guard, isTwoHanded, skillIDList.ToArray(), null );
	}

	/// <summary>組み合わせの装備がすべて装備されているマッチング情報</summary>
	public List<MatchEquipmentData> GetMatchParams()
	{
		List<MatchEquipmentData> matchList = new List<MatchEquipmentData>();
		// 組み合わせは武器・盾・鎧・兜の装備欄で見る(GetEquipedItemsはダンジョンに持ち込むアイテム)
		SaveData.PlayerParams player = SaveDataManager.GetInstance().PlayerParams;
		List<string> equipedIDs = new List<string>{ player.weapon, player.shield, player.armor, player.helmet };

		foreach( string id in equipedIDs )
		{
			EquipmentsMasterData master = EquipmentsMasterManager.GetInstance().GetMasterData( id );
			// Slots without master data or without combination data add nothing.
			if( master == null || master.matchEquip == null ) continue;
			foreach( MatchEquipmentData match in master.matchEquip )
			{
				// A combination already collected through another equipped item is skipped, so it
				// is listed once when the entries compare equal. A combination with no required
				// IDs is skipped too, because TrueForAll on an empty array would always pass.
				if( match.matchEquipItemIDs == null || match.matchEquipItemIDs.Length == 0 || matchList.Contains( match ) ) continue;
				// Example: a combination that needs a sword and a shield is added only when both
				// IDs are found among the four slots.
				if( Array.TrueForAll( match.matchEquipItemIDs, x => equipedIDs.Contains( x ) ) ) matchList.Add( match );
			}
		}
		return matchList;
	}
}
