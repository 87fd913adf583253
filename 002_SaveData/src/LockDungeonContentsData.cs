/// <summary>
/// 施錠ダンジョンコンテンツテーブルのデータ
/// </summary>
public class LockDungeonContentsData {
	/// <summary>
	/// 施錠DungeonID
	/// </summary>
	public int lockDungeonID;
	/// <summary>
	/// 出現率
	/// </summary>
	public int rate;
	/// <summary>
	/// 出現率アップクエストUniqueIDリスト
	/// </summary>
	public string[] bonusMatchIDs;

	/// <summary>
	/// 出現率ボーナスを計算し返す
	/// </summary>
	/// <returns>出現率ボーナス</returns>
	/// <param name="matchID">完了クエストのマッチID</param>
	/// <param name="rare">弱点モンスターのレア度</param>
	public int CalculateRateBonus( string matchID , int rare ) {
		// A bonus applies only when the match id appears in bonusMatchIDs; otherwise it is 0.
		if( ! string.IsNullOrEmpty( matchID ) && bonusMatchIDs != null && bonusMatchIDs.Length > 0 ) {
			foreach( string bonusMatchID in bonusMatchIDs ) {
				if( bonusMatchID == matchID ) {
					// Doubles the base rate and adds 5 per rarity level: for example, a rate of 10
					// with rare 2 gives a bonus of 20, for an effective weight of 30.
					return rate + rare * 5;
				}
			}
		}
		return 0;
	}
}
