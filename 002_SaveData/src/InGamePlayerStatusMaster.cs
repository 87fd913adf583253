/*
 * Builds the player's level table once from the Lua "LevelTables" table, sorted by level with
 * cumulative experience, and serves it through a single instance that is created on first use.
 * CalculateLevel maps a cumulative total to the highest level reached. The level-up helpers
 * compare two such totals and step through the table one level at a time to produce stat gains.
 */
using UnityEngine;
using SLua;
using System.Collections.Generic;

/// <summary>
/// ダンジョン内のプレイヤーのレベルテーブル（Levels.luaの"LevelTables"テーブル）
/// 各行は { level, nextExp(次のレベルまで), hp, atk, def, speed, accuracy, luck }。累計経験値はnextExpを積み上げて求める
/// </summary>
public class InGamePlayerStatusMaster
{
	/// <summary>
	/// レベルアップ1回分の差分
	/// </summary>
	public class LevelUpInfo
	{
		/// <summary>このレベルアップに使う経験値</summary>
		public int expDiff;
		public int hpDiff;
		public int atkDiff;
		public int defDiff;
	}

	private static InGamePlayerStatusMaster instance = null;

	/// <summary>レベル順のテーブル</summary>
	private List<InGameExpTableInfo> tableList = null;

	public static InGamePlayerStatusMaster GetInstance()
	{
		if( instance == null )
		{
			instance = new InGamePlayerStatusMaster();
		}
		return instance;
	}

	/// <summary>Luaのテーブルを最初の参照時に読み込む</summary>
	private List<InGameExpTableInfo> GetTableList()
	{
		if( tableList != null ) return tableList;

		LuaTable table = MelteRen.GetInstance().luaContext.getTable( "LevelTables" );
		if( table == null )
		{
			// 起動時のLuaがまだ読まれていない。空のまま覚えず、次の参照で読み直す
			Debug.LogError( "InGamePlayerStatusMaster table is null." );
			return new List<InGameExpTableInfo>();
		}
		tableList = new List<InGameExpTableInfo>();
		List<LuaTable> rows = new List<LuaTable>();
		// Entries that are not tables are skipped.
		foreach( LuaTable.TablePair pair in table )
		{
			LuaTable row = pair.value as LuaTable;
			if( row == null ) continue;
			rows.Add( row );
		}
		// Lua table iteration order is not guaranteed, and the running total below depends on
		// ascending level, so the rows are sorted first.
		rows.Sort( ( a, b ) => ReadInt( a, "level" ).CompareTo( ReadInt( b, "level" ) ) );
		// レベル1は累計0から。以降は前のレベルのnextExpを足していく
		int exp = 0;
		foreach( LuaTable row in rows )
		{
			tableList.Add( new InGameExpTableInfo(
				ReadInt( row, "level" ), exp, ReadInt( row, "hp" ), ReadInt( row, "atk" ),
				ReadInt( row, "def" ), ReadInt( row, "speed" ), ReadInt( row, "accuracy" ), ReadInt( row, "luck" ) ) );
			// Example: nextExp 10 at level 1 and 15 at level 2 give cumulative 0, 10 and 25 for
			// levels 1 to 3.
			exp += ReadInt( row, "nextExp" );
		}
		return tableList;
	}

	private static int ReadInt( LuaTable row, string key )
	{
		object value = row[key];
		// A missing key reads as 0. Any other value must print as integer text, because int.Parse
		// throws on text such as "1.5".
		return value == null ? 0 : int.Parse( value.ToString() );
	}

	/// <summary>レベルのステータス。テーブルに無いレベルはnull</summary>
	public InGameExpTableInfo GetPlayerStatusWithLevel( int level )
	{
		foreach( InGameExpTableInfo info in GetTableList() )
		{
			if( info.level == level ) return info;
		}
		return null;
	}

	public int GetMaxLevel()
	{
		List<InGameExpTableInfo> list = GetTableList();
		// The rows are sorted, so the last one holds the highest level. An empty table reports 1.
		return list.Count == 0 ? 1 : list[list.Count - 1].level;
	}

	/// <summary>累計経験値で届いている最高のレベル</summary>
	public int CalculateLevel( int exp )
	{
		int level = 1;
		foreach( InGameExpTableInfo info in GetTableList() )
		{
			// Thresholds rise with level, so the last match wins. With the table above, 12 gives
			// level 2, and anything under 10 gives 1.
			if( info.exp <= exp ) level = info.level;
		}
		return level;
	}

	/// <summary>経験値を加えたら何レベル上がるか</summary>
	public int CheckUpdateLevelCount( int exp, int acquiredExp )
	{
		// With that table, 5 plus 20 reaches 25, which is level 3, so this returns 3 - 1 = 2.
		return CalculateLevel( exp + acquiredExp ) - CalculateLevel( exp );
	}

	/// <summary>経験値を加えたときのレベルアップ1回ずつの差分</summary>
	public LevelUpInfo[] GenerateLevelUpInfoArray( int currentExp, int acquiredExp )
	{
		List<LevelUpInfo> infoList = new List<LevelUpInfo>();
		int level = CalculateLevel( currentExp );
		int afterLevel = CalculateLevel( currentExp + acquiredExp );
		int exp = currentExp;
		for( int lv = level; lv < afterLevel; lv++ )
		{
			InGameExpTableInfo now = GetPlayerStatusWithLevel( lv );
			InGameExpTableInfo next = GetPlayerStatusWithLevel( lv + 1 );
			// A gap in the level numbers ends the list early.
			if( now == null || next == null ) break;

			LevelUpInfo info = new LevelUpInfo();
			// The first step counts only what was still missing. From 5 with thresholds 10 and 25
			// the steps get 5 and then 15, and experience past the last threshold reached is in no
			// step.
			info.expDiff = next.exp - exp;
			info.hpDiff = next.hp - now.hp;
			info.atkDiff = next.atk - now.atk;
			info.defDiff = next.def - now.def;
			infoList.Add( info );
			exp = next.exp;
		}
		return infoList.ToArray();
	}
}
