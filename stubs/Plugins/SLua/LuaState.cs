// Stand-in for SLua.LuaState: a real Lua 5.4 state (KeraLua) with doString/doFile, the dotted-path indexer, getTable and getFunction.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using KeraLua;

namespace SLua
{
	public class LuaState
	{
		// Helpers kept in the registry. MARK tags a binding's error (see LuaObject.addMember); wrap
		// makes the Lua function that raises it; get/set walk a dotted path from the globals.
		const string Helpers = @"
local MARK = {}
local function check(...)
	if select('#', ...) == 2 and (...) == MARK then
		local _, message = ...
		error(message, 0)
	end
	return ...
end
local function wrap(f)
	return function(...) return check(f(...)) end
end
local function get(path)
	local v = _G
	for k in string.gmatch(path, '[^%.]+') do
		if type(v) ~= 'table' then return nil end
		v = v[k]
	end
	return v
end
local function set(path, value)
	local t, last = _G, nil
	for k in string.gmatch(path, '[^%.]+') do
		if last ~= nil then
			t = t[last]
			if type(t) ~= 'table' then return end
		end
		last = k
	end
	t[last] = value
end
local function index(t, k)
	return t[k]
end
return MARK, wrap, get, set, index, debug.traceback
";

		static readonly Dictionary<IntPtr, LuaState> s_states = new Dictionary<IntPtr, LuaState>();

		internal readonly Lua L;
		readonly int m_markRef, m_wrapRef, m_getRef, m_setRef, m_indexRef, m_tracebackRef;
		// References dropped by LuaTable/LuaFunction finalizers (another thread), released on the next call here.
		readonly ConcurrentQueue<int> m_freeRefs = new ConcurrentQueue<int>();

		public LuaState()
		{
			L = new Lua(true);
			L.Encoding = Encoding.UTF8;
			s_states[L.Handle] = this;
			if (L.LoadString(Helpers, "SLua") != LuaStatus.OK || L.PCall(0, 6, 0) != LuaStatus.OK) {
				throw new Exception(L.ToString(-1, false));
			}
			m_tracebackRef = L.Ref(LuaRegistry.Index);
			m_indexRef = L.Ref(LuaRegistry.Index);
			m_setRef = L.Ref(LuaRegistry.Index);
			m_getRef = L.Ref(LuaRegistry.Index);
			m_wrapRef = L.Ref(LuaRegistry.Index);
			m_markRef = L.Ref(LuaRegistry.Index);
			LuaObject.createObjectMetatable(L);
		}

		internal static LuaState get(IntPtr l)
		{
			return s_states[Lua.FromIntPtr(l).MainThread.Handle];
		}

		public object this[string path]
		{
			get { return getObject(path); }
			set { setObject(path, value); }
		}

		public object doString(string str)
		{
			return run(str, str);
		}

		// The name is looked up along package.path, as require does.
		public object doFile(string fn)
		{
			// The name is looked up with package.searchpath; SLua's doFile instead gets the bytes
			// from its loader delegate or Resources.
			string path = getFunction("package.searchpath").call(fn, this["package.path"]) as string;
			if (path == null) {
				UnityEngine.Debug.LogError("Can't find " + fn);
				return null;
			}
			return run(File.ReadAllText(path, Encoding.UTF8), "@" + path);
		}

		public LuaTable getTable(string path)
		{
			return getObject(path) as LuaTable;
		}

		public LuaFunction getFunction(string path)
		{
			return getObject(path) as LuaFunction;
		}

		object run(string chunk, string name)
		{
			freeRefs();
			int top = L.GetTop();
			object ret = null;
			if (L.LoadString(chunk, name) != LuaStatus.OK) {
				UnityEngine.Debug.LogError(L.ToString(-1, false));
			}
			else if (pcall(0, -1) && L.GetTop() > top) {
				// Only the first result is returned; SLua's doString hands back an object[] when
				// the chunk returns several values.
				ret = LuaObject.checkVar(this, L, top + 1);
			}
			L.SetTop(top);
			return ret;
		}

		object getObject(string path)
		{
			freeRefs();
			int top = L.GetTop();
			L.RawGetInteger(LuaRegistry.Index, m_getRef);
			L.PushString(path);
			object ret = pcall(1, 1) ? LuaObject.checkVar(this, L, -1) : null;
			L.SetTop(top);
			return ret;
		}

		void setObject(string path, object value)
		{
			freeRefs();
			int top = L.GetTop();
			L.RawGetInteger(LuaRegistry.Index, m_setRef);
			L.PushString(path);
			LuaObject.pushVar(L, value);
			pcall(2, 0);
			L.SetTop(top);
		}

		internal object index(LuaTable t, object key)
		{
			freeRefs();
			int top = L.GetTop();
			L.RawGetInteger(LuaRegistry.Index, m_indexRef);
			t.push(L);
			LuaObject.pushVar(L, key);
			object ret = pcall(2, 1) ? LuaObject.checkVar(this, L, -1) : null;
			L.SetTop(top);
			return ret;
		}

		internal List<LuaTable.TablePair> pairs(LuaTable t)
		{
			freeRefs();
			List<LuaTable.TablePair> list = new List<LuaTable.TablePair>();
			int top = L.GetTop();
			t.push(L);
			L.PushNil();
			while (L.Next(top + 1)) {
				LuaTable.TablePair pair;
				pair.key = LuaObject.checkVar(this, L, -2);
				pair.value = LuaObject.checkVar(this, L, -1);
				list.Add(pair);
				L.Pop(1);
			}
			L.SetTop(top);
			return list;
		}

		internal object call(LuaFunction f, object[] args)
		{
			freeRefs();
			int top = L.GetTop();
			f.push(L);
			int n = 0;
			if (args != null) {
				foreach (object arg in args) {
					LuaObject.pushVar(L, arg);
				}
				n = args.Length;
			}
			object ret = null;
			// As in run, only the first result comes back, whereas SLua's LuaFunction.call gives
			// an object[] for several.
			if (pcall(n, -1) && L.GetTop() > top) {
				ret = LuaObject.checkVar(this, L, top + 1);
			}
			L.SetTop(top);
			return ret;
		}

		// Calls the function below the nargs arguments on top, with debug.traceback as the message
		// handler. An error is logged and leaves nothing on the stack.
		bool pcall(int nargs, int nresults)
		{
			int fn = L.GetTop() - nargs;
			L.RawGetInteger(LuaRegistry.Index, m_tracebackRef);
			L.Insert(fn);
			LuaStatus status = L.PCall(nargs, nresults, fn);
			L.Remove(fn);
			if (status != LuaStatus.OK) {
				UnityEngine.Debug.LogError(L.ToString(-1, false));
				L.Pop(1);
				return false;
			}
			return true;
		}

		internal void pushMark(Lua thread)
		{
			thread.RawGetInteger(LuaRegistry.Index, m_markRef);
		}

		// Replaces the C function on top of the stack with its Lua wrapper.
		internal void wrap(Lua thread)
		{
			thread.RawGetInteger(LuaRegistry.Index, m_wrapRef);
			thread.Insert(-2);
			if (thread.PCall(1, 1, 0) != LuaStatus.OK) {
				throw new Exception(thread.ToString(-1, false));
			}
		}

		internal void releaseRef(int r)
		{
			m_freeRefs.Enqueue(r);
		}

		void freeRefs()
		{
			int r;
			while (m_freeRefs.TryDequeue(out r)) {
				L.Unref(LuaRegistry.Index, r);
			}
		}
	}
}
