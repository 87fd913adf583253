// Stand-in for SLua.LuaVar: the base of LuaTable and LuaFunction, a reference to a Lua value in the registry.
using KeraLua;

namespace SLua
{
	public abstract class LuaVar
	{
		internal readonly LuaState state;
		readonly int m_ref;

		// Takes the value at idx of the state's stack (any thread of it).
		internal LuaVar(LuaState state, Lua thread, int idx)
		{
			this.state = state;
			thread.PushCopy(idx);
			m_ref = thread.Ref(LuaRegistry.Index);
		}

		~LuaVar()
		{
			state.releaseRef(m_ref);
		}

		internal void push(Lua thread)
		{
			thread.RawGetInteger(LuaRegistry.Index, m_ref);
		}
	}
}
