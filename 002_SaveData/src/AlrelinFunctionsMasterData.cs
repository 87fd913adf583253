/// <summary>
/// やだもん(Alrelin)の機能 1件分. Lua の AlrelinFunctions.{key} から作られる.
/// actionType は AlrelinFunctionActionType、functionType は AlrelinFunctionType、
/// menuType は AlrelinMenuType の値.
/// </summary>
public class AlrelinFunctionsMasterData
{
	public string name;
	public int index;
	public string actionType;
	public int functionType;
	public int menuType;
	public int unlockLevel;
}
