/// <summary>
/// やだもん(Alrelin)メニュー 1件分. Lua の AlrelinMenus.{key} から作られる.
/// actionType は AlrelinMenuActionType の値.
/// </summary>
public class AlrelinMenusMasterData
{
	public string name;
	public int index;
	public string actionType;
}
