/// <summary>
/// ステータス関連のキー
/// </summary>
public class Status
{
	/// <summary>スキルボーナスのキー</summary>
	public enum eSkillBonus
	{
		DropBonus,
	}
}
