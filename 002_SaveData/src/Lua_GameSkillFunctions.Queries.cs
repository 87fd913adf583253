public partial class Lua_GameSkillFunctions : SLua.LuaObject {
	/// <summary>
	/// Wrappers for the query entries at the start of reg(), from IsExeRandom to IsDarknessFloor.
	/// Slot 1 holds the GameSkillFunctions object and the arguments follow from slot 2; every
	/// parameter is read, including those that have a default value in C#.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExeRandom(System.IntPtr l) {
		// Reads the object from slot 1 and one integer from slot 2, calls IsExeRandom, and leaves
		// its result as the only Lua return value; the returned 1 is the count of values pushed.
		try {
			// checkSelf takes the bound object from slot 1, so scripts must call with colon
			// syntax, as in obj:IsExeRandom(n); with dot syntax the integer would sit in slot 1
			// instead of the object.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Int32 a1;
			// The first real argument is in slot 2 because slot 1 holds the object; every wrapper
			// below follows the same numbering.
			checkType(l,2,out a1);
			var ret = self.IsExeRandom(a1);
			// The pushValue overload is chosen at compile time from the declared type of ret, so
			// the Lua type the script receives follows the C# return type of the wrapped method.
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			// Any exception thrown by the cast, the argument reads or the game method is passed to
			// luaL_error with its full ToString text, including the stack trace, so the script's
			// error message shows where it failed.
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			// No value was pushed on this path, so zero results are reported.
			return 0;
		}
	}
	/// <summary>
	/// Wrappers with no arguments read only slot 1 and ignore any extra values the script passes.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsMaxPlayerHP(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			var ret = self.IsMaxPlayerHP();
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Same shape as IsMaxPlayerHP: no arguments read, one value returned.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsDeadPlayer(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			var ret = self.IsDeadPlayer();
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments are read; the single return value is whatever IsExistBattleMonster computes on
	/// the bound object.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistBattleMonster(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			var ret = self.IsExistBattleMonster();
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments are read; the single return value is whatever IsMaxBattleMonsterHP computes.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsMaxBattleMonsterHP(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			var ret = self.IsMaxBattleMonsterHP();
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// This returns an ID rather than a flag; the Lua type follows the C# return type of
	/// GetBattleMonsterID through pushValue.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetBattleMonsterID(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			var ret = self.GetBattleMonsterID();
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One string from slot 2 is passed through unchanged; how that string picks a unit is up to
	/// GetCurrentHP.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetCurrentHP(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			var ret = self.GetCurrentHP(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Takes the same single string argument as GetCurrentHP and returns one value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetCurrentHPPercent(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			var ret = self.GetCurrentHPPercent(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads a boolean, not a string, from slot 2, unlike most single-argument queries here.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistMonster(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Boolean a1;
			checkType(l,2,out a1);
			var ret = self.IsExistMonster(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Two strings are read from slots 2 and 3 and passed in that order, so the script's argument
	/// order must match the C# parameter order.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int HasSkillTag(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			var ret = self.HasSkillTag(a1,a2);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One string from slot 2 is passed through unchanged.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistTargetNextTile(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			var ret = self.IsExistTargetNextTile(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Slots 2 to 4 hold an integer and two booleans, in that order; Lua passes arguments by
	/// position, so swapping the booleans in a script changes the query without any error.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistTargetFront(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			var ret = self.IsExistTargetFront(a1,a2,a3);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// All five slots, 2 to 6, are read and passed through, so C# default values never apply; a
	/// call such as obj:IsExistTargetDirection(a, b, c, 1, true) maps a to slot 2 and true to slot
	/// 6.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistTargetDirection(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.Int32 a4;
			checkType(l,5,out a4);
			System.Boolean a5;
			checkType(l,6,out a5);
			var ret = self.IsExistTargetDirection(a1,a2,a3,a4,a5);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The Row, Column and Cross wrappers share one layout: two strings, an integer and a boolean
	/// in slots 2 to 5.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistTargetRow(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Int32 a3;
			checkType(l,4,out a3);
			System.Boolean a4;
			checkType(l,5,out a4);
			var ret = self.IsExistTargetRow(a1,a2,a3,a4);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Same four-argument layout as IsExistTargetRow.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistTargetColumn(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Int32 a3;
			checkType(l,4,out a3);
			System.Boolean a4;
			checkType(l,5,out a4);
			var ret = self.IsExistTargetColumn(a1,a2,a3,a4);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Same four-argument layout as IsExistTargetRow.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistTargetCross(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Int32 a3;
			checkType(l,4,out a3);
			System.Boolean a4;
			checkType(l,5,out a4);
			var ret = self.IsExistTargetCross(a1,a2,a3,a4);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Like the Row layout but with no trailing boolean: only slots 2 to 4 are read.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistTargetSautoir(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Int32 a3;
			checkType(l,4,out a3);
			var ret = self.IsExistTargetSautoir(a1,a2,a3);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The longest argument list here: slots 2 to 8 hold string, string, int, int, string, bool,
	/// bool, read in C# parameter order.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistTargetBox(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Int32 a3;
			checkType(l,4,out a3);
			System.Int32 a4;
			checkType(l,5,out a4);
			System.String a5;
			checkType(l,6,out a5);
			System.Boolean a6;
			checkType(l,7,out a6);
			System.Boolean a7;
			checkType(l,8,out a7);
			var ret = self.IsExistTargetBox(a1,a2,a3,a4,a5,a6,a7);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// A single integer is read from slot 2.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistMonsterRoute(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			var ret = self.IsExistMonsterRoute(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// A single string is read from slot 2.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsReflectionSkill(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			var ret = self.IsReflectionSkill(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments are read.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistWall(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			var ret = self.IsExistWall();
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// A single string is read from slot 2.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsEnabledSetEscapeDoor(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			var ret = self.IsEnabledSetEscapeDoor(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments are read.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsLastFloor(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			var ret = self.IsLastFloor();
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments are read.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistEnabledPullObject(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			var ret = self.IsExistEnabledPullObject();
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments are read.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsPlayerGoal(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			var ret = self.IsPlayerGoal();
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads two strings and a boolean from slots 2 to 4.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsEnableKnockBack(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			var ret = self.IsEnableKnockBack(a1,a2,a3);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads two strings from slots 2 and 3.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsReflection(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			var ret = self.IsReflection(a1,a2);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// A single string is read from slot 2.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistEnableMetamorphosisMonster(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			var ret = self.IsExistEnableMetamorphosisMonster(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Returns an ID rather than a flag; it reads a string and a boolean from slots 2 and 3.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SearchMetamorphosisMonsterID(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			var ret = self.SearchMetamorphosisMonsterID(a1,a2);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads two strings from slots 2 and 3.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsEnableAttackTarget(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			var ret = self.IsEnableAttackTarget(a1,a2);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Returns a count rather than a flag; the string in slot 2 is passed through unchanged.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetTrapElapsedTurnCount(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			var ret = self.GetTrapElapsedTurnCount(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads two strings from slots 2 and 3.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsEnableMoveToTarget(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			var ret = self.IsEnableMoveToTarget(a1,a2);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// A single string is read from slot 2, the same argument shape as
	/// CalculateEnabledGiveOilMonsterID below.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistEnabledGiveOilMonster(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			var ret = self.IsExistEnabledGiveOilMonster(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Returns the result of CalculateEnabledGiveOilMonsterID, typed by its C# return type, for the
	/// string in slot 2.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CalculateEnabledGiveOilMonsterID(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			var ret = self.CalculateEnabledGiveOilMonsterID(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments are read.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistTrap(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			var ret = self.IsExistTrap();
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// A single boolean is read from slot 2.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistFloorEmptyTile(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Boolean a1;
			checkType(l,2,out a1);
			var ret = self.IsExistFloorEmptyTile(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads a string and two booleans from slots 2 to 4.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistAroundEmptyTile(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			var ret = self.IsExistAroundEmptyTile(a1,a2,a3);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// A single string is read from slot 2.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistSubTypeTile(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			var ret = self.IsExistSubTypeTile(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads a string, two integers and a boolean from slots 2 to 5.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CalculatePlayerAttackDirection(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			System.Int32 a3;
			checkType(l,4,out a3);
			System.Boolean a4;
			checkType(l,5,out a4);
			var ret = self.CalculatePlayerAttackDirection(a1,a2,a3,a4);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads a string and two integers from slots 2 to 4.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CalculatePlayerAttackRange(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			System.Int32 a3;
			checkType(l,4,out a3);
			var ret = self.CalculatePlayerAttackRange(a1,a2,a3);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads three strings and two integers from slots 2 to 6.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CalculateAttackRange(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.Int32 a4;
			checkType(l,5,out a4);
			System.Int32 a5;
			checkType(l,6,out a5);
			var ret = self.CalculateAttackRange(a1,a2,a3,a4,a5);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads a string and two booleans from slots 2 to 4.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CalculateCloseToTarget(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			var ret = self.CalculateCloseToTarget(a1,a2,a3);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Same integer-then-two-booleans layout as IsExistTargetFront.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CalculateFrontTarget(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			var ret = self.CalculateFrontTarget(a1,a2,a3);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads two strings from slots 2 and 3.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsContainMonsterType(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			var ret = self.IsContainMonsterType(a1,a2);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments are read.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsChargePlayerState(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			var ret = self.IsChargePlayerState();
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments are read.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsDarknessFloor(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			var ret = self.IsDarknessFloor();
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
}
