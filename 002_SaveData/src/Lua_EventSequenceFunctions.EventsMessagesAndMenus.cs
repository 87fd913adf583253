/*
 * Binds EventSequenceFunctions to Lua through SLua, with one static wrapper per method in this
 * part of the partial class. Each wrapper casts slot 1 to the instance and reads each argument
 * with checkType at its C# parameter position plus one. It then calls the method and returns 1
 * when it pushed the method's result, or 0 for a void method. An exception during reading or
 * during the call becomes a Lua error through luaL_error. Most arguments and many results travel
 * as strings, so scripts pass and receive text even for numbers and yes/no answers.
 */
using System;
using SLua;
using LuaInterface;
public partial class Lua_EventSequenceFunctions : LuaObject {
	/// <summary>
	/// Wrappers for the entries registered first in reg(), from ExcuteMultiEvent to
	/// ExcuteGetItemIconName. Slot 1 holds the EventSequenceFunctions instance and the arguments
	/// follow from slot 2 in the order of the C# parameters; every parameter is read, including those
	/// that have a default value in C#.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteMultiEvent(IntPtr l) {
		// Six strings from slots 2 to 7 go to ExcuteMultiEvent in order. Nothing is pushed, so the
		// Lua call returns no values.
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			System.String a5;
			checkType(l,6,out a5);
			System.String a6;
			checkType(l,7,out a6);
			self.ExcuteMultiEvent(a1,a2,a3,a4,a5,a6);
			return 0;
		}
		catch(Exception e) {
			// luaL_error raises a Lua error that carries the full exception text, so the failure
			// reaches the Lua caller as an ordinary error.
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Same six-string layout as ExcuteMultiEvent, slots 2 to 7, with no result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteEventLua(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			System.String a5;
			checkType(l,6,out a5);
			System.String a6;
			checkType(l,7,out a6);
			self.ExecuteEventLua(a1,a2,a3,a4,a5,a6);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One string from slot 2, with nothing pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcutePlayPlayableEventRequest(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.ExcutePlayPlayableEventRequest(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Takes no arguments. Its Boolean result is pushed as a Lua boolean, so the wrapper returns 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteShowAlrelinMenuRequest(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Boolean v=self.ExcuteShowAlrelinMenuRequest();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Only the instance in slot 1 is read, and nothing is pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcutePlaySweepEventRequest(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcutePlaySweepEventRequest();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Six strings from slots 2 to 7, with no result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteOnTouch(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			System.String a5;
			checkType(l,6,out a5);
			System.String a6;
			checkType(l,7,out a6);
			self.ExcuteOnTouch(a1,a2,a3,a4,a5,a6);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Slot 2 is a string and slot 3 is checked as an SLua LuaTable, so Lua passes a table there.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteShowMessage(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			SLua.LuaTable a2;
			checkType(l,3,out a2);
			self.ExcuteShowMessage(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Same string-then-table layout as ExcuteShowMessage.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteShowMessageWithActor(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			SLua.LuaTable a2;
			checkType(l,3,out a2);
			self.ExcuteShowMessageWithActor(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The table is the only argument and sits in slot 2, with no string before it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteShowAutoMessage(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			SLua.LuaTable a1;
			checkType(l,2,out a1);
			self.ExcuteShowAutoMessage(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The single argument in slot 2 is read as a string, and the wrapper does no numeric
	/// conversion.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteSetMessageSpeed(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.ExcuteSetMessageSpeed(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// A string, a table and a string, in slots 2, 3 and 4.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteEventSelectMessage(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			SLua.LuaTable a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			self.ExcuteEventSelectMessage(a1,a2,a3);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// A string in slot 2, a table in slot 3, then three more strings in slots 4 to 6.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteEventMultiSelectMessage(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			SLua.LuaTable a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			System.String a5;
			checkType(l,6,out a5);
			self.ExcuteEventMultiSelectMessage(a1,a2,a3,a4,a5);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Slot 2 is a string and slot 3 a Boolean, the only flag argument in this part of the binding.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteEventPlayable(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			self.ExcuteEventPlayable(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One string from slot 2, with no result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteStopEvent(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.ExcuteStopEvent(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Four strings, from slots 2 to 5.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteTouchEvent(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			self.ExcuteTouchEvent(a1,a2,a3,a4);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments beyond the instance, and no results.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteResetTouchPosition(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcuteResetTouchPosition();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Neither this wrapper nor ExcuteHideMainMenu below reads anything but the instance, and
	/// neither pushes anything.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteShowMainMenu(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcuteShowMainMenu();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteHideMainMenu(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcuteHideMainMenu();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Unlike ExcuteShowAlrelinMenuRequest above, this pushes no result and returns 0.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteShowAlrelinMenu(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcuteShowAlrelinMenu();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Takes no arguments and gives no result, like ExcuteShowAlrelinMenu.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteHideAlrelinMenu(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcuteHideAlrelinMenu();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// This wrapper, ExcuteHideMessageWindow and ExcuteResetMessageWindowPosition below all take
	/// only the instance.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteShowMessageWindow(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcuteShowMessageWindow();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteHideMessageWindow(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcuteHideMessageWindow();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteResetMessageWindowPosition(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcuteResetMessageWindowPosition();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One string from slot 2.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteUpdateExp(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.ExcuteUpdateExp(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments, while ExcuteUpdateLevelParams below takes one string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteUpdateLevel(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcuteUpdateLevel();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One string in slot 2, with no result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteUpdateLevelParams(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.ExcuteUpdateLevelParams(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads only the instance.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteUpdatePrevExpAndLevel(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcuteUpdatePrevExpAndLevel();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads only the instance and pushes nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteUpdateRiceBallView(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcuteUpdateRiceBallView();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// ExcuteShowStatus and ExcuteHideStatus both take no arguments.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteShowStatus(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcuteShowStatus();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteHideStatus(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcuteHideStatus();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Three strings, from slots 2 to 4. The fade-out and the two white fades below use the same
	/// layout.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteEventFadeIn(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			self.ExcuteEventFadeIn(a1,a2,a3);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Same three-string shape as ExcuteEventFadeIn.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteEventFadeOut(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			self.ExcuteEventFadeOut(a1,a2,a3);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Three strings from slots 2 to 4, with no result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteEventFadeWhiteIn(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			self.ExcuteEventFadeWhiteIn(a1,a2,a3);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Matches ExcuteEventFadeWhiteIn's three-string layout.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteEventFadeWhiteOut(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			self.ExcuteEventFadeWhiteOut(a1,a2,a3);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Six strings, from slots 2 to 7, twice as many as the plain fades. ExcuteEventMaskFadeOut
	/// below matches it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteEventMaskFadeIn(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			System.String a5;
			checkType(l,6,out a5);
			System.String a6;
			checkType(l,7,out a6);
			self.ExcuteEventMaskFadeIn(a1,a2,a3,a4,a5,a6);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Same six-string layout as ExcuteEventMaskFadeIn.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteEventMaskFadeOut(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			System.String a5;
			checkType(l,6,out a5);
			System.String a6;
			checkType(l,7,out a6);
			self.ExcuteEventMaskFadeOut(a1,a2,a3,a4,a5,a6);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Two strings, from slots 2 and 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteSetRoomPosition(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			self.ExcuteSetRoomPosition(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Three strings, from slots 2 to 4.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteRoomMoveTo(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			self.ExcuteRoomMoveTo(a1,a2,a3);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Four strings, from slots 2 to 5.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteEventRoomZoom(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			self.ExcuteEventRoomZoom(a1,a2,a3,a4);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Pushes a string. Lua arithmetic converts numeric strings, but comparing a string with a
	/// number using &lt; or &gt; raises an error, so scripts may need tonumber.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetPositionScreenLeftX(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteGetPositionScreenLeftX();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Same shape as the left edge getter: no arguments and one string result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetPositionScreenRightX(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteGetPositionScreenRightX();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments, with the value pushed as a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetPositionScreenTopY(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteGetPositionScreenTopY();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments and one string pushed, completing the four screen edge getters.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetPositionScreenBottomY(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteGetPositionScreenBottomY();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One string in from slot 2, one string pushed back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetDungeonName(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String v=self.ExcuteGetDungeonName(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments, and the result is pushed as a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetPlayerRegionalName(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteGetPlayerRegionalName();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The name ends in Request, but unlike ExcuteShowAlrelinMenuRequest nothing is pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteShowShopAndNewsButtonRequest(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcuteShowShopAndNewsButtonRequest();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads only the instance.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteShowOption(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcuteShowOption();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One string from slot 2, with no result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteAddLockDungeonSpellFormView(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.ExcuteAddLockDungeonSpellFormView(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments and no results.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteHideShopBtn(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcuteHideShopBtn();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments and no result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteChangeRoomEventRequest(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcuteChangeRoomEventRequest();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments and no result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteShowDebugMenuRequest(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcuteShowDebugMenuRequest();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Takes nothing from Lua beyond the instance.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExecuteCopyUserIDForClipboard(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExecuteCopyUserIDForClipboard();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Slot 2 is checked as an Int32, and the Int32 result is pushed as a Lua number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetLockDungeonID(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			System.Int32 v=self.ExcuteGetLockDungeonID(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// An Int32 in slot 2 and a string result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetLockDungeonName(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			System.String v=self.ExcuteGetLockDungeonName(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// An Int32 in slot 2, with the result pushed as text rather than a number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetLockDungeonRare(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			System.String v=self.ExcuteGetLockDungeonRare(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments and one string result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetLockDungeonShareURL(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteGetLockDungeonShareURL();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments, with the result pushed as a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetLockDungeonSpell(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteGetLockDungeonSpell();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The five ByInput getters take no arguments. Name and Rare push strings, CastNum and Total
	/// push Int32 numbers, and IsLockDungeonCastAll pushes a boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetLockDungeonNameByInput(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteGetLockDungeonNameByInput();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments and a string result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetLockDungeonRareByInput(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteGetLockDungeonRareByInput();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Pushes an Int32, so Lua gets a number it can compare directly.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetLockDungeonCastNumByInput(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Int32 v=self.ExcuteGetLockDungeonCastNumByInput();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Also an Int32 result with no arguments.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetLockDungeonTotalByInput(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Int32 v=self.ExcuteGetLockDungeonTotalByInput();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Pushes a real Lua boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetIsLockDungeonCastAllByInput(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Boolean v=self.ExcuteGetIsLockDungeonCastAllByInput();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One string from slot 2, with no result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteAddDungeonView(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.ExcuteAddDungeonView(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The ID is pushed as a string, not a number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetNowClearedDungeonID(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteGetNowClearedDungeonID();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The answer is pushed as a string. In Lua every string, even "false" or an empty one, counts
	/// as true in a condition, so scripts must compare its text.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteIsYamanoteDungeon(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteIsYamanoteDungeon();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Unlike ExcuteIsYamanoteDungeon, this pushes a Lua boolean that conditions can test directly.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteIsLostLockDungeon(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Boolean v=self.ExcuteIsLostLockDungeon();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One string in from slot 2, one string out.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetLocalizedString(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String v=self.ExcuteGetLocalizedString(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The numbered variants read one extra string per suffix number: P1 reads slots 2 and 3, and
	/// each later variant adds the next slot.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetLocalizedStringP1(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String v=self.ExcuteGetLocalizedStringP1(a1,a2);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Three strings, from slots 2 to 4, and a string result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetLocalizedStringP2(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String v=self.ExcuteGetLocalizedStringP2(a1,a2,a3);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Four strings, from slots 2 to 5, and a string result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetLocalizedStringP3(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			System.String v=self.ExcuteGetLocalizedStringP3(a1,a2,a3,a4);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The widest of the set: five strings from slots 2 to 6.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetLocalizedStringP4(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			System.String a3;
			checkType(l,4,out a3);
			System.String a4;
			checkType(l,5,out a4);
			System.String a5;
			checkType(l,6,out a5);
			System.String v=self.ExcuteGetLocalizedStringP4(a1,a2,a3,a4,a5);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// This and the title getters below, through ExcuteGetTitleEventRoomZoomSpeed, take no
	/// arguments and push their value as a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetTitleKnightBgX(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteGetTitleKnightBgX();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments and one string result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetTitleKnightBgY(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteGetTitleKnightBgY();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments, with the value pushed as a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetTitleLogoX(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteGetTitleLogoX();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments and a string result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetTitleLogoY(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteGetTitleLogoY();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The scale also arrives in Lua as a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetTitleLogoScale(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteGetTitleLogoScale();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments and one string result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetTitleBgX(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteGetTitleBgX();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments and a string result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetTitleBgY(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteGetTitleBgY();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments, with the value pushed as a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetTitleEventRoomZoomX(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteGetTitleEventRoomZoomX();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments and a string result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetTitleEventRoomZoomY(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteGetTitleEventRoomZoomY();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Pushed as a string like the other title values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetTitleEventRoomZoomScale(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteGetTitleEventRoomZoomScale();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The last of the string title getters.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetTitleEventRoomZoomSpeed(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteGetTitleEventRoomZoomSpeed();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Takes only the instance and pushes nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteBackToTitle(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcuteBackToTitle();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The result is pushed as a string, while ExcuteGetPakoSleepTime below pushes an Int32.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetPakoTime(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteGetPakoTime();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// An Int32 result, which Lua receives as a number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetPakoSleepTime(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Int32 v=self.ExcuteGetPakoSleepTime();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Neither this nor ExcuteUsePako below takes arguments or returns values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteUnlockPako(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcuteUnlockPako();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Reads only the instance.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteUsePako(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcuteUsePako();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// This wrapper has no Excute prefix and pushes a Lua boolean, as do IsPakoAvailable and
	/// IsPakoPurchased below.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int IsPakoUnlock(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Boolean v=self.IsPakoUnlock();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments and a boolean result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int IsPakoAvailable(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Boolean v=self.IsPakoAvailable();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// A boolean result, pushed as one value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int IsPakoPurchased(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.Boolean v=self.IsPakoPurchased();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The count is pushed as a string rather than a number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetMonsterCollectionNum(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteGetMonsterCollectionNum();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// A string answer for one string argument. As with ExcuteIsYamanoteDungeon, any returned
	/// string is truthy in Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteIsBeatedMonster(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String v=self.ExcuteIsBeatedMonster(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One string in slot 2 and an Int32 result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetBeatedMonsterCount(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 v=self.ExcuteGetBeatedMonsterCount(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// A string in slot 2 and an Int32 in slot 3, with nothing pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteSetBeatedMonsterCount(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			self.ExcuteSetBeatedMonsterCount(a1,a2);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Takes only the instance.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteUnlockCleanup(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcuteUnlockCleanup();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// The value comes in as a string from slot 2.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteSetCleanupTimeLeft(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			self.ExcuteSetCleanupTimeLeft(a1);
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments, with the value returned as a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetCleanupTimeLeft(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String v=self.ExcuteGetCleanupTimeLeft();
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// No arguments and no result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteResetCleanupTimeLeft(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			self.ExcuteResetCleanupTimeLeft();
			return 0;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One string in and one string out.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ConvItemId(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String v=self.ConvItemId(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One string in slot 2 and a Lua boolean result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteIsEquipment(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Boolean v=self.ExcuteIsEquipment(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// One string in from slot 2 and a string result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetItemName(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String v=self.ExcuteGetItemName(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
	/// <summary>
	/// Same shape as ExcuteGetItemName: one string in and one string pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ExcuteGetItemIconName(IntPtr l) {
		try {
			EventSequenceFunctions self=(EventSequenceFunctions)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String v=self.ExcuteGetItemIconName(a1);
			pushValue(l,v);
			return 1;
		}
		catch(Exception e) {
			LuaDLL.luaL_error(l, e.ToString());
			return 0;
		}
	}
}
