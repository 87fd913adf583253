// Stand-in for SLua's LuaInterface namespace members that the game's Lua_* bindings call (LuaDLL.luaL_error, MonoPInvokeCallback).
using System;

namespace LuaInterface
{
	public static class LuaDLL
	{
		// The C luaL_error jumps out of the calling frame, which must not happen across managed frames.
		// The message is kept here instead, and the binding's trampoline (LuaObject.addMember) raises it
		// as a Lua error once the binding has returned.
		[ThreadStatic]
		internal static string s_pendingError;

		public static int luaL_error(IntPtr l, string message)
		{
			s_pendingError = message ?? "";
			return 0;
		}
	}

	public sealed class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type)
		{
		}
	}
}
