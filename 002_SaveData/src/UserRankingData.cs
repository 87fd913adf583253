/// <summary>
/// ランキングのユーザーコンテキストを展開したもの(装備ID と ダメージ).
/// </summary>
public class UserRankingData
{
	public string weapon = string.Empty;
	public string shield = string.Empty;
	public string armor = string.Empty;
	public string helmet = string.Empty;
	public int damage;
}
