public partial class Lua_GameSkillFunctions : SLua.LuaObject {
	/// <summary>
	/// Wrappers for the map object, item, dialog and unique data entries of reg(), from
	/// SetActiveMapObject to GetTargetLevelMonsterCount.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetActiveMapObject(System.IntPtr l) {
		// Every wrapper in this class follows the same stack layout. The receiver sits at Lua
		// stack index 1 and the call's arguments start at index 2. So a Lua call
		// obj:SetActiveMapObject(true, 3) arrives with obj at 1, true at 2 and 3 at 3. The whole
		// body runs inside try, so any exception from argument checking or from the game call
		// becomes a Lua error instead of propagating out of a method that native code calls back
		// into.
		try {
			// checkSelf reads stack index 1. The cast throws InvalidCastException if that value is
			// not a GameSkillFunctions, and the catch below turns it into a Lua error. A null
			// passes the cast but then fails with NullReferenceException at the call on self.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Boolean a1;
			// Arguments are bound strictly by position. Index 2 is the first Lua argument after
			// the receiver. Reordering these checkType calls, or changing an index, silently
			// changes which Lua value reaches which parameter.
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			// The boolean goes first and the integer second, matching Lua argument positions 1 and
			// 2 after the receiver.
			self.SetActiveMapObject(a1,a2);
			// Returning 0 tells Lua that nothing was pushed, so a script that assigns the result
			// of this call gets nil.
			return 0;
		}
		catch(System.Exception e) {
			// Exception.ToString includes the exception type, message and stack trace. The Lua
			// error therefore carries the C# failure point, not just the message.
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			// This return exists because C# requires every path to yield an int. It only matters
			// if luaL_error hands control back instead of raising the error directly.
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetTargetPosition(System.IntPtr l) {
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
			// GetTargetPosition reads four values from indices 2 to 5: two strings, a float at 4
			// and a boolean at 5. A Lua call must supply them in that order.
			var ret = self.GetTargetPosition(a1,a2,a3,a4);
			// pushValue puts the result on the Lua stack. The overload used is picked at compile
			// time from the declared return type of GetTargetPosition, so changing that return
			// type changes which overload runs.
			pushValue(l,ret);
			// Returning 1 must match the single pushValue above. If the count were larger than
			// what was pushed, Lua would take stale stack slots as results.
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetTargetScale(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// Only index 2 is read here, so any extra Lua arguments after the first are ignored
			// rather than rejected.
			var ret = self.GetTargetScale(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetTrapState(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			// Both arguments are strings, at indices 2 and 3. Nothing is returned to Lua.
			self.SetTrapState(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsAppearTarget(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// Unlike SetAppearTarget below, this wrapper reads a single string and pushes one
			// result.
			var ret = self.IsAppearTarget(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetAppearTarget(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			// A string at index 2 and a boolean at index 3. The wrapper returns no values, so any
			// result must be read back with a separate call.
			self.SetAppearTarget(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetOffsetDrawQueue(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// GetOffsetDrawQueue takes one string and returns its result to Lua as a single pushed
			// value.
			var ret = self.GetOffsetDrawQueue(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CreateItem(System.IntPtr l) {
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
			// Four arguments from indices 2 to 5, in this order: a string, two integers and a
			// boolean.
			self.CreateItem(a1,a2,a3,a4);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int StealPlayerItem(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			// The integer sits between two strings, at index 3. A script must pass string,
			// integer, string in exactly that order.
			self.StealPlayerItem(a1,a2,a3);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int StealPlayerGold(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			System.Int32 a3;
			checkType(l,4,out a3);
			System.Int32 a4;
			checkType(l,5,out a4);
			// After the leading string come three integers, at indices 3, 4 and 5. Swapping any
			// two of them on the Lua side cannot be detected here, because all three share a type.
			self.StealPlayerGold(a1,a2,a3,a4);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int AddSkillBonusParam(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Int32 a3;
			checkType(l,4,out a3);
			// The two strings come first and the integer last, at index 4.
			self.AddSkillBonusParam(a1,a2,a3);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ResetDropInfo(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// A single string argument and no result, so the call's outcome is visible to Lua only
			// through other getters.
			self.ResetDropInfo(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetResuscitationInfo(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			System.Int32 a3;
			checkType(l,4,out a3);
			System.Int32 a4;
			checkType(l,5,out a4);
			System.String a5;
			checkType(l,6,out a5);
			// This is one of the longest argument lists here, covering indices 2 to 6: a string,
			// three integers and a trailing string at 6.
			self.SetResuscitationInfo(a1,a2,a3,a4,a5);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ShowPakoWindow(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			// The leading argument is an integer, not a string, unlike most wrappers in this
			// class. It is followed by a boolean at index 3.
			self.ShowPakoWindow(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ShowMessageDialog(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			// The float at index 3 sits between two strings.
			self.ShowMessageDialog(a1,a2,a3);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ShowSkillName(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			System.Single a3;
			checkType(l,4,out a3);
			// Two floats follow the string, at indices 3 and 4. Lua numbers for both are read as
			// Single.
			self.ShowSkillName(a1,a2,a3);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ShowSmallMessageWindow(System.IntPtr l) {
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
			System.Single a5;
			checkType(l,6,out a5);
			// Five mixed arguments from indices 2 to 6: string, string, float, boolean, float. The
			// two floats are separated by the boolean, so positions must be kept exact.
			self.ShowSmallMessageWindow(a1,a2,a3,a4,a5);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int HideSmallMessageWindow(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// HideSmallMessageWindow takes only one string, at index 2, even though
			// ShowSmallMessageWindow takes five arguments.
			self.HideSmallMessageWindow(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ShowDisableSkillDescriptionDialog(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			// A string at index 2 and a boolean at index 3. Nothing is returned.
			self.ShowDisableSkillDescriptionDialog(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetCounterSkillDialogText(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			// Two strings, at indices 2 and 3, are passed straight through.
			self.SetCounterSkillDialogText(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetChallengeMissionResult(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// A single string argument, with no result pushed.
			self.SetChallengeMissionResult(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ShowMultiSelectWindow(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			// Two strings are read. Nothing comes back from this call, so the selection is read
			// separately through GetMultiSelectWindowIndex.
			self.ShowMultiSelectWindow(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetMultiSelectWindowIndex(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			// This getter reads nothing beyond the receiver at index 1, so it depends only on the
			// state of self.
			var ret = self.GetMultiSelectWindowIndex();
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int AddPlayerGold(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			// The gold amount is read as an Int32 at index 2, followed by a float at index 3.
			self.AddPlayerGold(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistTargetLevelMonster(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			// An integer and one boolean are read. GetTargetLevelMonsterCount below takes the same
			// integer plus two booleans.
			var ret = self.IsExistTargetLevelMonster(a1,a2);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int AddLevel(System.IntPtr l) {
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
			// Five arguments: three strings at indices 2 to 4, an integer at 5 and a boolean at 6.
			self.AddLevel(a1,a2,a3,a4,a5);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetPlayerWalkCount(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			// No arguments beyond the receiver. The single result is pushed with the overload
			// matching the return type of GetPlayerWalkCount.
			var ret = self.GetPlayerWalkCount();
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetPlayerGold(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			// Same shape as GetPlayerWalkCount: no arguments and one pushed value.
			var ret = self.GetPlayerGold();
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int FindNeighborMonster(System.IntPtr l) {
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
			System.Boolean a5;
			checkType(l,6,out a5);
			// FindNeighborMonster and IsExistNeighborMonster read identical argument lists, two
			// strings and then three booleans at indices 4 to 6. They differ only in which method
			// they call.
			var ret = self.FindNeighborMonster(a1,a2,a3,a4,a5);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistNeighborMonster(System.IntPtr l) {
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
			System.Boolean a5;
			checkType(l,6,out a5);
			// Each of the three booleans is read independently by position. Passing fewer Lua
			// arguments leaves it to checkType how the missing indices are handled.
			var ret = self.IsExistNeighborMonster(a1,a2,a3,a4,a5);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ExchangeTargetMonster(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Single a3;
			checkType(l,4,out a3);
			// Two strings and a trailing float at index 4. Nothing is returned.
			self.ExchangeTargetMonster(a1,a2,a3);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int AddUniqueDataDictionaryIntValue(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Int32 a3;
			checkType(l,4,out a3);
			// The unique data wrappers come in Add and Get pairs for int, float, bool and string.
			// Each Add reads two strings and then a value at index 4 whose C# type is fixed by
			// which wrapper the script calls.
			self.AddUniqueDataDictionaryIntValue(a1,a2,a3);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetUniqueDataDictionaryIntValue(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			// This Get reads the same two strings as its Add counterpart but no value, and pushes
			// one result.
			var ret = self.GetUniqueDataDictionaryIntValue(a1,a2);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int AddUniqueDataDictionaryFloatValue(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Single a3;
			checkType(l,4,out a3);
			// The value at index 4 is read as Single. This is the only difference from the integer
			// variant above.
			self.AddUniqueDataDictionaryFloatValue(a1,a2,a3);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetUniqueDataDictionaryFloatValue(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			// Same two-string lookup as the other Get wrappers, with the result pushed through the
			// float-typed overload.
			var ret = self.GetUniqueDataDictionaryFloatValue(a1,a2);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int AddUniqueDataDictionaryBoolValue(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			// The value at index 4 is read as a boolean.
			self.AddUniqueDataDictionaryBoolValue(a1,a2,a3);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetUniqueDataDictionaryBoolValue(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			// This Get reads the same two string keys and pushes the result as a boolean.
			var ret = self.GetUniqueDataDictionaryBoolValue(a1,a2);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int AddUniqueDataDictionaryStringValue(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			// All three arguments are strings here, so keys and value share a type and only their
			// order tells them apart.
			self.AddUniqueDataDictionaryStringValue(a1,a2,a3);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetUniqueDataDictionaryStringValue(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			// The string-typed Get. Like the others, it reads two strings and returns one value.
			var ret = self.GetUniqueDataDictionaryStringValue(a1,a2);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CalculateQuizID(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// CalculateQuizID reads one string and pushes its result.
			var ret = self.CalculateQuizID(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ShowQuizDialog(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			// Four strings are read from indices 2 to 5, all of the same type. Their meaning
			// depends entirely on the order the script passes them in.
			self.ShowQuizDialog(a1,a2,a3,a4);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsSelectCorrectAnswer(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			// No arguments. The result pushed depends only on the state of self when this is
			// called.
			var ret = self.IsSelectCorrectAnswer();
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int RandomRangeIntValue(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			// Both bounds are read as Int32 from indices 2 and 3, and one value is pushed.
			var ret = self.RandomRangeIntValue(a1,a2);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int RandomRangeFloatValue(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			// The bounds here are also read as Int32, as in RandomRangeIntValue. The pushed value
			// takes whatever type RandomRangeFloatValue returns.
			var ret = self.RandomRangeFloatValue(a1,a2);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsCompleteGrowUp(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// One string in and one value pushed back.
			var ret = self.IsCompleteGrowUp(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetTargetLevelMonsterCount(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			// An integer followed by two booleans, at indices 3 and 4. The same
			// integer-then-boolean prefix as IsExistTargetLevelMonster, plus one extra flag.
			var ret = self.GetTargetLevelMonsterCount(a1,a2,a3);
			// A single result is pushed, and the return of 1 below must stay in step with it.
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
}
