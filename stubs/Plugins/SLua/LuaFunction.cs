// Stand-in for SLua.LuaFunction: a Lua function held by reference, called with C# arguments.
using KeraLua;

namespace SLua
{
	public class LuaFunction : LuaVar
	{
		internal LuaFunction(LuaState state, Lua thread, int idx) : base(state, thread, idx)
		{
		}

		// Gives the first result, or null when there is none or the call failed (the error is logged).
		public object call(params object[] args)
		{
			return state.call(this, args);
		}

		public override string ToString()
		{
			return "function";
		}
	}
}
