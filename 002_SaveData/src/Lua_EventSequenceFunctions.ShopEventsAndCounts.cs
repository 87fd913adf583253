/*
 * Makes methods of an EventSequenceFunctions object callable from Lua scripts through SLua. Each
 * static wrapper does the same steps. It takes the Lua state pointer, reads the receiver from
 * stack slot 1, and converts the following slots into typed arguments in declaration order. It
 * then calls the same-named method and pushes at most one result. The returned integer tells Lua
 * how many values were pushed: 1 for queries and 0 for actions. Any exception from a cast, a
 * conversion or the called method becomes a Lua error carrying the exception text. The only state
 * the wrappers share is the receiver that scripts obtain through GetInstance_s and then pass back
 * on every call.
 */
using System;
using SLua;
using LuaInterface;
public partial class Lua_EventSequenceFunctions : LuaObject {
	/// <summary>
	/// Wrappers for the entries registered from ExecuteCloseFreeTweetButton to the end of reg().
	/// GetInstance_s is the static one: it reads no receiver and pushes the shared instance.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteCloseFreeTweetButton(IntPtr l) {
		// The try block covers both reading the receiver and running the method, so a failure in
		// either goes to the same catch and reaches the script the same way.
		try {
			// Slot 1 holds the receiver, which is what a colon call such as
			// obj:ExecuteCloseFreeTweetButton() places there. If that slot holds a different type,
			// the explicit cast throws InvalidCastException, and the catch turns it into a Lua
			// error.
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExecuteCloseFreeTweetButton();
			// Nothing is pushed, so the Lua call yields no values; a script assigning the result
			// gets nil.
			return 0;
		}
		catch(Exception e) {
			// e.ToString() includes the exception type, message and managed stack trace, so the
			// script-side error text points at the C# frame that failed.
			LuaDLL.luaL_error(l, e.ToString());
			// This return exists only because C# requires every path of an int-returning method to
			// return a value.
			return 0;
		}
	}
	/// <summary>
	/// MonoPInvokeCallback marks the static method so that, under ahead-of-time compilation, it can
	/// be handed to the native Lua library as a LuaCSFunction pointer; every wrapper below carries
	/// it for that reason.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteSetFreeTweetButtonAdjustOff(IntPtr l) {
		try {
			// Takes no arguments beyond the receiver; any extra values a script passes are simply
			// never read.
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExecuteSetFreeTweetButtonAdjustOff();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteOpenFreeTweetButton(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Lua numbers arrive as doubles and are narrowed to Single here. For
			// obj:ExecuteOpenFreeTweetButton(0.5, 120), slot 2 gives a1 = 0.5f and slot 3 gives a2
			// = 120f. Swapping the two Lua arguments swaps them in the call.
			System.Single a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			// Both floats are fully read before the method runs, so a bad second argument aborts
			// the call with no side effects from this wrapper.
			self.ExecuteOpenFreeTweetButton(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteOpenFreeTweetButtonForEvolution(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Same slot layout as ExecuteOpenFreeTweetButton, two Singles from slots 2 and 3; only
			// the method called on the receiver differs.
			System.Single a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			self.ExecuteOpenFreeTweetButtonForEvolution(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteOpenFreeTweetButtonForLegend(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Again two Singles from slots 2 and 3, in the same order as the two variants above,
			// so scripts can pass identical arguments to all three.
			System.Single a1;
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			self.ExecuteOpenFreeTweetButtonForLegend(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteCheckSpecialEventUserId(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// The single string argument comes from slot 2, directly after the receiver.
			System.String a1;
			checkType(l,2,out a1);
			// The Boolean result is pushed as a Lua boolean, and returning 1 makes it the call's
			// one return value.
			System.Boolean v=self.ExecuteCheckSpecialEventUserId(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteReserveConsumeGp(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// The amount is read as Int32 from slot 2 and passed unchanged.
			System.Int32 a1;
			checkType(l,2,out a1);
			// This wrapper only reserves; it pushes nothing. Any pairing with
			// ExecuteFixConsumeGpThenSave lies in the order the script calls them and in the
			// called methods, not here.
			self.ExecuteReserveConsumeGp(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteFixConsumeGpThenSave(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Takes no arguments, so whatever it settles must already be held by the receiver from
			// earlier calls.
			self.ExecuteFixConsumeGpThenSave();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteSetEnabledMultiSelectButton(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// The Boolean comes from slot 2 and the Int32 from slot 3; a script must pass the flag
			// first, e.g. obj:ExecuteSetEnabledMultiSelectButton(true, 3) gives a1 = true, a2 = 3.
			System.Boolean a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			self.ExecuteSetEnabledMultiSelectButton(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetBonusItemName(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// The method name is used exactly as spelled; the string result is pushed as the
			// single return value.
			System.String v=self.ExcuteGetBonusItemName(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteFixBonusThenSave(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Takes one string from slot 2 and returns nothing to Lua, so a script learns of a
			// failure only through a raised error.
			System.String a1;
			checkType(l,2,out a1);
			self.ExecuteFixBonusThenSave(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteCheckOnigiriIntervalForLoginBonus(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Returns a Boolean check that takes no arguments, so the answer depends only on the
			// receiver's current state.
			System.Boolean v=self.ExecuteCheckOnigiriIntervalForLoginBonus();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteAddOnigiriForLoginBonus(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// No arguments and no result. If a script needs the result of
			// ExecuteCheckOnigiriIntervalForLoginBonus first, it must make that call itself.
			self.ExecuteAddOnigiriForLoginBonus();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteUpdateRandomseedForLua(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Takes no value from Lua, so the new seed is produced on the C# side and can be read
			// back with ExecuteGetRandomseedForLua.
			self.ExecuteUpdateRandomseedForLua();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteGetRandomseedForLua(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// The seed is pushed as an Int32 and becomes a Lua number.
			System.Int32 v=self.ExecuteGetRandomseedForLua();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ShowLoadingText(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// This and HideLoadingText take no arguments; showing and hiding are separate calls
			// the script must pair itself.
			self.ShowLoadingText();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int HideLoadingText(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.HideLoadingText();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SetEnableEventFastForwardMode(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// The on/off flag is read from slot 2 and passed as-is.
			System.Boolean a1;
			checkType(l,2,out a1);
			self.SetEnableEventFastForwardMode(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SetEnableEventFastForwardModeForTurorial(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Same single-Boolean layout as SetEnableEventFastForwardMode; only the target method
			// differs.
			System.Boolean a1;
			checkType(l,2,out a1);
			self.SetEnableEventFastForwardModeForTurorial(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetEventKeyCount(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Count queries like this one take no arguments and push one Int32.
			System.Int32 v=self.GetEventKeyCount();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetKakeraCount(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Int32 v=self.GetKakeraCount();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetLockDungeonIconName(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// An Int32 goes in from slot 2 and one string comes back, for example
			// obj:GetLockDungeonIconName(2) calls GetLockDungeonIconName(2).
			System.Int32 a1;
			checkType(l,2,out a1);
			System.String v=self.GetLockDungeonIconName(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetCurrentLockDungeonListCount(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Int32 v=self.GetCurrentLockDungeonListCount();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ShowEventSkipButton(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Action without arguments; nothing is returned to the script.
			self.ShowEventSkipButton();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int IsAutoEventSkipMode(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Boolean v=self.IsAutoEventSkipMode();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int HasLockDungeon(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Several dungeon wrappers from here on take a single string from slot 2 and differ
			// only in the pushed type: Boolean for HasLockDungeon and IsUnlockEventDungeon, Int32
			// for GetDungeonKeyCount.
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean v=self.HasLockDungeon(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int IsActiveLimitedDungeonEventWithEventID(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean v=self.IsActiveLimitedDungeonEventWithEventID(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetDungeonKeyCount(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 v=self.GetDungeonKeyCount(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteRemoveEventDungeon(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// Removal returns nothing to Lua, so a script that needs confirmation can call
			// HasLockDungeon or a similar query afterwards.
			self.ExecuteRemoveEventDungeon(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int IsUnlockEventDungeon(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean v=self.IsUnlockEventDungeon(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int TrackEvent(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Two strings are read from slots 2 and 3 in order and passed as the first and second
			// parameters.
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			self.TrackEvent(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int UpdateEventItem(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// A string from slot 2 and an Int32 from slot 3, so obj:UpdateEventItem("x", 5) calls
			// UpdateEventItem("x", 5).
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			self.UpdateEventItem(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetEventItemCount(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// The item key from slot 2 selects which count is pushed back.
			System.Int32 v=self.GetEventItemCount(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetTreasureContentsItemID(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Both string arguments are needed to produce the pushed string; if a script omits
			// either, the conversion of that slot happens before the method runs.
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String v=self.GetTreasureContentsItemID(a1,a2);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteCheckServerTimeByYMDHM(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Two strings from slots 2 and 3 yield one Boolean, which is the only value pushed.
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.Boolean v=self.ExecuteCheckServerTimeByYMDHM(a1,a2);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetNotReceiveBonusItemPurchaseID(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Takes no arguments and pushes one string.
			System.String v=self.GetNotReceiveBonusItemPurchaseID();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetEventShopBonusItemID(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// One string argument from slot 2, one string result.
			System.String v=self.GetEventShopBonusItemID(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetNotReceiveBonusItemCount(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// String in from slot 2, Int32 pushed back.
			System.Int32 v=self.GetNotReceiveBonusItemCount(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int AddEventShopItemReceiveCount(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Same string-then-Int32 layout as UpdateEventItem; the script must keep that order.
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			self.AddEventShopItemReceiveCount(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetEnableNoticeEventID(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Pushes one string with no input. A script can pass it on to
			// UpdateNoticeEventExecTime, which takes one string from slot 2.
			System.String v=self.GetEnableNoticeEventID();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int UpdateNoticeEventExecTime(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.UpdateNoticeEventExecTime(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetAddshopItemEventTotalCount(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// This and GetNotCompleteAddshopItemEventCount share the layout of one string in and
			// one Int32 out, so a script can query both with the same key.
			System.Int32 v=self.GetAddshopItemEventTotalCount(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetNotCompleteAddshopItemEventCount(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 v=self.GetNotCompleteAddshopItemEventCount(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int AddShopItemEventCompleteCount(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// String key from slot 2, Int32 from slot 3; nothing is returned.
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			self.AddShopItemEventCompleteCount(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteUnlockSatoQuest(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Action with no arguments and no result.
			self.ExecuteUnlockSatoQuest();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ActivateDownloadAssetBundle(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Action without arguments. The query wrappers that follow each push one Boolean and
			// take no arguments.
			self.ActivateDownloadAssetBundle();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int IsEnabledDownloadAssetBundle(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Boolean v=self.IsEnabledDownloadAssetBundle();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int IsNecessaryDownloadAssetBundleWhenTutorialComplete(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Boolean v=self.IsNecessaryDownloadAssetBundleWhenTutorialComplete();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int IsImplementedDownloadAssetBundleWhenTutorialComplete(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Boolean v=self.IsImplementedDownloadAssetBundleWhenTutorialComplete();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int TrackEventWithRegion(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Same two-string layout as TrackEvent, read from slots 2 and 3.
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			self.TrackEventWithRegion(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int IsStoleThiefSatoOnceOrigintItem(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// The string from slot 2 is passed as-is and the Boolean answer is pushed.
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean v=self.IsStoleThiefSatoOnceOrigintItem(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetTotalPurchasedPrice(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Pushes one Int32 with no input.
			System.Int32 v=self.GetTotalPurchasedPrice();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteUnlockKamenoyuGold(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Unlock and check are separate wrappers: ExecuteUnlockKamenoyuGold pushes nothing,
			// and IsUnlockKamenoyuGold reports the state as a Boolean.
			self.ExecuteUnlockKamenoyuGold();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetKamenoyuBadgeMaxCount(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// The maximum is pushed as an Int32; the wrapper takes no argument.
			System.Int32 v=self.GetKamenoyuBadgeMaxCount();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int IsUnlockKamenoyuGold(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Boolean v=self.IsUnlockKamenoyuGold();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetMamazonRankPrice(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// The rank string from slot 2 selects the price that is pushed as an Int32.
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 v=self.GetMamazonRankPrice(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetCurrentMamazonRank(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// The current rank comes back as a string, so a script can pass it straight to
			// GetMamazonRankPrice.
			System.String v=self.GetCurrentMamazonRank();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int UnlockSuperPharaoh(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// UnlockSuperPharaoh pushes nothing; IsUnlockSuperPharaoh below reports the state.
			self.UnlockSuperPharaoh();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int IsUnlockSuperPharaoh(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Boolean v=self.IsUnlockSuperPharaoh();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int DoneBeginnerSetEvent(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Action with no arguments and no result.
			self.DoneBeginnerSetEvent();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetRiceBallCount(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// This and GetSokoCount each push a single Int32 and read nothing from Lua.
			System.Int32 v=self.GetRiceBallCount();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetSokoCount(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Int32 v=self.GetSokoCount();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int IsGetOnceDropItem(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// String from slot 2, Boolean pushed back.
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean v=self.IsGetOnceDropItem(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int UnlockPremiumSet(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Like SetGameStartUnixTime below, takes no value from the script; anything it records
			// is produced on the C# side.
			self.UnlockPremiumSet();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SetGameStartUnixTime(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.SetGameStartUnixTime();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int TrackEventCurrentGroup(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Two strings in slot order, nothing returned, matching TrackEvent and
			// TrackEventWithRegion.
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			self.TrackEventCurrentGroup(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetOwnedItemCount(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// The item key from slot 2 selects which count is pushed.
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 v=self.GetOwnedItemCount(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int RemoveOwnedItem(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Three arguments come from slots 2, 3 and 4 as string, Int32 and string. For
			// obj:RemoveOwnedItem("a", 2, "b"), a1 = "a", a2 = 2, a3 = "b".
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			self.RemoveOwnedItem(a1,a2,a3);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ShowSoundDebugWindow(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Takes no arguments; the next wrapper differs by passing one Int32 from slot 2.
			self.ShowSoundDebugWindow();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ShowCommonDebugWindow(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			self.ShowCommonDebugWindow(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteShowEventMessageForDebug(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Four arguments are read in order: Int32 from slot 2, Int32 from slot 3, Boolean from
			// slot 4 and a LuaTable from slot 5. The table is passed as an SLua.LuaTable reference
			// to the method.
			System.Int32 a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			SLua.LuaTable a4;
			checkType(l,5,out a4);
			self.ExecuteShowEventMessageForDebug(a1,a2,a3,a4);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int InitEventMessageIndexListForDebug(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Boolean a1;
			// One Boolean from slot 2 is passed to the initializer.
			checkType(l,2,out a1);
			self.InitEventMessageIndexListForDebug(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetEvetMessageIndexForDebug(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Int32 a1;
			// The Int32 from slot 2 is passed in and the Int32 result is pushed back.
			checkType(l,2,out a1);
			System.Int32 v=self.GetEvetMessageIndexForDebug(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetEvetMessageIndexCountForDebug(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Pushes one Int32 and reads nothing.
			System.Int32 v=self.GetEvetMessageIndexCountForDebug();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteAddAllItemForDebug(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Action with no arguments and no result.
			self.ExecuteAddAllItemForDebug();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteShowSkillMessageForDebug(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Three arguments are read in order: Int32 from slot 2, Int32 from slot 3 and a
			// LuaTable from slot 4. This is the same layout as ExecuteShowEventMessageForDebug
			// without the Boolean.
			System.Int32 a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			SLua.LuaTable a3;
			checkType(l,4,out a3);
			self.ExecuteShowSkillMessageForDebug(a1,a2,a3);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int InitSkillMessageIndexListForDebug(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Unlike InitEventMessageIndexListForDebug, this initializer takes no flag.
			self.InitSkillMessageIndexListForDebug();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetSkillMessageIndexForDebug(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			// The Int32 from slot 2 is passed in and the Int32 result is pushed back.
			System.Int32 v=self.GetSkillMessageIndexForDebug(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetSkillMessageIndexCountForDebug(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Int32 v=self.GetSkillMessageIndexCountForDebug();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ForceUpdateItemShopContentsIDsForDebug(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Action with no arguments and no result.
			self.ForceUpdateItemShopContentsIDsForDebug();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteGetRegion(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Pushes one string. ExecuteIsRegionJP and ExecuteIsRegionOTHER below each push one
			// Boolean and take no arguments.
			System.String v=self.ExecuteGetRegion();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteIsRegionJP(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Boolean v=self.ExecuteIsRegionJP();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteIsRegionOTHER(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Boolean v=self.ExecuteIsRegionOTHER();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteGetLang(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// ExecuteGetLang pushes one string. ExecuteIsLangJP and ExecuteIsLangEN each push one
			// Boolean.
			System.String v=self.ExecuteGetLang();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteIsLangJP(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Boolean v=self.ExecuteIsLangJP();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteIsLangEN(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Boolean v=self.ExecuteIsLangEN();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int HasJalnotorMusic(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// The Jalnotor wrappers split into Boolean queries and one action,
			// UnlockJalnotorMusic, which pushes nothing.
			System.Boolean v=self.HasJalnotorMusic();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int IsUnlockJalnotorMusic(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Boolean v=self.IsUnlockJalnotorMusic();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int UnlockJalnotorMusic(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.UnlockJalnotorMusic();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int IsPlayJalnotorMusicBGM(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// This and IsSuspendJalnotorMusicBGM each push one Boolean and read nothing beyond the
			// receiver.
			System.Boolean v=self.IsPlayJalnotorMusicBGM();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int IsSuspendJalnotorMusicBGM(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Boolean v=self.IsSuspendJalnotorMusicBGM();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetInstance_s(IntPtr l) {
		try {
			// The object returned here is what scripts then pass in slot 1 to every wrapper above.
			EventSequenceFunctions v=EventSequenceFunctions.GetInstance();
			// The cast to UnityEngine.Object makes C# pick the pushValue overload taking
			// UnityEngine.Object. The object is then pushed through that path rather than any
			// overload specific to EventSequenceFunctions.
			pushValue(l,(UnityEngine.Object)v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
}
