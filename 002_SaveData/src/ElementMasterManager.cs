/*
 * A singleton that builds an ElementMasterData for one element. It reads the Lua table
 * "Elements.<type name>" and converts it through the base class's GetToleranceData.
 */
using SLua;

public class ElementMasterManager : BaseToleranceMasterManager
{
	private static ElementMasterManager instance;
	
	public static ElementMasterManager GetInstance()
	{
		if ( instance == null )
		{
			instance = new ElementMasterManager();
		}
		
		return instance;
	}

	public ElementMasterData GetMasterData( ElementMasterData.eType type )
	{
		LuaTable	tbl = MelteRen.GetInstance().luaContext.getTable( "Elements." + type.ToString() );
		if ( tbl == null )
		{
			// A missing table is only logged; the null table still goes to GetToleranceData and a
			// record is returned.
			Debug.LogError( "ElementMasterManager GetMasterData table is null. type:" + type );
		}

		ElementMasterData	ret = new ElementMasterData();
		ret.baseTolerance = base.GetToleranceData( tbl );
		ret.type = type;

		return ret;
	}
}
