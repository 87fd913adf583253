public partial class Lua_GameSkillFunctions : SLua.LuaObject {
    /// <summary>
    /// Exposes a query to Lua scripts. Each wrapper in this class follows the same pattern, so a
    /// script calls it with colon syntax, as obj:IsLampRange(name). The receiver comes from stack
    /// slot 1 and the first real argument from slot 2. The MonoPInvokeCallback attribute lets
    /// native Lua code call this static method under ahead-of-time compilation, where only static
    /// methods marked this way can act as native callbacks.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int IsLampRange(nint l) {
        // The locals are declared before the try so that result can be given a value on both the
        // success path and the catch path.
        GameSkillFunctions somethingName;
        string name;
        bool num;
        int result;
        try {
            // checkSelf reads stack slot 1, the object the script used before the colon, and the
            // cast requires it to be a GameSkillFunctions. A call made with dot syntax, or on some
            // other object, fails here or in checkSelf, and the catch branch then reports it as a
            // Lua error.
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            // Slot 2 must hold a value that checkType can turn into a string. If it cannot,
            // checkType throws before the C# method runs, so nothing is pushed.
            SLua.LuaObject.checkType(l, 2, out name);
            // The C# query runs before anything is pushed. If it throws, the Lua stack holds no
            // result from this call, and the catch branch reports the error.
            num = somethingName.IsLampRange(name);
            SLua.LuaObject.pushValue(l, num);
            // The int returned to Lua is the number of values this function left on the stack. It
            // is 1 here because exactly one pushValue happened, and it must change if more values
            // are pushed.
            result = 1;
        } catch (System.Exception e) {
            // e.ToString() holds the exception type, message and managed stack trace. luaL_error
            // raises this text as an error in the calling script instead of handing the script a
            // value.
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// HasPlayerItem takes one argument from slot 2, and the code reads it as a bool, not as an
    /// item name or id. A script passes true or false and gets a boolean back.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int HasPlayerItem(nint l) {
        GameSkillFunctions somethingName;
        bool arg;
        bool num;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            // checkType reads slot 2 as a bool, and HasPlayerItem receives that bool unchanged.
            SLua.LuaObject.checkType(l, 2, out arg);
            num = somethingName.HasPlayerItem(arg);
            SLua.LuaObject.pushValue(l, num);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// HasPlayerGold compares against an amount. The amount is read from slot 2 as an int, and a
    /// boolean goes back to the script.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int HasPlayerGold(nint l) {
        GameSkillFunctions somethingName;
        int amount;
        bool num;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            // The amount arrives as a Lua number and is read into an int. Whether the player has
            // that much is decided entirely by GameSkillFunctions.HasPlayerGold.
            SLua.LuaObject.checkType(l, 2, out amount);
            num = somethingName.HasPlayerGold(amount);
            SLua.LuaObject.pushValue(l, num);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes one string, the item id from slot 2, and returns one boolean from
    /// GameSkillFunctions.HasDropItem.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int HasDropItem(nint l) {
        GameSkillFunctions somethingName;
        string itemID;
        bool num;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out itemID);
            num = somethingName.HasDropItem(itemID);
            SLua.LuaObject.pushValue(l, num);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Returns the counter stored under the given name as a Lua number. Together with
    /// AddSkillCounter and ResetSkillCounter, this lets scripts read the same named counter state
    /// held by the GameSkillFunctions instance.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetSkillCounter(nint l) {
        GameSkillFunctions somethingName;
        string name;
        int num, result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            // The int from GetSkillCounter is pushed unchanged. A script that has called
            // AddSkillCounter with the same name reads its effect here.
            num = somethingName.GetSkillCounter(name);
            SLua.LuaObject.pushValue(l, num);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes two arguments, a string in slot 2 and an int in slot 3, and returns a string. For
    /// example, obj:GetSkillCounterText("x", 1) leaves the stack as [obj, "x", 1] when the wrapper
    /// starts.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetSkillCounterText(nint l) {
        GameSkillFunctions somethingName;
        string name;
        int type;
        string text;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            // The second argument comes from slot 3 because slot 1 is the receiver and slot 2 is
            // the name. Passing fewer arguments from Lua makes this check fail.
            SLua.LuaObject.checkType(l, 3, out type);
            text = somethingName.GetSkillCounterText(name, type);
            SLua.LuaObject.pushValue(l, text);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Changes state and returns nothing. The wrapper pushes no value and returns 0, so a script
    /// that assigns the call's result gets nil.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int AddSkillCounter(nint l) {
        GameSkillFunctions somethingName;
        string name;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            somethingName.AddSkillCounter(name);
            // Zero results: nothing was pushed after the call, so Lua must not be told to take any
            // values from the stack.
            result = 0;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Like AddSkillCounter, this takes only a counter name and returns no values to Lua. It passes
    /// the name to GameSkillFunctions.ResetSkillCounter.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int ResetSkillCounter(nint l) {
        GameSkillFunctions somethingName;
        string name;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            somethingName.ResetSkillCounter(name);
            result = 0;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes no arguments after the receiver. Any extra values a script passes stay unread on the
    /// stack, and Lua discards them when the function returns.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int IsExistBoss(nint l) {
        GameSkillFunctions somethingName;
        bool num;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            // The boolean comes only from the instance's own state, because no script argument is
            // read.
            num = somethingName.IsExistBoss();
            SLua.LuaObject.pushValue(l, num);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Like IsExistBoss, this takes no arguments and pushes one boolean from the GameSkillFunctions
    /// instance.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int IsWarpFloor(nint l) {
        GameSkillFunctions somethingName;
        bool num;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            num = somethingName.IsWarpFloor();
            SLua.LuaObject.pushValue(l, num);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes one string, read from slot 2 into area, and returns whether IsExistEmptyTile reports
    /// true for it.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int IsExistEmptyTile(nint l) {
        GameSkillFunctions somethingName;
        string area;
        bool num;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out area);
            num = somethingName.IsExistEmptyTile(area);
            SLua.LuaObject.pushValue(l, num);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// The widest query in this class: three strings followed by three ints, read from slots 2
    /// through 7 in that order, with one int returned. The call obj:GetStatusDiff("a", "b", "c", 1,
    /// 2, 3) fills name, name2 and name3 with "a", "b" and "c", and val, val2 and val3 with 1, 2
    /// and 3.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetStatusDiff(nint l) {
        GameSkillFunctions somethingName;
        string name;
        string name2;
        string name3;
        int val;
        int val2;
        int val3;
        int num;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            // Reading goes strictly by position. Swapping a string and a number in the script
            // makes the matching checkType throw, and the call becomes a Lua error.
            SLua.LuaObject.checkType(l, 2, out name);
            SLua.LuaObject.checkType(l, 3, out name2);
            SLua.LuaObject.checkType(l, 4, out name3);
            SLua.LuaObject.checkType(l, 5, out val);
            SLua.LuaObject.checkType(l, 6, out val2);
            SLua.LuaObject.checkType(l, 7, out val3);
            // The six values are forwarded in the same order they were read, so stack position and
            // parameter position stay matched.
            num = somethingName.GetStatusDiff(name, name2, name3, val, val2, val3);
            SLua.LuaObject.pushValue(l, num);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Returns one int from GetIndexRow for the name in slot 2. GetIndexColumn below has the same
    /// shape.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetIndexRow(nint l) {
        GameSkillFunctions somethingName;
        string name;
        int num, result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            num = somethingName.GetIndexRow(name);
            SLua.LuaObject.pushValue(l, num);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Companion to GetIndexRow. It reads the same single string argument and pushes the int from
    /// GetIndexColumn.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetIndexColumn(nint l) {
        GameSkillFunctions somethingName;
        string name;
        int num, result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            num = somethingName.GetIndexColumn(name);
            SLua.LuaObject.pushValue(l, num);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Looks up a string by the name in slot 2 and pushes the string back. The GetBattleInfo
    /// wrappers that follow all share this one-string-in, one-string-out shape.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetBattleInfoSkillID(nint l) {
        GameSkillFunctions somethingName;
        string name, name2;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            // The returned string is pushed as it comes back, and pushValue decides how a null
            // string appears in Lua.
            name2 = somethingName.GetBattleInfoSkillID(name);
            SLua.LuaObject.pushValue(l, name2);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Same shape as GetBattleInfoSkillID. It reads one string and pushes the string returned by
    /// GetBattleInfoItemID.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetBattleInfoItemID(nint l) {
        GameSkillFunctions somethingName;
        string name, name2;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            name2 = somethingName.GetBattleInfoItemID(name);
            SLua.LuaObject.pushValue(l, name2);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Reads one string and pushes the string returned by GetBattleInfoSkillType.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetBattleInfoSkillType(nint l) {
        GameSkillFunctions somethingName;
        string name, name2;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            name2 = somethingName.GetBattleInfoSkillType(name);
            SLua.LuaObject.pushValue(l, name2);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Reads one string and pushes the string returned by GetBattleInfoSkillAttribute.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetBattleInfoSkillAttribute(nint l) {
        GameSkillFunctions somethingName;
        string name, name2;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            name2 = somethingName.GetBattleInfoSkillAttribute(name);
            SLua.LuaObject.pushValue(l, name2);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Reads one string and pushes the string returned by GetBattleInfoSkillElement.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetBattleInfoSkillElement(nint l) {
        GameSkillFunctions somethingName;
        string name, name2;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            name2 = somethingName.GetBattleInfoSkillElement(name);
            SLua.LuaObject.pushValue(l, name2);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Reads one string and pushes the string returned by GetBattleInfoActionType.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetBattleInfoActionType(nint l) {
        GameSkillFunctions somethingName;
        string name, name2;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            name2 = somethingName.GetBattleInfoActionType(name);
            SLua.LuaObject.pushValue(l, name2);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes two strings and a bool, from slots 2, 3 and 4, and returns a bool. Unlike the other
    /// wrappers, its result local is declared inside the try, where it is used.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int IsContainBattleInfoTarget(nint l) {
        GameSkillFunctions somethingName;
        string name;
        string name2;
        bool val;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            SLua.LuaObject.checkType(l, 3, out name2);
            // The third argument must be a boolean in slot 4, after the two strings.
            SLua.LuaObject.checkType(l, 4, out val);
            bool val2 = somethingName.IsContainBattleInfoTarget(name, name2, val);
            SLua.LuaObject.pushValue(l, val2);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes two strings, from slots 2 and 3, and returns a bool from
    /// IsContainBattleInfoTargetWithFloorMonsterID. It has no third argument, unlike
    /// IsContainBattleInfoTarget above.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int IsContainBattleInfoTargetWithFloorMonsterID(nint l) {
        GameSkillFunctions somethingName;
        string name;
        string name2;
        bool num;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            SLua.LuaObject.checkType(l, 3, out name2);
            num = somethingName.IsContainBattleInfoTargetWithFloorMonsterID(name, name2);
            SLua.LuaObject.pushValue(l, num);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes two strings and returns an int from GetBattleInfoSkillHistory.
    /// ClearBattleInfoSkillHistory below takes only the first of these two names.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetBattleInfoSkillHistory(nint l) {
        GameSkillFunctions somethingName;
        string name;
        string name2;
        int num, result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            SLua.LuaObject.checkType(l, 3, out name2);
            // Both names are passed in slot order, slot 2 first and then slot 3, and the int
            // result is pushed as one value.
            num = somethingName.GetBattleInfoSkillHistory(name, name2);
            SLua.LuaObject.pushValue(l, num);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes one string, calls ClearBattleInfoSkillHistory and returns no values. Scripts can use
    /// it before reading GetBattleInfoSkillHistory again for the same name.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int ClearBattleInfoSkillHistory(nint l) {
        GameSkillFunctions somethingName;
        string name;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            somethingName.ClearBattleInfoSkillHistory(name);
            result = 0;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes one string and returns a bool from HasItem. This differs from HasPlayerItem above,
    /// whose argument is a bool.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int HasItem(nint l) {
        GameSkillFunctions somethingName;
        string name;
        bool num;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            num = somethingName.HasItem(name);
            SLua.LuaObject.pushValue(l, num);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes no arguments after the receiver and returns the bool from HasMagicItem.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int HasMagicItem(nint l) {
        GameSkillFunctions somethingName;
        bool num;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            num = somethingName.HasMagicItem();
            SLua.LuaObject.pushValue(l, num);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes one string and returns a bool from IsContainMetamorphosisEscapeMonsterList.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int IsContainMetamorphosisEscapeMonsterList(nint l) {
        GameSkillFunctions somethingName;
        string name;
        bool num;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            num = somethingName.IsContainMetamorphosisEscapeMonsterList(name);
            SLua.LuaObject.pushValue(l, num);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes one string and pushes the string returned by GetTargetFloorMonsterID.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetTargetFloorMonsterID(nint l) {
        GameSkillFunctions somethingName;
        string name, name2;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            name2 = somethingName.GetTargetFloorMonsterID(name);
            SLua.LuaObject.pushValue(l, name2);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes two strings, from slots 2 and 3, and returns the int from GetTargetStatus.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetTargetStatus(nint l) {
        GameSkillFunctions somethingName;
        string name;
        string name2;
        int num, result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            SLua.LuaObject.checkType(l, 3, out name2);
            num = somethingName.GetTargetStatus(name, name2);
            SLua.LuaObject.pushValue(l, num);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Passes one string to SetForceExecuteActiveSkillName and returns no values. Scripts get no
    /// confirmation on the stack, so any failure shows up only as the Lua error from the catch
    /// branch.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int SetForceExecuteActiveSkillName(nint l) {
        GameSkillFunctions somethingName;
        string name;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            somethingName.SetForceExecuteActiveSkillName(name);
            result = 0;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Despite the Has prefix, the result is an int, not a bool, and it is pushed as a Lua number.
    /// In Lua a 0 counts as true in a condition, so scripts must compare the value.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int HasPhaseChangeCount(nint l) {
        GameSkillFunctions somethingName;
        string name;
        int num, result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            // num is an int here, and it takes whatever count HasPhaseChangeCount returns.
            num = somethingName.HasPhaseChangeCount(name);
            SLua.LuaObject.pushValue(l, num);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Despite the Has prefix, this returns a string, pushed from HasPhaseChangeMonsterID for the
    /// name in slot 2.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int HasPhaseChangeMonsterID(nint l) {
        GameSkillFunctions somethingName;
        string name, name2;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            name2 = somethingName.HasPhaseChangeMonsterID(name);
            SLua.LuaObject.pushValue(l, name2);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes one string and pushes the string returned by GetMonsterName.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetMonsterName(nint l) {
        GameSkillFunctions somethingName;
        string name, name2;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            name2 = somethingName.GetMonsterName(name);
            SLua.LuaObject.pushValue(l, name2);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes one string and pushes the string returned by GetTargetName.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetTargetName(nint l) {
        GameSkillFunctions somethingName;
        string name, name2;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            name2 = somethingName.GetTargetName(name);
            SLua.LuaObject.pushValue(l, name2);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Reads one string and returns an int. The other GetDamageInfo wrappers below return strings
    /// instead.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetDamageInfoValue(nint l) {
        GameSkillFunctions somethingName;
        string name;
        int num, result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            num = somethingName.GetDamageInfoValue(name);
            SLua.LuaObject.pushValue(l, num);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Reads one string and pushes the string returned by GetDamageInfoAttribute.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetDamageInfoAttribute(nint l) {
        GameSkillFunctions somethingName;
        string name, name2;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            name2 = somethingName.GetDamageInfoAttribute(name);
            SLua.LuaObject.pushValue(l, name2);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Reads one string and pushes the string returned by GetDamageInfoElement.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetDamageInfoElement(nint l) {
        GameSkillFunctions somethingName;
        string name, name2;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            name2 = somethingName.GetDamageInfoElement(name);
            SLua.LuaObject.pushValue(l, name2);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Reads one string and pushes the string returned by GetDamageInfoDirection.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetDamageInfoDirection(nint l) {
        GameSkillFunctions somethingName;
        string name, name2;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            name2 = somethingName.GetDamageInfoDirection(name);
            SLua.LuaObject.pushValue(l, name2);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Returns a string, not a number, for the name in slot 2, taken from GetDamageInfoRange.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetDamageInfoRange(nint l) {
        GameSkillFunctions somethingName;
        string name, name2;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            name2 = somethingName.GetDamageInfoRange(name);
            SLua.LuaObject.pushValue(l, name2);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes one string and pushes the string returned by GetIdleAnimationName.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetIdleAnimationName(nint l) {
        GameSkillFunctions somethingName;
        string name, name2;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            name2 = somethingName.GetIdleAnimationName(name);
            SLua.LuaObject.pushValue(l, name2);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes no arguments after the receiver and pushes the bool from IsOpenPitfall.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int IsOpenPitfall(nint l) {
        GameSkillFunctions somethingName;
        bool num;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            num = somethingName.IsOpenPitfall();
            SLua.LuaObject.pushValue(l, num);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Returns a string, not a number, for the name in slot 2, taken from GetDropInfoValue.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetDropInfoValue(nint l) {
        GameSkillFunctions somethingName;
        string name, name2;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            name2 = somethingName.GetDropInfoValue(name);
            SLua.LuaObject.pushValue(l, name2);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes one string and pushes the string returned by GetSubType.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetSubType(nint l) {
        GameSkillFunctions somethingName;
        string name, name2;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            name2 = somethingName.GetSubType(name);
            SLua.LuaObject.pushValue(l, name2);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes one string and pushes the bool from IsMimicry.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int IsMimicry(nint l) {
        GameSkillFunctions somethingName;
        string name;
        bool num;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            num = somethingName.IsMimicry(name);
            SLua.LuaObject.pushValue(l, num);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes one string and pushes the string returned by FindMonsterID.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int FindMonsterID(nint l) {
        GameSkillFunctions somethingName;
        string name, name2;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            name2 = somethingName.FindMonsterID(name);
            SLua.LuaObject.pushValue(l, name2);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes one string and pushes the string returned by GetFloorMonsterID.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int GetFloorMonsterID(nint l) {
        GameSkillFunctions somethingName;
        string name, name2;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            name2 = somethingName.GetFloorMonsterID(name);
            SLua.LuaObject.pushValue(l, name2);
            result = 1;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes five arguments, four strings in slots 2 to 5 and a bool in slot 6, and returns no
    /// values. For example, obj:PlaySingleAnim("a", "b", "c", "d", false) fills valName, name,
    /// name2, name3 and fizzRev in that order.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int PlaySingleAnim(nint l) {
        GameSkillFunctions somethingName;
        string valName;
        string name;
        string name2;
        string name3;
        bool fizzRev;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out valName);
            SLua.LuaObject.checkType(l, 3, out name);
            SLua.LuaObject.checkType(l, 4, out name2);
            SLua.LuaObject.checkType(l, 5, out name3);
            // The last argument must be a Lua boolean in slot 6. Leaving it out makes this check
            // throw, so PlaySingleAnim is never reached.
            SLua.LuaObject.checkType(l, 6, out fizzRev);
            somethingName.PlaySingleAnim(valName, name, name2, name3, fizzRev);
            result = 0;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes a string and a number, from slots 2 and 3. The number is read into a float and passed
    /// to SetTargetAnimationSpeed, and no values are returned.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int SetTargetAnimationSpeed(nint l) {
        GameSkillFunctions somethingName;
        string name;
        float num3;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            // The Lua number in slot 3 is read as a float, and that float is the value
            // SetTargetAnimationSpeed receives.
            SLua.LuaObject.checkType(l, 3, out num3);
            somethingName.SetTargetAnimationSpeed(name, num3);
            result = 0;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes only the name and returns no values. ResetTargetAnimationSpeed is the counterpart of
    /// SetTargetAnimationSpeed for the same name.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int ResetTargetAnimationSpeed(nint l) {
        GameSkillFunctions somethingName;
        string name;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            somethingName.ResetTargetAnimationSpeed(name);
            result = 0;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Passes one string to PlayDefaultAnim and returns no values. As in every wrapper here, any
    /// exception is raised to the script as a Lua error that carries the exception text.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    public static int PlayDefaultAnim(nint l) {
        GameSkillFunctions somethingName;
        string name;
        int result;
        try {
            somethingName = (GameSkillFunctions)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.checkType(l, 2, out name);
            somethingName.PlayDefaultAnim(name);
            result = 0;
        } catch (System.Exception e) {
            LuaInterface.LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
}
