/// <summary>
/// A plain user item record in which every value, even level and time, is a string.
/// </summary>
public class LuaUserItem
{
	public string id;

	public string equiped;

	public string EnhanceLevel;

	public string EnhanceExp;

	public string isBase;

	public string isMaterial;

	public string evoSignDemo;

	public string time;
}
