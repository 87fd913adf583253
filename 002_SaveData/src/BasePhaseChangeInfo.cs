/// <summary>
/// キャラクターにかかっているフェイズ変化1つ分の情報
/// </summary>
public class BasePhaseChangeInfo
{
	/// <summary>フェイズ変化のマスターデータ</summary>
	public PhaseChangeMasterData master;
	/// <summary>残りターン</summary>
	public int currentRemainingTurn;
	/// <summary>付与したスキルID</summary>
	public string skillID;
	/// <summary>付与した実アイテムID</summary>
	public string actualItemID;
}
