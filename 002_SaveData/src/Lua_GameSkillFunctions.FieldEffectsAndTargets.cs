public partial class Lua_GameSkillFunctions : SLua.LuaObject {
	/// <summary>
	/// The MonoPInvokeCallback attribute lets the native Lua runtime call this static method
	/// through a LuaCSFunction delegate. Lua stack slot 1 holds the GameSkillFunctions instance, so
	/// script arguments start at slot 2. The method passes a string from slot 2 and a boolean from
	/// slot 3 to SetActiveEffect.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetActiveEffect(System.IntPtr l) {
		try {
			// checkSelf reads slot 1, and the cast fails if that object is not a
			// GameSkillFunctions. That failure goes to the catch block like any other exception.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			// checkType fills a1 from slot 2. The slots are read in the order the Lua caller
			// passed the arguments, so the slot numbers must follow the C# parameter order.
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			self.SetActiveEffect(a1,a2);
			// The return value is the number of results pushed onto the Lua stack. Here it is 0,
			// so the script call gives back no values.
			return 0;
		}
		catch(System.Exception e) {
			// Any exception, from converting an argument or from the called method, becomes a Lua
			// error whose message is the full exception text, including the stack trace. Scripts
			// therefore see C# failures as ordinary Lua errors.
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			// The method still needs an int result count on this path, and nothing has been
			// pushed, so it gives 0.
			return 0;
		}
	}
	/// <summary>
	/// Two strings from slots 2 and 3 are passed through unchanged, and the boolean result goes
	/// back to the script as one value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsContainsMissionTag(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			var ret = self.IsContainsMissionTag(a1,a2);
			// pushValue puts the single result on the Lua stack. The return of 1 on the next line
			// must match that one push, or Lua would read the wrong number of values.
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// ShowThiefSatoWindow takes five floats from slots 2 to 6, one for each parameter in order.
	/// Nothing is returned to Lua.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ShowThiefSatoWindow(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Single a1;
			// Each argument is stored as a System.Single, so a Lua number keeps only float
			// precision once it is in C#.
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			System.Single a3;
			checkType(l,4,out a3);
			System.Single a4;
			checkType(l,5,out a4);
			System.Single a5;
			checkType(l,6,out a5);
			self.ShowThiefSatoWindow(a1,a2,a3,a4,a5);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Three strings are read from slots 2, 3 and 4 and passed in that order. No result is pushed.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int RemoveAllGoodPhaseChange_IgnoreOption(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			self.RemoveAllGoodPhaseChange_IgnoreOption(a1,a2,a3);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// This wrapper reads two strings and then a boolean from slot 4. It pushes the result of
	/// HasGoodPhaseChange_IgnoreOption as a single value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int HasGoodPhaseChange_IgnoreOption(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			var ret = self.HasGoodPhaseChange_IgnoreOption(a1,a2,a3);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// There are four arguments, three strings and a boolean, in slots 2 to 5. The one result is
	/// pushed, so the count is 1.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CopyGoodPhaseChange_IgnoreOption(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.Boolean a4;
			checkType(l,5,out a4);
			var ret = self.CopyGoodPhaseChange_IgnoreOption(a1,a2,a3,a4);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The first argument is an Int32 and the two strings come after it. A Lua caller must pass the
	/// number first.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetDarknessRestTurn(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			self.SetDarknessRestTurn(a1,a2,a3);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// SetFieldEffect takes a string and then an int. RemoveFieldEffect, next, takes only an int
	/// from slot 2.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetFieldEffect(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			self.SetFieldEffect(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Only one Int32 is read here, from slot 2. Nothing is pushed back.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int RemoveFieldEffect(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			self.RemoveFieldEffect(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One string from slot 2 is passed in, and the count from GetInventoryItemCount is pushed as
	/// the call's only result.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetInventoryItemCount(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			var ret = self.GetInventoryItemCount(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// RemoveInventoryItem receives a string and a boolean. Lua gets nothing back, so a script
	/// cannot learn the outcome from this call.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int RemoveInventoryItem(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			self.RemoveInventoryItem(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// A string from slot 2 is followed by three floats from slots 3, 4 and 5. All four go to
	/// CreatePrefabObjectTargetPos in that order.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CreatePrefabObjectTargetPos(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			System.Single a3;
			checkType(l,4,out a3);
			System.Single a4;
			checkType(l,5,out a4);
			self.CreatePrefabObjectTargetPos(a1,a2,a3,a4);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Two strings are read and the result of the check is pushed as one value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsContainTagOrTypeInAttackResult(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			var ret = self.IsContainTagOrTypeInAttackResult(a1,a2);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The argument types run string, string, float, string in slots 2 to 5. The float sits in slot
	/// 4, so the Lua call must keep that position.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetDeadEffect(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Single a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			self.SetDeadEffect(a1,a2,a3,a4);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// SetStayTrapSkillId takes a single string. Nothing is pushed back.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetStayTrapSkillId(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.SetStayTrapSkillId(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// A string and an Int32 are read from slots 2 and 3. No result is pushed.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetReplaceSkillDamage(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			self.SetReplaceSkillDamage(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// MoveToReuseEffect has the longest argument list in this class: ten values in slots 2 to 11.
	/// They are two strings, five ints, a float, one more int and a final string.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int MoveToReuseEffect(System.IntPtr l) {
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
			System.Int32 a5;
			checkType(l,6,out a5);
			System.Int32 a6;
			checkType(l,7,out a6);
			System.Int32 a7;
			checkType(l,8,out a7);
			System.Single a8;
			// a8, read from slot 9, is the only float in the list. Every argument before and after
			// it is an int or a string.
			checkType(l,9,out a8);
			System.Int32 a9;
			checkType(l,10,out a9);
			System.String a10;
			// The last argument comes from slot 11. Because self takes slot 1, the slot is always
			// the argument number plus one; for a10 that gives 10 + 1 = 11.
			checkType(l,11,out a10);
			self.MoveToReuseEffect(a1,a2,a3,a4,a5,a6,a7,a8,a9,a10);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// A single string is read and passed on. No values are returned to Lua.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ResetDamageInfoElement(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.ResetDamageInfoElement(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One string goes in and the result of IsBigMonster is pushed as a single value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsBigMonster(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			var ret = self.IsBigMonster(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Two strings and then two booleans fill slots 2 to 5. The result of GetBetweenTargets is
	/// pushed as one value, whatever its type.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetBetweenTargets(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			System.Boolean a4;
			checkType(l,5,out a4);
			var ret = self.GetBetweenTargets(a1,a2,a3,a4);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One string and two booleans are read from slots 2 to 4. The method's result is pushed as the
	/// only return value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetAroundEmptyTileIndexStr(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			var ret = self.GetAroundEmptyTileIndexStr(a1,a2,a3);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The argument types are string, string, float, boolean, boolean, in slots 2 to 6. Nothing is
	/// returned, so the script gets no result from MoveToTargetTileIndex.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int MoveToTargetTileIndex(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Single a3;
			checkType(l,4,out a3);
			System.Boolean a4;
			checkType(l,5,out a4);
			System.Boolean a5;
			checkType(l,6,out a5);
			self.MoveToTargetTileIndex(a1,a2,a3,a4,a5);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The slot layout matches GetBetweenTargets: two strings and then two booleans. The result is
	/// pushed as one value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsAroundTargetTileIndex(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			System.Boolean a4;
			checkType(l,5,out a4);
			var ret = self.IsAroundTargetTileIndex(a1,a2,a3,a4);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One string goes in and the result of GetLastHealValue comes back as the single return value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetLastHealValue(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			var ret = self.GetLastHealValue(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// ResetLastHealValue takes one string. ResetLastHealValueAllMonster, next, takes no arguments
	/// at all.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ResetLastHealValue(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.ResetLastHealValue(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ResetLastHealValueAllMonster(System.IntPtr l) {
		try {
			// Only slot 1 is read here. Any extra values the script passes are never read.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			self.ResetLastHealValueAllMonster();
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// A string and a boolean are read, and the result of SelectRandomTarget is pushed as one
	/// value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SelectRandomTarget(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			var ret = self.SelectRandomTarget(a1,a2);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One string is followed by two Int32 values in slots 3 and 4. No result is pushed.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetFloorSkill(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			System.Int32 a3;
			checkType(l,4,out a3);
			self.SetFloorSkill(a1,a2,a3);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// GetTileDesignIndexRow and GetTileDesignIndexColumn, next, each read one Int32 from slot 2
	/// and push one result.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetTileDesignIndexRow(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			var ret = self.GetTileDesignIndexRow(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetTileDesignIndexColumn(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			var ret = self.GetTileDesignIndexColumn(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// An Int32 comes before a string here, and the result is pushed. This is the opposite order
	/// from most wrappers in this class, which start with a string.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetTileDesignPosition(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			var ret = self.GetTileDesignPosition(a1,a2);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// A string and an Int32 are passed to AddBeatMonsterHistory. No value is returned.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int AddBeatMonsterHistory(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			self.AddBeatMonsterHistory(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Two strings and a boolean fill slots 2 to 4. The result is pushed as one value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int HasPhaseType(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			var ret = self.HasPhaseType(a1,a2,a3);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One string goes in and the result of IsEnableDeathMonster is pushed.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsEnableDeathMonster(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			var ret = self.IsEnableDeathMonster(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// This check takes only a boolean, from slot 2, and no string. The result is pushed as one
	/// value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistEnableDeathMonster(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Boolean a1;
			checkType(l,2,out a1);
			var ret = self.IsExistEnableDeathMonster(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No argument is read beyond self. The result of GetCurrentFloorSubTheme is pushed as one
	/// value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetCurrentFloorSubTheme(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			var ret = self.GetCurrentFloorSubTheme();
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// This also takes no script argument and pushes one result.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetCurrentFloorBottomBGName(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			var ret = self.GetCurrentFloorBottomBGName();
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One boolean is read from slot 2 and the result of GetMaxDamageValue is pushed.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetMaxDamageValue(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Boolean a1;
			checkType(l,2,out a1);
			var ret = self.GetMaxDamageValue(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments and no results; the call only runs ClearDamageInfoList.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ClearDamageInfoList(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			self.ClearDamageInfoList();
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// CanExecZeroGravity and ExecZeroGravity are separate wrappers with no arguments. Nothing in
	/// this layer requires the check to come before the execution, so that order is left to the
	/// script.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CanExecZeroGravity(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			var ret = self.CanExecZeroGravity();
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// ExecZeroGravity pushes nothing, so the script gets no result from this call.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ExecZeroGravity(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			self.ExecZeroGravity();
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One Int32 from slot 2 is passed to UpdatePlayerLevel. No value is returned.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int UpdatePlayerLevel(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			self.UpdatePlayerLevel(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No argument is read, and the result of IsMaxLevel is pushed as one value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsMaxLevel(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			var ret = self.IsMaxLevel();
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// SetForceHitMode and SetCriticalMode, next, have the same layout: a string in slot 2 and an
	/// Int32 in slot 3, with no result pushed.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetForceHitMode(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			self.SetForceHitMode(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetCriticalMode(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			self.SetCriticalMode(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No argument is read, and the result of GetWeaponSortType is pushed as the single return
	/// value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetWeaponSortType(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			var ret = self.GetWeaponSortType();
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// A string, a boolean and another string fill slots 2 to 4. The result of CreateTrapEmptyTile
	/// is pushed as one value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CreateTrapEmptyTile(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			var ret = self.CreateTrapEmptyTile(a1,a2,a3);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
}
