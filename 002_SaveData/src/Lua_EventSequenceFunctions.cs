/*
 * Exposes methods of an EventSequenceFunctions instance to Lua scripts as static LuaCSFunction
 * callbacks. Every callback follows the same path. It takes the receiver from stack slot 1 and
 * reads its arguments from slot 2 upward in parameter order. It then calls the instance method of
 * the same name, pushes any return value, and returns how many values it pushed. The whole path
 * sits inside one try block, so an exception from reading the stack or from the called method goes
 * to luaL_error as text instead of escaping into native code. No state is kept here; each call
 * works only on the Lua state pointer it is given.
 */
using System;
using LuaInterface;

public partial class Lua_EventSequenceFunctions : SLua.LuaObject {
	/// <summary>
	/// The attribute lets this static method be handed to native Lua as a LuaCSFunction delegate
	/// when code is compiled ahead of time, which native callbacks into managed code depend on.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ExcuteGetItemPrefabName(IntPtr l) {
		EventSequenceFunctions self;
		string arg1, result;
		// returnCount is what this method gives back to Lua: the number of results left on top of
		// the stack for the caller.
		int returnCount;
		try {
			// Slot 1 holds the receiver because Lua's colon call syntax passes the object first;
			// checkSelf turns it into a C# object, and if that object is not an
			// EventSequenceFunctions the cast throws and the catch reports it.
			self = (EventSequenceFunctions)checkSelf(l);
			// Explicit arguments start at slot 2; for obj:ExcuteGetItemPrefabName("a"), slot 1 is
			// obj and slot 2 is "a", which ends up in arg1.
			checkType(l, 2, out arg1);
			// The stack is fully read before this call, so an argument that checkType cannot read
			// stops the instance method from running at all.
			result = self.ExcuteGetItemPrefabName(arg1);
			// Pushed only after the call returns normally, so an exception inside the instance
			// method leaves no result on the stack.
			pushValue(l, result);
			// One value was pushed, so one is reported; this count has to match the number of
			// pushValue calls, because Lua takes that many values from the top of the stack as the
			// results.
			returnCount = 1;
		} catch (Exception ex) {
			// ToString includes the exception type, message and stack trace, so the whole C#
			// failure text becomes the Lua error message seen by the script.
			LuaDLL.luaL_error(l, ex.ToString());
			// No result is claimed on the error path, whatever was or was not pushed before the
			// exception.
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ExcuteAddUserItem(IntPtr l) {
		EventSequenceFunctions self;
		string arg1, arg2;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			// Arguments are read in slot order to match the instance method's parameter order;
			// swapping the two values in the Lua call swaps them in the C# call as well.
			checkType(l, 2, out arg1);
			checkType(l, 3, out arg2);
			self.ExcuteAddUserItem(arg1, arg2);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int convLogFromForLuaScript(IntPtr l) {
		EventSequenceFunctions self;
		string arg1, result;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			result = self.convLogFromForLuaScript(arg1);
			pushValue(l, result);
			returnCount = 1;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ExcuteExpandSokoForDebug(IntPtr l) {
		EventSequenceFunctions self;
		int arg1, returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			self.ExcuteExpandSokoForDebug(arg1);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ShowEnhanceResultView(IntPtr l) {
		EventSequenceFunctions self;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			self.ShowEnhanceResultView();
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ShowEnhanceScrollView(IntPtr l) {
		EventSequenceFunctions self;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			self.ShowEnhanceScrollView();
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ShowEvolutionResultView(IntPtr l) {
		EventSequenceFunctions self;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			self.ShowEvolutionResultView();
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ExcuteEnhanceEvent(IntPtr l) {
		EventSequenceFunctions self;
		string arg1;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			self.ExcuteEnhanceEvent(arg1);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ExcuteEvolutionEvent(IntPtr l) {
		EventSequenceFunctions self;
		string arg1;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			self.ExcuteEvolutionEvent(arg1);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	/// <summary>
	/// From here through CloseLoopEndCodeEffectView, every callback reads only the receiver, calls
	/// one instance method and reports zero results.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int HideEnhanceResultView(IntPtr l) {
		EventSequenceFunctions self;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			self.HideEnhanceResultView();
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int HideEvolutionResultView(IntPtr l) {
		EventSequenceFunctions self;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			self.HideEvolutionResultView();
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int CloseEnhanceResultView(IntPtr l) {
		EventSequenceFunctions self;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			self.CloseEnhanceResultView();
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int CloseEvolutionResultView(IntPtr l) {
		EventSequenceFunctions self;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			self.CloseEvolutionResultView();
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddCodeEffectView(IntPtr l) {
		EventSequenceFunctions self;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			self.AddCodeEffectView();
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int CloseCodeEffectView(IntPtr l) {
		EventSequenceFunctions self;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			self.CloseCodeEffectView();
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	/// <summary>
	/// This layer enforces no order between LoadLoopCodeEffectView, AddLoopCodeEffectView and the
	/// close calls; whatever sequence a script uses is passed straight through to the instance.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int LoadLoopCodeEffectView(IntPtr l) {
		EventSequenceFunctions self;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			self.LoadLoopCodeEffectView();
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddLoopCodeEffectView(IntPtr l) {
		EventSequenceFunctions self;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			self.AddLoopCodeEffectView();
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int CloseLoopCodeEffectView(IntPtr l) {
		EventSequenceFunctions self;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			self.CloseLoopCodeEffectView();
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddLoopEndCodeEffectView(IntPtr l) {
		EventSequenceFunctions self;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			self.AddLoopEndCodeEffectView();
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int CloseLoopEndCodeEffectView(IntPtr l) {
		EventSequenceFunctions self;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			self.CloseLoopEndCodeEffectView();
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	/// <summary>
	/// No checks happen here: both strings reach the instance method exactly as checkType produced
	/// them.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SetEquipmentAlrelinJump(IntPtr l) {
		EventSequenceFunctions self;
		string arg1, arg2;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			checkType(l, 3, out arg2);
			self.SetEquipmentAlrelinJump(arg1, arg2);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddEquipmentDemoBg(IntPtr l) {
		EventSequenceFunctions self;
		string arg1;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			self.AddEquipmentDemoBg(arg1);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	/// <summary>
	/// Three strings occupy slots 2, 3 and 4. For a call such as obj:AddEquipmentSetEffect(a, b),
	/// slot 4 is empty, and what checkType does with that slot decides whether the call goes ahead
	/// or fails.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddEquipmentSetEffect(IntPtr l) {
		EventSequenceFunctions self;
		string arg1, arg2, arg3;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			checkType(l, 3, out arg2);
			checkType(l, 4, out arg3);
			self.AddEquipmentSetEffect(arg1, arg2, arg3);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddEquipmentView(IntPtr l) {
		EventSequenceFunctions self;
		string arg1, arg2;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			checkType(l, 3, out arg2);
			self.AddEquipmentView(arg1, arg2);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	/// <summary>
	/// Despite the Set prefix, it reads no argument from Lua; only the receiver in slot 1 is used.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SetEquipmentViewTouchActive(IntPtr l) {
		EventSequenceFunctions self;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			self.SetEquipmentViewTouchActive();
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	/// <summary>
	/// The SetLockDungeon callbacks from here through SetLockDungeonRewardItem2 each read one
	/// string from slot 2 and return nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SetLockDungeonName(IntPtr l) {
		EventSequenceFunctions self;
		string arg1;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			self.SetLockDungeonName(arg1);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SetLockDungeonBg(IntPtr l) {
		EventSequenceFunctions self;
		string arg1;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			self.SetLockDungeonBg(arg1);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SetLockDungeonRewardBox1(IntPtr l) {
		EventSequenceFunctions self;
		string arg1;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			self.SetLockDungeonRewardBox1(arg1);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SetLockDungeonRewardBox2(IntPtr l) {
		EventSequenceFunctions self;
		string arg1;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			self.SetLockDungeonRewardBox2(arg1);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SetLockDungeonRewardItem1(IntPtr l) {
		EventSequenceFunctions self;
		string arg1;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			self.SetLockDungeonRewardItem1(arg1);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SetLockDungeonRewardItem2(IntPtr l) {
		EventSequenceFunctions self;
		string arg1;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			self.SetLockDungeonRewardItem2(arg1);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	/// <summary>
	/// The result is a string, not a number, so the single value Lua receives is text even if a
	/// script uses it as a count.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int GetLockDungeonListMax(IntPtr l) {
		EventSequenceFunctions self;
		string result;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			// Nothing beyond slot 1 is read before this call.
			result = self.GetLockDungeonListMax();
			pushValue(l, result);
			returnCount = 1;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	/// <summary>
	/// HideDungeonPlayer and ShowDungeonPlayer are independent calls; no flag here records which
	/// one was called last.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int HideDungeonPlayer(IntPtr l) {
		EventSequenceFunctions self;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			self.HideDungeonPlayer();
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ShowDungeonPlayer(IntPtr l) {
		EventSequenceFunctions self;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			self.ShowDungeonPlayer();
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	/// <summary>
	/// Reads two strings, while HideSpotLight below reads none; this wrapper carries nothing from
	/// one call to the other.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ShowSpotLight(IntPtr l) {
		EventSequenceFunctions self;
		string arg1, arg2;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			checkType(l, 3, out arg2);
			self.ShowSpotLight(arg1, arg2);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int HideSpotLight(IntPtr l) {
		EventSequenceFunctions self;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			self.HideSpotLight();
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ShowDungeonExitText(IntPtr l) {
		EventSequenceFunctions self;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			self.ShowDungeonExitText();
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int HideDungeonExitText(IntPtr l) {
		EventSequenceFunctions self;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			self.HideDungeonExitText();
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	/// <summary>
	/// Pushes a bool, so a script gets true or false directly and can use it in a condition.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int HasIncompleteDungeonID(IntPtr l) {
		EventSequenceFunctions self;
		bool result;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			result = self.HasIncompleteDungeonID();
			pushValue(l, result);
			returnCount = 1;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ExcuteShowAnnouncementRequest(IntPtr l) {
		EventSequenceFunctions self;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			self.ExcuteShowAnnouncementRequest();
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	/// <summary>
	/// Mixed argument types: slot 2 is read as an int and slot 3 as a string, so the Lua call has
	/// to pass them in that order or the int read fails.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ExcuteAddOnigiriForEvent(IntPtr l) {
		EventSequenceFunctions self;
		int arg1;
		string arg2;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			checkType(l, 3, out arg2);
			self.ExcuteAddOnigiriForEvent(arg1, arg2);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	/// <summary>
	/// Reads only the int in slot 2, unlike ExcuteAddOnigiriForEvent, which also reads a string
	/// from slot 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ExcuteAddOnigiriForDebug(IntPtr l) {
		EventSequenceFunctions self;
		int arg1, returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			self.ExcuteAddOnigiriForDebug(arg1);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	/// <summary>
	/// Both the argument and the result travel as strings; the instance method's return value is
	/// pushed as the single result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ExcuteCheckAdditionalLuaEvent(IntPtr l) {
		EventSequenceFunctions self;
		string arg1, result;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			result = self.ExcuteCheckAdditionalLuaEvent(arg1);
			pushValue(l, result);
			returnCount = 1;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	/// <summary>
	/// The BGM callbacks each read one string from slot 2 and return nothing; PlayBGM and
	/// PlayBGMAtOnce differ only in the instance method they call.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ExcuteEventPlayBGM(IntPtr l) {
		EventSequenceFunctions self;
		string arg1;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			self.ExcuteEventPlayBGM(arg1);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ExcuteEventStopBGM(IntPtr l) {
		EventSequenceFunctions self;
		string arg1;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			self.ExcuteEventStopBGM(arg1);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ExcuteEventPlayBGMAtOnce(IntPtr l) {
		EventSequenceFunctions self;
		string arg1;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			self.ExcuteEventPlayBGMAtOnce(arg1);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	/// <summary>
	/// The widest call in this class reads four strings from slots 2 to 5 before calling, so
	/// obj:ExcuteEventPlaySE(a, b, c, d) maps a to arg1 through d to arg4.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ExcuteEventPlaySE(IntPtr l) {
		EventSequenceFunctions self;
		string arg1, arg2, arg3, arg4;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			checkType(l, 3, out arg2);
			checkType(l, 4, out arg3);
			checkType(l, 5, out arg4);
			self.ExcuteEventPlaySE(arg1, arg2, arg3, arg4);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ExcuteEventStopSE(IntPtr l) {
		EventSequenceFunctions self;
		string arg1;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			self.ExcuteEventStopSE(arg1);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	/// <summary>
	/// Unlike ExcuteEventStopSE, it reads no argument beyond the receiver.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ExcuteEventStopAllSE(IntPtr l) {
		EventSequenceFunctions self;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			self.ExcuteEventStopAllSE();
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ExcuteEventStopAllExceptSelectedSE(IntPtr l) {
		EventSequenceFunctions self;
		string arg1;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			self.ExcuteEventStopAllExceptSelectedSE(arg1);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	/// <summary>
	/// Slot 2 is read as a float, so a Lua number such as 0.5 keeps its fraction; slot 3 is a
	/// string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ExcuteEventFadeInSE(IntPtr l) {
		EventSequenceFunctions self;
		float arg1;
		string arg2;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			checkType(l, 3, out arg2);
			self.ExcuteEventFadeInSE(arg1, arg2);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ExcuteEventFadeOutSE(IntPtr l) {
		EventSequenceFunctions self;
		float arg1;
		string arg2;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			checkType(l, 3, out arg2);
			self.ExcuteEventFadeOutSE(arg1, arg2);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	/// <summary>
	/// Reads only the float from slot 2, with no string argument as in ExcuteEventFadeOutSE.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ExcuteEventFadeOutAllSE(IntPtr l) {
		EventSequenceFunctions self;
		float arg1;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			self.ExcuteEventFadeOutAllSE(arg1);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	/// <summary>
	/// Same float-then-string order as ExcuteEventFadeInSE and ExcuteEventFadeOutSE, read from
	/// slots 2 and 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ExcuteEventFadeAllExceptSelectedSE(IntPtr l) {
		EventSequenceFunctions self;
		float arg1;
		string arg2;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			checkType(l, 3, out arg2);
			self.ExcuteEventFadeAllExceptSelectedSE(arg1, arg2);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	/// <summary>
	/// Uses the spelling Execute, unlike the Excute callbacks above, and calls the instance method
	/// with that same spelling, so renaming either side means renaming both.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ExecuteEventPushSEToCleaner(IntPtr l) {
		EventSequenceFunctions self;
		string arg1;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			checkType(l, 2, out arg1);
			self.ExecuteEventPushSEToCleaner(arg1);
			returnCount = 0;
		} catch (Exception ex) {
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}

	/// <summary>
	/// No argument is read, so any set of sounds this acts on comes from state outside this wrapper
	/// rather than from the Lua call.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ExecuteEventStopAllSEWithCleaner(IntPtr l) {
		EventSequenceFunctions self;
		int returnCount;
		try {
			self = (EventSequenceFunctions)checkSelf(l);
			self.ExecuteEventStopAllSEWithCleaner();
			returnCount = 0;
		} catch (Exception ex) {
			// The error path is written out separately in every callback, so a change to how
			// errors are reported has to be repeated in each method of this class.
			LuaDLL.luaL_error(l, ex.ToString());
			returnCount = 0;
		}
		return returnCount;
	}
}
