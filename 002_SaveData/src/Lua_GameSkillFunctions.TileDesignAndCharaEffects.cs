/*
 * Exposes instance methods of GameSkillFunctions to Lua scripts through SLua, with one static
 * wrapper per method that has the signature native Lua expects for a C function. Each wrapper
 * reads the receiver from stack slot 1 with checkSelf and converts slots 2 onward into typed
 * locals, in the order the Lua caller passed them. It then forwards those locals to the
 * GameSkillFunctions method of the same name and pushes any return value back. The int a wrapper
 * returns tells Lua how many results it left on the stack: 1 for wrappers that push a value, 0 for
 * void ones. Any exception raised while converting or calling is turned into a Lua error carrying
 * the exception text, and the wrappers keep no state of their own.
 */
using System;
using LuaInterface;
using SLua;
using UnityEngine;
public partial class Lua_GameSkillFunctions : LuaObject
{
    /// <summary>
    /// The attribute lets an ahead-of-time compiled build hand this static method to native Lua as
    /// a callback. The wrapper reads twelve arguments from slots 2 to 13, so a Lua call must supply
    /// px, py, tx, ty, pvalue, effectPath, moveTime, deltaTime, speed, delayTime, animName and
    /// elementPropID in exactly that order.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int PlayMoveToEffectAnimationByPosition(IntPtr l)
    {
        // Holds the number of values pushed for Lua; both branches assign it so the single return
        // below covers success and failure.
        int result;
        try
        {
            // Slot 1 holds the object written before the colon in a call such as obj:Method(...).
            // The cast throws if that object is some other type, and the catch below turns that
            // into a Lua error.
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            float px;
            // Slot numbers start at 2 because self occupies slot 1; for
            // obj:PlayMoveToEffectAnimationByPosition(1.5, 2, ...) this gives px = 1.5 and py = 2.
            LuaObject.checkType(l, 2, out px);
            float py;
            LuaObject.checkType(l, 3, out py);
            float tx;
            LuaObject.checkType(l, 4, out tx);
            float ty;
            LuaObject.checkType(l, 5, out ty);
            string pvalue;
            LuaObject.checkType(l, 6, out pvalue);
            string effectPath;
            LuaObject.checkType(l, 7, out effectPath);
            float moveTime;
            LuaObject.checkType(l, 8, out moveTime);
            float deltaTime;
            LuaObject.checkType(l, 9, out deltaTime);
            float speed;
            LuaObject.checkType(l, 10, out speed);
            float delayTime;
            LuaObject.checkType(l, 11, out delayTime);
            string animName;
            LuaObject.checkType(l, 12, out animName);
            int elementPropID;
            LuaObject.checkType(l, 13, out elementPropID);
            // The forwarded call returns nothing, so nothing is pushed and the wrapper reports
            // zero results.
            gameSkillFunctions.PlayMoveToEffectAnimationByPosition(px, py, tx, ty, pvalue, effectPath, moveTime, deltaTime, speed, delayTime, animName, elementPropID);
            result = 0;
        }
        catch (Exception e)
        {
            // Converts the managed exception into a Lua error rather than letting it unwind into
            // native Lua code. The script sees the full ToString text, including the managed stack
            // trace.
            LuaDLL.luaL_error(l, e.ToString());
            // Reports no results to Lua if control comes back from the error call.
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Takes no arguments beyond self and returns one string to Lua, so a script calls it as
    /// obj:GetCurrentFloorID().
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetCurrentFloorID(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string currentFloorID = gameSkillFunctions.GetCurrentFloorID();
            // Exactly one value is pushed here, which is why the count below is 1; changing the
            // number of pushes requires changing that count to match.
            LuaObject.pushValue(l, currentFloorID);
            result = 1;
        }
        catch (Exception e)
        {
            // Same error path as every wrapper in this class: the exception text becomes a Lua
            // error and zero results are reported.
            LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Reads two strings, attackElementPropComboID from slot 2 and masterDataID from slot 3, and
    /// hands a single boolean back to the script.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int IsWeakElement(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string attackElementPropComboID;
            LuaObject.checkType(l, 2, out attackElementPropComboID);
            string masterDataID;
            LuaObject.checkType(l, 3, out masterDataID);
            bool value = gameSkillFunctions.IsWeakElement(attackElementPropComboID, masterDataID);
            // The bool is pushed as a Lua boolean, so the script receives true or false as the
            // call's only result.
            LuaObject.pushValue(l, value);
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
    /// Reads masterDataID from slot 2 and returns one string, the value produced by
    /// GetTargetMasterID for that ID.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetTargetMasterID(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string masterDataID;
            LuaObject.checkType(l, 2, out masterDataID);
            string targetMasterID = gameSkillFunctions.GetTargetMasterID(masterDataID);
            LuaObject.pushValue(l, targetMasterID);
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
    /// Reads masterDataIDs from slot 2 and value from slot 3, and pushes the bool answer from
    /// ContainsMasterID. The result is named value2 only because value is already taken by the
    /// second argument.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ContainsMasterID(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string masterDataIDs;
            LuaObject.checkType(l, 2, out masterDataIDs);
            string value;
            LuaObject.checkType(l, 3, out value);
            bool value2 = gameSkillFunctions.ContainsMasterID(masterDataIDs, value);
            LuaObject.pushValue(l, value2);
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
    /// Reads two ints x and y, a third int num, and two strings str and text from slots 2 to 6. It
    /// forwards them to AddSpecialDoorView and returns no values.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int AddSpecialDoorView(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            int x;
            // The int overload of checkType is used, so these three slots are expected to hold Lua
            // numbers.
            LuaObject.checkType(l, 2, out x);
            int y;
            LuaObject.checkType(l, 3, out y);
            int num;
            LuaObject.checkType(l, 4, out num);
            string str;
            LuaObject.checkType(l, 5, out str);
            string text;
            LuaObject.checkType(l, 6, out text);
            gameSkillFunctions.AddSpecialDoorView(x, y, num, str, text);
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
    /// Reads one string from slot 2 and returns one bool from IsExistSpecialDoorView. A script can
    /// pair it with AddSpecialDoorView by passing the same str value.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int IsExistSpecialDoorView(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string str;
            LuaObject.checkType(l, 2, out str);
            bool value = gameSkillFunctions.IsExistSpecialDoorView(str);
            LuaObject.pushValue(l, value);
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
    /// Reads sourceID from slot 2 and affectedID from slot 3, forwards both to
    /// RemoveAllGoodPhaseChange, and leaves nothing on the stack.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int RemoveAllGoodPhaseChange(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string sourceID;
            LuaObject.checkType(l, 2, out sourceID);
            string affectedID;
            LuaObject.checkType(l, 3, out affectedID);
            gameSkillFunctions.RemoveAllGoodPhaseChange(sourceID, affectedID);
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
    /// Reads affectedID as a string from slot 2 and excludeOnlyOne as a bool from slot 3, then
    /// pushes the single bool returned by HasGoodPhaseChange.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int HasGoodPhaseChange(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string affectedID;
            LuaObject.checkType(l, 2, out affectedID);
            bool excludeOnlyOne;
            // The bool overload of checkType is used here, so the script passes a Lua boolean in
            // this position.
            LuaObject.checkType(l, 3, out excludeOnlyOne);
            bool value = gameSkillFunctions.HasGoodPhaseChange(affectedID, excludeOnlyOne);
            LuaObject.pushValue(l, value);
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
    /// Reads itemCharacterID followed by three bool flags (isEffectCreate, isEffectDelete, isSound)
    /// from slots 2 to 5. The call's effect is left to CreateItemEmptyTileWithOption, and no values
    /// are returned.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CreateItemEmptyTileWithOption(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string itemCharacterID;
            LuaObject.checkType(l, 2, out itemCharacterID);
            bool isEffectCreate;
            LuaObject.checkType(l, 3, out isEffectCreate);
            bool isEffectDelete;
            LuaObject.checkType(l, 4, out isEffectDelete);
            bool isSound;
            LuaObject.checkType(l, 5, out isSound);
            gameSkillFunctions.CreateItemEmptyTileWithOption(itemCharacterID, isEffectCreate, isEffectDelete, isSound);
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
    /// Reads prefabID, a float force, startPosID and targetPosID from slots 2 to 5 and forwards
    /// them unchanged. Swapping the two position IDs in the Lua call would swap them in the
    /// forwarded call as well.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CreateBulletPrefabObject(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string prefabID;
            LuaObject.checkType(l, 2, out prefabID);
            float force;
            LuaObject.checkType(l, 3, out force);
            string startPosID;
            LuaObject.checkType(l, 4, out startPosID);
            string targetPosID;
            LuaObject.checkType(l, 5, out targetPosID);
            gameSkillFunctions.CreateBulletPrefabObject(prefabID, force, startPosID, targetPosID);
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
    /// Same argument layout as RemoveAllGoodPhaseChange (sourceID in slot 2, affectedID in slot 3),
    /// but it forwards to RemoveAllPhaseChange. It returns nothing.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int RemoveAllPhaseChange(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string sourceID;
            LuaObject.checkType(l, 2, out sourceID);
            string affectedID;
            LuaObject.checkType(l, 3, out affectedID);
            gameSkillFunctions.RemoveAllPhaseChange(sourceID, affectedID);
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
    /// Reads countdownID from slot 2 and the bool isActivate from slot 3 and forwards them to
    /// SetEnableCountdownAction with no return values.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SetEnableCountdownAction(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string countdownID;
            LuaObject.checkType(l, 2, out countdownID);
            bool isActivate;
            LuaObject.checkType(l, 3, out isActivate);
            gameSkillFunctions.SetEnableCountdownAction(countdownID, isActivate);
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
    /// Reads targetID, the float validTime, effectID and soundID from slots 2 to 5.
    /// ResetInvincibleEffectInfo below takes only the targetID.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SetInvincibleEffectInfo(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string targetID;
            LuaObject.checkType(l, 2, out targetID);
            float validTime;
            LuaObject.checkType(l, 3, out validTime);
            string effectID;
            LuaObject.checkType(l, 4, out effectID);
            string soundID;
            LuaObject.checkType(l, 5, out soundID);
            gameSkillFunctions.SetInvincibleEffectInfo(targetID, validTime, effectID, soundID);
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
    /// Takes only targetID from slot 2 and forwards it to ResetInvincibleEffectInfo, so a script
    /// can use the same ID it passed to SetInvincibleEffectInfo.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ResetInvincibleEffectInfo(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string targetID;
            LuaObject.checkType(l, 2, out targetID);
            gameSkillFunctions.ResetInvincibleEffectInfo(targetID);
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
    /// Reads masterMonsterIDs as one string from slot 2 and returns one string. Any splitting or
    /// joining of multiple IDs happens inside GetFloorMonsterIDsByMonsterIDs, not here.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetFloorMonsterIDsByMonsterIDs(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string masterMonsterIDs;
            LuaObject.checkType(l, 2, out masterMonsterIDs);
            string floorMonsterIDsByMonsterIDs = gameSkillFunctions.GetFloorMonsterIDsByMonsterIDs(masterMonsterIDs);
            LuaObject.pushValue(l, floorMonsterIDsByMonsterIDs);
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
    /// Reads expressionID and then five bools from slots 2 to 7, which must come in the order
    /// forward, back, right, left, monster. For obj:GetAroundTargets(id, true, false, false, false,
    /// true) only isForward_ and isMonster_ are true. One string is pushed back.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetAroundTargets(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string expressionID;
            LuaObject.checkType(l, 2, out expressionID);
            bool isForward_;
            LuaObject.checkType(l, 3, out isForward_);
            bool isBack_;
            LuaObject.checkType(l, 4, out isBack_);
            bool isRight_;
            LuaObject.checkType(l, 5, out isRight_);
            bool isLeft_;
            LuaObject.checkType(l, 6, out isLeft_);
            bool isMonster_;
            LuaObject.checkType(l, 7, out isMonster_);
            // The five flags are passed through positionally; a script that reorders them selects
            // different directions with no error raised.
            string aroundTargets = gameSkillFunctions.GetAroundTargets(expressionID, isForward_, isBack_, isRight_, isLeft_, isMonster_);
            LuaObject.pushValue(l, aroundTargets);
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
    /// Reads origCharaID, replaceCharaID and targetArriveID from slots 2 to 4 and forwards them to
    /// SetCharaEffect. PlayCharaEffect below reads the same three slots in the same order.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SetCharaEffect(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string origCharaID;
            LuaObject.checkType(l, 2, out origCharaID);
            string replaceCharaID;
            LuaObject.checkType(l, 3, out replaceCharaID);
            string targetArriveID;
            LuaObject.checkType(l, 4, out targetArriveID);
            gameSkillFunctions.SetCharaEffect(origCharaID, replaceCharaID, targetArriveID);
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
    /// Reads the same three IDs in the same slots as SetCharaEffect but forwards them to
    /// PlayCharaEffect. No values are returned to Lua.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int PlayCharaEffect(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string origCharaID;
            LuaObject.checkType(l, 2, out origCharaID);
            string replaceCharaID;
            LuaObject.checkType(l, 3, out replaceCharaID);
            string targetArriveID;
            LuaObject.checkType(l, 4, out targetArriveID);
            gameSkillFunctions.PlayCharaEffect(origCharaID, replaceCharaID, targetArriveID);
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
    /// Reads only origCharaID and replaceCharaID from slots 2 and 3; unlike SetCharaEffect and
    /// PlayCharaEffect it takes no targetArriveID.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int RemoveCharaEffect(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string origCharaID;
            LuaObject.checkType(l, 2, out origCharaID);
            string replaceCharaID;
            LuaObject.checkType(l, 3, out replaceCharaID);
            gameSkillFunctions.RemoveCharaEffect(origCharaID, replaceCharaID);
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
    /// Reads targetID from slot 2 and pushes the single string returned by
    /// GetTargetMonsterPrefabName.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetTargetMonsterPrefabName(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string targetID;
            LuaObject.checkType(l, 2, out targetID);
            string targetMonsterPrefabName = gameSkillFunctions.GetTargetMonsterPrefabName(targetID);
            LuaObject.pushValue(l, targetMonsterPrefabName);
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
    /// Reads propID1 and propID2 from slots 2 and 3 and pushes the float distance. For
    /// obj:GetDistance("a", "b") the stack holds obj, "a", "b" on entry, and the float on top is
    /// the call's one result.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetDistance(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string propID1;
            LuaObject.checkType(l, 2, out propID1);
            string propID2;
            LuaObject.checkType(l, 3, out propID2);
            float distance = gameSkillFunctions.GetDistance(propID1, propID2);
            LuaObject.pushValue(l, distance);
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
    /// Reads gameObjectID, the bool isActive and the float delayTime from slots 2 to 4. The wrapper
    /// returns to Lua as soon as DelaySetActiveSprite returns; any waiting for delayTime is up to
    /// that method.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int DelaySetActiveSprite(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string gameObjectID;
            LuaObject.checkType(l, 2, out gameObjectID);
            bool isActive;
            LuaObject.checkType(l, 3, out isActive);
            float delayTime;
            LuaObject.checkType(l, 4, out delayTime);
            gameSkillFunctions.DelaySetActiveSprite(gameObjectID, isActive, delayTime);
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
    /// Reads gameObjectID, clipName and delayTime from slots 2 to 4, in the same layout as
    /// DelaySetActiveSprite except that a string clip name replaces the bool.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int DelayPlaySingleAnim(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string gameObjectID;
            LuaObject.checkType(l, 2, out gameObjectID);
            string clipName;
            LuaObject.checkType(l, 3, out clipName);
            float delayTime;
            LuaObject.checkType(l, 4, out delayTime);
            gameSkillFunctions.DelayPlaySingleAnim(gameObjectID, clipName, delayTime);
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
    /// Reads displayFormulaIDs and probabilityIDs as two strings from slots 2 and 3 and pushes the
    /// single string chosen by SelectRandomID.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SelectRandomID(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string displayFormulaIDs;
            LuaObject.checkType(l, 2, out displayFormulaIDs);
            string probabilityIDs;
            LuaObject.checkType(l, 3, out probabilityIDs);
            string value = gameSkillFunctions.SelectRandomID(displayFormulaIDs, probabilityIDs);
            LuaObject.pushValue(l, value);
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
    /// Reads three group IDs (base, decision, display value) from slots 2 to 4 and pushes the one
    /// string returned by SelectNearestID.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SelectNearestID(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string basePropGroupID;
            LuaObject.checkType(l, 2, out basePropGroupID);
            string decisionPropGroupID;
            LuaObject.checkType(l, 3, out decisionPropGroupID);
            string displayValueGroupID;
            LuaObject.checkType(l, 4, out displayValueGroupID);
            string value = gameSkillFunctions.SelectNearestID(basePropGroupID, decisionPropGroupID, displayValueGroupID);
            LuaObject.pushValue(l, value);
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
    /// Reads rawValue from slot 2 and correctSoundName from slot 3 and forwards them to
    /// ReplaceDamageSound. ResetDamageSound below takes only the rawValue.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ReplaceDamageSound(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string rawValue;
            LuaObject.checkType(l, 2, out rawValue);
            string correctSoundName;
            LuaObject.checkType(l, 3, out correctSoundName);
            gameSkillFunctions.ReplaceDamageSound(rawValue, correctSoundName);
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
    /// Takes only rawValue from slot 2 and forwards it to ResetDamageSound, so a script can use the
    /// same key it passed to ReplaceDamageSound.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ResetDamageSound(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string rawValue;
            LuaObject.checkType(l, 2, out rawValue);
            gameSkillFunctions.ResetDamageSound(rawValue);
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
    /// Takes no arguments beyond self and pushes one int, the value from GetCurrentFloorCount,
    /// which arrives in Lua as a number.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetCurrentFloorCount(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            int currentFloorCount = gameSkillFunctions.GetCurrentFloorCount();
            LuaObject.pushValue(l, currentFloorCount);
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
    /// Reads two strings, an int, two floats and the string animation from slots 2 to 7. The locals
    /// value to value5 are forwarded positionally, so their order in the Lua call must match
    /// PlayRotateEffect's parameter order.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int PlayRotateEffect(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string value;
            LuaObject.checkType(l, 2, out value);
            string value2;
            LuaObject.checkType(l, 3, out value2);
            int value3;
            // Slot 4 is read with the int overload, unlike slots 5 and 6, which are read as
            // floats.
            LuaObject.checkType(l, 4, out value3);
            float value4;
            LuaObject.checkType(l, 5, out value4);
            float value5;
            LuaObject.checkType(l, 6, out value5);
            string animation;
            LuaObject.checkType(l, 7, out animation);
            gameSkillFunctions.PlayRotateEffect(value, value2, value3, value4, value5, animation);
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
    /// Reads animator as a string, then speed and framingStartTime as floats, from slots 2 to 4,
    /// and forwards them to FireRotateEffect with no return values.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int FireRotateEffect(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string animator;
            LuaObject.checkType(l, 2, out animator);
            float speed;
            LuaObject.checkType(l, 3, out speed);
            float framingStartTime;
            LuaObject.checkType(l, 4, out framingStartTime);
            gameSkillFunctions.FireRotateEffect(animator, speed, framingStartTime);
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
    /// Reads targetID and then six floats from slots 2 to 8, in the order startDegree, endDegree,
    /// endDisplayTime, speed, progress, framingTime. All of them go to ReleaseRotateEffect in that
    /// order.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ReleaseRotateEffect(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string targetID;
            LuaObject.checkType(l, 2, out targetID);
            float startDegree;
            LuaObject.checkType(l, 3, out startDegree);
            float endDegree;
            LuaObject.checkType(l, 4, out endDegree);
            float endDisplayTime;
            LuaObject.checkType(l, 5, out endDisplayTime);
            float speed;
            LuaObject.checkType(l, 6, out speed);
            float progress;
            LuaObject.checkType(l, 7, out progress);
            float framingTime;
            LuaObject.checkType(l, 8, out framingTime);
            gameSkillFunctions.ReleaseRotateEffect(targetID, startDegree, endDegree, endDisplayTime, speed, progress, framingTime);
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
    /// Reads sourceID, targetID and the bool parameterChangeOnly from slots 2 to 4. Unlike the
    /// other phase-change wrappers here, it pushes back the string that CopyGoodPhaseChange
    /// returns.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CopyGoodPhaseChange(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string sourceID;
            LuaObject.checkType(l, 2, out sourceID);
            string targetID;
            LuaObject.checkType(l, 3, out targetID);
            bool parameterChangeOnly;
            LuaObject.checkType(l, 4, out parameterChangeOnly);
            string value = gameSkillFunctions.CopyGoodPhaseChange(sourceID, targetID, parameterChangeOnly);
            LuaObject.pushValue(l, value);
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
    /// Reads targetID from slot 2 and pushes the one string returned by GetDamageInfoOpponent.
    /// ResetDamageInfoOpponent below takes the same single argument.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetDamageInfoOpponent(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string targetID;
            LuaObject.checkType(l, 2, out targetID);
            string damageInfoOpponent = gameSkillFunctions.GetDamageInfoOpponent(targetID);
            LuaObject.pushValue(l, damageInfoOpponent);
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
    /// Reads targetID from slot 2 and forwards it to UpgradeTargetDropItem, with nothing pushed
    /// back.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int UpgradeTargetDropItem(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string targetID;
            LuaObject.checkType(l, 2, out targetID);
            gameSkillFunctions.UpgradeTargetDropItem(targetID);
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
    /// Reads attackerPositionID and targetPositionID, then four floats from slots 4 to 7 in the
    /// order offsetLimitMax, forwardLimitMax, backLimitMax, angleAdd. It pushes the one float
    /// computed by CalcTargetAngle.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CalcTargetAngle(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string attackerPositionID;
            LuaObject.checkType(l, 2, out attackerPositionID);
            string targetPositionID;
            LuaObject.checkType(l, 3, out targetPositionID);
            float offsetLimitMax;
            LuaObject.checkType(l, 4, out offsetLimitMax);
            float forwardLimitMax;
            LuaObject.checkType(l, 5, out forwardLimitMax);
            float backLimitMax;
            LuaObject.checkType(l, 6, out backLimitMax);
            float angleAdd;
            LuaObject.checkType(l, 7, out angleAdd);
            // The limits and angleAdd are passed through unchanged; any clamping or adding of the
            // offset happens inside CalcTargetAngle, not in this wrapper.
            float value = gameSkillFunctions.CalcTargetAngle(attackerPositionID, targetPositionID, offsetLimitMax, forwardLimitMax, backLimitMax, angleAdd);
            LuaObject.pushValue(l, value);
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
    /// Reads nine arguments from slots 2 to 10 in the order url, delay, targetID, limitLength,
    /// degreeID, animName, isHit, damageSoundName, isUpDownSwap. This is the widest wrapper after
    /// PlayMoveToEffectAnimationByPosition, and no values are returned.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CreatePrefabObjectWithRotation(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string url;
            LuaObject.checkType(l, 2, out url);
            float delay;
            LuaObject.checkType(l, 3, out delay);
            string targetID;
            LuaObject.checkType(l, 4, out targetID);
            float limitLength;
            LuaObject.checkType(l, 5, out limitLength);
            string degreeID;
            LuaObject.checkType(l, 6, out degreeID);
            string animName;
            LuaObject.checkType(l, 7, out animName);
            bool isHit;
            // Slots 8 and 10 are read as bools and slot 9 as a string between them, so a script
            // must interleave the flag, the sound name and the second flag in that order.
            LuaObject.checkType(l, 8, out isHit);
            string damageSoundName;
            LuaObject.checkType(l, 9, out damageSoundName);
            bool isUpDownSwap;
            LuaObject.checkType(l, 10, out isUpDownSwap);
            gameSkillFunctions.CreatePrefabObjectWithRotation(url, delay, targetID, limitLength, degreeID, animName, isHit, damageSoundName, isUpDownSwap);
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
    /// Reads affectedID, phaseID and the bool excludeOnlyOne from slots 2 to 4 and pushes the bool
    /// answer. It is the same as HasGoodPhaseChange with an extra phaseID in slot 3.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int HasInvalidPhaseChanges(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string affectedID;
            LuaObject.checkType(l, 2, out affectedID);
            string phaseID;
            LuaObject.checkType(l, 3, out phaseID);
            bool excludeOnlyOne;
            LuaObject.checkType(l, 4, out excludeOnlyOne);
            bool value = gameSkillFunctions.HasInvalidPhaseChanges(affectedID, phaseID, excludeOnlyOne);
            LuaObject.pushValue(l, value);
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
    /// Reads url, targetID, the float delayTime, the int flyNum and animName from slots 2 to 6, and
    /// forwards them to PlayEatAnimation with no return values.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int PlayEatAnimation(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string url;
            LuaObject.checkType(l, 2, out url);
            string targetID;
            LuaObject.checkType(l, 3, out targetID);
            float delayTime;
            LuaObject.checkType(l, 4, out delayTime);
            int flyNum;
            LuaObject.checkType(l, 5, out flyNum);
            string animName;
            LuaObject.checkType(l, 6, out animName);
            gameSkillFunctions.PlayEatAnimation(url, targetID, delayTime, flyNum, animName);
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
    /// Takes a single string animSoundName from slot 2 and forwards it to PlayEatItemIconAnimation.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int PlayEatItemIconAnimation(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string animSoundName;
            LuaObject.checkType(l, 2, out animSoundName);
            gameSkillFunctions.PlayEatItemIconAnimation(animSoundName);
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
    /// Takes one bool isBig from slot 2 and forwards it to SetBigDamageFontMode. The wrapper itself
    /// holds no mode; the setting is whatever GameSkillFunctions keeps.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SetBigDamageFontMode(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            bool isBig;
            LuaObject.checkType(l, 2, out isBig);
            gameSkillFunctions.SetBigDamageFontMode(isBig);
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
    /// Reads targetID from slot 2 and forwards it to ResetDamageInfoOpponent, the counterpart of
    /// GetDamageInfoOpponent above, with nothing returned.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ResetDamageInfoOpponent(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string targetID;
            LuaObject.checkType(l, 2, out targetID);
            gameSkillFunctions.ResetDamageInfoOpponent(targetID);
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
    /// Reads target_, text_ and voice_ as strings from slots 2 to 4 and forwards them in that order
    /// to ShowMessageDialogWithVoice. No values are pushed back.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ShowMessageDialogWithVoice(IntPtr l)
    {
        int result;
        try
        {
            GameSkillFunctions gameSkillFunctions = (GameSkillFunctions)LuaObject.checkSelf(l);
            string target_;
            LuaObject.checkType(l, 2, out target_);
            string text_;
            LuaObject.checkType(l, 3, out text_);
            string voice_;
            LuaObject.checkType(l, 4, out voice_);
            gameSkillFunctions.ShowMessageDialogWithVoice(target_, text_, voice_);
            result = 0;
        }
        catch (Exception e)
        {
            // The error path matches the other wrappers: conversion or call failures become a Lua
            // error carrying the exception text, and zero results are reported.
            LuaDLL.luaL_error(l, e.ToString());
            result = 0;
        }
        return result;
    }
}
