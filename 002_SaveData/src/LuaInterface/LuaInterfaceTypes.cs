/*
 * Lua thread status codes and delegate types that take a native Lua state pointer, plus the chunk
 * text and finished flag a chunk reader gets by reference.
 */
using System;

namespace LuaInterface {
    public delegate int LuaCSFunction(IntPtr luaState);

    public delegate string LuaChunkReader(IntPtr luaState, ref ReaderInfo data, ref uint size);

    public delegate int LuaFunctionCallback(IntPtr luaState);

    public enum LuaThreadStatus : int {
        LUA_YIELD = 1,
        LUA_ERRRUN = 2,
        LUA_ERRSYNTAX = 3,
        LUA_ERRMEM = 4,
        LUA_ERRERR = 5,
    }

    public struct ReaderInfo {
        public string chunkData;
        public bool finished;
    }
}
