/*
 * Pairs an element kind with its tolerance data; ElementMasterManager uses the eType names as Lua
 * table keys.
 */
using SLua;

public class ElementMasterData
{
	public enum eType
	{
		None,
		
		Element_Flame,
		Element_Ice,
		Element_Thunder,
		Element_Water,
		Element_Poison,
		Element_Insecticides,
		Element_Ground,
		Element_Sacred,
		Element_BeastKiller,
		Element_DragonKiller,
		Element_Dark,
		Element_GoblinKiller,
	}

	public eType	type;
	public BaseToleranceMasterData	baseTolerance;
}
