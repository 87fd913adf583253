/*
 * Exposes GameSkillFunctions operations to Lua scripts through SLua. Each static function takes
 * the Lua state pointer and gets the target GameSkillFunctions object from stack slot 1 with
 * checkSelf. It reads the remaining arguments by fixed stack position with checkType and passes
 * them to the instance method of the same name. Functions whose instance method returns a bool
 * push that value and report one result; the rest push nothing and report zero. Any exception
 * thrown while reading arguments or making the call is caught and raised as a Lua error carrying
 * the exception's text.
 */
using System;
using LuaInterface;
using SLua;

public partial class Lua_GameSkillFunctions : LuaObject
{
	/// <summary>
	/// The attribute marks the static method as a native-callable LuaCSFunction, so Lua can invoke
	/// it through a function pointer. Six arguments come from slots 2 through 7: an int, four
	/// strings, then an int. For obj:AddPhaseChangeWithRateAndTurn(a, b, c, d, e, f), a lands in
	/// slot 2 and f in slot 7.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddPhaseChangeWithRateAndTurn(IntPtr l)
	{
		int result;
		try
		{
			// Slot 1 holds the receiver that Lua's colon-call syntax places first, which is why
			// every argument read starts at index 2. The cast assumes that object is a
			// GameSkillFunctions.
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			int r;
			// checkType reads by absolute stack index, so this index must stay in step with the
			// parameter order of the instance method.
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			string r3;
			LuaObject.checkType(l, 4, out r3);
			string r4;
			LuaObject.checkType(l, 5, out r4);
			string r5;
			LuaObject.checkType(l, 6, out r5);
			int r6;
			LuaObject.checkType(l, 7, out r6);
			gameSkillFunctions.AddPhaseChangeWithRateAndTurn(r, r2, r3, r4, r5, r6);
			// The return value of a LuaCSFunction is the number of values pushed; zero means the
			// Lua call yields nothing.
			result = 0;
		}
		catch (Exception e)
		{
			// Exception.ToString includes the exception type, message and stack trace, so the Lua
			// error message carries the full C# failure description.
			LuaDLL.luaL_error(l, e.ToString());
			// Setting result here keeps it definitely assigned on the failure path, and reports
			// zero pushed values.
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Same layout as the turn variant plus two trailing ints. Slots 2 to 9 hold an int, four
	/// strings, then three ints, passed through unchanged.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddPhaseChangeWithRateAndValue(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			int r;
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			string r3;
			LuaObject.checkType(l, 4, out r3);
			string r4;
			LuaObject.checkType(l, 5, out r4);
			string r5;
			LuaObject.checkType(l, 6, out r5);
			int r6;
			LuaObject.checkType(l, 7, out r6);
			int r7;
			LuaObject.checkType(l, 8, out r7);
			int r8;
			LuaObject.checkType(l, 9, out r8);
			// Arguments are forwarded in slot order, so r maps to the first parameter and r8 to
			// the last.
			gameSkillFunctions.AddPhaseChangeWithRateAndValue(r, r2, r3, r4, r5, r6, r7, r8);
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
	/// Eleven arguments from slots 2 to 12. Slot 11 is the only bool and sits between ints, so a
	/// Lua caller that omits an earlier argument shifts every later value into the wrong parameter.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddCustomPhaseChangeWithRate(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			int r;
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			string r3;
			LuaObject.checkType(l, 4, out r3);
			string r4;
			LuaObject.checkType(l, 5, out r4);
			string r5;
			LuaObject.checkType(l, 6, out r5);
			int r6;
			LuaObject.checkType(l, 7, out r6);
			int r7;
			LuaObject.checkType(l, 8, out r7);
			int r8;
			LuaObject.checkType(l, 9, out r8);
			int r9;
			LuaObject.checkType(l, 10, out r9);
			bool r10;
			LuaObject.checkType(l, 11, out r10);
			int r11;
			LuaObject.checkType(l, 12, out r11);
			// Nothing from the instance call is returned to Lua, even if the method produces a
			// value.
			gameSkillFunctions.AddCustomPhaseChangeWithRate(r, r2, r3, r4, r5, r6, r7, r8, r9, r10, r11);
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
	/// Four string arguments in slots 2 to 5 are forwarded directly; this binding reads no numeric
	/// values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddPermanencePhaseChange(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			string r3;
			LuaObject.checkType(l, 4, out r3);
			string r4;
			LuaObject.checkType(l, 5, out r4);
			gameSkillFunctions.AddPermanencePhaseChange(r, r2, r3, r4);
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
	/// Takes the same four strings as AddPermanencePhaseChange in slots 2 to 5, followed by three
	/// ints in slots 6 to 8.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddCustomPermanencePhaseChange(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			string r3;
			LuaObject.checkType(l, 4, out r3);
			string r4;
			LuaObject.checkType(l, 5, out r4);
			int r5;
			LuaObject.checkType(l, 6, out r5);
			int r6;
			LuaObject.checkType(l, 7, out r6);
			int r7;
			LuaObject.checkType(l, 8, out r7);
			gameSkillFunctions.AddCustomPermanencePhaseChange(r, r2, r3, r4, r5, r6, r7);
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
	/// The widest binding in this group reads thirteen arguments from slots 2 to 14. The order is
	/// two strings, eight ints, a string, a bool and an int. Adding or removing a parameter on the
	/// instance method means renumbering every later checkType index.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddParam(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			int r3;
			LuaObject.checkType(l, 4, out r3);
			int r4;
			LuaObject.checkType(l, 5, out r4);
			int r5;
			LuaObject.checkType(l, 6, out r5);
			int r6;
			LuaObject.checkType(l, 7, out r6);
			int r7;
			LuaObject.checkType(l, 8, out r7);
			int r8;
			LuaObject.checkType(l, 9, out r8);
			int r9;
			LuaObject.checkType(l, 10, out r9);
			int r10;
			LuaObject.checkType(l, 11, out r10);
			string r11;
			LuaObject.checkType(l, 12, out r11);
			bool r12;
			LuaObject.checkType(l, 13, out r12);
			int r13;
			LuaObject.checkType(l, 14, out r13);
			// Argument r12 is the bool read from slot 13; the int read from slot 14 is forwarded
			// last.
			gameSkillFunctions.AddParam(r, r2, r3, r4, r5, r6, r7, r8, r9, r10, r11, r12, r13);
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
	/// Reads six arguments in slots 2 to 7: two strings, two ints, a string, then a bool.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddLuckParam(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			int r3;
			LuaObject.checkType(l, 4, out r3);
			int r4;
			LuaObject.checkType(l, 5, out r4);
			string r5;
			LuaObject.checkType(l, 6, out r5);
			bool r6;
			LuaObject.checkType(l, 7, out r6);
			gameSkillFunctions.AddLuckParam(r, r2, r3, r4, r5, r6);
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
	/// Uses the same slot layout as AddLuckParam: two strings, two ints, a string and a bool.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddGuardParam(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			int r3;
			LuaObject.checkType(l, 4, out r3);
			int r4;
			LuaObject.checkType(l, 5, out r4);
			string r5;
			LuaObject.checkType(l, 6, out r5);
			bool r6;
			LuaObject.checkType(l, 7, out r6);
			gameSkillFunctions.AddGuardParam(r, r2, r3, r4, r5, r6);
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
	/// Unlike the luck and guard bindings, the bool comes before the final string here. Slot 6 is
	/// the bool and slot 7 is the string, so copying a Lua call from AddGuardParam and only
	/// changing its name would put values in the wrong slots.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddMagicParam(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			int r3;
			LuaObject.checkType(l, 4, out r3);
			int r4;
			LuaObject.checkType(l, 5, out r4);
			bool r5;
			LuaObject.checkType(l, 6, out r5);
			string r6;
			LuaObject.checkType(l, 7, out r6);
			gameSkillFunctions.AddMagicParam(r, r2, r3, r4, r5, r6);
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
	/// Reads three strings, a bool in slot 5, then two more strings in slots 6 and 7.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int RemovePhaseChange(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			string r3;
			LuaObject.checkType(l, 4, out r3);
			bool r4;
			LuaObject.checkType(l, 5, out r4);
			string r5;
			LuaObject.checkType(l, 6, out r5);
			string r6;
			LuaObject.checkType(l, 7, out r6);
			gameSkillFunctions.RemovePhaseChange(r, r2, r3, r4, r5, r6);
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
	/// Reads two string arguments from slots 2 and 3 and returns nothing to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int RemoveAllBadPhaseChange(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			gameSkillFunctions.RemoveAllBadPhaseChange(r, r2);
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
	/// This query reads a string, a string, a bool and a string from slots 2 to 5, then hands the
	/// boolean answer back to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int HasPhaseChange(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			bool r3;
			LuaObject.checkType(l, 4, out r3);
			string r4;
			LuaObject.checkType(l, 5, out r4);
			bool b = gameSkillFunctions.HasPhaseChange(r, r2, r3, r4);
			// pushValue puts the answer on top of the stack. The count of 1 that follows tells Lua
			// to take exactly that one value as the call's return.
			LuaObject.pushValue(l, b);
			result = 1;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			// On this path nothing has been pushed, so zero results are reported.
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Takes a single string in slot 2; the boolean answer is pushed and counted as one return
	/// value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int HasBadPhaseChange(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			bool b = gameSkillFunctions.HasBadPhaseChange(r);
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
	/// Same one-string query shape as HasBadPhaseChange, returning one bool.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int HasPhaseChangeFloorMonsters(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			bool b = gameSkillFunctions.HasPhaseChangeFloorMonsters(r);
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
	/// Reads two strings and a float. The Lua number in slot 4 is read into a float before being
	/// forwarded.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddOilWithAnimation(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			float r3;
			LuaObject.checkType(l, 4, out r3);
			gameSkillFunctions.AddOilWithAnimation(r, r2, r3);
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
	/// Takes two strings from slots 2 and 3 and pushes nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddAttachInvalidPhaseChanges(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			gameSkillFunctions.AddAttachInvalidPhaseChanges(r, r2);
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
	/// Reads the same two-string layout as AddAttachInvalidPhaseChanges but returns one bool to
	/// Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int HasAttachInvalidPhaseChanges(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			bool b = gameSkillFunctions.HasAttachInvalidPhaseChanges(r, r2);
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
	/// AddWeakElements, AddHalfElements and AddInvalidElements share one layout: two strings in
	/// slots 2 and 3 and no return value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddWeakElements(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			gameSkillFunctions.AddWeakElements(r, r2);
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
	/// Same two-string layout as AddWeakElements.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddHalfElements(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			gameSkillFunctions.AddHalfElements(r, r2);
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
	/// Same two-string layout as AddWeakElements.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddInvalidElements(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			gameSkillFunctions.AddInvalidElements(r, r2);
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
	/// Forwards two strings from slots 2 and 3; no value is returned.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddNormalAttackTag(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			gameSkillFunctions.AddNormalAttackTag(r, r2);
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
	/// Same two-string layout as AddNormalAttackTag.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddNormalAttackElements(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			gameSkillFunctions.AddNormalAttackElements(r, r2);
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
	/// Reads only slot 2. Any extra Lua arguments are never read, because no later positions are
	/// checked.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int PlaySingleSE(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			gameSkillFunctions.PlaySingleSE(r);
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
	/// Reads nothing past the receiver in slot 1, so any arguments a script passes are ignored.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int PauseLoopSE(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			gameSkillFunctions.PauseLoopSE();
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
	/// Uses the same receiver-only layout as PauseLoopSE, and likewise returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ResumeLoopSE(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			gameSkillFunctions.ResumeLoopSE();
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
	/// Forwards two strings from slots 2 and 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int PlayVoice(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			gameSkillFunctions.PlayVoice(r, r2);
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
	/// Reads only the receiver and passes no arguments.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int PlayCurrentFloorBGM(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			gameSkillFunctions.PlayCurrentFloorBGM();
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
	/// Reads two ints, a string and a bool from slots 2 to 5.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int RemoveWall(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			int r;
			LuaObject.checkType(l, 2, out r);
			int r2;
			LuaObject.checkType(l, 3, out r2);
			string r3;
			LuaObject.checkType(l, 4, out r3);
			bool r4;
			LuaObject.checkType(l, 5, out r4);
			gameSkillFunctions.RemoveWall(r, r2, r3, r4);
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
	/// Reads a single bool from slot 2.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int RemoveWallAll(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			bool r;
			LuaObject.checkType(l, 2, out r);
			gameSkillFunctions.RemoveWallAll(r);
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
	/// Reads three strings in slots 2 to 4, then two floats in slots 5 and 6.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int CreateEscapeDoor(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			string r3;
			LuaObject.checkType(l, 4, out r3);
			float r4;
			LuaObject.checkType(l, 5, out r4);
			float r5;
			LuaObject.checkType(l, 6, out r5);
			gameSkillFunctions.CreateEscapeDoor(r, r2, r3, r4, r5);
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
	/// Reads a single float from slot 2.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int PullFloorObjects(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			float r;
			LuaObject.checkType(l, 2, out r);
			gameSkillFunctions.PullFloorObjects(r);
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
	/// Reads a string in slot 2 followed by two floats in slots 3 and 4.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int EscapeMonster(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			float r2;
			LuaObject.checkType(l, 3, out r2);
			float r3;
			LuaObject.checkType(l, 4, out r3);
			gameSkillFunctions.EscapeMonster(r, r2, r3);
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
	/// Forwards two strings from slots 2 and 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int MoveToTarget(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			gameSkillFunctions.MoveToTarget(r, r2);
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
	/// Reads an int in slot 2, then two floats in slots 3 and 4.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int RemoveAllTrap(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			int r;
			LuaObject.checkType(l, 2, out r);
			float r2;
			LuaObject.checkType(l, 3, out r2);
			float r3;
			LuaObject.checkType(l, 4, out r3);
			gameSkillFunctions.RemoveAllTrap(r, r2, r3);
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
	/// Reads three strings, then a float in slot 5 and a bool in slot 6.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int MoveToEmptyTile(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			string r3;
			LuaObject.checkType(l, 4, out r3);
			float r4;
			LuaObject.checkType(l, 5, out r4);
			bool r5;
			LuaObject.checkType(l, 6, out r5);
			gameSkillFunctions.MoveToEmptyTile(r, r2, r3, r4, r5);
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
	/// Reads a string, a float and a bool from slots 2 to 4. This matches the tail of
	/// MoveToEmptyTile's layout, minus its two leading strings.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int MoveToAroundEmptyTile(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			float r2;
			LuaObject.checkType(l, 3, out r2);
			bool r3;
			LuaObject.checkType(l, 4, out r3);
			gameSkillFunctions.MoveToAroundEmptyTile(r, r2, r3);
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
	/// Forwards two ints from slots 2 and 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int RemoveWaterBox(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			int r;
			LuaObject.checkType(l, 2, out r);
			int r2;
			LuaObject.checkType(l, 3, out r2);
			gameSkillFunctions.RemoveWaterBox(r, r2);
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
	/// Reads only the receiver; no arguments and no return values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int CheckInvisibleMonsterState(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			gameSkillFunctions.CheckInvisibleMonsterState();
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
	/// WarpFloorRequest, ForceFloorClearRequest and PitfallFloorRequest read only the receiver and
	/// return nothing to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int WarpFloorRequest(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			gameSkillFunctions.WarpFloorRequest();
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
	/// Receiver-only, like WarpFloorRequest.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ForceFloorClearRequest(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			gameSkillFunctions.ForceFloorClearRequest();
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
	/// Receiver-only, like WarpFloorRequest.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int PitfallFloorRequest(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			gameSkillFunctions.PitfallFloorRequest();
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
	/// Reads a string, then two bools in slots 3 and 4. The bools are adjacent, so swapping them in
	/// a Lua call passes every type read and still reaches the method.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int UpdateFloorBottomBG(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			bool r2;
			LuaObject.checkType(l, 3, out r2);
			bool r3;
			LuaObject.checkType(l, 4, out r3);
			gameSkillFunctions.UpdateFloorBottomBG(r, r2, r3);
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
	/// Reads eight arguments: two strings, two ints, a float in slot 6, then three bools in slots 7
	/// to 9. Same-typed neighbours can be swapped by a caller without any read failing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ReloadFloor(IntPtr l)
	{
		int result;
		try
		{
			GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
			string r;
			LuaObject.checkType(l, 2, out r);
			string r2;
			LuaObject.checkType(l, 3, out r2);
			int r3;
			LuaObject.checkType(l, 4, out r3);
			int r4;
			LuaObject.checkType(l, 5, out r4);
			float r5;
			LuaObject.checkType(l, 6, out r5);
			bool r6;
			LuaObject.checkType(l, 7, out r6);
			bool r7;
			LuaObject.checkType(l, 8, out r7);
			bool r8;
			LuaObject.checkType(l, 9, out r8);
			// Parameters are forwarded in slot order, from r (slot 2) through r8 (slot 9).
			gameSkillFunctions.ReloadFloor(r, r2, r3, r4, r5, r6, r7, r8);
			result = 0;
		}
		catch (Exception e)
		{
			LuaDLL.luaL_error(l, e.ToString());
			result = 0;
		}
		return result;
	}
}
