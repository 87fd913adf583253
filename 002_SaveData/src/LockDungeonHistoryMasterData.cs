//--------------------------------------------------
// 施錠ダンジョンクリア履歴テーブルマネージャー
//--------------------------------------------------


public class LockDungeonHistoryMasterData
{
	public long folkCraftKey;		//フォルククラフトキー
	public int  dungeonID;			//施錠ダンジョンID
	public int  level;				//施錠ダンジョン周回レベル
	public int	playCount;			//施錠ダンジョン周回

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public LockDungeonHistoryMasterData()
	{
		// The other fields keep their default of 0.
		playCount = 0;
	}

	/// <summary>
	/// All four fields are value types, so the copy can be changed without affecting data.
	/// </summary>
	public LockDungeonHistoryMasterData(LockDungeonHistoryMasterData data)
	{
		this.folkCraftKey	= data.folkCraftKey;
		this.dungeonID		= data.dungeonID;
		this.level 			= data.level;
		this.playCount		= data.playCount;
	}
}
