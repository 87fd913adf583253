public partial class Lua_GameSkillFunctions : SLua.LuaObject {
	/// <summary>
	/// The attribute lets the runtime hand this static method to the native Lua library as a
	/// LuaCSFunction callback. Ahead-of-time compiled builds need this because they cannot create
	/// that bridge on the fly. Each wrapper in this class works the same way: it reads the receiver
	/// and arguments off the Lua state l, calls the GameSkillFunctions instance method of the same
	/// name, and returns how many values it left on the Lua stack.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetAttackAnimationTime(System.IntPtr l) {
		try {
			// Stack slot 1 holds the receiver, as in a Lua colon call
			// obj:GetAttackAnimationTime(name), so declared arguments start at slot 2. checkSelf
			// turns that slot back into an object before the cast to GameSkillFunctions.
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			var ret=self.GetAttackAnimationTime(a1);
			// The method's result goes to pushValue without any change. Returning 1 tells Lua to
			// take exactly one value from the top of the stack as the call's result.
			SLua.LuaObject.pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			// An exception from reading arguments or from the called method becomes a Lua error.
			// The message is the full exception text, stack trace included, so the script sees a
			// failure instead of a managed exception crossing the native boundary. The return 0
			// that follows means no results were pushed.
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// This has the same shape as GetAttackAnimationTime: one string at slot 2, with one result
	/// pushed back. Whatever type CreateMonsterEmptyTile returns is what the Lua caller receives.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CreateMonsterEmptyTile(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			var ret=self.CreateMonsterEmptyTile(a1);
			SLua.LuaObject.pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads one string argument and returns one value. A script calling
	/// obj:GetTileSubTypeAtTarget(t) gets back the instance method's result as its single return
	/// value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetTileSubTypeAtTarget(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			var ret=self.GetTileSubTypeAtTarget(a1);
			SLua.LuaObject.pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads one string argument and pushes the one result of IsTargetObstacle.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsTargetObstacle(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			var ret=self.IsTargetObstacle(a1);
			SLua.LuaObject.pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Two strings are read from slots 2 and 3 in order. A call obj:IsWeakSkillTag(x, y) therefore
	/// passes x as the first parameter and y as the second, and swapping them in Lua swaps them
	/// here.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsWeakSkillTag(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.String a2;
			SLua.LuaObject.checkType(l,3,out a2);
			var ret=self.IsWeakSkillTag(a1,a2);
			SLua.LuaObject.pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Uses the same two-string layout as IsWeakSkillTag. Slot 2 maps to the first parameter and
	/// slot 3 to the second, and one result is pushed.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetAttackDirection(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.String a2;
			SLua.LuaObject.checkType(l,3,out a2);
			var ret=self.GetAttackDirection(a1,a2);
			SLua.LuaObject.pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Seven arguments come from slots 2 through 8 in this order: a string, four Single values, a
	/// Boolean, then a string. Lua numbers are converted to System.Single for the four middle
	/// values.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayParabolaCurrentPositionAnimation(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.Single a2;
			SLua.LuaObject.checkType(l,3,out a2);
			System.Single a3;
			SLua.LuaObject.checkType(l,4,out a3);
			System.Single a4;
			SLua.LuaObject.checkType(l,5,out a4);
			System.Single a5;
			SLua.LuaObject.checkType(l,6,out a5);
			System.Boolean a6;
			SLua.LuaObject.checkType(l,7,out a6);
			System.String a7;
			SLua.LuaObject.checkType(l,8,out a7);
			// Slot n feeds parameter n minus 1, so the order of arguments in Lua must match the
			// declaration exactly. The instance method returns nothing, so nothing is pushed and
			// the Lua caller receives no values.
			self.PlayParabolaCurrentPositionAnimation(a1,a2,a3,a4,a5,a6,a7);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads a string at slot 2 and two Single values at slots 3 and 4, then calls the void
	/// instance method. It returns 0 because no result is pushed.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayBounceAnimation(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.Single a2;
			SLua.LuaObject.checkType(l,3,out a2);
			System.Single a3;
			SLua.LuaObject.checkType(l,4,out a3);
			self.PlayBounceAnimation(a1,a2,a3);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads three strings at slots 2 to 4, an Int32 at slot 5, and two Single values at slots 6
	/// and 7. Six arguments plus the receiver means a Lua call must supply seven stack values in
	/// all.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CreateSkipDoor(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.String a2;
			SLua.LuaObject.checkType(l,3,out a2);
			System.String a3;
			SLua.LuaObject.checkType(l,4,out a3);
			System.Int32 a4;
			SLua.LuaObject.checkType(l,5,out a4);
			System.Single a5;
			SLua.LuaObject.checkType(l,6,out a5);
			System.Single a6;
			SLua.LuaObject.checkType(l,7,out a6);
			// This void call leaves the stack untouched, so the wrapper reports zero results.
			self.CreateSkipDoor(a1,a2,a3,a4,a5,a6);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads two strings at slots 2 and 3 and pushes the single value returned by
	/// IsEquipedContents.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsEquipedContents(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.String a2;
			SLua.LuaObject.checkType(l,3,out a2);
			var ret=self.IsEquipedContents(a1,a2);
			SLua.LuaObject.pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads two strings and forwards them, then returns no values to Lua.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ResetBattleInfo(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.String a2;
			SLua.LuaObject.checkType(l,3,out a2);
			self.ResetBattleInfo(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The layout matches PlayParabolaCurrentPositionAnimation, except an Int32 is inserted at slot
	/// 8, which pushes the trailing string to slot 9. A script switching between the two calls must
	/// add the number before the last string, or the string lands in the Int32 slot.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayParabolaCurrentPositionAnimationWithRenderQ(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.Single a2;
			SLua.LuaObject.checkType(l,3,out a2);
			System.Single a3;
			SLua.LuaObject.checkType(l,4,out a3);
			System.Single a4;
			SLua.LuaObject.checkType(l,5,out a4);
			System.Single a5;
			SLua.LuaObject.checkType(l,6,out a5);
			System.Boolean a6;
			SLua.LuaObject.checkType(l,7,out a6);
			System.Int32 a7;
			SLua.LuaObject.checkType(l,8,out a7);
			System.String a8;
			SLua.LuaObject.checkType(l,9,out a8);
			self.PlayParabolaCurrentPositionAnimationWithRenderQ(a1,a2,a3,a4,a5,a6,a7,a8);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads a string at slot 2 and a Boolean at slot 3, then pushes one result back to the script.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistFloorEmptyTileWithIgnoreSubType(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.Boolean a2;
			SLua.LuaObject.checkType(l,3,out a2);
			var ret=self.IsExistFloorEmptyTileWithIgnoreSubType(a1,a2);
			SLua.LuaObject.pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads two strings, where the plain CreateMonsterEmptyTile takes one. The extra string at
	/// slot 3 is the only difference in argument layout between the two, and both push one result.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CreateMonsterEmptyTileWithIgnoreSubType(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.String a2;
			SLua.LuaObject.checkType(l,3,out a2);
			var ret=self.CreateMonsterEmptyTileWithIgnoreSubType(a1,a2);
			SLua.LuaObject.pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads two strings at slots 2 and 3, three Int32 values at slots 4 to 6, and a string at slot
	/// 7. The call is void, so the wrapper returns 0.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayEffectWithAddRenderQ(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.String a2;
			SLua.LuaObject.checkType(l,3,out a2);
			System.Int32 a3;
			SLua.LuaObject.checkType(l,4,out a3);
			System.Int32 a4;
			SLua.LuaObject.checkType(l,5,out a4);
			System.Int32 a5;
			SLua.LuaObject.checkType(l,6,out a5);
			System.String a6;
			SLua.LuaObject.checkType(l,7,out a6);
			self.PlayEffectWithAddRenderQ(a1,a2,a3,a4,a5,a6);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Nine arguments run from slot 2 to slot 10: three strings, one Int32 at slot 5, then five
	/// strings. Only the fourth parameter is numeric, so a misplaced number in Lua shows up as a
	/// conversion failure that reaches the catch block.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlaySingleTargetEffectWithAddRenderQ(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.String a2;
			SLua.LuaObject.checkType(l,3,out a2);
			System.String a3;
			SLua.LuaObject.checkType(l,4,out a3);
			System.Int32 a4;
			SLua.LuaObject.checkType(l,5,out a4);
			System.String a5;
			SLua.LuaObject.checkType(l,6,out a5);
			System.String a6;
			SLua.LuaObject.checkType(l,7,out a6);
			System.String a7;
			SLua.LuaObject.checkType(l,8,out a7);
			System.String a8;
			SLua.LuaObject.checkType(l,9,out a8);
			System.String a9;
			SLua.LuaObject.checkType(l,10,out a9);
			self.PlaySingleTargetEffectWithAddRenderQ(a1,a2,a3,a4,a5,a6,a7,a8,a9);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads two strings at slots 2 and 3 and two Booleans at slots 4 and 5. ChangeContents returns
	/// a value, which is pushed as the single result.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ChangeContents(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.String a2;
			SLua.LuaObject.checkType(l,3,out a2);
			System.Boolean a3;
			SLua.LuaObject.checkType(l,4,out a3);
			System.Boolean a4;
			SLua.LuaObject.checkType(l,5,out a4);
			var ret=self.ChangeContents(a1,a2,a3,a4);
			SLua.LuaObject.pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Takes no arguments beyond the receiver and pushes one result. It is the read side of
	/// SetForceStartTimeCount below.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsForceStartTimeCount(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			var ret=self.IsForceStartTimeCount();
			SLua.LuaObject.pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The Boolean at slot 2 is forwarded to SetForceStartTimeCount. Nothing is returned, so a Lua
	/// script reads the value back through IsForceStartTimeCount.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetForceStartTimeCount(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.Boolean a1;
			SLua.LuaObject.checkType(l,2,out a1);
			self.SetForceStartTimeCount(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads two strings at slots 2 and 3, three Booleans at slots 4 to 6, and a string at slot 7,
	/// then pushes the single result of the search.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int FindNeighborMonsterWithDirection(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.String a2;
			SLua.LuaObject.checkType(l,3,out a2);
			System.Boolean a3;
			SLua.LuaObject.checkType(l,4,out a3);
			System.Boolean a4;
			SLua.LuaObject.checkType(l,5,out a4);
			System.Boolean a5;
			SLua.LuaObject.checkType(l,6,out a5);
			System.String a6;
			SLua.LuaObject.checkType(l,7,out a6);
			var ret=self.FindNeighborMonsterWithDirection(a1,a2,a3,a4,a5,a6);
			SLua.LuaObject.pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Uses the same six-argument layout as FindNeighborMonsterWithDirection, so one Lua argument
	/// list can feed either call. Only the pushed result differs, since each instance method
	/// supplies its own.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsExistNeighborMonsterWithDirection(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.String a2;
			SLua.LuaObject.checkType(l,3,out a2);
			System.Boolean a3;
			SLua.LuaObject.checkType(l,4,out a3);
			System.Boolean a4;
			SLua.LuaObject.checkType(l,5,out a4);
			System.Boolean a5;
			SLua.LuaObject.checkType(l,6,out a5);
			System.String a6;
			SLua.LuaObject.checkType(l,7,out a6);
			var ret=self.IsExistNeighborMonsterWithDirection(a1,a2,a3,a4,a5,a6);
			SLua.LuaObject.pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads three strings at slots 2 to 4, three Int32 values at slots 5 to 7, and two strings at
	/// slots 8 and 9. The call is void and nothing is pushed.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlayReuseEffect(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.String a2;
			SLua.LuaObject.checkType(l,3,out a2);
			System.String a3;
			SLua.LuaObject.checkType(l,4,out a3);
			System.Int32 a4;
			SLua.LuaObject.checkType(l,5,out a4);
			System.Int32 a5;
			SLua.LuaObject.checkType(l,6,out a5);
			System.Int32 a6;
			SLua.LuaObject.checkType(l,7,out a6);
			System.String a7;
			SLua.LuaObject.checkType(l,8,out a7);
			System.String a8;
			SLua.LuaObject.checkType(l,9,out a8);
			self.PlayReuseEffect(a1,a2,a3,a4,a5,a6,a7,a8);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads four strings at slots 2 to 5, an Int32 at slot 6, and four more strings at slots 7 to
	/// 10. Compared with PlayReuseEffect, this has one more string before the number and only one
	/// Int32 where that method has three.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PlaySingleTargetReuseEffect(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.String a2;
			SLua.LuaObject.checkType(l,3,out a2);
			System.String a3;
			SLua.LuaObject.checkType(l,4,out a3);
			System.String a4;
			SLua.LuaObject.checkType(l,5,out a4);
			System.Int32 a5;
			SLua.LuaObject.checkType(l,6,out a5);
			System.String a6;
			SLua.LuaObject.checkType(l,7,out a6);
			System.String a7;
			SLua.LuaObject.checkType(l,8,out a7);
			System.String a8;
			SLua.LuaObject.checkType(l,9,out a8);
			System.String a9;
			SLua.LuaObject.checkType(l,10,out a9);
			self.PlaySingleTargetReuseEffect(a1,a2,a3,a4,a5,a6,a7,a8,a9);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads a string at slot 2 and a Boolean at slot 3, then forwards them to RemoveReuseEffect.
	/// Nothing is pushed.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int RemoveReuseEffect(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.Boolean a2;
			SLua.LuaObject.checkType(l,3,out a2);
			self.RemoveReuseEffect(a1,a2);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads one string and pushes the single value GetDropInfoUseCount returns.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetDropInfoUseCount(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			var ret=self.GetDropInfoUseCount(a1);
			SLua.LuaObject.pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads one string and pushes the single result of IsBrokenDropItem.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsBrokenDropItem(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			var ret=self.IsBrokenDropItem(a1);
			SLua.LuaObject.pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads three strings at slots 2 to 4 and an Int32 at slot 5, then calls the void SetDropInfo.
	/// The Lua caller gets no return values.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetDropInfo(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.String a2;
			SLua.LuaObject.checkType(l,3,out a2);
			System.String a3;
			SLua.LuaObject.checkType(l,4,out a3);
			System.Int32 a4;
			SLua.LuaObject.checkType(l,5,out a4);
			self.SetDropInfo(a1,a2,a3,a4);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// This is the first of four getters that share one layout: a string at slot 2 and one pushed
	/// result. The Int, Float, Bool and String variants differ only in which instance method runs
	/// and the type of the value handed to pushValue.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetEventFlagIntValueContainsDungeonStack(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			var ret=self.GetEventFlagIntValueContainsDungeonStack(a1);
			SLua.LuaObject.pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Follows the same pattern as the Int getter above, reading the string at slot 2 and pushing
	/// the instance method's result.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetEventFlagFloatValueContainsDungeonStack(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			var ret=self.GetEventFlagFloatValueContainsDungeonStack(a1);
			SLua.LuaObject.pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads the string at slot 2 and pushes the result of the Bool variant.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetEventFlagBoolValueContainsDungeonStack(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			var ret=self.GetEventFlagBoolValueContainsDungeonStack(a1);
			SLua.LuaObject.pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads the string at slot 2 and pushes the result of the String variant.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetEventFlagStringValueContainsDungeonStack(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			var ret=self.GetEventFlagStringValueContainsDungeonStack(a1);
			SLua.LuaObject.pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// This is the first of four setters that share one layout: a string at slot 2, the typed value
	/// at slot 3, and a string at slot 4. Here slot 3 is read as Int32, and none of the setters
	/// push a result.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetStackEventFlagInfoIntValue(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.Int32 a2;
			SLua.LuaObject.checkType(l,3,out a2);
			System.String a3;
			SLua.LuaObject.checkType(l,4,out a3);
			self.SetStackEventFlagInfoIntValue(a1,a2,a3);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Uses the same layout as the Int setter, with slot 3 read as System.Single.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetStackEventFlagInfoFloatValue(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.Single a2;
			SLua.LuaObject.checkType(l,3,out a2);
			System.String a3;
			SLua.LuaObject.checkType(l,4,out a3);
			self.SetStackEventFlagInfoFloatValue(a1,a2,a3);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Uses the same layout, with slot 3 read as System.Boolean.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetStackEventFlagInfoBoolValue(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.Boolean a2;
			SLua.LuaObject.checkType(l,3,out a2);
			System.String a3;
			SLua.LuaObject.checkType(l,4,out a3);
			self.SetStackEventFlagInfoBoolValue(a1,a2,a3);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Uses the same layout, with slot 3 read as a string. All three arguments are therefore
	/// strings, and only their position tells them apart.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int SetStackEventFlagInfoStringValue(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.String a2;
			SLua.LuaObject.checkType(l,3,out a2);
			System.String a3;
			SLua.LuaObject.checkType(l,4,out a3);
			self.SetStackEventFlagInfoStringValue(a1,a2,a3);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads one string at slot 2 and forwards it, then returns no values.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int RemoveMonsterLeaveDropContents(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			self.RemoveMonsterLeaveDropContents(a1);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Takes only the receiver at slot 1. The void call leaves nothing on the stack.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int HideGameUI(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			self.HideGameUI();
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Takes only the receiver and pushes nothing, mirroring HideGameUI.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int RedisplayGameUI(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			self.RedisplayGameUI();
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Takes only the receiver and pushes the single value GetCurrentFloorTheme returns.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetCurrentFloorTheme(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			var ret=self.GetCurrentFloorTheme();
			SLua.LuaObject.pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads two Int32 values at slots 2 and 3, a Boolean at slot 4, and a string at slot 5. Unlike
	/// the string-keyed lookups above, the first two arguments here are numbers, and one result is
	/// pushed.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int IsEmptyTile(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.Int32 a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.Int32 a2;
			SLua.LuaObject.checkType(l,3,out a2);
			System.Boolean a3;
			SLua.LuaObject.checkType(l,4,out a3);
			System.String a4;
			SLua.LuaObject.checkType(l,5,out a4);
			var ret=self.IsEmptyTile(a1,a2,a3,a4);
			SLua.LuaObject.pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads a string at slot 2, Int32 values at slots 3 and 4, Booleans at slots 5 and 6, and
	/// Int32 values at slots 7 and 8. The void call returns nothing to Lua.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CreateItemWithOption(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			System.String a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.Int32 a2;
			SLua.LuaObject.checkType(l,3,out a2);
			System.Int32 a3;
			SLua.LuaObject.checkType(l,4,out a3);
			System.Boolean a4;
			SLua.LuaObject.checkType(l,5,out a4);
			System.Boolean a5;
			SLua.LuaObject.checkType(l,6,out a5);
			System.Int32 a6;
			SLua.LuaObject.checkType(l,7,out a6);
			System.Int32 a7;
			SLua.LuaObject.checkType(l,8,out a7);
			self.CreateItemWithOption(a1,a2,a3,a4,a5,a6,a7);
			return 0;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Takes only the receiver and pushes the single value returned by GetNextTileType.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetNextTileType(System.IntPtr l) {
		try {
			GameSkillFunctions self=(GameSkillFunctions)SLua.LuaObject.checkSelf(l);
			var ret=self.GetNextTileType();
			SLua.LuaObject.pushValue(l,ret);
			return 1;
		}
		catch(System.Exception e) {
			LuaInterface.LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
}
