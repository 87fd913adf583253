/*
 * Turns Lua calls into calls on an EventSequenceFunctions instance. Each callback reads the
 * receiver from Lua stack slot 1 with checkSelf and reads any arguments from slots 2 and 3 with
 * checkType, converting them to the C# type the target method takes. It then forwards the call and
 * pushes any returned value back with pushValue. The int a callback returns is the count of
 * results it left on the Lua stack: 1 for value-returning targets, 0 for void ones. No state is
 * kept here, so scripts must call with colon syntax (obj:Name(...)) to place the instance in slot
 * 1; exceptions become Lua errors carrying the exception text.
 */
using System;
using SLua;
using LuaInterface;
public partial class Lua_EventSequenceFunctions : LuaObject {
	/// <summary>
	/// The attribute marks the static method as a native callback so ahead-of-time builds can hand
	/// it to Lua as a function pointer; the IntPtr-in, int-out signature must match LuaCSFunction
	/// or registration will not compile.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteEventFadeOutAllSEWithCleaner(IntPtr l) {
		try {
			// Slot 1 holds the receiver; if a script uses dot syntax instead of colon syntax, slot
			// 1 holds the first argument, and the cast or checkSelf throws, which the catch below
			// turns into a Lua error.
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Single a1;
			// Slot 2 is the first real argument after the receiver; a Lua number such as 0.5
			// arrives here as the float 0.5f.
			checkType(l,2,out a1);
			self.ExecuteEventFadeOutAllSEWithCleaner(a1);
			// Returning 0 tells Lua this call produces no results, so a script reading its value
			// gets nil.
			return 0;
		}
		catch(Exception e) {
			// Exception.ToString includes the exception type, message and stack trace, so the Lua
			// error text shows where on the C# side the failure happened.
			LuaDLL.luaL_error(l, e.ToString());
			// This return only completes the C# control flow; the error has already been handed to
			// Lua by the call above.
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteEventFadeInBGM(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Single a1;
			// Same single float argument from slot 2 as the fade callback above, forwarded
			// unchanged.
			checkType(l,2,out a1);
			self.ExcuteEventFadeInBGM(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteEventFadeOutBGM(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Single a1;
			// The float in slot 2 is passed through as is; no range check is done at this layer,
			// so any limits belong to the target method.
			checkType(l,2,out a1);
			self.ExcuteEventFadeOutBGM(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteIsPlayingBGM(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// The C# bool is pushed as a Lua boolean, so scripts can test it directly with if.
			System.Boolean v=self.ExcuteIsPlayingBGM();
			pushValue(l,v);
			// Returning 1 tells Lua one value sits on top of the stack as the call's result.
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int PlayAlrelinRoomBGM(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// No checkType call is made, so any extra arguments a script passes after the receiver
			// are left unread and ignored.
			self.PlayAlrelinRoomBGM();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int UnlockBouzeMusicBGM(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			// A string argument is read from slot 2; when slot 2 holds no usable value, checkType
			// raises the error here, before the target method runs.
			checkType(l,2,out a1);
			self.UnlockBouzeMusicBGM(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteSaveEventFlagMiddle(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Takes no arguments and returns nothing; only the receiver in slot 1 is read.
			self.ExcuteSaveEventFlagMiddle();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteSaveEventFlagEnd(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcuteSaveEventFlagEnd();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteSave(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Any exception thrown while the target runs is caught below and reported to the
			// script as a Lua error, not as a C# crash.
			self.ExcuteSave();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteStartCredit(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExecuteStartCredit();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteIsCreditFinished(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Returns a bool to Lua, so a script can poll it repeatedly, for example in a wait
			// loop, without passing arguments.
			System.Boolean v=self.ExecuteIsCreditFinished();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteGetCreditStepTag(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// The returned string is pushed as a Lua string; the result count below is 1 whatever
			// that string holds.
			System.String v=self.ExecuteGetCreditStepTag();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int TitleGameStart(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.TitleGameStart();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ForceDebugLog(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// The slot 2 string is forwarded unchanged to the target method.
			self.ForceDebugLog(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteUpdateUnlockHaraheriAdventurers(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// One string argument from slot 2; the same read-then-forward shape as the other
			// single-string callbacks.
			self.ExecuteUpdateUnlockHaraheriAdventurers(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteCreateHaraheriAdventurer(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.ExecuteCreateHaraheriAdventurer(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteReleaseHaraheriAdventurer(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// No arguments are read and no result is pushed.
			self.ExecuteReleaseHaraheriAdventurer();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteSetHaraheriAdventurerHpBarDepth(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Int32 a1;
			// Slot 2 is read as Int32, the type the target method takes.
			checkType(l,2,out a1);
			self.ExecuteSetHaraheriAdventurerHpBarDepth(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteSetHaraheriAdventurerHpBarGauge(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Int32 a1;
			// Also an Int32 from slot 2, converted before the call and forwarded unchanged.
			checkType(l,2,out a1);
			self.ExecuteSetHaraheriAdventurerHpBarGauge(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteGetCurHaraheriAdventurerVoiceType(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// No argument; the string result goes back as the single Lua return value.
			System.String v=self.ExecuteGetCurHaraheriAdventurerVoiceType();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteHasDuck(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Int32 a1;
			// The int read from slot 2 is the only input, and the bool result comes back as one
			// Lua value.
			checkType(l,2,out a1);
			System.Boolean v=self.ExecuteHasDuck(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteIsDuckActive(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			// Same int-in, bool-out shape as the callback just above.
			System.Boolean v=self.ExecuteIsDuckActive(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteAddDuck(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Int32 a1;
			// Arguments are positional: obj:ExecuteAddDuck(3, true) puts 3 in slot 2, read here as
			// a1, and true in slot 3, read next as a2.
			checkType(l,2,out a1);
			System.Boolean a2;
			// Slot 3 must hold a value checkType can convert to bool; if the conversion throws,
			// the catch reports it as a Lua error and ExecuteAddDuck is never called.
			checkType(l,3,out a2);
			self.ExecuteAddDuck(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteUnlockDuck(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			// Only the slot 2 int is forwarded, and nothing is returned to the script.
			self.ExecuteUnlockDuck(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteGetDuckTotal(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// The Int32 result is pushed as a Lua number.
			System.Int32 v=self.ExecuteGetDuckTotal();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteGetRestSecForApRecover(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// A float result is pushed as a Lua number.
			System.Single v=self.ExecuteGetRestSecForApRecover();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteIsRoomIdleState(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// No argument; the bool result is returned as one value.
			System.Boolean v=self.ExecuteIsRoomIdleState();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteGetApFullRecoverFlag(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// The bool result is pushed without being changed.
			System.Boolean v=self.ExecuteGetApFullRecoverFlag();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteClearApFullRecoverFlag(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// This call returns nothing to Lua; scripts that need the flag value must read it
			// through the getter binding above.
			self.ExecuteClearApFullRecoverFlag();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteStartApEffectForRecover(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Single a1;
			// Two floats are read in order, slot 2 into a1 and slot 3 into a2;
			// obj:ExecuteStartApEffectForRecover(1.0, 2.5) yields a1=1.0f and a2=2.5f.
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			self.ExecuteStartApEffectForRecover(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteStartApEffectForRecoverL(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Single a1;
			// Same two-float layout as the previous callback, forwarded in the same order.
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			self.ExecuteStartApEffectForRecoverL(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteStartApEffectForRainbow(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Single a1;
			// Two floats from slots 2 and 3 again; swapping them in a script swaps a1 and a2 in
			// the call.
			checkType(l,2,out a1);
			System.Single a2;
			checkType(l,3,out a2);
			self.ExecuteStartApEffectForRainbow(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteIsMemoryActive(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// The bool result is returned to the script as one value.
			System.Boolean v=self.ExecuteIsMemoryActive();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteUnlockMemory(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// No arguments are read and no result is pushed.
			self.ExecuteUnlockMemory();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteSetMemoryPlaying(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Boolean a1;
			// Slot 2 is converted to a C# bool before the call.
			checkType(l,2,out a1);
			self.ExecuteSetMemoryPlaying(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteIsMemoryPlaying(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// The bool result is pushed as the single Lua return value.
			System.Boolean v=self.ExecuteIsMemoryPlaying();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteOpenStoreReview(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Only the receiver is read; nothing is returned to the script.
			self.ExecuteOpenStoreReview();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteGetPresentDungeonSpell(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			// String in, string out: the slot 2 string is passed to the target, and its string
			// result becomes the one Lua return value.
			checkType(l,2,out a1);
			System.String v=self.ExecuteGetPresentDungeonSpell(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteIsPresentDungeonSpellable(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// The string from slot 2 yields a bool result, which is pushed back.
			System.Boolean v=self.ExecuteIsPresentDungeonSpellable(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteCastPresentDungeonSpell(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// The slot 2 string is forwarded, and no value is returned to Lua.
			self.ExecuteCastPresentDungeonSpell(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteGetPresentItemSpell(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// Same string-in, string-out shape as ExecuteGetPresentDungeonSpell above.
			System.String v=self.ExecuteGetPresentItemSpell(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteIsPresentItemSpellable(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// String argument, bool result, one Lua return value.
			System.Boolean v=self.ExecuteIsPresentItemSpellable(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteCastPresentItemSpell(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// The string is forwarded, and nothing is pushed.
			self.ExecuteCastPresentItemSpell(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteFlagReset(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// No arguments are read and no result is returned.
			self.ExecuteFlagReset();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteFlagSet(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			// Two strings are read in order: obj:ExecuteFlagSet("x", "y") gives a1="x" from slot 2
			// and a2="y" from slot 3.
			checkType(l,3,out a2);
			self.ExecuteFlagSet(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteFlagGet(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// The slot 2 string is passed in, and the string the target returns is pushed as the
			// result.
			System.String v=self.ExecuteFlagGet(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteCheckYamanoteDungeonReleased(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// A string argument goes in, and the bool the target returns is pushed back.
			System.Boolean v=self.ExecuteCheckYamanoteDungeonReleased(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteCheckGuestEventReleased(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// Same string-to-bool shape as the release check above.
			System.Boolean v=self.ExecuteCheckGuestEventReleased(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteCheckEventForDayReleased(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// One string from slot 2, one bool back to the script.
			System.Boolean v=self.ExecuteCheckEventForDayReleased(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteCheckSeasonEventReleased(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			// The string argument is passed on, and the bool result is returned.
			System.Boolean v=self.ExecuteCheckSeasonEventReleased(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteCheckGameStarted(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// No argument; the bool result is pushed as the single return value.
			System.Boolean v=self.ExecuteCheckGameStarted();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteBridgeDeleteSaveData(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			// Only the receiver is read, and the call returns no value to the script.
			self.ExecuteBridgeDeleteSaveData();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteBridgeSetDungeonBossExists(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			// Mixed argument types: slot 2 is read as a string into a1 and slot 3 as an Int32 into
			// a2, so obj:ExecuteBridgeSetDungeonBossExists("d", 1) gives a1="d" and a2=1.
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			// Both arguments are forwarded in stack order, and nothing is returned to Lua.
			self.ExecuteBridgeSetDungeonBossExists(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
}
