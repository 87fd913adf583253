/*
 * Groups eleven Lua function references used as script hooks; none is assigned anywhere in this
 * class, so every one stays null until outside code sets it, and callers must check a slot before
 * invoking it.
 */
using SLua;

public class AIFunctionsData
{
    /// <summary>
    /// The explicit null assignments match the default value C# already gives reference fields, so
    /// removing them would not change behaviour.
    /// </summary>
    public AIFunctionsData()
    {
        onLoadFunction = null;
        onStartFunction = null;
        onMoveFunction = null;
        onAttackFunction = null;
        onDefenseFunction = null;
        onHitFunction = null;
        onTurnFunction = null;
        onUpdateDarknessFunction = null;
        onUsedPlayerSkill = null;
        onCounterattackFunction = null;
        onDeadFunction = null;
    }
    
    public LuaFunction onLoadFunction;
    public LuaFunction onStartFunction;
    public LuaFunction onMoveFunction;
    public LuaFunction onAttackFunction;
    public LuaFunction onDefenseFunction;
    public LuaFunction onHitFunction;
    public LuaFunction onTurnFunction;
    public LuaFunction onUpdateDarknessFunction;
    public LuaFunction onUsedPlayerSkill;
    public LuaFunction onCounterattackFunction;
    public LuaFunction onDeadFunction;
}
