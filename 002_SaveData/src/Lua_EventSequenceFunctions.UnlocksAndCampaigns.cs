/*
 * Lets Lua scripts call methods of an EventSequenceFunctions instance through SLua. Each static
 * wrapper is handed to the Lua runtime as a native callback. It reads the receiver from Lua stack
 * slot 1 and its arguments from slot 2 onward, calls the instance method of the same name, and
 * pushes any return value back onto the stack. The wrappers keep no state between calls, so any
 * ordering between related calls, such as a reserve followed by a fix-then-save, is up to the
 * wrapped instance. Every wrapper returns how many values it pushed and turns any .NET exception
 * into a Lua error that carries the exception's full text.
 */
using System;
using LuaInterface;
using SLua;

public partial class Lua_EventSequenceFunctions : LuaObject
{
    /// <summary>
    /// The MonoPInvokeCallback attribute names the LuaCSFunction delegate type so that
    /// ahead-of-time compiled builds can produce a native entry point for this static method. This
    /// wrapper takes one string argument and returns to Lua the string the instance method gives
    /// back.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteBridgeGetStringByName(IntPtr l)
    {
        try
        {
            // checkSelf reads slot 1, the object a Lua colon call passes first. If that object is
            // of another type, the cast throws. If it is null, the method call below throws
            // instead. The catch turns either failure into a Lua error.
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string name;
            // Lua stack slots are numbered from 1 and read by position, so the name must be the
            // first argument after the receiver.
            checkType(l, 2, out name);
            string ret = self.ExecuteBridgeGetStringByName(name);
            pushValue(l, ret);
            // Under Lua's C-function convention, the returned count tells the runtime how many
            // values on top of the stack are results. It is 1 here because exactly one pushValue
            // ran.
            return 1;
        }
        catch (Exception e)
        {
            // e.ToString() holds the exception type, message and C# stack trace, so the Lua-side
            // error message shows where the managed call failed.
            LuaDLL.luaL_error(l, e.ToString());
            // Reports no results on the error path and gives the compiler the return value it
            // requires.
            return 0;
        }
    }

    /// <summary>
    /// Reads a name string from slot 2 and an int from slot 3, then forwards both. It pushes
    /// nothing, so it returns 0 and the Lua call yields no values.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteBridgeSetIntByName(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string name;
            checkType(l, 2, out name);
            int value;
            checkType(l, 3, out value);
            self.ExecuteBridgeSetIntByName(name, value);
            // Returning 0 tells Lua this call produced no results.
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Same shape as the int setter, but the value in slot 3 is read as a string.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteBridgeSetStringByName(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string name;
            checkType(l, 2, out name);
            string value;
            checkType(l, 3, out value);
            self.ExecuteBridgeSetStringByName(name, value);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Forwards a name and an int value, read from slots 2 and 3 in that order, and yields no
    /// values to Lua.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteBridgeInsertIntForTableByName(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string name;
            checkType(l, 2, out name);
            int value;
            checkType(l, 3, out value);
            self.ExecuteBridgeInsertIntForTableByName(name, value);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// String counterpart of the int insert above; the name comes from slot 2 and the value from
    /// slot 3, with no result.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteBridgeInsertStringForTableByName(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string name;
            checkType(l, 2, out name);
            string value;
            checkType(l, 3, out value);
            self.ExecuteBridgeInsertStringForTableByName(name, value);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// The wrapped method returns a string, so Lua receives the size as a string value, not a
    /// number. A script must apply tonumber before comparing it with a number, because Lua raises
    /// an error when comparing a string with a number.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteBridgeGetTableSizeByName(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string name;
            checkType(l, 2, out name);
            string ret = self.ExecuteBridgeGetTableSizeByName(name);
            pushValue(l, ret);
            return 1;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Forwards one string argument from slot 2 unchanged. Any parsing or validation of its
    /// contents happens inside the instance method, not here.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteUpdateUnlockDungeons(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            self.ExecuteUpdateUnlockDungeons(n1);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// One string argument in, nothing out. The wrapper only reads and passes it on.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteUpdateUnlockKingDevilDungeons(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            self.ExecuteUpdateUnlockKingDevilDungeons(n1);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Reads only the receiver; any extra arguments a script supplies are left on the stack unread
    /// and do not affect the call.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteRemoveAllKingDevilDungeons(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            self.ExecuteRemoveAllKingDevilDungeons();
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Forwards a single string from slot 2 and returns no values.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteRemoveKingDevilDungeon(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            self.ExecuteRemoveKingDevilDungeon(n1);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Same single-string forwarding pattern as the other update wrappers in this class, with no
    /// result pushed.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteUpdateUnlockEventDungeons(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            self.ExecuteUpdateUnlockEventDungeons(n1);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Reads one string from slot 2 and hands it to the instance method of the same name.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteUpdateUnlockAlrelinFunctions(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            self.ExecuteUpdateUnlockAlrelinFunctions(n1);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Single string argument, no return value. Errors raised inside the instance method reach Lua
    /// through the catch below.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteUpdateUnlockAlrelinMenus(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            self.ExecuteUpdateUnlockAlrelinMenus(n1);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Forwards one string argument and yields nothing to Lua.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteUpdateUnlockShopItems(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            self.ExecuteUpdateUnlockShopItems(n1);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Reads slot 2 as a string and passes it on. The Lua call evaluates to no values.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteUpdateDungeonSelected(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            self.ExecuteUpdateDungeonSelected(n1);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Same pattern: one string in, zero results out.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteUpdateMenuSelected(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            self.ExecuteUpdateMenuSelected(n1);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Forwards a single string from slot 2 to the instance method, which keeps the name used here.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteUpdateYamadamenuSelected(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            self.ExecuteUpdateYamadamenuSelected(n1);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// One string argument is forwarded and no value is returned to the script.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteUpdateShopItemPurchased(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            self.ExecuteUpdateShopItemPurchased(n1);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Reads one string and calls the instance method; nothing is pushed, so the count is 0.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteUpdateLockDungeon(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            self.ExecuteUpdateLockDungeon(n1);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Forwards one string from slot 2 and returns no values.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteUpdateDungeonCleared(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            self.ExecuteUpdateDungeonCleared(n1);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Pushes the bool result, so Lua sees true or false and can branch on it directly. It returns
    /// 1 for that single value.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteHasClearedDungeon(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            bool ret = self.ExecuteHasClearedDungeon(n1);
            pushValue(l, ret);
            return 1;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Single string argument forwarded unchanged, with no result.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteUpdateEquipedItems(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            self.ExecuteUpdateEquipedItems(n1);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Reads one string from slot 2 and passes it on; returns no values.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteRemoveEquipedItems(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            self.ExecuteRemoveEquipedItems(n1);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Takes no arguments beyond the receiver and returns nothing to Lua.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteRemoveAllEquipedItems(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            self.ExecuteRemoveAllEquipedItems();
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Five positional arguments follow the receiver in slots 2 through 6: a string type, then four
    /// ints.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecutePushUserItemForDebug(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string itemType;
            checkType(l, 2, out itemType);
            int itemId;
            checkType(l, 3, out itemId);
            int itemNum;
            checkType(l, 4, out itemNum);
            int freeItemNum;
            checkType(l, 5, out freeItemNum);
            int freeItemNumMax;
            checkType(l, 6, out freeItemNumMax);
            // Slot order decides which parameter gets which value. For example,
            // obj:ExecutePushUserItemForDebug("x", 5, 3, 1, 10) sets itemId 5, itemNum 3,
            // freeItemNum 1 and freeItemNumMax 10. Swapping two numbers in the script swaps them
            // here with no error.
            self.ExecutePushUserItemForDebug(itemType, itemId, itemNum, freeItemNum, freeItemNumMax);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Forwards a single string and yields no values.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteRemoveDungeon(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            self.ExecuteRemoveDungeon(n1);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// One string argument in, nothing out.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteRemoveAlrelinFunctions(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            self.ExecuteRemoveAlrelinFunctions(n1);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Reads the string in slot 2 and hands it to the instance method; any loading work happens
    /// there, and the wrapper returns 0.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecutePreloadBGM(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            self.ExecutePreloadBGM(n1);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Needs only the receiver. It pushes the string the instance returns and reports one result.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteGetBinaryVersion(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string ret = self.ExecuteGetBinaryVersion();
            pushValue(l, ret);
            return 1;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Two string arguments are read from slots 2 and 3 and passed in that order, so a script must
    /// supply them in the same order. The bool result is pushed as a single Lua value.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteCheckServerTimeByHHMM(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            string n2;
            checkType(l, 3, out n2);
            bool ret = self.ExecuteCheckServerTimeByHHMM(n1, n2);
            pushValue(l, ret);
            return 1;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// One string from slot 2 goes in; the instance's bool answer comes back as one Lua boolean.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteCheckServerTimeByDay(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            bool ret = self.ExecuteCheckServerTimeByDay(n1);
            pushValue(l, ret);
            return 1;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Takes a string in slot 2 and an int in slot 3, and returns the bool the instance computes
    /// from them.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteCheckGoshipEventLastTime(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            int n2;
            checkType(l, 3, out n2);
            bool ret = self.ExecuteCheckGoshipEventLastTime(n1, n2);
            pushValue(l, ret);
            return 1;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Forwards one string and pushes nothing.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteUpdateGoshipEventLastTime(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            self.ExecuteUpdateGoshipEventLastTime(n1);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Reads one string and returns the instance's bool result as a single Lua value.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteCheckGoshipEventWaitTime(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            bool ret = self.ExecuteCheckGoshipEventWaitTime(n1);
            pushValue(l, ret);
            return 1;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Takes a string in slot 2 and an int in slot 3 and passes both through without returning
    /// anything.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteUpdateGoshipEventWaitTime(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            int n2;
            checkType(l, 3, out n2);
            self.ExecuteUpdateGoshipEventWaitTime(n1, n2);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Three arguments: two strings in slots 2 and 3, then a bool in slot 4. The bool answer is
    /// returned as one value.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteCheckServerTimeByHHMMSS(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string n1;
            checkType(l, 2, out n1);
            string n2;
            checkType(l, 3, out n2);
            bool n3;
            checkType(l, 4, out n3);
            // Arguments keep slot order, so n1 is the first string the script passes and n3 is its
            // boolean flag.
            bool ret = self.ExecuteCheckServerTimeByHHMMSS(n1, n2, n3);
            pushValue(l, ret);
            return 1;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Forwards an id string and returns the instance's bool result to Lua.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteIsBonusItemDone(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string itemId;
            checkType(l, 2, out itemId);
            bool ret = self.ExecuteIsBonusItemDone(itemId);
            pushValue(l, ret);
            return 1;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Passes an id string on and returns no values.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteReserveBonusItem(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string itemId;
            checkType(l, 2, out itemId);
            self.ExecuteReserveBonusItem(itemId);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Reads only the receiver and calls the instance method; nothing is returned to the script.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteFixBonusItemThenSave(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            self.ExecuteFixBonusItemThenSave();
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Id string in, bool out; the single pushed value is the instance's answer.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteIsBonusDungeonDone(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string dungeonId;
            checkType(l, 2, out dungeonId);
            bool ret = self.ExecuteIsBonusDungeonDone(dungeonId);
            pushValue(l, ret);
            return 1;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Forwards one id string from slot 2, with no result.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteReserveBonusDungeon(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            string dungeonId;
            checkType(l, 2, out dungeonId);
            self.ExecuteReserveBonusDungeon(dungeonId);
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// No arguments besides the receiver and no return values. Any save work is done by the
    /// instance method.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteFixBonusDungeonThenSave(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            self.ExecuteFixBonusDungeonThenSave();
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// The instance returns an int, and pushValue places it on the stack as a Lua number. The count
    /// of 1 reports that one value.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteCheckEventStepForComebackCampaign(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            int ret = self.ExecuteCheckEventStepForComebackCampaign();
            pushValue(l, ret);
            return 1;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Calls the instance method with no arguments and returns nothing.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteUpdateComebackCampaignStepDone(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            self.ExecuteUpdateComebackCampaignStepDone();
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Reads only the receiver and pushes the instance's bool result.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteCheckWelcomeCampaign(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            bool ret = self.ExecuteCheckWelcomeCampaign();
            pushValue(l, ret);
            return 1;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// No arguments and no results; the wrapper calls the instance method and returns 0.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteFinishWelcomeCampaign(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            self.ExecuteFinishWelcomeCampaign();
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Pushes the bool the instance reports, as one Lua value.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteIsStampSheetEnable(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            bool ret = self.ExecuteIsStampSheetEnable();
            pushValue(l, ret);
            return 1;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// No arguments and no results. The wrapper does not track whether the view was already called;
    /// that is left to the instance.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteCallStampSheetView(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            self.ExecuteCallStampSheetView();
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Returns the instance's bool answer to Lua. The wrapper holds no state, so a script can call
    /// it repeatedly and each call queries the instance afresh.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteIsStampSheetViewFinished(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            bool ret = self.ExecuteIsStampSheetViewFinished();
            pushValue(l, ret);
            return 1;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// Calls the instance method with only the receiver and yields no values.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteDestroyStampSheetView(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            self.ExecuteDestroyStampSheetView();
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }

    /// <summary>
    /// No arguments and no results. Any ordering against the other stamp sheet calls is enforced,
    /// if at all, by the instance method.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ExecuteFixStampSheetThenNextDay(IntPtr l)
    {
        try
        {
            EventSequenceFunctions self = (EventSequenceFunctions)checkSelf(l);
            self.ExecuteFixStampSheetThenNextDay();
            return 0;
        }
        catch (Exception e)
        {
            LuaDLL.luaL_error(l, e.ToString());
            return 0;
        }
    }
}
