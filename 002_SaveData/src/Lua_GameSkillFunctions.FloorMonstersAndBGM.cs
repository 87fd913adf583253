public partial class Lua_GameSkillFunctions : SLua.LuaObject {
	/// <summary>
	/// Wrappers for the last entries of reg(), from SetMoveAfterActionName to
	/// MoveToTileDesignImmediate.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetMoveAfterActionName(System.IntPtr l) {
		// Every wrapper here has the same shape. It reads self, reads the arguments in stack
		// order, calls the instance method, pushes any result and returns how many values it
		// pushed. Any exception on that path is caught below and turned into a Lua error, so it
		// does not travel back into the native caller.
		try {
			// Stack index 1 holds the object that a Lua colon call passes as self. checkSelf
			// fetches it and the cast binds it to GameSkillFunctions, so a call with no usable
			// self fails here before any argument is read.
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			// Arguments start at index 2 because index 1 is self, so the Lua argument in position
			// n is read from stack index n + 1.
			checkType(l,2,out a1);
			self.SetMoveAfterActionName(a1);
			// Returning 0 tells Lua that this call yields no values, which matches the void method
			// called above.
			return 0;
		}
		catch(System.Exception e) {
			// The full exception text, stack trace included, becomes the Lua error message, so a
			// failing script shows where the C# side broke.
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			// This return lets the catch path yield an int like the success path does. What the
			// script sees is the Lua error raised on the line above.
			return 0;
		}
	}
	/// <summary>
	/// The attribute marks this static method as a LuaCSFunction callback that native Lua code can
	/// call. Ahead-of-time compiled platforms need this for calls coming from native code into
	/// managed code.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetMoveAnimationInfo(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// The single string argument from index 2 is passed through unchanged, and nothing is
			// pushed back.
			self.SetMoveAnimationInfo(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetEmptyTileIndexWithDirection(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			// Four arguments are read at indices 2 to 5: three strings and then a boolean. A Lua
			// call must supply them in exactly this order.
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.Boolean a4;
			checkType(l,5,out a4);
			// The four values go to the instance method in the order they were read, so a1 is the
			// first Lua argument after self.
			var ret = self.GetEmptyTileIndexWithDirection(a1,a2,a3,a4);
			// pushValue puts the result on the Lua stack. The return of 1 that follows must stay
			// in step with this push, because returning 0 would leave the Lua caller with nil.
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistEmptyTileWithDirection(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			// The argument layout is the same as in GetEmptyTileIndexWithDirection: three strings
			// and then a boolean. A script can therefore test with this call and fetch with the
			// other using the same four values.
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.Boolean a4;
			checkType(l,5,out a4);
			// The answer from the instance method is pushed as one value, so the Lua side receives
			// a single result.
			var ret = self.IsExistEmptyTileWithDirection(a1,a2,a3,a4);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetFloorMonsterIDList(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// One string from index 2 goes in, and the returned value is pushed as the single Lua
			// result.
			var ret = self.GetFloorMonsterIDList(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int DelayPlaySingleSE(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			// The first Lua argument is a string and the second is read from index 3 into a
			// Single.
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			// Both values go to the instance method in read order, and nothing is pushed back, so
			// the count is 0.
			self.DelayPlaySingleSE(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int UpgradeCurrentFloorDropItem(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			// Only self is read, so any extra Lua arguments are ignored rather than rejected.
			self.UpgradeCurrentFloorDropItem();
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsContainsAttackResultInPlayerAttack(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			var ret = self.IsContainsAttackResultInPlayerAttack(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsLuckySpellMode(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			// No argument beyond self is read. The result is pushed and counted as one return
			// value.
			var ret = self.IsLuckySpellMode();
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetAllFloorMonsterIDList(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Boolean a1;
			// The types come in the order boolean, boolean, string. GetFloorMonsterIDListByType
			// below uses string, boolean, string, so a Lua call cannot reuse one argument list for
			// both.
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			// All three read values are passed in stack order, and the returned value becomes the
			// only Lua result.
			var ret = self.GetAllFloorMonsterIDList(a1,a2,a3);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetFloorMonsterIDListByType(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			// The first and third arguments are strings and the second is a boolean, read from
			// indices 2, 3 and 4.
			var ret = self.GetFloorMonsterIDListByType(a1,a2,a3);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SelectFloorMonsterIDByIncludeMonsterID(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			// This takes three strings, the same layout as SelectFloorMonsterIDByExcludeMonsterID
			// below, and the result is pushed as one value.
			var ret = self.SelectFloorMonsterIDByIncludeMonsterID(a1,a2,a3);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SelectFloorMonsterIDByExcludeMonsterID(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			// The three strings are read from indices 2 to 4 in the same order as the Include
			// variant above.
			var ret = self.SelectFloorMonsterIDByExcludeMonsterID(a1,a2,a3);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayMoveToEffectAnimationIgnoreDistance(System.IntPtr l) {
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
			System.Single a5;
			// Indices 6 to 9 are four consecutive Single values that follow the four strings.
			checkType(l,6,out a5);
			System.Single a6;
			checkType(l,7,out a6);
			System.Single a7;
			checkType(l,8,out a7);
			System.Single a8;
			checkType(l,9,out a8);
			System.String a9;
			checkType(l,10,out a9);
			System.Int32 a10;
			// The stack index is always one more than the parameter number. For example, a10 is
			// read from index 11 as an Int32, and a11 from index 12 as a boolean.
			checkType(l,11,out a10);
			System.Boolean a11;
			checkType(l,12,out a11);
			// Eleven values read from indices 2 through 12 are forwarded. A Lua call must pass
			// eleven arguments after self, or checkType meets values of the wrong kind.
			self.PlayMoveToEffectAnimationIgnoreDistance(a1,a2,a3,a4,a5,a6,a7,a8,a9,a10,a11);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistMonsterWithIgnoreSubType(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			// A string and then two booleans are read, and the boolean-or-other result from the
			// instance method is pushed as one value.
			var ret = self.IsExistMonsterWithIgnoreSubType(a1,a2,a3);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetCurrentHP(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			// A string from index 2 and an Int32 from index 3 are forwarded, and nothing is
			// returned to Lua.
			self.SetCurrentHP(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayHomerunAnimation(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Single a3;
			checkType(l,4,out a3);
			System.Int32 a4;
			checkType(l,5,out a4);
			System.String a5;
			checkType(l,6,out a5);
			// Five arguments are read from indices 2 to 6: string, string, Single, Int32, string.
			// Nothing is pushed back.
			self.PlayHomerunAnimation(a1,a2,a3,a4,a5);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CreateTrapAroundEmptyTile(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			// This call changes game state and also returns a value. That value is pushed, and the
			// count of 1 lets the script read it.
			var ret = self.CreateTrapAroundEmptyTile(a1,a2,a3);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayMoveToCurrentPositionAnimationForTrap(System.IntPtr l) {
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
			System.String a5;
			checkType(l,6,out a5);
			// A string, then three Singles at indices 3 to 5, then a string at index 6 are
			// forwarded. The call returns no value.
			self.PlayMoveToCurrentPositionAnimationForTrap(a1,a2,a3,a4,a5);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistAroundEmptyTileIncludeCross(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// One string goes in, and the method's answer is pushed as the single result.
			var ret = self.IsExistAroundEmptyTileIncludeCross(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsEnableHomerun(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// This has the same one-string, one-result layout as the existence check just above.
			var ret = self.IsEnableHomerun(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetLineTargets(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			System.Boolean a4;
			checkType(l,5,out a4);
			// An Int32 from index 2 is followed by three booleans at indices 3 to 5. The result is
			// pushed as one value.
			var ret = self.GetLineTargets(a1,a2,a3,a4);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetTargetLevelMonsterCountExcludeObstacle(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			// An Int32 and a boolean are read from indices 2 and 3. The returned count or value is
			// pushed once.
			var ret = self.GetTargetLevelMonsterCountExcludeObstacle(a1,a2);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetRandomMonster(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Boolean a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			// The types follow GetAllFloorMonsterIDList: boolean, boolean, string. The chosen
			// result is pushed as one value.
			var ret = self.GetRandomMonster(a1,a2,a3);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int HideHPBar(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// One string is forwarded, and this call returns nothing to Lua. ShowHPBar below takes
			// the same single string.
			self.HideHPBar(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsForceBossDropItem(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// One string from index 2 goes in, and the result is pushed so the script can branch
			// on it.
			var ret = self.IsForceBossDropItem(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetForceBossDropItem(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			// This takes a string and then a boolean. IsForceBossDropItem above reads with the
			// same string argument.
			self.SetForceBossDropItem(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ShowHPBar(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// The single string read here has the same layout as HideHPBar, so the two can be
			// called with the same value.
			self.ShowHPBar(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayBGM(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			// A string and a Single are forwarded in that order, and the count of 0 means the
			// script gets no result.
			self.PlayBGM(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int StopBGM(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Single a1;
			checkType(l,2,out a1);
			// One Single is read from index 2. The next two BGM wrappers take the same single
			// Single.
			self.StopBGM(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PauseBGM(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Single a1;
			checkType(l,2,out a1);
			// This is the same one-Single layout as StopBGM, with no value pushed.
			self.PauseBGM(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ResumeBGM(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Single a1;
			checkType(l,2,out a1);
			// This is the same one-Single layout as PauseBGM, with no value pushed.
			self.ResumeBGM(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int HasMatchEquipmentID(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// One string goes in, and the result is pushed as the only return value.
			var ret = self.HasMatchEquipmentID(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetNextTileMonster(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			// An Int32 from index 2 is followed by two booleans. IsExistNextTileMonster below
			// reads the same three types in the same order.
			var ret = self.GetNextTileMonster(a1,a2,a3);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistNextTileMonster(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			// This uses the same three arguments as GetNextTileMonster, and its single result is
			// pushed for the script.
			var ret = self.IsExistNextTileMonster(a1,a2,a3);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetCurrentDungeonID(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			// No argument beyond self is read, and the returned value is pushed as one result.
			var ret = self.GetCurrentDungeonID();
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int OverwriteBGMPitch(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Single a1;
			checkType(l,2,out a1);
			// One Single from index 2 is forwarded, and nothing is pushed back.
			self.OverwriteBGMPitch(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetMonsterID(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// One string goes in, and the returned value is pushed, which makes the count 1.
			var ret = self.GetMonsterID(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CreatePrefabObjectSubParts(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			System.String a5;
			checkType(l,6,out a5);
			System.Boolean a6;
			checkType(l,7,out a6);
			System.String a7;
			checkType(l,8,out a7);
			System.Boolean a8;
			checkType(l,9,out a8);
			// Eight values read from indices 2 to 9 are forwarded. Their types are string, Single,
			// string, string, string, boolean, string, boolean, and the Lua call must follow that
			// order exactly.
			self.CreatePrefabObjectSubParts(a1,a2,a3,a4,a5,a6,a7,a8);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayAroundWorldAnimation(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			System.Single a3;
			checkType(l,4,out a3);
			System.Int32 a4;
			checkType(l,5,out a4);
			System.String a5;
			checkType(l,6,out a5);
			// Five arguments are read: string, Single, Single, Int32, string. The call returns no
			// value.
			self.PlayAroundWorldAnimation(a1,a2,a3,a4,a5);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int MoveToAroundEmptyTileWithAnimation(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			// A string, a Single and a string are read from indices 2 to 4 and forwarded. Nothing
			// is pushed back.
			self.MoveToAroundEmptyTileWithAnimation(a1,a2,a3);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetTileDesignID(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			// Two Int32 values come from indices 2 and 3, and the returned value is pushed as one
			// result.
			var ret = self.GetTileDesignID(a1,a2);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistTileDesign(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			// One Int32 goes in, and the result is pushed once.
			var ret = self.IsExistTileDesign(a1);
			pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int MoveToEmptyTileImmediate(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			// A string and a boolean from indices 2 and 3 are forwarded, and the call returns no
			// value.
			self.MoveToEmptyTileImmediate(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int MoveToTileDesignImmediate(System.IntPtr l) {
		try {
			GameSkillFunctions self = (GameSkillFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			// A string and an Int32 are forwarded. This is the last wrapper, and like the other
			// void calls it returns 0.
			self.MoveToTileDesignImmediate(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
}
