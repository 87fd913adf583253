/*
 * Exposes skill, tile, door, floor-theme, sound and effect operations of a GameSkillFunctions
 * object to Lua scripts through SLua-style callbacks. Each instance method reads the target object
 * from stack slot 1 and its arguments from slots 2 onward, in a fixed order and type. It forwards
 * them to the same-named GameSkillFunctions method and pushes at most one result. The return value
 * is how many values it left on the Lua stack. Any exception is reported to Lua as an error
 * carrying the exception text. GetInstance_s is the one entry that reads no self; it hands Lua the
 * object from GetInstance() to call the others on.
 */
using System;
using LuaInterface;
using SLua;

public partial class Lua_GameSkillFunctions : LuaObject
{
	/// <summary>
	/// The attribute lets the native Lua runtime call this static method through a LuaCSFunction
	/// delegate under ahead-of-time compilation, and every callback here carries it. IsDanger reads
	/// nothing besides self and returns one boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int IsDanger(IntPtr l)
	{
		// Number of values left on the Lua stack for the caller: 1 when a result was pushed, 0
		// otherwise.
		int result;
		try
		{
			// checkSelf reads stack slot 1, the object Lua called the method on; if the cast
			// fails, control goes to the catch below.
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			bool b = gameSkillFunctions.IsDanger();
			// pushValue leaves the boolean on the Lua stack, matching the count of 1 set next.
			LuaObject.pushValue(l, b);
			result = 1;
		}
		catch (Exception e)
		{
			// The full exception text, stack trace included, becomes the Lua error message.
			LuaDLL.luaL_error(l, e.ToString());
			// Reached only if luaL_error returns; no result is claimed.
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Five arguments in slots 2 to 6. The order is idx then row, the reverse of GetTilePosition,
	/// so Lua callers must pass idx first here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddGuerrillaDoorView(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			int idx;
			// Each checkType reads one fixed stack slot into its out variable, so the argument
			// order used in Lua must match these slot numbers exactly.
			LuaObject.checkType(l, 2, out idx);
			int row;
			LuaObject.checkType(l, 3, out row);
			int originTileNo;
			LuaObject.checkType(l, 4, out originTileNo);
			string str;
			LuaObject.checkType(l, 5, out str);
			string targetTilePositionStr;
			LuaObject.checkType(l, 6, out targetTilePositionStr);
			// The boolean from GameSkillFunctions is pushed as the single return value.
			bool b = gameSkillFunctions.AddGuerrillaDoorView(idx, row, originTileNo, str, targetTilePositionStr);
			LuaObject.pushValue(l, b);
			result = 1;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Slot 2 is a boolean and slot 3 a string; both pass through unchanged, and a string result
	/// goes back to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int GetEmptyTileIndexStr(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			bool flag;
			LuaObject.checkType(l, 2, out flag);
			string str;
			LuaObject.checkType(l, 3, out str);
			string s = gameSkillFunctions.GetEmptyTileIndexStr(flag, str);
			LuaObject.pushValue(l, s);
			result = 1;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Takes one string name in slot 2 and returns one boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int HasSkill(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string targetObjectName;
			LuaObject.checkType(l, 2, out targetObjectName);
			bool b = gameSkillFunctions.HasSkill(targetObjectName);
			LuaObject.pushValue(l, b);
			result = 1;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// No arguments beyond self; the ID comes back to Lua as a string, not a number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int GetCurrentSpecialFloorID(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string currentSpecialFloorID = gameSkillFunctions.GetCurrentSpecialFloorID();
			LuaObject.pushValue(l, currentSpecialFloorID);
			result = 1;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Three arguments: the tag string, then the floor boolean and the symbol-level boolean, in
	/// that slot order.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int IsExistMonsterHasWeakSkillTag(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string strWeakSkillTag;
			LuaObject.checkType(l, 2, out strWeakSkillTag);
			bool forFloor;
			LuaObject.checkType(l, 3, out forFloor);
			bool forSymbolLevel;
			LuaObject.checkType(l, 4, out forSymbolLevel);
			bool b = gameSkillFunctions.IsExistMonsterHasWeakSkillTag(strWeakSkillTag, forFloor, forSymbolLevel);
			LuaObject.pushValue(l, b);
			result = 1;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Action-style binding: the effect happens inside GameSkillFunctions, and the result count of
	/// 0 means Lua receives no return values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SetChallengeMission(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string missionType;
			LuaObject.checkType(l, 2, out missionType);
			gameSkillFunctions.SetChallengeMission(missionType);
			// Zero results on success as well, so a Lua caller that assigns the call's value gets
			// nil.
			result = 0;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Seven arguments in slots 2 to 8: sprite object name, the two goto coordinates, aBase and
	/// range as floats, upTime as an integer and a sound name. A shifted argument in Lua would feed
	/// the wrong parameter.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int PlayVacuumAnimation(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string sprObjName;
			LuaObject.checkType(l, 2, out sprObjName);
			float gotoX;
			LuaObject.checkType(l, 3, out gotoX);
			float gotoY;
			LuaObject.checkType(l, 4, out gotoY);
			float aBase;
			LuaObject.checkType(l, 5, out aBase);
			float range;
			LuaObject.checkType(l, 6, out range);
			int upTime;
			LuaObject.checkType(l, 7, out upTime);
			string seName;
			LuaObject.checkType(l, 8, out seName);
			gameSkillFunctions.PlayVacuumAnimation(sprObjName, gotoX, gotoY, aBase, range, upTime, seName);
			result = 0;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Toggles by one boolean in slot 2; returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SetActiveAllFloorPanel(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			bool isActive;
			LuaObject.checkType(l, 2, out isActive);
			gameSkillFunctions.SetActiveAllFloorPanel(isActive);
			result = 0;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Same shape as SetActiveAllFloorPanel: one boolean in, no result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SetActiveStartDoor(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			bool isActive;
			LuaObject.checkType(l, 2, out isActive);
			gameSkillFunctions.SetActiveStartDoor(isActive);
			result = 0;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Three integers in slots 2 to 4; the strength type crosses into C# as a plain int, as it does
	/// in UpdateCurrentFloorTheme.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int UpdateTitleDesign(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			int bgType;
			LuaObject.checkType(l, 2, out bgType);
			int floorThemeStrengthTypeInt;
			LuaObject.checkType(l, 3, out floorThemeStrengthTypeInt);
			int tipsThemeType;
			LuaObject.checkType(l, 4, out tipsThemeType);
			gameSkillFunctions.UpdateTitleDesign(bgType, floorThemeStrengthTypeInt, tipsThemeType);
			result = 0;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Slot 2 holds the design ID list as one string, passed through without any parsing in this
	/// binding.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int GetRandomTileIndexStrByDesignID(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string designIdList;
			LuaObject.checkType(l, 2, out designIdList);
			string randomTileIndexStrByDesignID = gameSkillFunctions.GetRandomTileIndexStrByDesignID(designIdList);
			LuaObject.pushValue(l, randomTileIndexStrByDesignID);
			result = 1;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Reads row then idx, opposite to AddGuerrillaDoorView. eTarget is a string selector, and the
	/// result is a single float rather than a coordinate pair.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int GetTilePosition(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			int row;
			LuaObject.checkType(l, 2, out row);
			int idx;
			LuaObject.checkType(l, 3, out idx);
			string eTarget;
			LuaObject.checkType(l, 4, out eTarget);
			float b = gameSkillFunctions.GetTilePosition(row, idx, eTarget);
			LuaObject.pushValue(l, b);
			result = 1;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// One boolean in slot 2, no return value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SetActiveMapSpecialObject(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			bool isActive;
			LuaObject.checkType(l, 2, out isActive);
			gameSkillFunctions.SetActiveMapSpecialObject(isActive);
			result = 0;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// No arguments and no return values; only self is read.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ResetRenderBottomBGParameter(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			gameSkillFunctions.ResetRenderBottomBGParameter();
			result = 0;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// One boolean in slot 2, no return value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SetIgnoreWaitCompleteFunction(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			bool isActive;
			LuaObject.checkType(l, 2, out isActive);
			gameSkillFunctions.SetIgnoreWaitCompleteFunction(isActive);
			result = 0;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Both tile arguments are strings, and the string result is pushed unchanged.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int GetTargetAroundEmptyTileIndexWithStraightLine(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string strOriginTile;
			LuaObject.checkType(l, 2, out strOriginTile);
			string strTargetTile;
			LuaObject.checkType(l, 3, out strTargetTile);
			string s = gameSkillFunctions.GetTargetAroundEmptyTileIndexWithStraightLine(strOriginTile, strTargetTile);
			LuaObject.pushValue(l, s);
			result = 1;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// One tile string in slot 2, one boolean back; MoveToStraightEmptyTile takes the same kind of
	/// tile string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int IsExistStraightEmptyTile(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string strTargetTile;
			LuaObject.checkType(l, 2, out strTargetTile);
			bool b = gameSkillFunctions.IsExistStraightEmptyTile(strTargetTile);
			LuaObject.pushValue(l, b);
			result = 1;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Tile string, float speed and dash flag in slots 2 to 4. Nothing is returned, so Lua cannot
	/// learn from this call whether a move happened.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int MoveToStraightEmptyTile(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string strTargetTile;
			LuaObject.checkType(l, 2, out strTargetTile);
			float speed;
			LuaObject.checkType(l, 3, out speed);
			bool isStartDashEffect;
			LuaObject.checkType(l, 4, out isStartDashEffect);
			gameSkillFunctions.MoveToStraightEmptyTile(strTargetTile, speed, isStartDashEffect);
			result = 0;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Design ID string in slot 2 and integer strength type in slot 3; no return value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int UpdateCurrentFloorTheme(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string strDesignID;
			LuaObject.checkType(l, 2, out strDesignID);
			int floorThemeStrengthTypeInt;
			LuaObject.checkType(l, 3, out floorThemeStrengthTypeInt);
			gameSkillFunctions.UpdateCurrentFloorTheme(strDesignID, floorThemeStrengthTypeInt);
			result = 0;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Reads boolean, string, boolean in slots 2 to 4. GetHasGoodPhaseChangeMonsterIDList uses the
	/// same layout but returns a string instead of a boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int IsExistHasGoodPhaseChangeMonster(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			bool flag;
			LuaObject.checkType(l, 2, out flag);
			string str;
			LuaObject.checkType(l, 3, out str);
			bool flag2;
			LuaObject.checkType(l, 4, out flag2);
			bool b = gameSkillFunctions.IsExistHasGoodPhaseChangeMonster(flag, str, flag2);
			LuaObject.pushValue(l, b);
			result = 1;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Same three arguments as IsExistHasGoodPhaseChangeMonster; the ID list comes back as one
	/// string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int GetHasGoodPhaseChangeMonsterIDList(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			bool flag;
			LuaObject.checkType(l, 2, out flag);
			string str;
			LuaObject.checkType(l, 3, out str);
			bool flag2;
			LuaObject.checkType(l, 4, out flag2);
			string s = gameSkillFunctions.GetHasGoodPhaseChangeMonsterIDList(flag, str, flag2);
			LuaObject.pushValue(l, s);
			result = 1;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// No arguments; any exception thrown during the save reaches Lua as an error through the
	/// catch.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SaveDungeonSaveData(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			gameSkillFunctions.SaveDungeonSaveData();
			result = 0;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Name string in slot 2, then float volume in slot 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ReplaceCurrentFloorBGM(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string newBGName;
			LuaObject.checkType(l, 2, out newBGName);
			float newBGMVolume;
			LuaObject.checkType(l, 3, out newBGMVolume);
			gameSkillFunctions.ReplaceCurrentFloorBGM(newBGName, newBGMVolume);
			result = 0;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// No arguments and no return values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SetSkillReloadFloor(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			gameSkillFunctions.SetSkillReloadFloor();
			result = 0;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Eight arguments in slots 2 to 9, the widest binding here. The order is item ID, scale, speed
	/// scale, the two vector components, sound flag, integer symbol number and position name.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int CreateItemWithPlayParabolaCurrentPositionAnimation(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string strItemID;
			LuaObject.checkType(l, 2, out strItemID);
			float scale;
			LuaObject.checkType(l, 3, out scale);
			float speedScale;
			LuaObject.checkType(l, 4, out speedScale);
			float vecX;
			LuaObject.checkType(l, 5, out vecX);
			float vecY;
			LuaObject.checkType(l, 6, out vecY);
			bool isSoundPlay;
			LuaObject.checkType(l, 7, out isSoundPlay);
			int symbolNo;
			LuaObject.checkType(l, 8, out symbolNo);
			string getPositionName;
			LuaObject.checkType(l, 9, out getPositionName);
			// The string returned by GameSkillFunctions is pushed as the single result.
			string s = gameSkillFunctions.CreateItemWithPlayParabolaCurrentPositionAnimation(strItemID, scale, speedScale, vecX, vecY, isSoundPlay, symbolNo, getPositionName);
			LuaObject.pushValue(l, s);
			result = 1;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Object name, then the layer name as a string, then a float Z position.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int UpdateReuseEffectLayerAndPosZ(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string objName;
			LuaObject.checkType(l, 2, out objName);
			string nextLayer;
			LuaObject.checkType(l, 3, out nextLayer);
			float posZ;
			LuaObject.checkType(l, 4, out posZ);
			gameSkillFunctions.UpdateReuseEffectLayerAndPosZ(objName, nextLayer, posZ);
			result = 0;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Two object names in, origin first and target second; the direction comes back as a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int GetTargetDirection(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string originObjName;
			LuaObject.checkType(l, 2, out originObjName);
			string targetObjName;
			LuaObject.checkType(l, 3, out targetObjName);
			string s = gameSkillFunctions.GetTargetDirection(originObjName, targetObjName);
			LuaObject.pushValue(l, s);
			result = 1;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Five arguments in slots 2 to 6: move target string, float speed, the dash and rotate
	/// booleans, then a default direction string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int MoveToEmptyTileWithRotation(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string strMoveTarget;
			LuaObject.checkType(l, 2, out strMoveTarget);
			float speed;
			LuaObject.checkType(l, 3, out speed);
			bool isStartDashEffect;
			LuaObject.checkType(l, 4, out isStartDashEffect);
			bool isRotate;
			LuaObject.checkType(l, 5, out isRotate);
			string strDefaultDirection;
			LuaObject.checkType(l, 6, out strDefaultDirection);
			gameSkillFunctions.MoveToEmptyTileWithRotation(strMoveTarget, speed, isStartDashEffect, isRotate, strDefaultDirection);
			result = 0;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// One boolean in slot 2, no return value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SetEnabledItemInventory(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			bool flag;
			LuaObject.checkType(l, 2, out flag);
			gameSkillFunctions.SetEnabledItemInventory(flag);
			result = 0;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Row then tile number as integers, the same order as the first two arguments of
	/// GetTilePosition.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int CreateEscapeDoorForInit(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			int row;
			LuaObject.checkType(l, 2, out row);
			int tileNo;
			LuaObject.checkType(l, 3, out tileNo);
			gameSkillFunctions.CreateEscapeDoorForInit(row, tileNo);
			result = 0;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Prefab name, instance name and an integer layer. RemoveGameBGEffect below takes no name.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int PlayGameBGEffect(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string prefabName;
			LuaObject.checkType(l, 2, out prefabName);
			string myName;
			LuaObject.checkType(l, 3, out myName);
			int layer;
			LuaObject.checkType(l, 4, out layer);
			gameSkillFunctions.PlayGameBGEffect(prefabName, myName, layer);
			result = 0;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Takes no arguments beyond self, so this binding cannot pick an effect by name.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int RemoveGameBGEffect(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			gameSkillFunctions.RemoveGameBGEffect();
			result = 0;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// The speed and acceleration floats come first, then the target index as a string, then the
	/// dash flag.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int MoveToFloorBottomBG(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			float speed;
			LuaObject.checkType(l, 2, out speed);
			float acceleration;
			LuaObject.checkType(l, 3, out acceleration);
			string strTargetIndex;
			LuaObject.checkType(l, 4, out strTargetIndex);
			bool isStartDashEffect;
			LuaObject.checkType(l, 5, out isStartDashEffect);
			gameSkillFunctions.MoveToFloorBottomBG(speed, acceleration, strTargetIndex, isStartDashEffect);
			result = 0;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Design ID string, integer threshold and a boolean in slots 2 to 4; one boolean back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int IsExistAroundTileDesignID(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string strDesignID;
			LuaObject.checkType(l, 2, out strDesignID);
			int valueUpThreshold;
			LuaObject.checkType(l, 3, out valueUpThreshold);
			bool flag;
			LuaObject.checkType(l, 4, out flag);
			bool b = gameSkillFunctions.IsExistAroundTileDesignID(strDesignID, valueUpThreshold, flag);
			LuaObject.pushValue(l, b);
			result = 1;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Skill ID and value type are both strings, and the result is a string whatever value type is
	/// requested.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int GetSkillInfo(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string skillID;
			LuaObject.checkType(l, 2, out skillID);
			string valueType;
			LuaObject.checkType(l, 3, out valueType);
			string s = gameSkillFunctions.GetSkillInfo(skillID, valueType);
			LuaObject.pushValue(l, s);
			result = 1;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Object name, then two integers (layer number and index number), passed on unchanged.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SetDrawIndex(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string objName;
			LuaObject.checkType(l, 2, out objName);
			int layberNo;
			LuaObject.checkType(l, 3, out layberNo);
			int indexNo;
			LuaObject.checkType(l, 4, out indexNo);
			gameSkillFunctions.SetDrawIndex(objName, layberNo, indexNo);
			result = 0;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Unlike the others, this reads no self from the stack and calls the static GetInstance, so
	/// Lua can call it without an object and then use the result as self for the other bindings.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int GetInstance_s(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions instance = GameSkillFunctions.GetInstance();
			// The cast to UnityEngine.Object decides which pushValue overload hands the instance
			// to Lua.
			LuaObject.pushValue(l, (UnityEngine.Object)instance);
			result = 1;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}
}
